/*
 * Talks to a partner POS API over JSON POSTs: it looks up an item by barcode and uploads finished
 * sales bills. The endpoint base, user name, staff code and token come from rows of Ts_Local keyed
 * by bm, and they are cached in static fields, so every ServiceBLL instance shares them. Each
 * request is signed with an MD5 of the user name, staff code and a fixed suffix, and sends the
 * token as a Bearer header. frxs_token fetches a new token when none is cached or stored.
 * GetGoodsByBarcode clears the token on an authorization error so the next call fetches a fresh
 * one, and OrderAdd removes each bill through Td_Id_BillDAL once the API accepts it.
 */
using Model;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Collections;
using DAL;
using Model.Enums;
using Utility;

namespace BLL
{
    public class ServiceBLL : BaseBLL
    {
        public ServiceBLL()
        {
        }

        /// <summary>
        /// Created once with the inherited dbType and shared by the static and instance getters
        /// below.
        /// </summary>
        static Ts_LocalDAL localDAL = new Ts_LocalDAL(dbType);

        static string url
        {
            get
            {
                // The url is read on every access, not cached. A missing or empty frxs_url row
                // falls back to the built-in base address.
                var local = localDAL.Get().FirstOrDefault(t => t.bm == "frxs_url");
                if (!string.IsNullOrEmpty(local?.value))
                {
                    return local.value;
                }
                return "http://posapi.partnerstore.example";
            }
        }

        static string _frxs_goodsurl;
        string frxs_goodsurl
        {
            get
            {
                // The endpoint is built once from url and then kept for the life of the process. A
                // later change to the frxs_url row is not seen here, nor by the add and token
                // endpoints, which are built the same way.
                if (string.IsNullOrEmpty(_frxs_goodsurl))
                {
                    //商品查询：/api/e21/goods/posItem/findByItemCode
                    //销售上传：/api/e21/sales/order/add
                    //token获取：/api/e21/user/getToken
                    _frxs_goodsurl = url + "/api/e21/goods/posItem/findByItemCode";//商品查询
                }
                return _frxs_goodsurl;
            }
        }
        static string _frxs_addurl;
        string frxs_addurl
        {
            get
            {
                if (string.IsNullOrEmpty(_frxs_addurl))
                {
                    _frxs_addurl = url + "/api/e21/sales/order/add"; //销售上传
                }
                return _frxs_addurl;
            }
        }
        static string _frxs_tokenurl;
        string frxs_tokenurl
        {
            get
            {
                if (string.IsNullOrEmpty(_frxs_tokenurl))
                {
                    _frxs_tokenurl = url + "/api/e21/user/getToken";//token获取
                }
                return _frxs_tokenurl;
            }
        }
        static string _frxs_username;
        string frxs_username
        {
            get
            {
                // Only a non-empty value is cached, so while the row is missing every access
                // queries Ts_Local again.
                if (string.IsNullOrEmpty(_frxs_username))
                {
                    var local = localDAL.Get().FirstOrDefault(t => t.bm == "frxs_username");
                    _frxs_username = local?.value;
                }
                return _frxs_username;
            }
        }

        static string _frxs_staffcode;
        string frxs_staffcode
        {
            get
            {
                // As with frxs_username, an empty or missing row is looked up again on each
                // access.
                if (string.IsNullOrEmpty(_frxs_staffcode))
                {
                    var local = localDAL.Get().FirstOrDefault(t => t.bm == "frxs_staffcode");
                    _frxs_staffcode = local?.value;
                }
                return _frxs_staffcode;
            }
        }

        static string _frxs_storesyscode;
        string frxs_storesyscode
        {
            get
            {
                // The row read here is the one frxs_token writes after a successful token request.
                if (string.IsNullOrEmpty(_frxs_storesyscode))
                {
                    var local = localDAL.Get().FirstOrDefault(t => t.bm == "frxs_storesyscode");
                    _frxs_storesyscode = local?.value;
                }
                return _frxs_storesyscode;
            }
        }

