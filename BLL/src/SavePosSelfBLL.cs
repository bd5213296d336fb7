/*
 * Saves a self-checkout retail sale, charges it, and later copies it into the ledger tables.
 * SavePos checks the request, builds a head row and one body row per line, applies the shop's
 * rounding rule through MoLing and spreads that rounding over the lines. It writes head, body and
 * a Ts_Exception record in one Transaction call, checks the totals, and returns early if any check
 * fails. A second Transaction call then charges the customer through a payment class picked by
 * pay_type, polls for the result and inserts the td_pos_sk receipt row. SaveLs copies the td_pos_*
 * rows into td_ls_* and may queue the bill for upload; CheckData then compares the head's
 * receivable with the copied receipt total, so it depends on SaveLs having run.
 */
using DAL;
using Dapper;
using Model;
using Model.Enums;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Utility;

namespace BLL
{
    /// <summary>
    /// Uses Transaction, dbType, id_shop, bm_shop, je_digit, sl_digit, pay_query_count and
    /// BuildBillNumber without declaring them here, so they come from BaseBLL.
    /// </summary>
    public class SavePosSelfBLL : BaseBLL
    {
        /// <summary>
        /// Used only by the payment polling loop in SavePos to query a pending payment's result.
        /// </summary>
        private PaymentBLL PaymentBLL = new PaymentBLL();
        /// <summary>
        /// Used only by MoLing to read the shop's pos_ml rounding mode.
        /// </summary>
        private Ts_Parm_ShopBLL Ts_Parm_ShopBLL = new Ts_Parm_ShopBLL();

