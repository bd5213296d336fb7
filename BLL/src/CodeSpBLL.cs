/*
 * Turns a scanned code into one priced sale line (Line). With the frxs_api setting on, the code
 * goes to ServiceBLL. Otherwise it is searched locally, decoded by DzcCode when it carries the
 * scale prefix, and fetched from the server and stored locally when still not found. A ready Line
 * from the search or DzcCode is returned as is; otherwise exactly one Tb_Shopsp must be found, and
 * it becomes a line of quantity 1 at its retail price. DzcCode reads weight, amount or unit price
 * from fixed positions in the code, chosen by barcode_type.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using Utility;
using DAL;

namespace BLL
{
    /// <summary>
    /// Uses settings inherited from BaseBLL: dzc_bs, barcode_type, unit_type, id_shop and the digit
    /// counts.
    /// </summary>
    public class CodeSpBLL : BaseBLL
    {
        public BaseResult Execute(string code)
        {
            // Any exception not handled inside is logged and returned as Success false with no
            // message.
            BaseResult result = new BaseResult() { Success = true };
            try
            {
                List<Tb_Shopsp> data = new List<Tb_Shopsp>();
                // 零售通使用二维码扫描
                if (GetLocalList("frxs_api") == "1")
                {
                    // In this mode only the service is used. A failed lookup, or Data that is not
                    // a FrxsDataModel, returns the service result unchanged.
                    result = new ServiceBLL().GetGoodsByBarcode(code);
                    if (result.Success)
                    {
                        if (result.Data is FrxsDataModel)
                        {
                            var frxs_data = result.Data as FrxsDataModel;
                            // The service item gets "0" for every id and its itemCode as both
                            // barcode and bm, and the whole service record is serialized into bz.
                            data.Add(new Tb_Shopsp
                            {
                                barcode = frxs_data.itemCode,
                                bm = frxs_data.itemCode,
                                mc = frxs_data.itemName,
                                dj_ls = frxs_data.retailPrice,
                                dw = frxs_data.unitName,
                                id = "0",
                                id_kcsp = "0",
                                id_sp = "0",
                                id_spfl = "0",
                                id_xtsp = "0",
                                bz = JsonConvert.SerializeObject(frxs_data),
                                id_shop = id_shop
                            });
                        }
                        else
                        {
                            return result;
                        }
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    // 搜索本地（如果本地没有数据就开始请求云端）
                    try
                    {
                        // A search exception is logged and treated as not found, so the scale and
                        // server fallbacks still run.
                        SearchBarcodeDAL dal = new SearchBarcodeDAL(dbType);
                        result = dal.Search(code);

                    }
                    catch (Exception ex)
                    {

                        Log.Info(string.Format("SearchBarcodeDAL=>{0}", ex));
                        result.Success = false;
                    }

                    if (!result.Success)
                    {
                        // 如果是电子秤码（查询本地电子秤码）
                        if (code.Length == 13 || code.Length == 18)
                        {
                            // Scale decoding is tried only for 13- or 18-character codes that
                            // start with dzc_bs. If DzcCode fails, the local search runs again and
                            // its result replaces DzcCode's.
                            if (code.Substring(0, 2) == dzc_bs)
                            {
                                result = DzcCode(code);
                                if (!result.Success)
                                {
                                    SearchBarcodeDAL dal = new SearchBarcodeDAL(dbType);
                                    result = dal.Search(code);
                                }
                            }
                        }
                    }

                    // 如果本地有数据就使用本地数据
                    if (result.Success && result.Data is List<Tb_Shopsp>)
                    {
                        // A list from the local search becomes the set of candidate goods.
                        data = result.Data as List<Tb_Shopsp>;
                    }
                    // 判断是否是本地配货单
                    else if (result.Success)
                    {
                        // A Line result is already priced and returns here without the quantity-1
                        // mapping below. Any other successful Data falls through with data still
                        // empty and goes to the server.
                        if (result.Data is Line)
                        {
                            var line = result.Data as Line;
                            Log.Info(string.Format("     商品id: {0} 编码: {1} 条码:{2} 名称: {3} 数量: {4} 单价: {5} 金额: {6} 折扣:{7} 原价:{8}",
                                line.id,
                                line.bm,
                                line.barcode,
                                line.mc,
                                line.sl,
                                line.dj,
                                line.je,
                                line.zk,
                                line.dj_ls));
                            result.Data = line;
                            return result;
                        }
                    }

                    // Empty data triggers a server lookup by barcode. Only a response whose source
                    // is "server" is used; it is given nlast 0 and written to the local store
                    // through AddRang.
                    if (data == null || data.Count == 0)
                    {
                        try
                        {
                            // 请求服务端
                            var bll = new Tb_ShopspBLL();
                            result = bll.GetShopspByBarcode(code);
                            if (result.Success && result.Data != null && JsonConvert.DeserializeObject<Tb_ShopspService>(result.Data.ToString()).source == "server")
                            {
                                Tb_Shopsp item = JsonConvert.DeserializeObject<Tb_Shopsp>(result.Data.ToString());
                                if (item != null)
                                {
                                    item.nlast = 0;
                                }
                                data.Add(item);

                                Log.Info("     开始插入本地数据库");
                                bll.AddRang(data);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A server error is reported as an unknown barcode, just like an empty
                            // result.
                            Log.Error(ex);
                            result.Success = false;
                            result.Message.Clear();
                            result.Message.Add("未录入此条码(" + code.ToString() + ")");
                            return result;
                        }
                        // 如果没有找到商品弹出提示框
                        if (data == null || data.Count == 0)
                        {
                            // A response from another source, or a failed request, leaves data
                            // empty and reports the barcode as not entered.
                            result.Success = false;
                            result.Message.Clear();
                            result.Message.Add("未录入此条码(" + code.ToString() + ")");
                            return result;
                        }
                    }
                    // 同一个条形码有多个商品
                    else if (data != null && data.Count > 1)
                    {
                        // A barcode shared by several goods is refused rather than picking one.
                        result.Success = false;
                        result.Message.Clear();
                        result.Message.Add("此条码(" + code.ToString() + ")有多个商品，不能购买！");
                        return result;
                    }
                }

                // Exactly one item reaches this point, either from the service branch or from the
                // checks above. With quantity 1 and discount 1, a dj_ls of 5 gives dj = 5, je = 5
                // × 1 and je_zk = 5 × 1 × 1, each passed through Digit with dj_digit or je_digit.
                var item_first = data.FirstOrDefault();
                var line_sp = item_first.Mapper<Line, Tb_Shopsp>();
                line_sp.xh = 1;
                line_sp.sl = 1;
                line_sp.dj_ls = item_first.dj_ls.Digit(dj_digit);
                line_sp.dj = item_first.dj_ls.Digit(dj_digit);
                line_sp.id_shopsp = item_first.id;
                line_sp.je = (line_sp.dj * line_sp.sl).Digit(je_digit);
                line_sp.zk = 1;
                line_sp.je_zk = (line_sp.dj * line_sp.sl * line_sp.zk).Digit(je_digit);
                line_sp.is_dj_hy = 0;

                Log.Info(string.Format("     商品id: {0} 编码: {1} 条码:{2} 名称: {3} 数量: {4} 单价: {5} 金额: {6} 折扣:{7} 原价:{8}",
                                line_sp.id,
                                line_sp.bm,
                                line_sp.barcode,
                                line_sp.mc,
                                line_sp.sl,
                                line_sp.dj,
                                line_sp.je,
                                line_sp.zk,
                                line_sp.dj_ls));
                result.Data = line_sp;
            }
            catch (Exception ex)
            {
                Log.Info(string.Format("CodeSpBLL=>Execute=>{0}", ex));
                result.Success = false;
            }
            return result;
        }

        public BaseResult DzcCode(string keyword)
        {
            // In a 13-character code, characters 2 to 6 are the goods bm and characters 7 to 11
            // are the first value field. An 18-character code has a second value field at 12 to
            // 16.
            decimal weight_gross = 0, weight_value = 0, weight_je = 0;
            int digit = barcode_zl_digit;
            BaseResult result = new BaseResult();
            Line item = new Line();
            // In "PP" + "00123" + "01250" + "X", the bm is "00123" and the first value field is
            // "01250".
            string code = keyword.Substring(2, 5);
            var sp = new Tb_ShopspBLL().GetItem(new { bm = code });
            if (sp == null)
            {
                result.Message.Add(keyword + "没有找到商品");
                result.Success = false;
                Log.Info(keyword + "没有找到商品");
                return result;
            }

            item = sp.Mapper<Line, Tb_Shopsp>();
            // Goods with flag_czfs 2 use barcode_sl_digit for the weight field instead of
            // barcode_zl_digit. The unit price starts as the goods' dj_ls and stays that way for
            // types 1 and 2.
            if (item.flag_czfs == 2)
            {
                digit = barcode_sl_digit;
            }
            weight_value = item.dj_ls;
            //电子称
            if (barcode_type == "1")
            {
                // Types 1 and 2 need 13 characters and types 3 to 6 need 18, matching the two
                // lengths Execute lets through.
                if (keyword.Length != 13)
                {
                    result.Message.Add("条码长度不符合");
                    Log.Info(keyword + "条码长度不符合");
                    result.Success = false;
                    return result;
                }
                // Inserting the point at 5 - digit gives digit decimals, e.g. "01250" with digit 3
                // becomes "01.250", or 1.25. A field that fails to parse leaves 0, which the check
                // below rejects.
                decimal.TryParse(keyword.Substring(7, 5).Insert(5 - digit, "."), out weight_gross);
                if (unit_type == "1")
                {
                    weight_gross = weight_gross * 2;
                }
                if (weight_gross <= 0)
                {
                    result.Message.Add("称重重量不能小于等于零");
                    result.Success = false;
                    Log.Info(keyword + "称重重量不能小于等于零");
                    return result;
                }
                // Type 1 keeps the goods' own price, e.g. 1.25 at a dj_ls of 8 gives an amount of
                // 10.
                weight_je = weight_gross * weight_value;
            }
            //条码中的是金额信息
            else if (barcode_type == "2")
            {
                // Types 2, 3 and 4 set dzc_type "je" because the code carries an amount, and they
                // set dj_hy to the unit price used.
                item.dzc_type = "je";
                if (keyword.Length != 13)
                {
                    result.Message.Add("条码长度不符合");
                    Log.Info(keyword + "条码长度不符合");
                    result.Success = false;
                    return result;
                }
                decimal.TryParse(keyword.Substring(7, 5).Insert(5 - barcode_je_digit, "."), out weight_je);
                if (weight_je <= 0)
                {
                    result.Message.Add("称重金额不能小于等于零");
                    Log.Info(keyword + "称重金额不能小于等于零");
                    result.Success = false;
                    return result;
                }
                // The quantity is the coded amount divided by the goods' dj_ls, with no unit_type
                // doubling. A dj_ls of 0 makes this division throw, and Execute's outer catch
                // turns that into a failed result.
                weight_gross = weight_je / sp.dj_ls;
                item.dj_hy = sp.dj_ls;
            }

            //条码中的是金额信息+5位重量
            else if (barcode_type == "3")
            {
                item.dzc_type = "je";
                if (keyword.Length != 18)
                {
                    result.Message.Add("条码长度不符合");
                    result.Success = false;
                    Log.Info(keyword + "条码长度不符合");
                    return result;
                }
                decimal.TryParse(keyword.Substring(7, 5).Insert(5 - barcode_je_digit, "."), out weight_je);
                decimal.TryParse(keyword.Substring(12, 5).Insert(5 - digit, "."), out weight_gross);
                if (weight_je <= 0)
                {
                    result.Message.Add("称重金额不能小于等于零");
                    Log.Info(keyword + "称重金额不能小于等于零");
                    result.Success = false;
                    return result;
                }
                if (weight_gross <= 0)
                {
                    result.Message.Add("称重重量不能小于等于零");
                    Log.Info(keyword + "称重重量不能小于等于零");
                    result.Success = false;
                    return result;
                }
                if (unit_type == "1")
                {
                    weight_gross = weight_gross * 2;
                }
                // The unit price comes from the amount and the possibly doubled weight. E.g.
                // amount "01500" with barcode_je_digit 2 is 15.00 and weight "02000" with digit 3
                // is 2.000; unit_type "1" doubles it to 4, giving 3.75.
                weight_value = weight_je / weight_gross;
                item.dj_hy = weight_value;
            }

            //条码中的是5位重量+金额信息
            else if (barcode_type == "4")
            {
                item.dzc_type = "je";
                if (keyword.Length != 18)
                {
                    result.Message.Add("条码长度不符合");
                    Log.Info(keyword + "条码长度不符合");
                    result.Success = false;
                    return result;
                }
                // Same as type 3, but the weight field comes first and the amount second.
                decimal.TryParse(keyword.Substring(7, 5).Insert(5 - digit, "."), out weight_gross);
                decimal.TryParse(keyword.Substring(12, 5).Insert(5 - barcode_je_digit, "."), out weight_je);
                if (weight_je <= 0)
                {
                    result.Message.Add("称重金额不能小于等于零");
                    Log.Info(keyword + "称重金额不能小于等于零");
                    result.Success = false;
                    return result;
                }
                if (weight_gross <= 0)
                {
                    result.Message.Add("称重重量不能小于等于零");
                    Log.Info(keyword + "称重重量不能小于等于零");
                    result.Success = false;
                    return result;
                }
                if (unit_type == "1")
                {
                    weight_gross = weight_gross * 2;
                }
                weight_value = weight_je / weight_gross;
                item.dj_hy = weight_value;
            }
            //条码中的是5位重量+5位单价
            else if (barcode_type == "5")
            {
                if (keyword.Length != 18)
                {
                    result.Message.Add("条码长度不符合");
                    result.Success = false;
                    Log.Info(keyword + "条码长度不符合");
                    return result;
                }
                decimal.TryParse(keyword.Substring(7, 5).Insert(5 - digit, "."), out weight_gross);
                decimal.TryParse(keyword.Substring(12, 5).Insert(5 - barcode_dj_digit, "."), out weight_value);
                if (weight_gross <= 0)
                {
                    result.Message.Add("称重重量不能小于等于零");
                    result.Success = false;
                    Log.Info(keyword + "称重重量不能小于等于零");
                    return result;
                }
                if (weight_value <= 0)
                {
                    result.Message.Add("称重单价不能小于等于零");
                    result.Success = false;
                    Log.Info(keyword + "称重单价不能小于等于零");
                    return result;
                }
                if (unit_type == "1")
                {
                    weight_gross = weight_gross * 2;
                }
                // Types 5 and 6 carry both weight and unit price, and the amount is their product,
                // e.g. 1.25 × 8.00 = 10.00.
                weight_je = weight_gross * weight_value;
                item.dj_hy = weight_value;
            }

            //条码中的是5位单价+5位重量
            else if (barcode_type == "6")
            {
                if (keyword.Length != 18)
                {
                    result.Message.Add("条码长度不符合");
                    result.Success = false;
                    Log.Info(keyword + "条码长度不符合");
                    return result;
                }
                // Same as type 5, but the unit price field comes first.
                decimal.TryParse(keyword.Substring(7, 5).Insert(5 - barcode_dj_digit, "."), out weight_value);
                decimal.TryParse(keyword.Substring(12, 5).Insert(5 - digit, "."), out weight_gross);
                if (weight_gross <= 0)
                {
                    result.Message.Add("称重重量不能小于等于零");
                    result.Success = false;
                    Log.Info(keyword + "称重重量不能小于等于零");
                    return result;
                }
                if (weight_value <= 0)
                {
                    result.Message.Add("称重单价不能小于等于零");
                    result.Success = false;
                    Log.Info(keyword + "称重单价不能小于等于零");
                    return result;
                }
                if (unit_type == "1")
                {
                    weight_gross = weight_gross * 2;
                }
                weight_je = weight_gross * weight_value;
                item.dj_hy = weight_value;
            }
            else
            {
                // Any other barcode_type, including an unset one, fails without a lookup result.
                result.Message.Add("未配置条形码类型");
                result.Success = false;
                Log.Info(keyword + "未配置条形码类型");
                return result;
            }


            item.id_shopsp = item.id;
            // The decoded weight becomes the quantity, and the unit price overwrites both dj and
            // dj_ls. For types 3 to 6 the line price therefore comes from the barcode rather than
            // the goods record.
            item.sl = weight_gross;
            item.je = weight_je;
            item.dj = weight_value;
            item.dj_ls = weight_value;
            result.Data = item;
            result.Success = true;
            return result;
        }
    }
}