        public static string _frxs_token;
        public string frxs_token
        {
            get
            {
                // Lookup order: the static cache first, then the frxs_token row in Ts_Local, then
                // a token request to the API.
                if (string.IsNullOrEmpty(_frxs_token))
                {
                    var local = new Ts_LocalDAL(dbType).Get()?.FirstOrDefault(t => t.bm == "frxs_token");
                    _frxs_token = local?.value;

                    if (!string.IsNullOrEmpty(_frxs_token))
                    {
                        return _frxs_token;
                    }

                    IDictionary<string, string> dic = new Dictionary<string, string>();
                    dic.Add("userName", frxs_username);
                    dic.Add("staffCode", frxs_staffcode);

                    Log.Info("     请求报文:" + frxs_tokenurl + "?data=" + JsonConvert.SerializeObject(dic) + "\r\n");
                    string param = JsonConvert.SerializeObject(dic);
                    // The token request carries a bare "Bearer " header and a 3000 ms timeout.
                    var result = new HttpUtil().PostDataBodyWithHeaderAuthentication(frxs_tokenurl, param, "Bearer ", "post", 3000, "application/json;charset=utf-8;");
                    Log.Info("     返回报文:" + result + "\r\n");

                    FrxsPostModel resultModel = new FrxsPostModel();
                    try
                    {
                        resultModel = JsonConvert.DeserializeObject<FrxsPostModel>(result);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex);
                        // An unparseable reply makes the property return null without caching
                        // anything, so the next access tries again.
                        return null;
                    }

                    // On a failed reply nothing is cached, and _frxs_token keeps the value read
                    // from the row (null or empty), which is what gets returned.
                    if (resultModel.success)
                    {
                        FrxsTokenModel frxstoken = JsonConvert.DeserializeObject<FrxsTokenModel>(resultModel.data.ToString());
                        _frxs_token = frxstoken.token;

                        // Saving the token to Ts_Local lets a later process start reuse it without
                        // a request. storeSysCode is saved alongside it.
                        localDAL.Add(new Ts_Local() { bm = "frxs_token", value = _frxs_token });
                        localDAL.Add(new Ts_Local() { bm = "frxs_storesyscode", value = frxstoken.storeSysCode });
                    }
                }
                return _frxs_token;
            }
        }