        /// <summary>
        /// 保存POS自助零售单据
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public BaseResult SavePos(Hashtable ht)
        {
            //[0] 整理验证参数
            BaseResult br = new BaseResult { Success = true };
            // Returns a BaseResult whose Success flag carries every failure; only the payment step
            // throws ResultException. The bill is saved in one Transaction call and paid in a
            // second one, which runs only when the first reports success.
            Log.Info("     开始执行保存POS单据业务");
            // All six keys must be present, but their values may be null: a null lines is
            // rejected, a null member is replaced, and the string casts just yield null.
            if (!ht.ContainsKey("lines") || !ht.ContainsKey("member") || !ht.ContainsKey("pay_type") ||
                !ht.ContainsKey("openid") || !ht.ContainsKey("auth_code") || !ht.ContainsKey("id_bill"))
            {
                br.Success = false;
                br.Message.Add("保存单据缺少必要参数！");
                Log.Info("     " + br.Message.FirstOrDefault());
                return br;
            }
            // A value of any other type throws InvalidCastException here rather than returning a
            // failed result.
            List<Line> lines = (List<Line>)ht["lines"];
            if (lines == null)
            {
                br.Success = false;
                br.Message.Add("商品数据不合法！");
                Log.Info("     " + br.Message.FirstOrDefault());
                return br;
            }
            Member member = (Member)ht["member"];
            if (member == null)
            {
                // An empty member with empty sub-objects lets the points calculation and the
                // payment hashtable run for a non-member sale.
                member = new Member { baseinfo = new Baseinfo(), je = new Je(), jf = new Jf() };
            }
            PayType pay_type = (PayType)ht["pay_type"];
            string openid = (string)ht["openid"];
            string auth_code = (string)ht["auth_code"];
            string id_bill = (string)ht["id_bill"];

            // The null-conditional guards a member whose baseinfo is null; id_hy then stays null
            // on the head and receipt rows.
            string id_hy = member.baseinfo?.id;
            string membercard = member.baseinfo?.membercard;
            Log.Info("     参数验证完成");
            //验证支付方式是否可用，获取可用支付方式id
            Log.Info("     开始读取支付表");
            // The pay method's id is the first Tb_Pay row whose flag_type equals the numeric
            // pay_type; with no such row the sale is refused before anything is written.
            Tb_PayDAL tb_payDAL = new Tb_PayDAL(dbType);
            List<Tb_Pay> tb_Pays = tb_payDAL.GetList();
            string id_pay = tb_Pays.FirstOrDefault(t => t.flag_type == (int)pay_type)?.id;
            if (string.IsNullOrEmpty(id_pay))
            {
                br.Success = false;
                br.Message.Add("商家暂未启用此支付方式，请使用其他支付方式！");
                Log.Info($"     {br.Message.FirstOrDefault()}flag_type：{(int)pay_type}");
                return br;
            }
            // One timestamp string is shared by the head rq/rq_create, each body row and the
            // receipt row, so all rows of the bill carry the same time.
            string currentDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            Log.Info("     单据保存时间：" + currentDate);
            string dh = string.Empty;
            // A caller-supplied out_trade_no becomes the bill number so it matches the payment's
            // trade number; otherwise a new number is generated.
            if (ht.ContainsKey("out_trade_no") && ht["out_trade_no"] != null && !string.IsNullOrEmpty(ht["out_trade_no"] + ""))
            {
                dh = ht["out_trade_no"].ToString();
            }
            else
            {
                dh = BuildBillNumber;
            }
            Log.Info("     产生零售单号：" + dh);
            Log.Info("     单头id：" + id_bill);
            //整理head, body数据
            decimal je_yeys = lines.Sum(t => t.je_ys);//商品id数据行金额累加和
            decimal czk_je_ye = 0;
            decimal je_yingshou = lines.Sum(t => t.je_ys);//商品应收金额
            // Example: with a total of 12.37 and a mode that drops the jiao and fen, MoLing
            // returns 0.37 and leaves je_yingshou at 12.00.
            decimal je_ml = MoLing(ref je_yingshou);//抹零金额，同时商品应收金额变为末尾取整后金额
            Log.Info($"     应付总金额：{je_yingshou}");
            string bm_djlx = FlagDjlx.零售单.ToString();
            string bz = string.Empty;
            // When the local key is set, bz becomes "s" + key + the bill number without its
            // leading shop code.
            string local = GetLocalList("frxs_storesyscode");// the partner keys are frxs_*
            if (!string.IsNullOrEmpty(local))
            {
                // Remove throws ArgumentOutOfRangeException when dh is shorter than bm_shop.
                // Example: bm_shop "S01", dh "S010007", local "X" gives "sX0007".
                bz = $"s{local}{dh.Remove(0, bm_shop.Length)}";
            }
            //计算会员积分
            decimal je_jfdkzf = 0;
            // Runs before the head is built because the per-line jf_sp values and je_jfdkzf it
            // fills feed jf_sp_mxtotal and jf_yd_mxtotal.
            new MemberBLL().CalculationIntegral(member, new List<Td_Pos_Sk>(), ref lines, ref je_jfdkzf);
            Log.Info("     开始处理单头");
            // je_ys and je_ss both hold the rounded amount, and je_yh_total adds the rounding to
            // the line discounts. zk fixed at 1 makes the discount-rate term of the later total
            // check zero.
            Td_Pos_1 head = new Td_Pos_1
            {
                id_shop = id_shop,
                id = id_bill,
                dh = dh,
                bm_djlx = bm_djlx,
                bm_djlx_origin = "",
                bz = bz,
                flag_type = 1,
                id_bill_origin = "",
                id_hy = id_hy,
                id_jbr = "",
                id_lsjb = this.id_lsjb,
                id_lszd = this.id_lszd,
                id_user = this.id_user,
                je_cl = 0, //抹零金额
                paihao = "", //排号的值
                je_mxtotal = Utility.DecimalExtension.Digit(lines.Sum(t => t.dj * t.sl), je_digit), //数据行零售金额累加和
                je_ys_mxtotal = je_yeys, //数据行应收金额累加和
                je_ys = je_yingshou,
                je_ss = je_yingshou,
                je_yhzd = je_ml,
                je_yh_mxtotal = lines.Sum(t => t.je_yh_total),
                je_yh_total = lines.Sum(t => t.je_yh_total) + je_ml,
                je_zh = 0,
                jf_sp_mxtotal = lines.Sum(t => t.jf_sp),
                jf_yd_mxtotal = lines.Sum(t => t.jf_sp) + je_jfdkzf,  // 保存单据时只计算商品积分规则获取积分和单据折扣获取的积分，单据抵扣积分或代金券抵扣积分会到支付成功后计算，
                rq = currentDate,
                rq_create = currentDate,
                softversion = VersionUtil.webversion,
                zk = 1m
            };

            Log.Info("     开始处理单体");
            //单体
            List<Td_Pos_2> body = new List<Td_Pos_2>();


            // Spreads the rounding amount over lines in proportion to each line's je; ysml_summary
            // tracks what earlier lines received so the highest-xh line can take the remainder.
            decimal shiji_je_ml = je_ml;//应收整单优惠
            decimal ysml_summary = 0m;
            foreach (var item in lines)
            {
                // A line with je of 0 gets no share and keeps its existing je_yh_fp on the Line,
                // though its body row gets 0.
                decimal ysml = 0;//分摊到单行商品优惠后的数值
                if (item.je != 0)
                {
                    decimal je_ml_temp = Utility.DecimalExtension.Digit(item.je * (shiji_je_ml / lines.Sum(t => t.je)), je_digit);
                    // Giving the remainder to one line absorbs the rounding loss of the
                    // proportional shares; the share computed for that line still goes into
                    // ysml_summary.
                    if (item.xh == lines.Max(a => a.xh))//行号最大的数据行取剩余未分摊的优惠
                    {
                        ysml += shiji_je_ml - ysml_summary;
                    }
                    else
                    {
                        ysml += je_ml_temp;
                    }
                    ysml_summary += je_ml_temp;
                    // With one line the whole rounding goes to it, overriding whatever the branch
                    // above set.
                    if (lines.Count() == 1)//只有一行商品时分摊优惠等于优惠合计
                    {
                        ysml = shiji_je_ml;
                    }
                    // Written back to the Line as well, because the payment step later prices each
                    // good as je_ys minus je_yh_fp.
                    item.je_yh_fp = ysml;
                }

                // Body rows copy the line's amounts; je_yh is always 0 here, which the per-row
                // check below relies on.
                Td_Pos_2 t1 = new Td_Pos_2
                {
                    id = Guid.NewGuid().ToString(),
                    id_bill = head.id,
                    bz = item.bz,
                    zk = item.zk,
                    dj = item.dj,
                    dj_hy = item.dj_hy,
                    dj_ls = item.dj_ls,
                    dj_tj = item.dj_tj_cx,
                    dw = item.dw,
                    id_billcx = item.id_billcx,
                    id_billcx_zsz = item.id_billcx_zsz,
                    id_shop = item.id_shop,
                    id_shopsp = item.id_shopsp,
                    id_sp = item.id_sp,
                    id_timecard = "",
                    je = item.je,
                    je_yh = 0m,
                    je_yh_cx = item.je_yh_cx,
                    je_yh_cx_zsz = item.je_yh_cx_zsz,
                    je_yh_fp = ysml,
                    je_yh_total = item.je_yh_total,
                    je_ys = item.je_ys,
                    je_zk = item.je_zk,
                    jf_sp = item.jf_sp,
                    jf_yd = 0,
                    rq_create = currentDate,
                    rulename_cx = item.cx_rule_name,
                    rulename_cx_zsz = item.rulename_cx_zsz,
                    sl = item.sl,
                    sl_cx = item.sl_cx,
                    sl_cx_zsz = item.sl_cx_zsz,
                    xh = item.xh
                };

                body.Add(t1);
            }
            //构造异常单据，如果后面操作有异常，事务回滚后依然会保存异常单据
            Ts_Exception ts_exception = new Ts_Exception
            {
                bz = "自助收银异常单据",
                dh = dh,
                dh_trade_no = dh,
                flag_solved = 0,
                flag_type = (int)pay_type,
                id = Guid.NewGuid().ToString(),
                id_bill = id_bill,
                rq_create = DateTime.Now
            };
            //保存单据
            br = Transaction((conn, tran) =>
            {
                // Head, body and the Ts_Exception record are inserted before the checks run, all
                // on the same connection and transaction.
                Log.Info("     开始插入单头");
                //插入单头
                conn.Insert(head, tran);
                Log.Info("     开始插入单体");
                // Inserts the body rows in batches of 500 per statement.
                conn.BatchInsert(body, 500, tran);

                Log.Info("     开始保存单据到异常表");
                //保存到异常单据表
                conn.Insert(ts_exception, tran);
                Log.Info("     开始数据校验");
                // Each row must satisfy je = dj × sl (or je / dj = sl), je_zk = sl × dj × zk (or
                // the inverse), je_yh_total = je_yh + je_yh_cx + je_yh_cx_zsz + (je − je_zk), and
                // je_ys = je − je_yh_total. Example: dj 2.50, sl 3, je 7.50 passes the first pair.
                foreach (var item in body)
                {
                    decimal djsldj = Utility.DecimalExtension.Digit(item.dj * item.sl, je_digit);
                    decimal je = Utility.DecimalExtension.Digit(item.je, je_digit);//单行金额
                    // A dj of 0 is replaced by 1 to avoid dividing by zero, and shiji_sl is then
                    // 0, so a zero-price row passes this pair only when its je rounds to 0.
                    decimal jedj = Utility.DecimalExtension.Digit(item.je / (item.dj == 0 ? 1 : item.dj), sl_digit);
                    decimal shiji_sl = Utility.DecimalExtension.Digit(item.dj == 0 ? 0 : item.sl, sl_digit);

                    decimal sldj = Utility.DecimalExtension.Digit(item.sl * item.dj * item.zk, je_digit);
                    decimal je_zk = Utility.DecimalExtension.Digit(item.je_zk, je_digit);
                    decimal jezkdj = Utility.DecimalExtension.Digit(item.je_zk / (item.dj == 0 ? 1 : item.dj) / item.zk, sl_digit);
                    //实际相减后优惠记录
                    decimal je_yh_total_row = item.je_yh_total;
                    //其他优惠项记录
                    decimal je_yh_total_temp = item.je_yh + item.je_yh_cx + item.je_yh_cx_zsz + (je - je_zk);
                    //实际相减后应收记录
                    decimal je_ys_row = item.je_ys;
                    //数据行中应收记录
                    decimal je_ys_temp = item.je - item.je_yh_total;

                    // Each pair of amount checks fails only when both the product form and the
                    // quotient form disagree, so a rounding mismatch in one form alone is
                    // tolerated.
                    if ((djsldj != je && jedj != shiji_sl) || (sldj != je_zk && jezkdj != shiji_sl) || je_yh_total_row != je_yh_total_temp || je_ys_row != je_ys_temp)
                    {
                        Log.Info($"     商品明细计算不正确：dj*sl{djsldj}={je}" +
                            $"  je/dj{jedj}={shiji_sl}" +
                            $"  sl*dj{sldj}={je_zk}" +
                            $"  je/dj{jezkdj}={shiji_sl}" +
                            $"  je_yh_total{je_yh_total_row}={je_yh_total_temp}" +
                            $"  je_ys{je_ys_row}={je_ys_temp}");
                        // Stops at the first bad row and reports its xh; Success false makes
                        // SavePos return before any payment.
                        br.Message.Add($"第{item.xh}行商品明细的运算规则不正确");
                        br.Success = false;
                        return br;
                    }
                }

                // Head totals must equal the body sums after rounding to je_digit: the gross
                // amount, then the line discounts, then the line receivables.
                decimal h_je_ys_mxtotal = Utility.DecimalExtension.Digit(head.je_mxtotal, je_digit);
                decimal b_je_ys_mxtotal = Utility.DecimalExtension.Digit(body.Sum(t => t.je), je_digit);
                if (h_je_ys_mxtotal != b_je_ys_mxtotal)
                {
                    string str = $"明细总金额：{b_je_ys_mxtotal}\r不等于表头商品总金额：{h_je_ys_mxtotal}";
                    Log.Info(str);
                    br.Message.Add(str);
                    br.Success = false;
                    return br;
                }
                decimal h_je_yh_mxtotal = Utility.DecimalExtension.Digit(head.je_yh_mxtotal, je_digit);
                decimal b_je_yh_mxtotal = Utility.DecimalExtension.Digit(body.Sum(t => t.je_yh_total), je_digit);
                if (h_je_yh_mxtotal != b_je_yh_mxtotal)
                {
                    string str = $"明细总优惠：{b_je_yh_mxtotal}\r不等于表头商品总优惠：{h_je_yh_mxtotal}";
                    Log.Info(str);
                    br.Message.Add(str);
                    br.Success = false;
                    return br;
                }
                decimal h_je_ys_mxtotal1 = Utility.DecimalExtension.Digit(head.je_ys_mxtotal, je_digit);
                decimal b_je_ys_mxtotal1 = Utility.DecimalExtension.Digit(body.Sum(t => t.je_ys), je_digit);
                if (h_je_ys_mxtotal1 != b_je_ys_mxtotal1)
                {
                    string str = $"明细总应收：{b_je_ys_mxtotal1}\r不等于表头商品应收：{h_je_ys_mxtotal1}";
                    Log.Info(str);
                    br.Message.Add(str);
                    br.Success = false;
                    return br;
                }
                decimal je_yh_total = head.je_yh_total;
                decimal je_yhzd_temp = head.je_yhzd;
                decimal zk = head.zk;
                // With zk 1 the first term is 0, so this requires je_yh_total = je_yhzd +
                // je_yh_mxtotal, which is how the head was built.
                decimal je_yh_totalzd = Utility.DecimalExtension.Digit(h_je_ys_mxtotal1 * (1 - zk), je_digit) + je_yhzd_temp + h_je_yh_mxtotal;
                if (je_yh_total != je_yh_totalzd)
                {
                    string str = $"整单总优惠：{h_je_yh_mxtotal}\r与其他优惠汇总不相等：{je_yh_totalzd}";
                    Log.Info(str);
                    br.Message.Add(str);
                    br.Success = false;
                    return br;
                }
                decimal je_ys = Utility.DecimalExtension.Digit(head.je_ys, je_digit);
                // Holds when each line has je_ys = je − je_yh_total and the gross total matches,
                // because je_ys was set to that sum minus the rounding.
                decimal h_je_yingsou = Utility.DecimalExtension.Digit(h_je_ys_mxtotal - je_yh_total, je_digit);
                if (je_ys != h_je_yingsou)
                {
                    string str = $"应收金额：{je_ys}\r不等于明细总金额减整单总优惠：{h_je_yingsou}";
                    Log.Info(str);
                    br.Message.Add(str);
                    br.Success = false;
                    return br;
                }
                // je_yh_total − je_yh_mxtotal is the rounding amount, so the per-line shares
                // spread above must add back up to exactly it.
                decimal b_je_yingsou = Utility.DecimalExtension.Digit(je_yh_total - h_je_yh_mxtotal, je_digit);
                decimal b_je_yingsou_sum = Utility.DecimalExtension.Digit(body.Sum(t => t.je_yh_fp), je_digit);
                if (b_je_yingsou_sum != b_je_yingsou)
                {
                    string str = $"整单优惠金额：{b_je_yingsou}\r不等于明细商品优惠分摊金额：{b_je_yingsou_sum}";
                    Log.Info(str);
                    br.Message.Add(str);
                    br.Success = false;
                    return br;
                }
                Log.Info("     数据校验结束");
                return br;
            }, FlagDbType.SQLite, System.Data.IsolationLevel.ReadCommitted);
            // A failed check ends the sale here, so payment is never attempted for a bill whose
            // totals disagree.
            if (!br.Success)
            {
                return br;
            }
            //支付业务
            string pay_dh = string.Empty;
            //调用支付业务
            br = Transaction((conn, tran) =>
            {
                // interbr_data_ht keeps the payment gateway's returned data so a failure can hand
                // it back to the caller in br.Data.
                Log.Info("     开始执行支付业务");
                Hashtable interbr_data_ht = new Hashtable();
                try
                {
                    // PayType's names for one payment are aliases of one value, so ToString() may give any
                    // of them: the payment class is chosen by the value.
                    BasePayBLL payService = ReflectUtil.Create<BasePayBLL>(pay_type switch { PayType.储值卡 => "CzkPayBLL", PayType.支付宝 => "AliPayBLL", PayType.微信 => "WxPayBLL", PayType.UnionScan => "YsfPayBLL", PayType.WechatFace => "WxFacePayBLL", _ => pay_type.ToString() });
                    decimal je_pay = Utility.DecimalExtension.Digit(head.je_ys, je_digit);
                    // Each line becomes one good with quantity 1, priced in cents as je_ys −
                    // je_yh_fp, truncated by the int cast. Example: je_ys 10.02, je_yh_fp 0.02
                    // gives 1000.
                    var pay_good = lines.Select(t => new PayGoods
                    {
                        goods_id = t.barcode.DelQuota(),
                        goods_name = t.barcode.DelQuota(),
                        quantity = 1,
                        price = (int)((t.je_ys - t.je_yh_fp) * 100)
                    });
                    // The amount charged must equal the sum of the goods' prices in cents.
                    // Truncation per line can make them differ even when the decimal totals agree,
                    // and then nothing is charged.
                    int goods_sum = pay_good.Sum(t => t.price);
                    int head_je_ys = (int)(je_pay * 100);
                    if (head_je_ys != goods_sum)
                    {
                        br.Success = false;
                        br.Message.Add("单头与明细汇总金额不一致，不能支付！");
                        Log.Info($"     {br.Message.FirstOrDefault()} head_je_ys={head_je_ys}分 body_je_ys={goods_sum}分");
                        // This throw is caught by the outer catch below, which appends a second
                        // message and rethrows.
                        throw new ResultException(br);
                    }

                    string json_data = JsonConvert.SerializeObject(pay_good);
                    Hashtable pay_ht = new Hashtable
                    {
                        {"json_data",json_data },//单据商品信息
                        {"je_pay",je_pay },//支付金额
                        {"auth_code",auth_code },//授权码
                        {"pay_type",(int)pay_type },//支付方式
                        {"dh",dh },//单号
                        { "id_bill",id_bill},//单据id
                        {"member",member },//会员信息
                        {"flag_type",head.flag_type },//销售终端类型
                        {"id_hy",id_hy },//会员id
                        {"openid",openid },
                        {"bm_djlx",head.bm_djlx }
                    };
                    //调用支付
                    br = payService.Pay(pay_ht);

                    //支付有返回支付接口返回的数据时
                    if (!br.Success && pay_type != PayType.储值卡)
                    {
                        // For card, QR and face payments, a failure that returns gateway data is
                        // treated as possibly pending and is polled.
                        Hashtable temp;
                        if ((temp = br.Data as Hashtable) != null)
                        {
                            interbr_data_ht = temp;
                            // Polls up to pay_query_count times, waiting 5 seconds after each
                            // unsuccessful query. A success stops the loop and takes the
                            // transaction id as pay_dh.
                            for (int i = 1; i <= pay_query_count; i++)
                            {
                                br = PaymentBLL.QueryPayResult(temp);
                                //如果支付成功
                                if (br.Success)
                                {
                                    PayResultQuery temp1;
                                    if ((temp1 = br.Data as PayResultQuery) == null)
                                        break;
                                    else
                                        pay_dh = temp1.transaction_id;//获取流水号
                                    break;
                                }
                                // Only when the first query fails with code 20004 is the payment
                                // sent again; a failed resend moves straight to the next query
                                // without waiting.
                                var temp2 = br.Data as PayResultQuery;
                                //首次查询返回20004时重新发起支付
                                if (temp2 != null && i == 1 && !br.Success && temp2.code == "20004")
                                {
                                    br = payService.Pay(pay_ht);
                                    if (!br.Success)
                                        continue;
                                    else
                                        break;
                                }
                                // Example: with pay_query_count 3 and every query failing, the
                                // loop spends about 15 seconds in waits before the final query
                                // below.
                                System.Threading.Thread.Sleep(5 * 1000);
                            }
                            // One extra query after the loop gives a slow payment a last chance
                            // before the sale is treated as failed.
                            if (!br.Success)
                            {
                                Log.Info("再一次查询支付订单结果");
                                br = PaymentBLL.QueryPayResult(temp);
                            }
                        }
                    }
                    try
                    {
                        var ts = new { je_ye = 0m, je_qm = 0m, je_qm_zs = 0m, je_zs = 0m };
                        // Only a successful stored-value card payment has its returned balance
                        // parsed; the other pay types leave czk_je_ye at 0.
                        if (br.Success && br.Data != null && pay_type == PayType.储值卡)
                        {
                            ts = JsonConvert.DeserializeAnonymousType(br.Data + "", ts);
                            if (ts != null)
                            {
                                // The receipt's je_ye is the card's total balance after payment,
                                // base plus bonus part; e.g. 80 + 5 gives 85.
                                czk_je_ye = (ts.je_qm + ts.je_qm_zs);
                                // the member the receipt prints with takes the balance after the payment
                                member.je = new Je { je_qm = ts.je_qm, je_qm_zs = ts.je_qm_zs };
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A balance that cannot be parsed is only logged; the payment still counts
                        // as successful.
                        Log.Info("解析支付后储值卡余额异常" + ex.Message);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in the payment block, including the ResultException thrown
                    // above, ends up here and is rethrown with the gateway data attached.
                    Log.Error("     支付服务异常，支付失败：" + ex);
                    br.Success = false;
                    br.Message.Add("支付服务异常，支付失败！");
                    br.Data = interbr_data_ht;
                    throw new ResultException(br);
                }
                // A payment that is still unsuccessful after polling aborts the second transaction
                // by throwing, so no receipt row is written.
                if (!br.Success)
                {
                    Log.Error("     支付不成功，回滚事务，异常单据id=" + id_bill);
                    throw new ResultException(br);
                }
                #region 插入信息
                Log.Info("     执行支付业务结束");
                Log.Info("     开始插入收款表");
                // pay_dh is set only from a successful poll; a payment that succeeds on the first
                // call leaves dh_pay empty.
                Td_Pos_Sk sk = new Td_Pos_Sk
                {
                    id = Guid.NewGuid().ToString(),
                    bm_yhq = "",

                    dh_pay = pay_dh,
                    flag_sk = 1,
                    id_bill = head.id,
                    id_hy = head.id_hy,
                    id_pay = id_pay,
                    id_shop = id_shop,
                    id_yhq = "",

                    je = je_yingshou,
                    je_ye = czk_je_ye,
                    membercard = membercard,
                    rq_create = currentDate,
                    xh = 1
                };

                // The receipt amount is the rounded receivable, which the payment step has already
                // checked against the charged amount in cents.
                conn.Insert(sk, tran);
                Log.Info("     执行保存POS单据业务完成");
                // the receipt line goes under td_pos_sk, the name PosHandle reads
                br.Data = JsonConvert.SerializeObject(new { head, td_pos_sk = sk });
                return br;
                #endregion
            }, FlagDbType.SQLite, System.Data.IsolationLevel.ReadCommitted);
            return br;
        }

        /// <summary>
        /// 保存流水表
        /// </summary>
        /// <param name="id_bill"></param>
        /// <returns></returns>
        public BaseResult SaveLs(string id_bill)
        {
            // Doubles single quotes because the bill id is concatenated into the SQL strings
            // below. Every copy runs in one transaction, and the upload queue entry is added after
            // it completes.
            string sql_id_bill = (id_bill + "").Replace("'", "''");
            BaseResult br = Transaction((conn, tran) =>
            {
                BaseResult basebr = new BaseResult();
                basebr.Success = true;
                Log.Info("     开始保存LS单据");
                string sql_ls1 = @"insert into td_ls_1(dh,id,id_shop, rq, id_bill_origin, zk,id_lszd,id_lsjb,id_hy, je_yhzd, je_ys, je_ss, je_zh, id_user, je_yh_mxtotal, je_yh_total,je_mxtotal,je_ys_mxtotal,bm_djlx,bm_djlx_origin,bz,jf_sp_mxtotal,jf_yd_mxtotal,paihao,flag_type,je_cl,id_jbr,softversion,rq_create)
                select dh,id,id_shop, rq, id_bill_origin, zk,id_lszd,id_lsjb,id_hy, je_yhzd, je_ys, je_ss, je_zh, id_user, je_yh_mxtotal, je_yh_total, je_mxtotal,je_ys_mxtotal,bm_djlx,bm_djlx_origin,bz,jf_sp_mxtotal,jf_yd_mxtotal,paihao,flag_type,je_cl,id_jbr,softversion,rq_create
                from td_pos_1 
                where id ='" + sql_id_bill + "';";
                // The bill's td_ls_1 row and upload queue entry (queued again below) from an earlier
                // run are deleted first, so running this again neither collides nor queues it twice.
                conn.Execute("delete from td_ls_1 where id = @id_bill; delete from td_id_bill where id = @id_bill;", new { id_bill }, tran);
                // Copies the head with INSERT … SELECT, so the ledger row repeats the td_pos_1
                // columns exactly.
                conn.Execute(sql_ls1, tran);
                // Old body and receipt ledger rows are cleared only when some exist, so a second
                // run leaves one copy instead of duplicates.
                if (conn.Count("select count(1) from td_ls_2 where id_bill ='" + sql_id_bill + "'", null, tran) > 0)
                {
                    conn.Execute("delete from td_ls_2 where id_bill ='" + sql_id_bill + "'", tran);
                }
                string sql_ls2 = @"insert into td_ls_2(id_shop, id,id_bill,xh, id_shopsp,id_sp,sl,dj,dj_ls,dj_hy,zk,je, je_zk,je_yh,je_yh_total, je_yh_fp, je_ys, jf_sp,jf_yd,bz,dw,sl_cx,  
                id_billcx, rulename_cx, je_yh_cx, sl_cx_zsz, id_billcx_zsz, je_yh_cx_zsz, rulename_cx_zsz,dj_tj,rq_create)		
                select id_shop, id,id_bill,xh, id_shopsp,id_sp,sl,dj,dj_ls,dj_hy,zk,je, je_zk,je_yh, je_yh_total,je_yh_fp, je_ys,jf_sp,jf_yd, bz, dw, sl_cx,  
                id_billcx,rulename_cx, je_yh_cx, sl_cx_zsz,id_billcx_zsz,je_yh_cx_zsz,rulename_cx_zsz, dj_tj,rq_create
                from td_pos_2  
                where id_bill ='" + sql_id_bill + "';";
                // Body rows keep their td_pos_2 ids and xh values in td_ls_2.
                conn.Execute(sql_ls2, tran);
                if (conn.Count("select count(1) from td_ls_sk where id_bill ='" + sql_id_bill + "'", null, tran) > 0)
                {
                    conn.Execute("delete from td_ls_sk where id_bill ='" + sql_id_bill + "'", tran);
                }
                string sql_ls_sk = @"insert into td_ls_sk(id_shop, id,id_bill,xh, id_pay,je, flag_sk,id_hy,membercard,je_ye,dh_pay,id_yhq,bm_yhq,rq_create)
                select id_shop, id,id_bill,xh,id_pay,je,flag_sk,id_hy,membercard,je_ye,dh_pay,id_yhq,bm_yhq,rq_create
                from td_pos_sk
                where id_bill ='" + sql_id_bill + "';";
                // Receipt rows are copied last; CheckData reads them from td_ls_sk, not from
                // td_pos_sk.
                conn.Execute(sql_ls_sk, tran);
                Log.Info("     保存LS单据成功");
                return basebr;
            }, FlagDbType.SQLite, System.Data.IsolationLevel.ReadCommitted);
            // The local settings are read after the transaction, so the switch below decides only
            // whether the bill is queued.
            Ts_LocalDAL localDAL = new Ts_LocalDAL(dbType);
            var localList = localDAL.Get();
            // A missing local list or key becomes an empty string, which leaves the bill unqueued.
            string open_frxs_api = localList?.FirstOrDefault(t => t.bm == "frxs_api")?.value;// the partner upload switch is the local key frxs_api
            if (open_frxs_api == null)
            {
                open_frxs_api = string.Empty;
            }
            //请求了接口上传数据才会存这条数据，否则不需要存
            if (open_frxs_api == "1" && br.Success)
            {
                // Queues the bill only when uploads are on and the copy succeeded, re-adding the
                // entry deleted at the start of the copy.
                Td_Id_BillDAL id_BillDAL = new Td_Id_BillDAL(FlagDbType.SQLite);
                id_BillDAL.Add(new Td_Id_Bill { id = id_bill, rq = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
            }
            return br;
        }
        /// <summary>
        /// 校验数据完整性
        /// </summary>
        /// <param name="id_bill"></param>
        /// <returns></returns>
        public BaseResult CheckData(string id_bill)
        {
            // The id is quote-escaped for the concatenated queries and both sums are read in one
            // transaction.
            string sql_id_bill = (id_bill + "").Replace("'", "''");
            BaseResult br = Transaction((conn, tran) =>
            {
                BaseResult basebr = new BaseResult();
                basebr.Success = true;
                Log.Info("     开始检查LS单据");
                // A missing head row or a null receipt sum parses as 0 through TryParse. So a bill
                // with neither row passes, and a bill with only one of them fails.
                // the sums are read as plain values, not as Td_Pos_1 entities
                string sql_zd = "select ifnull(je_ys,0) from td_pos_1 where id ='" + sql_id_bill + "';";
                object objje_ys = conn.ExecuteScalar(sql_zd, tran);
                string sql_sk = "select sum(je) from td_ls_sk where id_bill ='" + sql_id_bill + "';";
                object objje_sk = conn.ExecuteScalar(sql_sk, tran);
                decimal.TryParse(objje_ys + "", out decimal je_ys);
                decimal.TryParse(objje_sk + "", out decimal je_sk);
                // Both values are rounded to je_digit before comparing, so 12.30 and 12.3 count as
                // equal.
                je_ys = Utility.DecimalExtension.Digit(je_ys, je_digit);
                je_sk = Utility.DecimalExtension.Digit(je_sk, je_digit);
                // Only the head receivable and the receipt total are compared; the body rows are
                // not checked here.
                if (je_ys != je_sk)
                {
                    basebr.Success = false;
                    basebr.Message.Add($"收款表金额汇总：{je_sk}不等于表头应收：{je_ys}");
                    return basebr;
                }
                Log.Info("     检查LS单据结束");
                return basebr;
            }, FlagDbType.SQLite, System.Data.IsolationLevel.ReadCommitted);
            return br;
        }

        /// <summary>
        /// 抹零计算
        /// </summary>
        /// <param name="yingshou"></param>
        /// <returns></returns>
        public decimal MoLing(ref decimal yingshou)
        {
            // Returns the rounding amount removed and lowers yingshou by it; an unset or unknown
            // pos_ml value changes nothing.
            string type = Ts_Parm_ShopBLL.GetParmPos("pos_ml")?.parmvalue;
            decimal yingshou_new = 0;
            decimal ysml = 0;
            switch (type)
            {
                case "0"://不抹零
                    yingshou_new = yingshou;
                    break;
                case "1":// 抹角
                    // ysml is the part cut off by Digit; it is later subtracted from yingshou, so
                    // yingshou ends equal to yingshou_new.
                    yingshou_new = Utility.DecimalExtension.Digit(yingshou, 1, false);
                    ysml = yingshou - yingshou_new;
                    break;
                case "2":// 抹分
                    yingshou_new = Utility.DecimalExtension.Digit(yingshou, 0, false);
                    ysml = yingshou - yingshou_new;
                    break;
                case "3":// 四舍抹角分 
                    // Modes 3 and 4 call Digit without the false flag; when that rounds up, ysml
                    // is negative and the receivable grows.
                    yingshou_new = Utility.DecimalExtension.Digit(yingshou, 1);
                    ysml = yingshou - yingshou_new;
                    break;
                case "4":// 四舍抹分
                    yingshou_new = Utility.DecimalExtension.Digit(yingshou, 0);
                    ysml = yingshou - yingshou_new;
                    break;
                case "5"://5 角以下不计
                    // Example: for 12.37, when Digit(12.37, 1, false) gives 12.3, the remainder
                    // 0.07 reaches 0.05, so the new amount is 12.35 and ysml is 0.02.
                    if (yingshou - Utility.DecimalExtension.Digit(yingshou, 1, false) >= 0.05m)
                    {
                        yingshou_new = Utility.DecimalExtension.Digit(yingshou, 1, false) + 0.05m;
                    }
                    else
                    {
                        yingshou_new = Utility.DecimalExtension.Digit(yingshou, 1, false);
                    }
                    ysml = yingshou - yingshou_new;
                    break;
                case "6":// 5 分以下不计
                    // Same rule one place higher: with 12.70 and Digit(12.70, 0, false) giving 12,
                    // the remainder 0.70 reaches 0.5, so the new amount is 12.5 and ysml is 0.20.
                    if (yingshou - Utility.DecimalExtension.Digit(yingshou, 0, false) >= 0.5m)
                    {
                        yingshou_new = Utility.DecimalExtension.Digit(yingshou, 0, false) + 0.5m;
                    }
                    else
                    {
                        yingshou_new = Utility.DecimalExtension.Digit(yingshou, 0, false);
                    }
                    ysml = yingshou - yingshou_new;
                    break;
                default://不处理
                    yingshou_new = yingshou;
                    break;
            }
            // Subtracting ysml rather than assigning yingshou_new keeps the returned rounding and
            // the adjusted amount consistent.
            yingshou = yingshou - ysml;
            return ysml;
        }
    }
}
