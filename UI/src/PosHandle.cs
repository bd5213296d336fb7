/*
 * Runs a self-checkout sale once the customer has paid. It passes the basket, member and payment
 * details to SavePosSelfBLL.SavePos under a new bill id. Only when that succeeds does it carry out
 * the follow-up steps in order: a payment voice prompt, an optional door-open call, an optional
 * receipt print, then moving the bill to the LS tables, checking it and removing its exception
 * record. The door and print steps catch and log their own exceptions, so a failure there does not
 * stop the steps after them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BLL;
using log4net;
using Utility;
using Model;
using Model.Enums;

namespace UI
{
    public class PosHandle
    {
        private ILog Log = LogManager.GetLogger("SYSLOG");
        SavePosSelfBLL SavePosSelfBLL = new SavePosSelfBLL();
        /// <summary>
        /// A null lines list fails at once without saving anything, while an empty list is still
        /// passed on to SavePos. The caller gets back the result SavePos returned, and the later
        /// steps only log what happens.
        /// </summary>
        public BaseResult GoPay(Member member, List<Line> lines, PayType pay_type, string auth_code, string out_trade_no, string openid)
        {
            BaseResult br = new BaseResult() { Success = true };
            Log.Info("开始执行零售单据业务");
            if (lines == null)
            {
                br.Success = false;
                br.Message.Add("商品数据有误！");
                return br;
            }
            // This one bill id ties together the saved sale, the LS transfer, the data check and
            // the exception record that is deleted at the end.
            string id_bill = Guid.NewGuid().ToString();
            // SavePos receives everything it needs through this table, with pay_type stored as its
            // integer value.
            Hashtable hash = new Hashtable() {
                      { "lines", lines },
                      { "member",member },
                      { "pay_type",(int)pay_type },
                      { "auth_code", auth_code },
                      { "id_bill",id_bill },
                      { "openid",openid },
                      { "out_trade_no", out_trade_no },
                  };

            br = SavePosSelfBLL.SavePos(hash);
            if (br.Success)
            {
                string dh_pay = "";
                Td_Pos_Sk sk = new Td_Pos_Sk();
                Td_Pos_1 pos1 = new Td_Pos_1();
                try
                {
                    var saved = new { head = new Td_Pos_1(), td_pos_sk = new Td_Pos_Sk() };
                    // br.Data is turned into a string and parsed as JSON with head and td_pos_sk
                    // members. If parsing throws, the exception is swallowed and pos1 and sk keep
                    // the empty objects made above, so the voice prompt and receipt use their
                    // default values. JSON without td_pos_sk leaves sk null, which is why it is
                    // read with ?. below.
                    saved = JsonConvert.DeserializeAnonymousType(string.Concat(br.Data), saved);
                    pos1 = saved.head;
                    sk = saved.td_pos_sk;
                }
                catch (Exception)
                {
                }
                var sum_ys = pos1.je_ys;
                //支付完成语音
                new HardwareHandle().AsyncCall(Model.Enums.VoiceType.PayComplete, sum_ys);

                //检查是否开门接口
                var shopconfig = new Ts_Parm_ShopBLL().Get();
                var iskt = shopconfig.FirstOrDefault(t => t.parmcode == "iskt_self_opendoor")?.parmvalue;
                var self_set = new Ts_LocalBLL().Get();
                // self_set_is_yrzs holds four '|' separated fields: a flag, a string of weekday
                // digits, a start time and an end time. When the setting is missing, "0|||" keeps
                // all four indexes valid and leaves the rule switched off.
                var iskt_yrzs = self_set.FirstOrDefault(t => t.bm == "self_set_is_yrzs")?.value;
                if (string.IsNullOrEmpty(iskt_yrzs))
                {
                    iskt_yrzs = "0|||";
                }
                string[] iskt_yrzs_list = iskt_yrzs.Split('|');
                var yrzs_value = iskt_yrzs_list[0];
                var yrzs_day = iskt_yrzs_list[1];
                var yrzs_ksh = iskt_yrzs_list[2];
                var yrzs_jsh = iskt_yrzs_list[3];
                var curr = DateTime.Now;
                // DayOfWeek counts Sunday as 0, so this maps the day to 1 (Monday) through 7
                // (Sunday) to match the digits in the day field.
                int week = curr.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)curr.DayOfWeek;
                // The door call is skipped when the shop setting is not "1", or when the rule is
                // on and now falls on a listed day between the two times, both ends included. A
                // time-only string parses to that time today. For example, "1|135|08:00|20:00" on
                // a Wednesday at 10:00 gives week 3, "135" contains "3" and 10:00 is in range, so
                // there is no door call. The times are parsed only when the flag is "1", because
                // && stops earlier.
                if (iskt != "1" || (yrzs_value == "1" && yrzs_day.Contains(week.ToString()) && DateTime.Compare(curr, Convert.ToDateTime(yrzs_ksh)) >= 0 && DateTime.Compare(curr, Convert.ToDateTime(yrzs_jsh)) <= 0))
                {
                    Log.Info("     当前配置不调开门接口" + iskt_yrzs);
                }
                else if (iskt == "1")
                {
                    Log.Info("     调用开门接口");
                    // A failed door call is logged; the paid sale goes on to its ledger and receipt.
                    try
                    {
                        new SelfStoreBLL().SelfOpenDoor();
                    }
                    catch (Exception ex)
                    {
                        Log.Error("     开门接口异常：" + ex.Message);
                    }
                }


                //检查是否打印
                try
                {
                    dh_pay = sk?.dh_pay;
                    var localBLL = new Ts_LocalBLL();
                    var is_print = localBLL.Get().FirstOrDefault(t => t.bm == "self_set_is_print")?.value;
                    if (!string.IsNullOrEmpty(is_print))
                    {
                        var templatename = localBLL.Get().FirstOrDefault(t => t.bm == "self_set_printer")?.value;
                        var template_id = localBLL.Get().FirstOrDefault(t => t.bm == "self_set_template_id")?.value;
                        var print = "";
                        // Only the part after the first '|' counts, so "1|2" prints a receipt. A
                        // value with no '|' leaves print empty and nothing is printed.
                        string[] print_list = is_print.Split('|');
                        if (print_list.Length>1)
                        {
                            print = print_list[1];
                        }
                        
                        // template_id and templatename are split with no null check; if either
                        // setting is absent the exception is logged below and no receipt prints.
                        string[] template_id_list = template_id.Split('|');
                        // As with is_print, the template and printer settings use the part after
                        // '|' when there is one, and a value with no '|' is used whole.
                        if (template_id_list.Length > 1)
                        {
                            template_id = template_id_list[1];
                        }

                        string[] templatename_list = templatename.Split('|');
                        if (templatename_list.Length > 1)
                        {
                            templatename = templatename_list[1];
                        }

                        
                        if (print == "2")
                        {
                            Log.Info("     开始打印小票......");
                            // The receipt gets the parsed head and payment row, the basket as
                            // passed in, and the payment number or an empty string.
                            Hashtable hashPrint = new Hashtable() {
                            { "head", pos1 },
                            { "lines", lines },
                            { "sks", new List<Td_Pos_Sk>(){sk} },
                            { "member", member },
                            { "dh", dh_pay ??"" },
                            { "template_id",template_id },
                            { "printerName",templatename }
                        };

                            new PrinterBLL().Print_Zzsy(hashPrint);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("     打印小票异常：" + ex.Message);
                }


                Log.Info("     开始将POS数据转到LS表");
                // The LS transfer runs only after the voice, door and print steps. The exception
                // record for this bill is deleted only when both the transfer and the check
                // succeed; otherwise it stays.
                BaseResult resultls = SavePosSelfBLL.SaveLs(id_bill);
                if (resultls.Success)
                {
                    Log.Info("     检查数据库检查单据正确性");
                    BaseResult resultcheck = SavePosSelfBLL.CheckData(id_bill);
                    if (resultcheck.Success)
                    {
                        Log.Info("     开始移除异常单据");
                        new Ts_ExceptionBLL().Delete(id_bill);
                    }
                }
                Log.Info("零售单据业务执行完成");
            }
            return br;
        }
    }
}