        /// <summary>
        /// 扫码查询商品条码(GoodsDAL也会调用)
        /// </summary>
        /// <returns></returns>
        public BaseResult GetGoodsByBarcode(string barcode)
        {
            BaseResult br = new BaseResult
            {
                Success = true
            };

            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();

                // signToken is the lower-case MD5 of the user name, the staff code and a fixed
                // suffix. It does not depend on the barcode.
                string sign = EncryptUtil.GetMD5(frxs_username + frxs_staffcode + "YOUR_SIGN_SALT").ToLower();

                dict.Add("itemCode", barcode);//经云POS条码
                dict.Add("userName", frxs_username);
                dict.Add("staffCode", frxs_staffcode);
                dict.Add("signToken", sign);
                // Reading frxs_token here may itself make the token request before the item lookup
                // is sent.
                string token = frxs_token;

                // The logged copy of the request leaves out signToken.
                Log.Info("     请求报文:" + frxs_goodsurl + "?data=" + JsonConvert.SerializeObject(dict.Where(k => k.Key != "signToken").ToDictionary(k => k.Key, k => k.Value)) + "\r\n");
                string param = JsonConvert.SerializeObject(dict);
                var result = new HttpUtil().PostDataBodyWithHeaderAuthentication(frxs_goodsurl, param, "Bearer " + token, "post", 3000, "application/json;charset=utf-8;");
                Log.Info("     返回报文:" + result + "\r\n");

                FrxsPostModel resultModel = new FrxsPostModel();
                try
                {
                    resultModel = JsonConvert.DeserializeObject<FrxsPostModel>(result);
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    // An unparseable reply returns null rather than a BaseResult, so callers must
                    // handle null.
                    return null;
                }

                // A reply whose msg contains "未授权" clears the token both in memory and in the
                // Ts_Local row, so the next frxs_token access requests a new one. This call still
                // fails and asks the user to scan again.
                if (!resultModel.success && resultModel.msg.Contains("未授权"))
                {
                    _frxs_token = string.Empty;
                    localDAL.Add(new Ts_Local() { bm = "frxs_token", value = "" });
                    br.Success = false;
                    br.Message.Add("授权码已失效，请重新扫码");
                    Log.Info("     token失效");
                    return br;
                }
                else if (resultModel.success && resultModel.data != null)
                {//成功返回
                    // data is turned back into text with ToString and then parsed as
                    // FrxsDataModel.
                    FrxsDataModel data = JsonConvert.DeserializeObject<FrxsDataModel>(resultModel.data.ToString());
                    br.Data = data;
                }
                else
                {
                    br.Success = false;
                    br.Message.Add(resultModel?.msg);
                }
                return br;
            }
            catch (Exception ex)
            {
                // Any other exception, including one from the token fetch or the HTTP call,
                // becomes a failed result carrying its message.
                br.Success = false;
                br.Message.Add(ex.Message);
                return br;
            }
        }

        /// <summary>
        /// (计时器每分钟执行)销售小票上传
        /// 返回： {"success":true,"code":0,"errorCode":0,"msg":"上传成功！","data":true,"warnMsgType":0}
        /// 返回： {"success":false,"code":-1,"errorCode":-2000,"msg":"非法签名字符串，请联系服务商处理！","data":null,"warnMsgType":0}
        /// 返回： {"success":false,"code":1,"errorCode":10,"msg":"短时间内，订单不要重复推送","data":null,"warnMsgType":1}
        /// </summary>
        /// <returns></returns>
        public BaseResult OrderAdd()
        {
            BaseResult br = new BaseResult
            {
                Success = true
            };
            try
            {
                // Both DALs here use MySQL explicitly rather than the inherited dbType.
                Td_Ls_1DAL td_ls1DAL = new Td_Ls_1DAL(FlagDbType.Mysql);

                Td_Id_BillDAL td_id_billDAL = new Td_Id_BillDAL(FlagDbType.Mysql);

                // Each head row is posted in its own request, one after another.
                var list = td_ls1DAL.GetUploadHeadList();
                foreach (var bill in list)
                {
                    var bodyList = td_ls1DAL.GetUploadBodyList(bill.id);
                    // payAmt, retailAmt and salesAmt all take the bill's je_ys, and salesQty sums
                    // the line quantities. For example, lines of 2 and 1.5 give 3.5.
                    PosSalesh posSalesh = new PosSalesh
                    {
                        payAmt = bill.je_ys,
                        retailAmt = bill.je_ys,
                        salesAmt = bill.je_ys,
                        salesQty = bodyList.Sum(t => t.sl),
                        tTLDiscAmt = bill.je_yh_total//议价优惠+会员折扣+活动礼品+营销活动
                    };
                    List<PosSalesdetail> list1 = new List<PosSalesdetail>();

                    foreach (var item in bodyList)
                    {
                        // Each line's bz holds the item JSON saved at scan time, which supplies
                        // the partner item code and id. A line whose bz is empty or holds other
                        // text is sent without them, and the later bills still go.
                        FrxsDataModel td_line_data = null;
                        try
                        {
                            td_line_data = JsonConvert.DeserializeObject<FrxsDataModel>(item.bz);
                        }
                        catch (Exception ex)
                        {
                            Log.Error("OrderAdd=>bz=>" + ex.Message);
                        }
                        list1.Add(new PosSalesdetail
                        {
                            tTLDiscAmt = item.je_yh_total,
                            itemCode = td_line_data?.itemCode,
                            itemId = td_line_data?.id,
                            itemName = td_line_data?.itemName,
                            lineNo = item.xh,
                            retailPrice = item.dj_ls,
                            salesAmt = item.je,
                            salesPrice = item.dj,
                            salesQty = item.sl,
                            singleDiscAmt = 0,
                        });
                    }

                    Dictionary<string, object> dict = new Dictionary<string, object>();

                    // This is the same signature as the barcode lookup, so it is identical for
                    // every bill.
                    string sign = EncryptUtil.GetMD5(frxs_username + frxs_staffcode + "YOUR_SIGN_SALT").ToLower();

                    dict.Add("userName", frxs_username);
                    dict.Add("staffCode", frxs_staffcode);
                    dict.Add("signToken", sign);
                    // createdTime is the time of upload, not the time of the sale.
                    dict.Add("createdTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    // The bill's bz is sent as both salesNo and serialNum.
                    var salesNo = bill.bz;
                    dict.Add("salesNo", salesNo);
                    dict.Add("serialNum", salesNo);
                    dict.Add("isOrderSource", "CY");
                    dict.Add("sales", posSalesh);
                    dict.Add("salesDetailList", list1);

                    Log.Info("     请求报文:" + frxs_addurl + "?data=" + JsonConvert.SerializeObject(dict.Where(k => k.Key != "signToken").ToDictionary(k => k.Key, k => k.Value)) + "\r\n");
                    string param = JsonConvert.SerializeObject(dict);
                    // frxs_token is read for each bill. If it is empty, a token request is made
                    // first.
                    var result = new HttpUtil().PostDataBodyWithHeaderAuthentication(frxs_addurl, param, "Bearer " + frxs_token, "post", 3000, "application/json;charset=utf-8;");
                    Log.Info("     返回报文:" + result + "\r\n");

                    FrxsPostModel resultModel = new FrxsPostModel();
                    try
                    {
                        resultModel = JsonConvert.DeserializeObject<FrxsPostModel>(result);
                    }
                    catch (Exception ex)
                    {
                        Log.Error("OrderAdd=>Exception=>" + ex.Message);
                        // An unparseable reply returns null at once. Bills after this one in list
                        // are not sent in this run, and the caller gets null instead of br.
                        return null;
                    }

                    if (resultModel.success)
                    {
                        Log.Info($"     单据上传成功，单号：salesNo={salesNo} yunposdh={bill.dh}");
                        // An accepted bill is removed through td_id_billDAL. A bill with any other
                        // reply is left as it is, and br still reports success.
                        td_id_billDAL.Remove(bill.id);
                    }
                    else if (!resultModel.success && resultModel.code == 1
                        && resultModel.errorCode == 10
                        && resultModel.msg == "短时间内，订单不要重复推送"
                        && resultModel.warnMsgType == 1)
                    {
                        // The duplicate-push warning is treated as an upload that already went
                        // through, so the bill is removed here as well. It is recognised only by
                        // code 1, errorCode 10, warnMsgType 1 and that exact msg.
                        Log.Info($"     单据上传成功，单号：salesNo={salesNo} yunposdh={bill.dh}");
                        td_id_billDAL.Remove(bill.id);//上传成功
                    }
                }

                return br;
            }
            catch (Exception ex)
            {
                // An exception stops the loop. Bills already removed stay removed.
                br.Success = false;
                br.Message.Add(ex.Message);
                return br;
            }
        }



    }
}
