/*
 * Prints till receipts through the Utility.IPrinter interface, either as a fixed 58 mm layout or
 * by following a downloaded receipt template. Print_Zzsy builds the fixed layout from a Hashtable
 * that carries lines, member, order number and printer name, and hands the whole table to
 * Print_OnlineJzd whenever it carries a non-empty template_id. GetTemplate fetches the shop's
 * templates from the print-template service and stores them in PublicUtil._Print_Templates, and
 * Print_OnlineJzd looks templates up there by id, so GetTemplate has to have succeeded before
 * template printing can find anything. Print_OnlineJzd walks each template row and component,
 * draws images, the goods grid and the payment and promotion blocks itself, and asks
 * GetTemplateTextValue for the text of every other placeholder, repeating this for the configured
 * number of copies. Both print methods catch their own exceptions and report failure through the
 * returned BaseResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Text;
using System.Threading;
using DAL;
using Model;
using Model.Enums;
using Utility;

namespace BLL
{
    /// <summary>
    /// Business-logic class for receipt printing. Members it uses without declaring them, such as
    /// je_digit, sl_digit, dj_digit, zk_digit, shop, mc_shop, id_shop, id_masteruser and DoPost,
    /// are inherited through BaseBLL. The rounding digits it reads there decide how every amount,
    /// price and quantity on a template receipt is rounded.
    /// </summary>
    public class PrinterBLL : BaseBLL
    {
        /// <summary>
        /// 小票打印 
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public Model.BaseResult Print_Zzsy(System.Collections.Hashtable ht)
        {
            // The result starts as a success. Only the catch below sets it to false, unless the
            // template branch returns Print_OnlineJzd's own result instead.
            Model.BaseResult result = new BaseResult() { Success = true };

            try
            {
                // Appending "" turns a null template_id into an empty string, so a key with a null
                // value still takes the fixed layout below. Any non-empty id moves all printing to
                // the template path.
                if (ht.ContainsKey("template_id") && !string.IsNullOrEmpty(ht["template_id"] + ""))
                {
                    // The table is passed on unchanged, so the caller must also have filled in the
                    // keys that Print_OnlineJzd reads: head, lines, sks and member.
                    result = Print_OnlineJzd(ht);
                    return result;
                }

                // num is fixed at 1, so the layout below is printed exactly once per call.
                int num = 1;
                for (int i = 0; i < num; i++)
                {
                    // A missing or null "lines" entry makes the later foreach throw, and the catch
                    // turns that into Success = false. A missing "member" entry is simply treated
                    // as no member.
                    List<Line> dataset = (List<Line>)ht["lines"];
                    Member member = (Member)ht["member"];

                    //创建打印实例
                    string printerName = ht["printerName"].ToString();
                    System.Drawing.Printing.PrintDocument printDoc = new System.Drawing.Printing.PrintDocument();
                    printerName = string.IsNullOrEmpty(printerName) ? printDoc.PrinterSettings.PrinterName : printerName;

                    string hykh = "";
                    string hyname = "";

                    if (member != null)
                    {
                        // The card number is preferred. When membercard is exactly "" the phone
                        // number is printed in its place, while a null membercard stays null and
                        // prints as an empty value after the label.
                        hykh = (member.baseinfo?.membercard == "" ? member.baseinfo?.phone : member.baseinfo?.membercard);
                        hyname = member.baseinfo?.name;
                    }
                    // The order number is kept as an object and formatted with string.Format, so a
                    // null or missing "dh" prints as an empty value after "单号:".
                    object dh = ht["dh"];

                    // The fixed layout always uses 58 mm paper on the named printer, whatever
                    // template settings exist.
                    Utility.IPrinter iPrinter = new PrinterFactory().GetPrinter(printerName, PaperWidth.mm_58, null);
                    iPrinter.NewRow();
                    // The header line is 14 pt and centered across the full width. Every other
                    // line in this layout is 9 pt and left-aligned.
                    iPrinter.PrintText("自助收银系统", 14, System.Drawing.StringAlignment.Center, 1f, 0f, false);
                    iPrinter.NewRow();
                    iPrinter.PrintText(
                        "时间:" +
                        System.DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                        9, System.Drawing.StringAlignment.Near,
                        1f, 0f, false);
                    iPrinter.NewRow();
                    iPrinter.PrintText(
                        string.Format("单号:{0}", dh),
                        9, System.Drawing.StringAlignment.Near,
                        1f, 0f, false);
                    iPrinter.NewRow();
                    iPrinter.PrintText("会员:" + hyname, 9,
                        System.Drawing.StringAlignment.Near, 1f, 0f, false);
                    iPrinter.NewRow();
                    iPrinter.PrintText("会员卡号:" + hykh, 9,
                        System.Drawing.StringAlignment.Near, 1f, 0f, false);

                    // A separator line sets off the header block from the goods table.
                    iPrinter.NewRow();
                    iPrinter.PrintLine(9);

                    iPrinter.NewRow();
                    // The last two PrintText arguments are the width fraction and the start
                    // offset, in that order, so the header columns start at 0, 0.4, 0.2 and 0.7 of
                    // the paper width. The detail cells below use the same offsets, which keeps
                    // each value under its heading.
                    iPrinter.PrintText("品名", 9, System.Drawing.StringAlignment.Near, 1f, 0f, false);
                    iPrinter.PrintText("单价", 9, System.Drawing.StringAlignment.Near, 1f, 0.4f, false);
                    iPrinter.PrintText("数量", 9, System.Drawing.StringAlignment.Near, 1f, 0.2f, false);
                    iPrinter.PrintText("金额", 9, System.Drawing.StringAlignment.Near, 1f, 0.7f, false);

                    iPrinter.NewRow();

                    // jsnum counts pieces for the total at the bottom of the receipt.
                    int jsnum = 0;
                    foreach (var item in dataset)
                    {
                        // Each goods line takes two rows. The first holds the name with the
                        // barcode in parentheses across the full width, and the second holds
                        // price/unit, quantity and amount in the three columns.
                        iPrinter.PrintText(item.mc + "(" + item.barcode + ")", 9, System.Drawing.StringAlignment.Near, 1f, 0f, false);
                        iPrinter.NewRow();

                        iPrinter.PrintText(item.dj.Digit(2) + "/" + item.dw, 9, System.Drawing.StringAlignment.Near, 0.4f, 0.4f, false);
                        // the quantity keeps sl_digit places, as in the template layout
                        iPrinter.PrintText(item.sl.Digit(sl_digit).ToString("0.####"), 9, System.Drawing.StringAlignment.Near, 0.2f, 0.2f, false);
                        // The amount column uses je_ys, the receivable amount of the line, rounded
                        // to two places. The same field is summed for the total further down.
                        iPrinter.PrintText(item.je_ys.Digit(2).ToString(), 9, System.Drawing.StringAlignment.Near, 0.4f, 0.7f, false);

                        iPrinter.NewRow();

                        // Lines with flag_czfs 1 or 2 count as a single piece. Every other line
                        // adds its quantity cast to int, which truncates, so a quantity of 2.5
                        // adds 2 and 0.4 adds 0.
                        if (item.flag_czfs == 1 || item.flag_czfs == 2)
                        {
                            jsnum += 1;
                        }
                        else
                        {
                            jsnum += (int)item.sl;
                        }

                    }

                    iPrinter.PrintLine(9);
                    iPrinter.NewRow();

                    iPrinter.PrintText(string.Format("件数：{0}", jsnum), 9, StringAlignment.Near, 1f, 0f, false);
                    iPrinter.NewRow();

                    // The total is recomputed from the lines' je_ys instead of being read from an
                    // order head. For example, lines of 12.30 and 7.70 print "总金额：20.00" once
                    // Digit(2) has rounded the sum.
                    iPrinter.PrintText(string.Format("总金额：{0}", dataset.Sum(t => t.je_ys).Digit(2)), 9, StringAlignment.Near, 1f, 0f, false);
                    iPrinter.NewRow();

                    // The whole-order discount is the sum of each line's je_yh_total share,
                    // rounded to two places.
                    iPrinter.PrintText(string.Format("整单优惠：{0}", dataset.Sum(t => t.je_yh_total).Digit(2)), 9, StringAlignment.Near, 1f, 0f, false);
                    // Five filler rows, each followed by a new row, are printed after the last
                    // total and before the job is closed.
                    for (int j = 0; j < 5; j++)
                    {
                        iPrinter.PrintText(".\u200f\u200f\u200f\u200f\u200f\u200f\u200f", 9, System.Drawing.StringAlignment.Near, 1f, 0f, false);
                        iPrinter.NewRow();
                    }
                    // Finish closes the receipt that was built up on this printer instance. It is
                    // reached only when no earlier call has thrown.
                    iPrinter.Finish();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and the result reports the failure.
                Log.Error(ex);
                // Failure is reported only through Success. No message is added to the result,
                // unlike in Print_OnlineJzd.
                result.Success = false;
            }

            return result;

        }


        /// <summary>
        /// 
        /// 获取小票打印模板
        /// 收银后台添加模板后，调用该接口更新本地模板，供打印使用
        /// </summary>
        /// <returns></returns>
        public BaseResult GetTemplate()
        {
            // The Success state stays at the BaseResult default until the service answer has been
            // checked.
            Model.BaseResult result = new Model.BaseResult();

            // The request names the master user and shop of the current session, and type "7"
            // selects the receipt template kind on the service side.
            Dictionary<string, string> dictionary = new Dictionary<string, string>
            {
                {
                    "id_masteruser",
                    id_masteruser
                },
                {
                    "id_shop",
                    id_shop
                },
                {
                    "type",
                    "7"
                }
            };
            ServiceResult serviceResult = DoPost(ApiUrl.PrintTplService, dictionary);
            // A null answer from DoPost is a failure with no message added. The cached templates
            // are left as they were.
            if (serviceResult == null)
            {
                result.Success = false;
                return result;
            }
            // Only a service state of Done counts as success, but the message and data are copied
            // over in either case so the caller can show them.
            result.Success = (serviceResult.State == ServiceState.Done);
            result.Message.Add(serviceResult.Message);
            result.Data = serviceResult.Data;
            if (result.Success)
            {
                // On success the whole cache is replaced with the deserialized list, so templates
                // that the service no longer returns disappear. Print_OnlineJzd reads this list
                // when it looks up a template by id, and a failed fetch keeps the previous list.
                PublicUtil._Print_Templates = Utility.JsonConvert.DeserializeObject<List<Ts_Print_Template>>(result.Data.ToString());
            }
            return result;
        }

        /// <summary>
        /// 获取小票键打印数据
        /// </summary>
        /// <param name="head"></param>
        /// <param name="lines"></param>
        /// <param name="_sks"></param>
        /// <param name="component"></param>
        /// <param name="member"></param>
        /// <param name="czkye"></param>
        /// <param name="isPrint"></param>
        /// <param name="isTest"></param>
        /// <param name="isbuda"></param>
        /// <returns></returns>
        private string GetTemplateTextValue(Td_Pos_1 head, List<Line> lines, List<Td_Pos_Sk> _sks, Component component, Member member, decimal czkye, out bool isPrint, bool isTest = true, bool isbuda = false)
        {
            // Turns one template text component into the text to print and, through isPrint, tells
            // the caller whether to print it at all. isPrint starts as the component's isShow
            // flag, and many cases below clear it when there is nothing to show. pc and pd are
            // used only by the hy_zk case, as the threshold of 1 and the factor of 10.
            int pc = 1;
            int pd = 10;
            string str = string.Empty;
            isPrint = component?.isShow ?? false;

            // With isTest set, the template's own sample value is returned unchanged and no order
            // data is looked at. This early return also skips the 付款方式 check at the end of the
            // method.
            if (isTest)
            {
                return component.value;
            }
            else
            {
                // Placeholders have the form "#{key}", so "#{shop_name}" becomes "shop_name". A
                // null component or placeholder gives a null key, which matches no case and falls
                // to default.
                string key = component?.placeholder?.Replace("#{", "").Replace("}", "");
                try
                {
                    // Several cases use a label of the form "user_label or default text". Only an
                    // empty user_label picks the default, while a null user_label leaves the label
                    // blank before the colon. Cases with amounts also fall back to the default
                    // when the custom label already contains an ASCII or a full-width colon, so no
                    // label ends up with two colons.
                    switch (key)
                    {
                        case "shop_name":
                            str = shop?.mc;
                            break;
                        case "shop_address":
                            str = shop?.address;
                            break;
                        case "paihao":
                            // The table number is printed only when the head has one. Otherwise
                            // the result is an empty string, and the caller skips empty text.
                            string paihao = "牌号:";
                            if (string.IsNullOrEmpty(head?.paihao))
                            {
                                paihao = "";
                            }
                            str = paihao + head?.paihao;
                            break;
                        case "flag_type":
                            // flag_type 1 prints the dine-in text. Every other value, including 2,
                            // prints the delivery text.
                            str = (head?.flag_type == 1 ? "堂食" : (head.flag_type == 2 ? "外卖" : "外卖"));
                            break;
                        case "dh":
                            // Builds "label:order number" with an ASCII colon. Print_OnlineJzd
                            // later splits on that colon for the component labelled 单号 and drops
                            // the first four characters of the number.
                            str = $"{(component?.user_label == "" ? "订单号" : component?.user_label)}:{head?.dh}";
                            break;
                        case "syy":
                            // The cashier name comes from the logged-in user in LogonModel, not
                            // from the order head.
                            str = $"{(component?.user_label == "" ? "收银员" : component?.user_label)}:{LogonModel.user?.name}";
                            break;
                        case "fwy":
                            // The waiter's name is looked up by id_jbr through Tb_UserBLL. When
                            // the order has no such id, or no user is found for it, the line is
                            // hidden.
                            if (head?.id_jbr != null && head?.id_jbr != "")
                            {
                                Tb_User user = new Tb_UserBLL().GetItem(PrimaryKey.Create(head?.id_jbr));
                                if (user != null)
                                {
                                    str = $"{(component?.user_label == "" ? "服务员" : component?.user_label)}:{user?.name}";
                                    break;
                                }

                                isPrint = false;
                                break;
                            }

                            str = "";
                            isPrint = false;
                            break;
                        case "rq":
                            // Unlike the neighbouring cases, this one dereferences component and
                            // head without null checks and uses a full-width colon. Any exception
                            // is caught below and leaves str empty.
                            str = $"{((component.user_label == "") ? "时间" : component.user_label)}：{head.rq}";
                            break;
                        // Every member case hides its line when no member was passed in.
                        case "hy_name":
                            if (member == null)
                            {
                                str = "";
                                isPrint = false;
                                break;
                            }

                            string hyname = member.baseinfo?.name;
                            // With ischeck set the name is masked. A two-character name keeps its
                            // first character, as in "Ab" → "A*". Longer names replace only the
                            // second character, as in "Abcd" → "A*cd", and one-character names
                            // stay as they are.
                            if (component.ischeck)
                            {
                                if (hyname.Length == 2)
                                {
                                    hyname = hyname.Substring(0, 1) + "*";
                                }
                                else if (hyname.Length > 2)
                                {
                                    hyname = hyname.Substring(0, 1) + "*" + hyname.Substring(2);
                                }
                            }

                            str = $"{((component.user_label == "") ? "会员姓名" : component.user_label)}:{hyname}";
                            break;
                        case "hy_phone":
                            if (member == null)
                            {
                                str = "";
                                isPrint = false;
                                break;
                            }

                            string hyphone = member.baseinfo?.phone;
                            // Masking applies only to 11-character phone numbers and replaces
                            // characters 4 to 7, so "12345678901" becomes "123****8901". Numbers
                            // of any other length print in full.
                            if (component.ischeck && !string.IsNullOrEmpty(hyphone) && hyphone.Length == 11)
                            {
                                hyphone = hyphone.Substring(0, 3) + "****" + hyphone.Substring(7);
                            }

                            str = $"{((component.user_label == "") ? "会员手机" : component.user_label)}:{hyphone}";
                            break;
                        case "hy_kh":
                            if (member == null)
                            {
                                str = "";
                                isPrint = false;
                                break;
                            }

                            string hykh = member.baseinfo?.membercard;
                            // An empty card number hides the line. A null one is not caught here
                            // and prints as an empty value after the label.
                            if (hykh == "")
                            {
                                str = "";
                                isPrint = false;
                                break;
                            }

                            // With ischeck set, every character but the last four becomes "*", so
                            // "ABCDEFGH" prints as "****EFGH". Numbers of four characters or fewer
                            // print unmasked.
                            if (component.ischeck && !string.IsNullOrEmpty(hykh) && hykh.Length > 4)
                            {
                                int maxstar2 = hykh.Substring(0, hykh.Length - 4).Length;
                                StringBuilder stringBuilder2 = new StringBuilder();
                                int j = 0;
                                while (j < maxstar2)
                                {
                                    stringBuilder2.Append("*");
                                    j++;
                                }

                                stringBuilder2.Append(hykh.Substring(hykh.Length - 4, 4));
                                hykh = stringBuilder2.ToString();
                            }

                            str = $"{((component.user_label == "") ? "会员卡号" : component.user_label)}:{hykh}";
                            break;
                        case "hy_zk":
                            if (member == null)
                            {
                                str = "";
                                isPrint = false;
                            }
                            else if (member.baseinfo.zk < pc)
                            {
                                str = $"折扣:{Convert.ToDouble(member.baseinfo.zk * pd):0.####}折";
                            }
                            else
                            {
                                isPrint = false;
                            }
                            break;
                        case "zd_bz":
                            // An empty remark returns "" with isPrint left true. The caller still
                            // prints nothing, because it skips empty content before printing.
                            if (head?.bz == null || head?.bz == "")
                            {
                                str = "";
                                isPrint = true;
                            }
                            else
                            {
                                str = $"{((component.user_label == "") ? "整单备注" : component.user_label)}：{(string.IsNullOrEmpty(head?.bz) ? "无" : head.bz)}";
                            }
                            break;
                        case "sl_total":
                            // Despite its key, this case prints the order's je_yh_mxtotal under
                            // the discount label and hides the line when that total is zero.
                            if (head.je_yh_mxtotal == decimal.Zero)
                            {
                                str = "";
                                isPrint = false;
                            }
                            else
                            {
                                str = $"{((component.user_label == "" || component.user_label.Contains(":") || component.user_label.Contains("：")) ? "优惠金额" : component.user_label)}：{head.je_yh_mxtotal.Digit(je_digit)}";
                            }
                            break;
                        case "je_total":
                            // Prints the order's je_yh_total under the discount label and hides
                            // the line when it is zero.
                            if (head.je_yh_total == decimal.Zero)
                            {
                                str = "";
                                isPrint = false;
                            }
                            else
                            {
                                str = $"{((component.user_label == "" || component.user_label.Contains(":") || component.user_label.Contains("：")) ? "优惠金额" : component.user_label)}：{head.je_yh_total.Digit(je_digit)}";
                            }
                            break;

                        case "je_yh":

                            str = "";
                            isPrint = false;
                            break;
                        case "je_ys":
                            // The receivable total of the order is printed on every template that
                            // contains this key, even when it is zero.
                            str = $"{((component.user_label == "" || component.user_label.Contains(":") || component.user_label.Contains("：")) ? "应收" : component.user_label)}：{head.je_ys.Digit(je_digit)}";
                            break;
                        case "je_qm_czk":
                            // With member balance data at hand, the card balance is the normal
                            // balance je_qm plus the gift balance je_qm_zs. Otherwise czkye is
                            // used, which Print_OnlineJzd worked out from the card payments of
                            // this order. The line is shown only when the order head names a
                            // member, whatever isShow said.
                            if (member?.je != null)
                            {
                                decimal? je_qm_czk = member?.je.je_qm + member?.je.je_qm_zs;
                                str = $"{((component.user_label == "" || component.user_label.Contains(":") || component.user_label.Contains("：")) ? "储值卡余额" : component.user_label)}：{je_qm_czk.Digit(je_digit)}";
                            }
                            else
                            {
                                str = $"{((component.user_label == "" || component.user_label.Contains(":") || component.user_label.Contains("：")) ? "储值卡余额" : component.user_label)}：{czkye.Digit(je_digit)}";
                            }

                            isPrint = !string.IsNullOrEmpty(head.id_hy);

                            break;
                        case "je_qm_zc":
                            // The text is set only when member balance data exists, but visibility
                            // follows head.id_hy alone. With a member id and no balance data the
                            // text is empty, and the caller skips it.
                            if (member?.je != null)
                            {
                                str = $"{((component.user_label == "" || component.user_label.Contains(":") || component.user_label.Contains("：")) ? "储值卡正常余额" : component.user_label)}:{member?.je?.je_qm.Digit(je_digit)}";
                            }

                            isPrint = !string.IsNullOrEmpty(head.id_hy);
                            break;
                        case "je_qm_zs":
                            if (member?.je != null)
                            {
                                str = $"{((component.user_label == "" || component.user_label.Contains(":") || component.user_label.Contains("：")) ? "储值卡赠送余额" : component.user_label)}:{member?.je?.je_qm_zs.Digit(je_digit)}";
                            }
                            isPrint = !string.IsNullOrEmpty(head.id_hy);
                            break;
                        case "pay_zl":
                            // The change text is built but isPrint is cleared, so this key never
                            // prints through here. Print_OnlineJzd prints change itself under
                            // je_zfzl_detail.
                            str = $"找零 {head.je_zh.Digit(je_digit)}";
                            isPrint = false;
                            break;
                        case "pay_sy":
                            isPrint = false;
                            break;
                        case "bdjf_detail":
                            if (member == null)
                            {
                                str = "";
                                isPrint = false;
                            }
                            else
                            {

                                // For documents of type LS030 the line shows the points spent on
                                // redeemed goods as a positive number, taken with Math.Abs of
                                // jf_sp_mxtotal. Every other document type shows the points earned
                                // on this order, jf_yd_mxtotal, with up to two decimals.
                                if (head.bm_djlx == "LS030")
                                {
                                    str = $"兑换商品所需积分:{Math.Abs(head.jf_sp_mxtotal)}";
                                }
                                else
                                {
                                    str = "本单积分:" + head.jf_yd_mxtotal.ToString("0.##");
                                }
                            }

                            break;
                        case "zjf_detail":
                            // Shown only for a member whose order changed points. Outside reprint
                            // mode the total is the member's balance jf_qm plus this order's
                            // points, for example 120 + 15 = 135. For LS030 documents the balance
                            // is printed as it is.
                            if (member != null && head.jf_yd_mxtotal != decimal.Zero)
                            {
                                // When isbuda is set the text stays empty while isPrint keeps its
                                // value, so the caller prints nothing.
                                if (!isbuda)
                                {
                                    decimal? jfzje = member.jf.jf_qm + head.jf_yd_mxtotal;
                                    if (head.bm_djlx == "LS030")
                                    {
                                        jfzje = member.jf.jf_qm;
                                    }
                                    str = $"{((component.user_label == "") ? "总积分" : component.user_label)}: {jfzje}";
                                }
                                else
                                {
                                    str = "";
                                }

                            }
                            else
                            {
                                str = "";
                                isPrint = false;
                            }
                            break;
                        case "dj_ls_total":
                            // The sum of list price times quantity is shown only when it is at
                            // least the receivable total. For example, lines of 10 × 2 and 5 × 1
                            // give 25, which prints when je_ys is 22.
                            decimal dj_ls_total_digit = lines.Sum((Line a) => a.dj_ls * a.sl).Digit(je_digit);
                            if (dj_ls_total_digit >= head.je_ys)
                            {
                                str = $"{((component.user_label == "" || component.user_label.Contains(":") || component.user_label.Contains("：")) ? "原零售价总额" : component.user_label)}:{dj_ls_total_digit}";
                            }
                            else
                            {
                                str = "";
                                isPrint = false;
                            }
                            break;
                        case "je_zd_yh":
                            // The whole-order discount is the list-price sum minus the receivable
                            // total, and it is shown only when positive. In the example above, 25
                            // − 22 prints 3.
                            decimal je_zd_yh = (lines.Sum((Line a) => a.dj_ls * a.sl) - head.je_ys).Digit(je_digit);
                            if (je_zd_yh > decimal.Zero)
                            {
                                str = $"{((component.user_label == "" || component.user_label.Contains(":") || component.user_label.Contains("：")) ? "整单优惠" : component.user_label)}:{je_zd_yh}";
                            }
                            else
                            {
                                str = "";
                                isPrint = false;
                            }
                            break;

                        case "js":
                            string js_labelValue = ((component.user_label == "" || component.user_label.Contains(":") || component.user_label.Contains("：")) ? "件数" : component.user_label);
                            string dataValue = ":";
                            // Lines with flag_czfs 0 add their real quantity and every other line
                            // adds 1, so quantities 2 and 1.5 plus one line with flag 1 print
                            // "件数:4.5". This differs from Print_Zzsy, which truncates quantities.
                            dataValue += lines.Sum((Line t) => (t.flag_czfs == 0) ? t.sl : 1.0m).ToString("0.####");
                            str = js_labelValue + dataValue;
                            break;
                        case "je_cxmj_detail":
                            str = "";
                            isPrint = false;
                            break;
                        case "je_cxyh_detail":
                            str = "";
                            isPrint = false;
                            break;
                        case "je_zfzl_detail":
                            str = "";
                            isPrint = false;
                            break;
                        default:
                            // Any other key, including a missing placeholder, prints the
                            // template's own text unchanged.
                            str = component.value;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception inside the switch is logged with its key. str keeps whatever
                    // it held by then, usually empty, and isPrint keeps its last value.
                    Log.Info("小票打印异常,键值:" + key + ex.Message);
                }
            }

            // Components labelled 付款方式 are always hidden here, because Print_OnlineJzd prints
            // payments itself through je_zfxj_detail.
            if (component.label == "付款方式")
            {
                isPrint = false;
            }

            return str;
        }

        /// <summary>
        /// 小票打印
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public BaseResult Print_OnlineJzd(Hashtable ht)
        {
            // Prints one receipt per copy from the template chosen by ht["template_id"]. The order
            // head, lines, receipts and member come from the table, and missing entries become
            // empty objects or null. The result stays a success unless the outer catch fires.
            // Errors inside a template item only add a message.
            Model.BaseResult result = new BaseResult() { Success = true };
            // The printer is declared outside the try so the catch blocks can still call Finish on
            // the printer of the current copy.
            IPrinter iPrinter = null;
            try
            {
                bool has_check_hykh = false;
                string printName = string.Empty;
                string printType = string.Empty;
                Ts_Print_Config printConfig = new Ts_Print_Config();
                string title = string.Empty;
                string ident = "";

                //整单数据
                Td_Pos_1 head = ht["head"] as Td_Pos_1 ?? new Td_Pos_1();
                //台单明细
                List<Line> lines = ht["lines"] as List<Line> ?? new List<Line>();
                //台单收款明细
                List<Td_Pos_Sk> sks = ht["sks"] as List<Td_Pos_Sk> ?? new List<Td_Pos_Sk>();
                //会员
                Member member = ht["member"] as Member;

                if (ht.ContainsKey("title"))
                {
                    title = ht["title"] + "";
                }

                Ts_Print_Template printTpl = new Ts_Print_Template();
                // The lookup searches only the cache that GetTemplate filled. An id that is not
                // found there, or an empty cache, leaves printTpl null and returns a failure
                // below.
                if (ht.ContainsKey("template_id"))
                {
                    var template_id = $"{ht["template_id"]}";
                    printTpl = PublicUtil._Print_Templates?.FirstOrDefault(t => t?.Id == template_id);
                }

                if (printTpl == null)
                {
                    result.Success = false;
                    result.Message.Add("未找到" + printName + "打印模板");
                    return result;
                }

                //打印的支付方式（支付方式对应0，储值卡前4位和后4位1，只显示储值卡前4和后4）
                string czkNumShowType = "0";

                //多票据票头
                bool multPrint_Title = false;

                List<Tb_Pay> pays = new Tb_PayBLL().Get();
                string mc_shop = this.mc_shop;
                // The stored-value card payment type is the first Tb_Pay with flag_type 3. czkye
                // sums the remaining balance je_ye over this order's receipts paid with it,
                // rounded to je_digit.
                string czkid = pays?.FirstOrDefault((Tb_Pay t) => t?.flag_type == 3)?.id;
                List<Td_Pos_Sk> lst_czk = sks?.Where((Td_Pos_Sk t) => t?.id_pay == czkid)?.ToList();
                decimal czkye = 0;
                if (lst_czk != null && lst_czk.Count > 0)
                {
                    czkye = DecimalExtension.Digit(lst_czk?.Sum((Td_Pos_Sk t) => t.je_ye) ?? 0m, je_digit);
                }

                // When the order has a member but its card receipts show no positive balance, and
                // the template id is "100", the member is fetched and its normal balance je_qm is
                // used instead.
                if (!string.IsNullOrEmpty(head.id_hy) && czkye <= decimal.Zero)
                {
                    if (printTpl?.Id == "100")
                    {
                        //返回会员信息，主业务查询
                        Model.BaseResult datainfo_Member = new MemberBLL().GetMemberById(head.id_hy);
                        if (datainfo_Member.Success)
                        {
                            if (datainfo_Member.Data is Model.Member member_info)
                            {
                                czkye = DecimalExtension.Digit(member_info.je?.je_qm ?? 0m, je_digit);
                            }
                        }
                    }
                }

                // This flag is set outside the copy loop, so the promotion block under
                // je_cxmj_detail prints only on the first copy. Later copies reach
                // GetTemplateTextValue, which hides that key.
                bool is_print_cxmjdetail = false;
                string day = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                //创建打印实例
                string printerName = ht["printerName"] + "";
                System.Drawing.Printing.PrintDocument printDoc = new System.Drawing.Printing.PrintDocument();
                printerName = string.IsNullOrEmpty(printerName) ? printDoc.PrinterSettings.PrinterName : printerName;

                //纸张大小
                PaperWidth paperWidth = (printTpl?.Size == 58 ?
                                                                    PaperWidth.mm_58 :
                                                                    (printTpl?.Size == 76 ? PaperWidth.mm_76 : PaperWidth.mm_80));
                //打印页面配置
                List<TemplateAttribute> templateAttrList = Utility.JsonConvert.DeserializeObject<List<TemplateAttribute>>(printTpl?.Attribute);

                //设置打印字体大小
                int fontSize_Pos = 9;
                // Component font sizes are the base 9 plus the template's font scale minus one. A
                // scale of 4 jumps straight to this size of 16.
                int fontSize_Pos_Multiple = 16;
                //打印份数
                int.TryParse($"{printTpl?.Count}", out int copyCount);
                // A count that is missing, unparsable or zero prints one copy. A negative count
                // prints none, because the loop never runs.
                if (copyCount == 0)
                {
                    copyCount = 1;
                }

                //打印份数间隔时间
                int.TryParse($"{printTpl?.Sleep}", out int printSleep);
                // The template gives the pause between copies in seconds, so 2 becomes 2000 ms.
                // The pause is used only before the second and later copies.
                if (printSleep > 0)
                {
                    printSleep = 1000 * printSleep;
                }

                int.TryParse($"{printTpl?.Blank}", out int blankLine);
                if (printTpl == null)
                {
                    result.Success = false;
                    result.Message.Add("未找到" + printName + "打印模板");
                    return result;
                }

                // Template attributes are deserialized once, so all copies share the same row and
                // component objects. Changes made while printing, such as to blankNumber, carry
                // over into later copies.
                List<PrintTemplateOnlineAttr> printTemplateAttoList = JsonConvert.DeserializeObject<List<PrintTemplateOnlineAttr>>(printTpl?.Attribute);
                for (int i = 0; i < copyCount; i++)
                {
                    // A template whose Attribute holds no list prints nothing and still returns
                    // success.
                    if (printTemplateAttoList == null)
                    {
                        break;
                    }

                    if (i > 0)
                    {
                        Thread.Sleep(printSleep);
                    }

                    // Each copy gets its own printer instance and is closed with its own Finish at
                    // the end of the loop body.
                    iPrinter = new PrinterFactory().GetPrinter(printerName, paperWidth);

                    //是否打印小票
                    bool isPrint = true;

                    if (ident != "")
                    {
                        iPrinter.NewRow();
                        iPrinter.PrintText(ident, 9, StringAlignment.Near, 1, 0, false);
                        iPrinter.NewRow();
                    }
                    foreach (PrintTemplateOnlineAttr templateItem in printTemplateAttoList)
                    {
                        // This try covers one template item. An exception adds its message to the
                        // result, logs it and calls Finish, then printing goes on with the next
                        // item. Finish is called again when the copy ends.
                        try
                        {
                            foreach (Row item in templateItem.rows)
                            {
                                // Blank counts of 24 or more are scaled down, so 48 becomes 48 /
                                // 24 + 1 = 3. Because the row object is changed in place, later
                                // copies see the reduced value.
                                if (item.blankNumber >= 24)
                                {
                                    item.blankNumber = (item.blankNumber / 24) + 1;
                                }

                                // The loop starts at 1, so a blankNumber of n adds n − 1 empty
                                // rows. Values of 0 and 1 add none.
                                for (int blankRow = 1; blankRow < item.blankNumber; blankRow++)
                                {
                                    iPrinter.NewRow();
                                }

                                foreach (Component component in item.components)
                                {
                                    // By default each component ends its own row. Table numbers
                                    // and pay_way_je values stay open, so the next component
                                    // continues on the same printed row.
                                    bool endRow = true;

                                    string key = ((string.IsNullOrEmpty(component.placeholder)) ? "" : component.placeholder);
                                    if (key.Contains("pay_way_je") || key.Contains("paihao"))
                                    {
                                        endRow = false;
                                    }
                                    int fontSize = fontSize_Pos;
                                    // The scale is parsed from the template's fontSize text, and a
                                    // missing style counts as 1. Scales 1, 2 and 3 give 9, 10 and
                                    // 11 pt, and 4 gives 16. Text that is not a number throws and
                                    // skips the rest of this template item.
                                    int fontScale = int.Parse(component.valueStyle?.fontSize ?? "1");
                                    fontSize += fontScale - 1;
                                    if (fontScale == 4)
                                    {
                                        fontSize = fontSize_Pos_Multiple;
                                    }

                                    if (component.type == "text")
                                    {
                                        if (!component.isShow)
                                        {
                                            continue;
                                        }

                                        // "" and "left" map to Near and "center" to Center. Any
                                        // other value, including "right" and a missing style, maps
                                        // to Far.
                                        StringAlignment align = ((component.valueStyle?.align == "") ? StringAlignment.Near : ((component.valueStyle?.align == "left") ? StringAlignment.Near : ((component.valueStyle?.align == "center") ? StringAlignment.Center : StringAlignment.Far)));
                                        bool isFontBold = component.valueStyle?.fontWeight == "bold";

                                        // The dine-in or delivery tag is always right-aligned,
                                        // whatever the template says.
                                        if (key.Contains("flag_type"))
                                        {
                                            align = StringAlignment.Far;
                                        }
                                        if (key.Contains("ticket_name"))
                                        {
                                            if (!string.IsNullOrEmpty(title))
                                            {
                                                //标签
                                                if (multPrint_Title)
                                                {
                                                    // The copy title is appended to the ticket name in
                                                    // place on the shared component, only when
                                                    // multPrint_Title is set and a title was passed.
                                                    component.value = component.value + "(" + title + ")";
                                                }
                                            }
                                        }

                                        // The payment block prints a "付款" heading and then one
                                        // line per receipt with flag_sk 1, giving the pay type
                                        // name and amount, each on a new row. The code manages its
                                        // own rows, so endRow is cleared afterwards.
                                        if (key.Contains("je_zfxj_detail") && (component?.isShow ?? false) && !has_check_hykh)
                                        {
                                            //支付明细【包含储值卡的前后4位】
                                            iPrinter.PrintText("付款", fontSize, StringAlignment.Near, 1f, 0f, isFontBold);
                                            align = ((component.valueStyle?.align == "") ? StringAlignment.Near : ((component.valueStyle?.align == "left") ? StringAlignment.Near : ((component.valueStyle?.align == "center") ? StringAlignment.Center : StringAlignment.Far)));

                                            foreach (Td_Pos_Sk item2 in sks?.Where(t => t.flag_sk == 1))
                                            {
                                                Tb_Pay pay = pays?.FirstOrDefault((Tb_Pay t) => t?.id == item2?.id_pay);
                                                iPrinter.NewRow();
                                                iPrinter.PrintText($"{pay?.mc} {item2.je.Digit(je_digit)}", fontSize_Pos, align, 1f, 0f, isFontBold);
                                                // Stored-value card receipts also get a card-number
                                                // line when czkNumShowType is "1". The number is
                                                // masked to its last four characters the same way
                                                // the hy_kh case does it.
                                                if (pay?.flag_type == 3 && czkNumShowType == "1" && item2.membercard != "")
                                                {
                                                    string membercard = item2.membercard;
                                                    if (!string.IsNullOrEmpty(membercard) && membercard.Length > 4)
                                                    {
                                                        int maxstar = membercard.Substring(0, membercard.Length - 4).Length;
                                                        StringBuilder stringBuilder = new StringBuilder();
                                                        for (int i2 = 0; i2 < maxstar; i2++)
                                                        {
                                                            stringBuilder.Append("*");
                                                        }

                                                        stringBuilder.Append(membercard.Substring(membercard.Length - 4, 4));
                                                        membercard = stringBuilder.ToString();
                                                    }

                                                    iPrinter.NewRow();
                                                    iPrinter.PrintText("卡号:" + membercard, fontSize_Pos, align, 1f, 0f, isFontBold);
                                                }
                                            }
                                            endRow = false;
                                        }
                                        else if (key.Contains("je_zfzl_detail") && (component?.isShow ?? false) && !has_check_hykh)
                                        {
                                            // When money was kept as change credit (je_cl > 0),
                                            // the credit is printed. Otherwise, any positive je_zh
                                            // − je_cl is printed as change, so je_zh 5 and je_cl 0
                                            // prints "找零 5". endRow stays true, so a new row
                                            // follows either way.
                                            if (head.je_cl > decimal.Zero)
                                            {

                                                //存零
                                                if (component.isShow)
                                                {
                                                    align = ((component.valueStyle?.align == "") ? StringAlignment.Near : ((component.valueStyle?.align == "left") ? StringAlignment.Near : ((component.valueStyle?.align == "center") ? StringAlignment.Center : StringAlignment.Far)));
                                                    iPrinter.NewRow();
                                                    iPrinter.PrintText($"存零 {head.je_cl.Digit(je_digit)}", fontSize_Pos, align, 1f, 0f, isFontBold);

                                                }
                                            }
                                            else if (head.je_zh - head.je_cl > decimal.Zero)
                                            {
                                                //找零
                                                if (component.isShow)
                                                {
                                                    align = ((component.valueStyle?.align == "") ? StringAlignment.Near : ((component.valueStyle?.align == "left") ? StringAlignment.Near : ((component.valueStyle?.align == "center") ? StringAlignment.Center : StringAlignment.Far)));
                                                    iPrinter.NewRow();
                                                    iPrinter.PrintText($"找零 {(head.je_zh - head.je_cl).Digit(je_digit)}", fontSize_Pos, align, 1f, 0f, isFontBold);
                                                }
                                            }

                                        }
                                        else if (key.Contains("je_zfzl_detail"))
                                        {
                                            // With the change block hidden or not shown, this key
                                            // adds neither text nor a newline.
                                            endRow = false;
                                        }
                                        else if (key.Contains("je_cxmj_detail") && !has_check_hykh && !is_print_cxmjdetail)
                                        {
                                            is_print_cxmjdetail = true;
                                            // Lines are grouped by two separate promotion name
                                            // fields. Lines with an empty or null name are left
                                            // out of each grouping.
                                            IEnumerable<IGrouping<string, Line>> rulename_czs_dic = lines.Where(a => a.rulename_cx_zsz != null && a.rulename_cx_zsz != "").GroupBy((Line d) => d.rulename_cx_zsz);
                                            // pricing names a line's promotion in cx_rule_name
                                            IEnumerable<IGrouping<string, Line>> rulename_cx_dic = lines.Where(a => a.cx_rule_name != null && a.cx_rule_name != "").GroupBy((Line d) => d.cx_rule_name);

                                            //整单【赠送阶梯】
                                            List<cx_info> cx_infodic = new List<cx_info>();

                                            // Each promotion name from cx_rule_name adds its
                                            // lines' je_yh_cx. Names from rulename_cx_zsz add
                                            // their lines' je_yh_cx_zsz, so one name present in
                                            // both fields appears twice.
                                            foreach (IGrouping<string, Line> item2 in rulename_cx_dic)
                                            {
                                                if (item2.Key != null && item2.Key != "")
                                                {
                                                    cx_infodic.Add(new cx_info { cx_name = item2.Key, cx_je = item2.Sum(a => a.je_yh_cx) });
                                                }
                                            }

                                            foreach (IGrouping<string, Line> item3 in rulename_czs_dic)
                                            {
                                                if (item3.Key != null && item3.Key != "")
                                                {
                                                    cx_infodic.Add(new cx_info { cx_name = item3.Key, cx_je = item3.Sum(a => a.je_yh_cx_zsz) });
                                                }
                                            }

                                            int printcxrow = 0;
                                            endRow = false;
                                            // With no promotions the component prints nothing and
                                            // goes straight to the next one.
                                            if (cx_infodic == null || cx_infodic.Count() <= 0)
                                            {
                                                continue;
                                            }

                                            foreach (cx_info cxItem in cx_infodic)
                                            {
                                                // A separator comes before every promotion except
                                                // the first, and another follows the last one. For
                                                // two promotions the order is: A, separator, B,
                                                // separator.
                                                if (printcxrow != 0)
                                                {
                                                    iPrinter.NewRow();
                                                    iPrinter.PrintLine(fontSize_Pos);// 打印虚线换行
                                                    iPrinter.NewRow();
                                                }
                                                printcxrow += 1;
                                                iPrinter.PrintText("您已享受(" + cxItem.cx_name + ")促销", fontSize, align, 1f, 0f, isFontBold);
                                                iPrinter.NewRow();
                                                iPrinter.PrintText($"优惠金额:{cxItem.cx_je.Digit(je_digit)}", fontSize, align, 1f, 0f, isFontBold);
                                                endRow = true;
                                            }
                                            iPrinter.NewRow();
                                            iPrinter.PrintLine(fontSize_Pos);// 打印虚线换行
                                        }
                                        else
                                        {
                                            // has_check_hykh is passed as isTest and
                                            // multPrint_Title as isbuda. The out parameter
                                            // replaces isPrint for this component and for the
                                            // divider check at the end of the row.
                                            string content = GetTemplateTextValue(head, lines, sks, component, member, czkye, out isPrint, has_check_hykh, multPrint_Title);
                                            // For the order-number component, the part after the
                                            // colon loses its first four characters, so
                                            // "label:ABCD123" prints as "label:123". It expects at
                                            // least four characters after the colon, and a shorter
                                            // value throws into this template item's catch.
                                            if (component.label == "单号")
                                            {
                                                //【订单号】
                                                if (content.Split(new char[] { ':' }).Length == 2)
                                                {
                                                    content = content.Split(new char[] { ':' })[0] + ":" + content.Split(new char[] { ':' })[1].Substring(4);
                                                }
                                                // The same trimming is applied after a full-width
                                                // colon, and the result is rejoined with an ASCII
                                                // colon.
                                                if (content.Split(new char[] { '：' }).Length == 2)
                                                {
                                                    content = content.Split(new char[] { '：' })[0] + ":" + content.Split(new char[] { '：' })[1].Substring(4);
                                                }
                                            }

                                            // Components switched off by GetTemplateTextValue, or
                                            // with empty or no text, add neither text nor a newline.
                                            if (!isPrint || string.IsNullOrEmpty(content))
                                            {
                                                endRow = false;
                                                continue;
                                            }

                                            // Text without a line break prints as one cell. Text
                                            // with breaks prints each part as its own full-width
                                            // cell, followed by a new row.
                                            if (content.IndexOf("\n") == -1)
                                            {
                                                iPrinter.PrintText(content, fontSize, align, 1f, 0f, isFontBold);
                                            }
                                            else
                                            {
                                                string[] array = content.Split(new char[] { '\n' });
                                                int m = 0;
                                                while (m < array.Length)
                                                {
                                                    iPrinter.PrintText(array[m], fontSize, align, 1f, 0f, isFontBold);
                                                    if (m++ < array.Length)
                                                    {
                                                        iPrinter.NewRow();
                                                    }
                                                }
                                            }

                                            // After the card balance, the normal and gift balances
                                            // are also printed when the member has balance data
                                            // and the template does not place je_qm_zc or je_qm_zs
                                            // itself. Both lines reuse this component's user_label
                                            // when it is set.
                                            if (component.placeholder == "#{je_qm_czk}" && member != null)
                                            {
                                                if (!(member?.je == null) && !printTpl.Attribute.Contains("je_qm_zc") && !printTpl.Attribute.Contains("je_qm_zs"))
                                                {
                                                    iPrinter.NewRow();
                                                    iPrinter.PrintText($"{((component.user_label == "") ? "储值卡正常余额" : component.user_label)}:{member.je.je_qm.Digit(je_digit)}", fontSize, align, 1f, 0f, isFontBold);
                                                    iPrinter.NewRow();
                                                    iPrinter.PrintText($"{((component.user_label == "") ? "储值卡赠送余额" : component.user_label)}:{member.je.je_qm_zs.Digit(je_digit)}", fontSize, align, 1f, 0f, isFontBold);
                                                }
                                            }
                                        }
                                    }
                                    else if (component.type == "gridShowChildren")
                                    {
                                        //小票商品列表区域
                                        int rowNumber = 1;
                                        int firstRow = 0;
                                        bool append10 = true;

                                        // Header rows print their visible columns from left to
                                        // right. Each width is a percentage, so widths "50", "25"
                                        // and "25" start at 0, 0.5 and 0.75. The offset resets for
                                        // every header row.
                                        foreach (Tablerowset tablerowset in component.thead.tableRowSet)
                                        {
                                            float itemWidth_Seed = 0f;
                                            firstRow++;

                                            //支持表头拆分多行显示
                                            foreach (Columnset columnset in tablerowset.columnSet)
                                            {
                                                if (!columnset.isShow)
                                                {
                                                    continue;
                                                }
                                                // The first visible column of the second header row
                                                // starts a new printed row. append10 makes sure this
                                                // happens only once.
                                                if (firstRow == 2 & append10)
                                                {
                                                    append10 = !append10;
                                                    iPrinter.NewRow();
                                                }
                                                int columnFontSize = fontSize_Pos;
                                                int columnFontScale = int.Parse(columnset.valueStyle?.fontSize ?? "1");
                                                columnFontSize += columnFontScale - 1;
                                                if (columnFontScale == 4)
                                                {
                                                    columnFontSize = fontSize_Pos_Multiple;
                                                }

                                                StringAlignment align = ((columnset.valueStyle?.align == "") ? StringAlignment.Near : ((columnset.valueStyle?.align == "left") ? StringAlignment.Near : ((columnset.valueStyle?.align == "center") ? StringAlignment.Center : StringAlignment.Far)));
                                                bool isFontBold = columnset.valueStyle?.fontWeight == "bold";

                                                float itemWidth = ((float.Parse(columnset.width) / 100f));
                                                iPrinter.PrintText(columnset.value, columnFontSize, align, itemWidth, itemWidth_Seed, isFontBold);
                                                itemWidth_Seed += itemWidth;
                                            }
                                        }

                                        //商品表头后跟虚线
                                        iPrinter.NewRow();
                                        iPrinter.PrintLine(fontSize_Pos);// 打印虚线换行
                                        iPrinter.NewRow();

                                        // In this branch, the body rows print their template
                                        // values as they are, not goods data. Widths are relative
                                        // to the sum of the first header row's widths.
                                        if (has_check_hykh)
                                        {
                                            float itemWidth_Seed = 0f;

                                            itemWidth_Seed = 0f;
                                            foreach (Tablerowset1 tablerowset1 in component.tbody.tableRowSet)
                                            {
                                                rowNumber = 1;
                                                foreach (Columnset1 columnset1 in tablerowset1.columnSet)
                                                {
                                                    if (!columnset1.isShow)
                                                    {
                                                        continue;
                                                    }

                                                    int columnFontSize = fontSize_Pos;
                                                    int columnFontScale = int.Parse(columnset1.valueStyle?.fontSize ?? "1");
                                                    columnFontSize += columnFontScale - 1;
                                                    if (columnFontScale == 4)
                                                    {
                                                        columnFontSize = fontSize_Pos_Multiple;
                                                    }

                                                    StringAlignment align = ((rowNumber != 1) ? StringAlignment.Far : StringAlignment.Near);
                                                    bool isFontBold = columnset1.valueStyle?.fontWeight == "bold";

                                                    // With widths 60, 20 and 20, the first column's
                                                    // share of 0.6 is narrowed to 0.55. The second
                                                    // column then starts at 0.55, and the third starts
                                                    // at 0.75 with a width of 0.25, so the three columns
                                                    // fill the paper exactly.
                                                    float itemWidth = 1f * (float.Parse(columnset1.width) / component.thead.tableRowSet[0].columnSet.Sum((s => float.Parse(s.width))));
                                                    if (itemWidth == 0.6f)
                                                    {
                                                        itemWidth = 0.55f;
                                                    }
                                                    if (rowNumber == 2 && itemWidth == 0.2f)
                                                    {
                                                        itemWidth_Seed = 0.55f;
                                                    }
                                                    if (rowNumber == 3 && itemWidth == 0.2f)
                                                    {
                                                        itemWidth_Seed = 0.75f;
                                                        itemWidth = 0.25f;
                                                    }

                                                    iPrinter.PrintText(columnset1.value, columnFontSize, align, itemWidth, itemWidth_Seed, isFontBold);
                                                    rowNumber++;
                                                }

                                                iPrinter.NewRow();
                                            }
                                        }
                                        else
                                        {
                                            //商品数据打印
                                            bool one_row = true;

                                            /*键线结束点*/
                                            Columnset1 end_flag = null;
                                            // The first body column labelled 单品备注 in any row
                                            // decides whether per-item notes are printed. Notes
                                            // print when there is no such column or when it is
                                            // shown.
                                            foreach (Tablerowset1 tablerowset1 in component.tbody.tableRowSet)
                                            {
                                                end_flag = tablerowset1.columnSet?.FirstOrDefault(s => s?.label == "单品备注");

                                                if (end_flag != null)
                                                {
                                                    break;
                                                }
                                            }

                                            one_row = end_flag is null || end_flag.isShow;

                                            Dictionary<string, Columnset1> logo_Columnset1 = new Dictionary<string, Columnset1>();

                                            float itemWidth_Seed = 0f;
                                            int rowIndex = 0;

                                            int columnFontSize = fontSize_Pos;
                                            // Each goods line prints every non-empty body row of
                                            // the template. Rows after the first start on a new
                                            // printed row at offset 0.
                                            foreach (Line item_good in lines)
                                            {
                                                Tb_Spfl tb_Spfl = new Tb_Spfl();
                                                try
                                                {
                                                    // a goods category not in tb_spfl gives null, so an empty Tb_Spfl stands in
                                                    tb_Spfl = new Tb_SpflDAL(FlagDbType.POS).GetById(item_good.id_spfl) ?? new Tb_Spfl();
                                                }
                                                catch (Exception)
                                                {
                                                    // Any lookup failure also falls back to an empty
                                                    // category, so flag_noprintzl reads as its default
                                                    // and quantities and prices are printed.
                                                    tb_Spfl = new Tb_Spfl();
                                                }

                                                rowIndex = 0;
                                                foreach (Tablerowset1 tablerowset1 in component.tbody.tableRowSet)
                                                {
                                                    if (tablerowset1.columnSet.Count() <= 0)
                                                    {
                                                        continue;
                                                    }

                                                    rowIndex++;
                                                    if (rowIndex > 1)
                                                    {
                                                        itemWidth_Seed = 0f;
                                                        iPrinter.NewRow();
                                                    }

                                                    foreach (Columnset1 columnset1 in tablerowset1.columnSet)
                                                    {
                                                        string content = "";

                                                        // Body columns use "#{key}" placeholders like text
                                                        // components. Unknown keys print an empty cell,
                                                        // which still takes up its width.
                                                        switch (columnset1.placeholder?.Replace("#{", "").Replace("}", ""))
                                                        {
                                                            case "good_name":
                                                                content = item_good.mc;
                                                                // A special price counts only when it is positive
                                                                // and differs from the list price. Otherwise a
                                                                // positive promotion discount marks the line as
                                                                // promotional. Only one marker is ever added.
                                                                if (item_good.dj_tj > decimal.Zero && item_good.dj_tj != item_good.dj_ls)
                                                                {
                                                                    content = "(特)" + content;
                                                                }
                                                                else if (item_good.je_yh_cx > decimal.Zero)
                                                                {
                                                                    content = "(促)" + content;
                                                                }

                                                                break;
                                                            case "sl":
                                                                // In categories flagged flag_noprintzl 1, lines with
                                                                // flag_czfs 1 or 2 show "-" for quantity and price.
                                                                if (!(tb_Spfl.flag_noprintzl == 1 && (item_good.flag_czfs == 1 || item_good.flag_czfs == 2)))
                                                                {

                                                                    string conts = (DecimalExtension.Digit(item_good.sl, sl_digit)).ToString();
                                                                    // Lines with flag_czfs 1 keep Digit's own string.
                                                                    // Every other line uses "0.####", which drops
                                                                    // trailing zeros, so 2.5000 prints "2.5".
                                                                    if (item_good.flag_czfs != 1)
                                                                    {
                                                                        conts = (DecimalExtension.Digit(item_good.sl, sl_digit)).ToString("0.####");
                                                                    }
                                                                    content = conts;

                                                                }
                                                                else
                                                                {
                                                                    content = "-";
                                                                }
                                                                break;
                                                            case "dj":
                                                                if (!(tb_Spfl.flag_noprintzl == 1 && (item_good.flag_czfs == 1 || item_good.flag_czfs == 2)))
                                                                {
                                                                    // The column prints the promotion price, or else the
                                                                    // special price, or else dj; the line's own dj is
                                                                    // left as it is.
                                                                    decimal dj = item_good.dj;
                                                                    if (item_good.dj_tj_cx > decimal.Zero)
                                                                    {
                                                                        dj = item_good.dj_tj_cx;
                                                                    }
                                                                    else if (item_good.dj_tj > decimal.Zero)
                                                                    {
                                                                        dj = item_good.dj_tj;
                                                                    }

                                                                    content = (DecimalExtension.Digit(dj, dj_digit)).ToString();
                                                                }
                                                                else
                                                                {
                                                                    content = "-";
                                                                }
                                                                break;
                                                            case "je":
                                                                content = DecimalExtension.Digit(item_good.je_ys, je_digit).ToString();
                                                                break;
                                                            case "dj_ls":
                                                                content = DecimalExtension.Digit(item_good.dj_ls, dj_digit).ToString();
                                                                break;
                                                            case "dj_zk":
                                                                // A discount of exactly 1 prints a single space. Any
                                                                // other value prints in tenths, so 0.88 prints
                                                                // "8.8折".
                                                                content = ((item_good.zk == decimal.One) ? " " : ((item_good.zk * new decimal(10)).ToString("0.####") + "折"));
                                                                break;
                                                            case "je_zk":
                                                                // The discounted amount is je times zk rounded to
                                                                // je_digit. For example, 20 × 0.9 prints 18.
                                                                content = DecimalExtension.Digit(item_good.je * item_good.zk, je_digit).ToString();
                                                                break;
                                                            case "barcode":
                                                                content = item_good.barcode ?? "";
                                                                break;
                                                            case "dw":
                                                                content = item_good.dw;
                                                                break;
                                                            default:
                                                                content = "";
                                                                break;
                                                        }
                                                        // The cell font is 9 plus the column's scale minus
                                                        // one, and it is reset after each cell. Here a scale
                                                        // of 4 gives 12, because the jump to 16 used
                                                        // elsewhere does not apply. valueStyle and fontSize
                                                        // must be present, or parsing throws.
                                                        columnFontSize += (int.Parse(columnset1.valueStyle.fontSize) - 1);
                                                        iPrinter.PrintText(content, columnFontSize, (columnset1.valueStyle.align == "" || columnset1.valueStyle.align == "left") ? StringAlignment.Near : (columnset1.valueStyle.align == "center") ? StringAlignment.Center : StringAlignment.Far, float.Parse(columnset1.width) / 100, itemWidth_Seed, columnset1.valueStyle.fontWeight == "bold");
                                                        // Each cell's width is added to the running offset,
                                                        // so the next cell in the same row starts where this
                                                        // one ends.
                                                        itemWidth_Seed += float.Parse(columnset1.width) / 100;
                                                        columnFontSize = fontSize_Pos;
                                                    }
                                                }

                                                //打印商品备注
                                                StringBuilder goods_bz = new StringBuilder();
                                                // The offset is reset so the next goods line starts
                                                // again at the left edge.
                                                itemWidth_Seed = 0f;
                                                //备注信息拼接
                                                StringBuilder goodsremark = new StringBuilder();
                                                goodsremark.Append(item_good.bz);
                                                if (!string.IsNullOrEmpty(goods_bz.ToString()))
                                                {
                                                    iPrinter.NewRow();
                                                    iPrinter.PrintText("【" + goods_bz.ToString() + "】", fontSize_Pos, StringAlignment.Near, 1f, 0f, false);
                                                }
                                                if (one_row)
                                                {
                                                    // When notes are enabled, a price change is noted
                                                    // when the line is flagged as changed, has a
                                                    // positive price and nothing was returned, followed
                                                    // by a discount note and the line's remark, each on
                                                    // its own row.
                                                    if ((item_good.flag_dj == 1 & item_good.dj > decimal.Zero) && item_good.sl_tuicai == decimal.Zero)
                                                    {
                                                        iPrinter.NewRow();
                                                        iPrinter.PrintText($"【改价：{item_good.dj.Digit(je_digit)}】", fontSize_Pos, StringAlignment.Near, 1f, 0f, false);
                                                    }
                                                    if (item_good.flag_zk == 1)
                                                    {
                                                        iPrinter.NewRow();
                                                        iPrinter.PrintText($"【折扣：{item_good.zk.Digit(zk_digit)}】", fontSize_Pos, StringAlignment.Near, 1f, 0f, false);
                                                    }
                                                    if (!string.IsNullOrEmpty(goodsremark.ToString()))
                                                    {
                                                        iPrinter.NewRow();
                                                        iPrinter.PrintText("【备注：" + goodsremark.ToString() + "】", fontSize_Pos, StringAlignment.Near, 1f, 0f, false);
                                                    }
                                                }
                                                // Each goods line ends with its own new row, so
                                                // endRow is cleared to avoid an extra blank row
                                                // after the grid.
                                                iPrinter.NewRow();
                                                endRow = false;
                                            }


                                        }
                                    }
                                    else if (component.type == "logo" || component.type == "img")
                                    {
                                        // A component labelled 商户logo clears ident before the
                                        // visibility check, even when the logo itself is hidden.
                                        if (component.label == "商户logo")
                                        {
                                            ident = String.Empty;
                                        }
                                        if (!component.isShow || string.IsNullOrEmpty(component.placeholder))
                                        {
                                            continue;
                                        }

                                        StringAlignment align = ((component.valueStyle?.align == "") ? StringAlignment.Near : ((component.valueStyle?.align == "left") ? StringAlignment.Near : ((component.valueStyle?.align == "center") ? StringAlignment.Center : StringAlignment.Far)));
                                        try
                                        {

                                            Utility.NewWebClient client = new NewWebClient(3000);

                                            // For images, the placeholder holds the address to
                                            // download from. Any download or decode failure is
                                            // swallowed and the image is left out.
                                            System.Drawing.Image img = Image.FromStream(client.OpenRead(component.placeholder));
                                            int w = img.Width;
                                            int h = img.Height;
                                            int width = component.width;
                                            // An image wider than the component width is scaled
                                            // down proportionally, so 600 × 300 with a width of
                                            // 384 prints at 384 × 192. Narrower images keep their
                                            // own size.
                                            if (width < w)
                                            {
                                                h = Convert.ToInt32((Convert.ToDouble(width) / Convert.ToDouble(w)) * Convert.ToDouble(h));
                                                w = width;
                                            }

                                            iPrinter.NewRow();
                                            iPrinter.PrintImage(img, align, w, h);

                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }

                                    // endRow decides whether this component ends its row. Branches
                                    // that manage their own line breaks set it to false.
                                    if (endRow)
                                    {
                                        iPrinter.NewRow();
                                    }
                                }

                                // A row's divider needs both the template's showLine and the
                                // latest isPrint. A hidden last text component therefore also
                                // drops the divider, and a row with no text component uses the
                                // value left from an earlier row.
                                if (item.showLine & isPrint)
                                {
                                    iPrinter.PrintLine(fontSize_Pos);
                                    iPrinter.NewRow();
                                }
                            }
                        }
                        catch (Exception ex3)
                        {
                            // An error in one template item is recorded and logged, but Success
                            // stays true, so callers must check Message to notice it.
                            result.Message.Add(ex3.Message);
                            Log.Error(ex3);
                            iPrinter?.Finish();
                        }
                    }

                    // Closing here ends the copy. When there are more copies, the next one waits
                    // printSleep milliseconds before building a new printer.
                    iPrinter.Finish();
                }

                return result;
            }
            catch (Exception ex)
            {
                // Errors outside the per-item handling, such as a failed template lookup source or
                // a printer that cannot be created, mark the whole print as failed and close any
                // printer that was already made.
                result.Success = false;
                result.Message.Add(ex.Message);
                Log.Error(ex);
                iPrinter?.Finish();
            }

            return result;
        }
    }
}
