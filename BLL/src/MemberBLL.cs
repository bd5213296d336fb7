/*
 * Works out a member's loyalty-point multiplier and point rules for a sale, and wraps the remote
 * member service for lookup, enrolment, editing, point adjustment, top-ups, gift-amount queries,
 * password change and identity checks. CalculationIntegral validates the member, asks
 * MultiIntegral for one multiplier from shop parameters (birthday, weekday, day of month, spending
 * period), then passes that multiplier and the member class to MemberJfrule, which updates the
 * lines and the points by reference. Each remote call builds a string dictionary from the base
 * class's shop, user and app identifiers, posts it, and copies the response state, message, data
 * and level into a BaseResult. Enrolment and editing also write the member to the local Tb_Hy
 * table after the remote call succeeds.
 */
using Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Utility;
using Model.Enums;
using DAL;

namespace BLL
{
    /// <summary>
    /// Business layer for members; the shop, user and app identifiers, the database type, the
    /// parameter readers and the post helpers all come from BaseBLL.
    /// </summary>
    public class MemberBLL : BaseBLL
    {
        /// <summary>
        /// 会员积分计算
        /// </summary>
        /// <param name="member"></param>
        /// <param name="pos_sks"></param>
        /// <param name="lines"></param>
        /// <param name="jf_yd"></param>
        /// <returns></returns>
        public BaseResult CalculationIntegral(Member member, List<Td_Pos_Sk> pos_sks, ref List<Line> lines, ref decimal jf_yd)
        {

            // The result starts as a success and is replaced by MultiIntegral's result, so any
            // failure message from that step reaches the caller unchanged.
            var result = new BaseResult() { Success = true };

            // A member with no id or a sale with no lines ends here, so the point rules never see
            // an empty sale.
            if (member == null || string.IsNullOrEmpty(member.baseinfo?.id) || lines == null || lines.Count <= 0)
            {
                result.Message.Add("参数不合法或无会员不积分");
                result.Success = false;
                return result;
            }

            // Only flag_jf equal to 1 earns points; 0 or any other value stops here with a failure
            // result.
            if (member.baseinfo.flag_jf != 1)
            {
                result.Message.Add("此会员不积分");
                result.Success = false;
                return result;
            }

            var id_hyfl = member.baseinfo.id_hyfl;

            decimal hy_nbjf = 1M; //计算完成后分裂到相应规则内部,如新品、促销、会员日需前置计算
            // The multiplier starts at 1 and stays 1 unless a rule in MultiIntegral matches, so an
            // ordinary day gives ordinary points.
            result = MultiIntegral(member, lines, ref hy_nbjf);
            if (!result.Success)
            {
                return result;
            }

            // Runs only after the multiplier is settled, with the member class id, so the point
            // rules see the final multiplier; the lines and jf_yd are changed in place through the
            // ref parameters.
            new MemberJfrule().Calculate(id_hyfl, hy_nbjf, pos_sks, ref lines, ref jf_yd);
            return result;            
        }
        

        /// <summary>
        /// 多倍积分组合计算
        /// </summary>
        /// <returns></returns>
        private BaseResult MultiIntegral(Member member, List<Line> lines, ref decimal hy_nbjf)
        {
            // Checks the rules in a fixed order (birthday, weekday, day of month, spending period)
            // and returns at the first match, so an earlier rule wins even when a later one has a
            // larger multiplier.
            var result = new BaseResult() { Success = true };

            if (member == null || string.IsNullOrEmpty(member.baseinfo?.id) || lines == null || lines.Count <= 0)
            {
                result.Message.Add("参数不合法或无会员不积分");
                result.Success = false;
                return result;
            }

            if (member.baseinfo.flag_jf != 1)
            {
                result.Message.Add("此会员不积分");
                result.Success = false;
                return result;
            }
            if (member.baseinfo.flag_jf != 1)
            {
                result.Success = false;
                result.Message.Add("     此会员不积分id_hy=" + member.baseinfo.id);
                return result;
            }


            // Now is read once so every rule below tests the same instant.
            var time = DateTime.Now;

            // The birthday rule runs only when hysr is set; it is compared as four-digit "MMdd"
            // text, solar or lunar depending on flag_nl.
            if (!string.IsNullOrEmpty(member.baseinfo.hysr))
            {
                // If the setting is missing or not a number, TryParse leaves 0, and a multiplier
                // of 1 or less switches the birthday rule off.
                decimal.TryParse( GetParamShopList("hy_jfsz_hysr_nbjf"), out decimal hysr_nbjf);
                if (hysr_nbjf > 1M)
                {
                    string hysr_lx = GetParamShopList("hy_jfsz_hysr_lx"); //生日积分类型，天，月            
                    // "day" needs today to be the birthday, "week" needs it within the current
                    // Monday-to-Sunday week, and "month" needs the same month. Any other type
                    // value skips the birthday rule.
                    switch (hysr_lx)
                    {
                        case "day":
                            var dt  = LunarCalendar(time);
                            // For a lunar birthday (flag_nl 1), today's date is converted with
                            // LunarCalendar before the comparison; otherwise today's solar "MMdd"
                            // is used.
                            if (member.baseinfo.flag_nl==1)
                            {
                                if (member.baseinfo.hysr == dt)
                                {
                                    hy_nbjf = hysr_nbjf;
                                    return result;
                                } 
                            }                           
                            else
                            {
                                if (member.baseinfo.hysr == time.ToString("MMdd"))
                                {
                                    hy_nbjf = hysr_nbjf;
                                    return result;
                                }
                            }                            
                            break;
                        case "week":
                            // DayOfWeek counts Sunday as 0, so on a Wednesday (3) firstDay is
                            // today minus 2, which is Monday. On a Sunday the +1 would give the
                            // next Monday, so seven days are taken off to reach the Monday of the
                            // week just ending.
                            var Weeknow = Convert.ToInt32(time.Date.DayOfWeek);
                            var weeknow = -1 * Weeknow;
                            var firstDay = time.AddDays(weeknow + 1);
                            if (weeknow == 0)
                            {
                                firstDay = firstDay.AddDays(-7);//如果当天是周日，则当周内周一置于上一周
                            }
                            var lastDay = firstDay.AddDays(6);
                            // The birthday "MMdd" is compared as an integer, e.g. "0315" becomes
                            // 315, against the week's first and last day in the same form. A week
                            // that crosses the new year, e.g. 1229 to 0104, has first > last and
                            // holds the days from first on and those up to last.
                            var md = Convert.ToInt32(member.baseinfo.hysr);
                            // For a lunar birthday both ends of the week are turned into lunar
                            // "MMdd" first, so the wrap-around test also covers lunar weeks that
                            // cross the lunar new year.
                            if (member.baseinfo.flag_nl == 1)
                            {                               
                                int first = Convert.ToInt32(LunarCalendar(firstDay)), last = Convert.ToInt32(LunarCalendar(lastDay));
                                if (first <= last ? first <= md && md <= last : first <= md || md <= last)
                                {
                                    hy_nbjf = hysr_nbjf;
                                    return result;
                                }
                            }
                            else
                            {                               
                                int first = Convert.ToInt32(firstDay.ToString("MMdd")), last = Convert.ToInt32(lastDay.ToString("MMdd"));
                                if (first <= last ? first <= md && md <= last : first <= md || md <= last)
                                {
                                    hy_nbjf = hysr_nbjf;
                                    return result;
                                }
                            }
                           
                            break;
                        case "month":
                            // Takes the first two characters of hysr as the month, so hysr must be
                            // at least two digits or Substring throws.
                            var month = Convert.ToInt32(member.baseinfo.hysr.Substring(0,2));
                            if (member.baseinfo.flag_nl == 1)
                            {
                                // Together with the inner check this requires the current lunar
                                // month to equal the birthday month exactly.
                                if (Convert.ToInt32(LunarCalendar(time).Substring(0, 2)) <= month)
                                {
                                    if (Convert.ToInt32(LunarCalendar(time).Substring(0, 2)) >= month)
                                    {
                                        hy_nbjf = hysr_nbjf;
                                        return result;
                                    }
                                }
                            }
                            else
                            {
                                if (Convert.ToInt32(time.ToString("MM")) <= month)
                                {
                                    if (Convert.ToInt32(time.ToString("MM")) >= month)
                                    {
                                        hy_nbjf = hysr_nbjf;
                                        return result;
                                    }
                                }
                            }
                            break;

                    }
                }
                
            }
            
            // The weekday rule is reached only when no birthday rule matched, and it applies only
            // when its multiplier is above 1 and above the value already in hy_nbjf.
            decimal.TryParse(GetParamShopList("hy_jfsz_week_nbjf"),out decimal  week_nbjf);
            if (week_nbjf > 1M && week_nbjf > hy_nbjf)
            {
                string week_val = GetParamShopList("hy_jfsz_week_val"); //周倍数活动字符            
                // Maps Sunday to 1 and Monday to Saturday to 2 to 7. For example, Tuesday is
                // DayOfWeek 2, so it becomes 3.
                int week = time.DayOfWeek == DayOfWeek.Sunday ? 1 : ((int)time.DayOfWeek) + 1;
                // This is a plain substring test on the configured text, so a setting such as
                // "3,5" matches Tuesday (3) and Thursday (5).
                if (week_val.Contains(week.ToString()))
                {
                    hy_nbjf = week_nbjf;
                    return result;
                }
            }

           // The day-of-month rule follows the same pattern and is reached only when neither the
           // birthday rule nor the weekday rule matched.
           decimal.TryParse( GetParamShopList("hy_jfsz_day_nbjf"),out decimal day_nbjf);
            if (day_nbjf > 1M && day_nbjf > hy_nbjf)
            {
                string day_val = GetParamShopList("hy_jfsz_day_val"); //天倍数活动字符                
                // Wraps the day in commas, so the setting only matches if each day is listed
                // between commas. For example, ",5,15," matches the 5th but the bare text "5"
                // never matches.
                string day = "," + time.Day.ToString() + ",";
                if (day_val.Contains(day))
                {
                    hy_nbjf = day_nbjf;
                    return result;
                }
            }

            //设置消费阶段倍数
            decimal.TryParse(GetParamShopList("hy_jfsz_xs_nbjf"),out decimal xs_nbjf);
            // The spending-period rule needs a start date, an end date and a minimum amount.
            // Convert.ToDateTime and Convert.ToDecimal throw if these settings hold text that
            // cannot be parsed.
            if (xs_nbjf > 1M)
            {
                string xs_rq_b = GetParamShopList("hy_jfsz_xs_rq_b");
                string xs_rq_e = GetParamShopList("hy_jfsz_xs_rq_e");
                string xs_je = GetParamShopList("hy_jfsz_xs_je");
                if (Convert.ToDateTime(xs_rq_b) <= time && Convert.ToDateTime(xs_rq_e) >= time)
                {
                    // The threshold is compared with the total of all line amounts. For example,
                    // lines of 60 and 50 give 110, which meets a minimum of 100.
                    var amount = lines.Sum(t => t.je);
                    if (amount >= Convert.ToDecimal(xs_je))
                    {
                        if (xs_nbjf > hy_nbjf)
                        {
                            hy_nbjf = xs_nbjf;
                            return result;
                        }
                    }
                }
            }
            // If nothing matched, the result is still a success and hy_nbjf keeps its incoming
            // value.
            return result;
        }

        private string LunarCalendar(DateTime dt)
        {
            // Dates outside the range ChineseLunisolarCalendar supports make these calls throw
            // ArgumentOutOfRangeException.
            var calender = new ChineseLunisolarCalendar();
            var eYear = calender.GetYear(dt);
            var eMonth = calender.GetMonth(dt);
            var eDay = calender.GetDayOfMonth(dt);
            // In a leap year GetMonth numbers the months 1 to 13. For example, if GetLeapMonth
            // returns 5, month index 5 becomes 4 and index 6 becomes 5.
            var eLeap = calender.GetLeapMonth(eYear);
            if (eLeap > 0 && eLeap <= eMonth)
            {
                // Months at or after the year's leap month are shifted down by one, so the leap
                // month and the month before it both map to the same month number.
                eMonth = eMonth - 1;
            }
            // The lunar month and day as "MMdd" text, the form the birthday is compared in; a
            // lunar day 30 of the second month has no Gregorian date, so none is built.
            return string.Format("{0}{1}",
                 eMonth.ToString().PadLeft(2, '0'), //转换时没有时补零规则
                 eDay.ToString().PadLeft(2, '0'));
        }


        #region 会员建档、修改、查询服务接口对接
        /// <summary>
        /// 查询会员
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Baseinfo GetItem(string id)
        {
            // Reads the member straight from the local table by id, without calling the remote
            // service.
            return new Tb_HyDAL(dbType).GetItem(id);
        }

        public BaseResult Search(string keyword)
        {
            var result = new BaseResult() { Success = true, };

            List<Baseinfo> members = null;

            // A keyword ending in CJK ideographs is treated as a name. The pattern is anchored
            // only at the end, so text with other characters before the ideographs also goes to
            // the name search.
            if (Regex.IsMatch(keyword, @"[\u4E00-\u9FA5]+$"))
            {
                members = new Tb_HyDAL(dbType).GetForName(keyword);
            }
            else if (Regex.IsMatch(keyword, @"^[0-9]*$") && keyword.Length == 4)
            {
                // Exactly four digits (for example "1234") goes to GetForLast. Shorter or longer
                // digit strings fall through to the general Get.
                members = new Tb_HyDAL(dbType).GetForLast(keyword);
            }
            else
            {
                // Only in this branch does an empty local result fall back to the remote phone
                // lookup with the raw keyword; empty name or four-digit searches return "not
                // found" below.
                members = new Tb_HyDAL(dbType).Get(keyword);

                if (members == null || members.Count == 0)
                {
                    result = GetMemberByPhone(keyword);
                    return result;
                }
            }

            if (members == null || members.Count == 0)
            {
                result.Success = false;
                result.Message.Add("未查询到会员信息");
                return result;
            }

            // Several matches return the local Baseinfo list as Data with level weishao and
            // Success still true, so the caller has to pick one member.
            if (members.Count > 1)
            {
                result.Success = true;
                result.Message.Add("查询到多个会员信息");
                result.Level = ErrorLevel.weishao;
                result.Data = members;
                return result;
            }

            var member = members.FirstOrDefault();
            // A single local match is looked up again remotely by its phone, so the caller gets
            // the full Member with labels rather than the local row.
            result = GetMemberByPhone(member?.phone);

            return result;
        }

        public BaseResult GetMemberByPhone(string phone)
        {
            //折扣调整为小于1时显示
            var zk_cw = 1;//折扣错误值 
            // Discounts are stored as fractions below 1, so zk_cw marks "no discount" and zk_sj
            // scales a fraction to a whole number for the label.
            var zk_sj = 100;//转成整数
            var result = new BaseResult()
            {
                Success = true,
            };

            var param = new Dictionary<string, string>
            {
                { "APPID", appid },//收银员id
                { "id_masteruser", id_masteruser },//店东id
                { "id_shop", id_shop },//当前操作的店铺主键
                { "id_shop_master", id_shop_master },//主店铺主键
                { "version", VersionUtil.zwebversion },
                { "phone", phone }
            };

            // The remote response decides success: only ServiceState.Done counts, and its message,
            // data and level are passed on whatever the state.
            var response = MemberPost(ApiUrl.BaseQuery, param);

            result.Success = response.State == ServiceState.Done;
            result.Message.Add(response.Message);
            result.Data = response.Data;
            result.Level = response.Level;

            if (result.Success)
            {
                // On success, Data holds JSON text for a Member, which replaces the raw data
                // before returning.
                var member = JsonConvert.DeserializeObject<Member>(result.Data.ToString());
                // The class name comes from the local member-class table; if that class is not
                // stored locally, mc_hyfl is left null.
                var dymc_hyfl = new DAL.Tb_HyflDAL(dbType).GetItem(new { id = member.baseinfo.id_hyfl });
                member.baseinfo.mc_hyfl = dymc_hyfl?.mc;
                // Only discount type 1 with a fraction below 1 gets a numeric label. A type-1
                // member with zk of 1 or more falls through to "无折扣", like an unknown type.
                if (member.baseinfo.flag_yhlx == 1 && member.baseinfo.zk < zk_cw)
                {
                    // Every '0' character is removed from the text after Digit(). For example, a
                    // scaled value that prints as 90 becomes "9折", and one that prints as 85 stays
                    // "85折".
                    member.baseinfo.mc_zk = (member.baseinfo.zk * zk_sj).Digit().ToString().Replace("0", "") + "折";//转成字符串之后替换点0
                }
                else if (member.baseinfo.flag_yhlx == 2)
                {
                    member.baseinfo.mc_zk = "会员价";
                }
                else if (member.baseinfo.flag_yhlx == 3)
                {
                    member.baseinfo.mc_zk = "会员价2";
                }
                else if (member.baseinfo.flag_yhlx == 4)
                {
                    member.baseinfo.mc_zk = "会员价3";
                }
                else
                {
                    member.baseinfo.mc_zk = "无折扣";
                }

                // Any flag_sex other than 1, including 0, is shown as female.
                member.baseinfo.mc_sex = member.baseinfo.flag_sex == 1 ? "男" : "女";


                result.Data = member;
            }

            return result;
        }

        /// <summary>
        /// 通过id查询会员信息
        /// </summary>
        /// <param name="id_hy">会员id</param>
        /// <returns></returns>
        public BaseResult GetMemberById(string id_hy)
        {
            var result = new BaseResult()
            {
                Success = true,
            };

            var param = new Dictionary<string, string>
            {
                { "APPID", appid },//收银员id
                { "id_masteruser", id_masteruser },//店东id
                { "id_shop", id_shop },//当前操作的店铺主键
                { "id_hy", id_hy },
                { "id_shop_master", id_shop_master },//主店铺主键
                { "version", VersionUtil.zwebversion }
            };

            // Uses the same endpoint as GetMemberByPhone but sends id_hy instead of phone. No
            // class name, discount or sex labels are filled in.
            var response = MemberPost(ApiUrl.BaseQuery, param);

            result.Success = response.State == ServiceState.Done;
            result.Message.Add(response.Message);
            result.Data = response.Data;
            result.Level = response.Level;

            if (result.Success)
            {
                var member = JsonConvert.DeserializeObject<Member>(result.Data.ToString());
                result.Data = member;
            }

            return result;
        }

        /// <summary>
        /// 增（新增）
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public BaseResult Add(Hashtable ht)
        {
            var result = new BaseResult
            {
                Success = true
            };

            var param = new Dictionary<string, string>
            {
                    { "id_shop", id_shop },
                    { "id_masteruser", id_masteruser },
                    { "membercard", ht["membercard"].ToString() },
                    { "phone", ht["phone"].ToString() },
                    { "name", ht["name"].ToString() },
                    { "id_hyfl", ht["id_hyfl"].ToString() },
                    { "birthday", ht["birthday"].ToString() },
                    { "flag_nl", ht["flag_nl"].ToString() },
                    { "flag_sex", ht["flag_sex"].ToString() },
                    { "password", ht["password"].ToString() },
                    { "jf_qc", ht["jf_qc"].ToString() },
                    { "je_qc", ht["je_qc"].ToString() },
                    { "credentialno", "" },
                    { "id_shop_master", id_shop_master },
                    {"APPID", appid},
                    { "push_url", busin_url },
                    { "flag_type", "1"  }
            };

            // The remote service is written first; the local row is added only if it reports Done.
            var response = MemberPost(ApiUrl.MemberAdd, param);
            result.Success = response.State == ServiceState.Done;
            result.Data = response.Data;
            result.Message.Add(response.Message);
            result.Level = response.Level;

            if (result.Success)
            {
                // The new local row takes its id from the remote response data. Every listed
                // Hashtable key must be present, because ToString on a missing entry throws
                // NullReferenceException.
                var item = new Tb_Hy()
                {
                    id = result.Data.ToString(),
                    id_shop = id_shop,
                    membercard = ht["membercard"].ToString(),
                    phone = ht["phone"].ToString(),
                    name = ht["name"].ToString(),
                    id_hyfl = ht["id_hyfl"].ToString(),
                    flag_nl = Convert.ToByte(ht["flag_nl"]),
                    flag_sex = Convert.ToByte(ht["flag_sex"]),
                    birthday = Convert.ToDateTime(ht["birthday"].ToString()),
                    nlast = 0,
                    flag_delete = 0,
                    flag_stop = 0,
                };

                // The password and opening balances are sent to the remote service only; the local
                // row stores profile fields and zeroed flags.
                new Tb_HyDAL(dbType).Add(item);
            }

            return result;
        }

        /// <summary>
        /// 改（修改）
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public BaseResult Update(Hashtable ht)
        {
            var result = new BaseResult
            {
                Success = true
            };

            var param = new Dictionary<string, string>
            {
                //雇主主键，
                { "id_shop", id_shop },
                { "id_masteruser", id_masteruser },
                { "membercard", ht["membercard"].ToString() },
                { "phone", ht["phone"].ToString() },
                { "name", ht["name"].ToString() },
                { "id_hyfl", ht["id_hyfl"].ToString() },
                { "birthday", ht["birthday"].ToString() },
                { "flag_nl", ht["flag_nl"].ToString() },
                { "flag_sex", ht["flag_sex"].ToString() },
                { "id_shop_master", id_shop_master },
                { "id_shop_create", id_shop },
                { "id", ht["id"].ToString() },
                { "id_user", id_user },//当前用户id
                { "APPID", appid },
                { "push_url", busin_url },
                { "flag_type", "1"  }
        };

            // The local copy is updated only after the remote edit succeeds, so a remote failure
            // leaves local data unchanged.
            var response = MemberPost(ApiUrl.MemberEdit, param);
            result.Success = response.State == ServiceState.Done;
            result.Data = response.Data;
            result.Message.Add(response.Message);
            result.Level = response.Level;

            if (result.Success)
            {
                // The class is looked up to copy its discount and discount type onto the member,
                // so a class change also changes the member's pricing.
                var hy = new Tb_HyDAL(dbType).GetItem(ht["id"].ToString());
                var hyfl = new Tb_HyflDAL(dbType).GetItem(new { id = ht["id_hyfl"].ToString() });

                if (hy != null)
                {
                    // Copies the stored row into a Baseinfo first, so fields the form does not
                    // send keep their stored values.
                    var item = EntityUtil.Mapper<Tb_Hy, Baseinfo>(hy);

                    item.name = ht["name"].ToString();
                    item.membercard = ht["membercard"].ToString();
                    item.phone = ht["phone"].ToString();
                    item.id_hyfl = ht["id_hyfl"].ToString();
                    item.birthday = Convert.ToDateTime(ht["birthday"]);
                    item.flag_nl = Convert.ToByte(ht["flag_nl"]);
                    item.flag_sex = Convert.ToByte(ht["flag_sex"]);
                    item.nlast = 0;
                    item.zk = hyfl?.zk;
                    // If the class is not found locally, zk becomes null and the discount type
                    // defaults to 1.
                    item.flag_yhlx = Convert.ToByte(hyfl?.flag_yhlx ?? 1);

                    // If no local row exists for the id, nothing is written locally but the
                    // successful remote result is still returned.
                    new Tb_HyDAL(dbType).Update(item);
                }
            }

            return result;
        }
        #endregion

        #region 会员输入积分调整接口对接(输入) MemberJftz
        public BaseResult MemberJftz(Hashtable ht)
        {
            var result = new BaseResult();
            // Sends a manual point adjustment with the current time as the bill date and a new
            // number from BuildBillNumber.
            var param = new Dictionary<string, string>
            {
                { "id_shop", id_shop },//雇主主键，
                { "id_hy", ht["id_hy"].ToString() },//会员主键，
                { "rq", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },//单据日期
                { "jf", ht["jf"].ToString() },//本次积分
                { "bz", ht["bz"].ToString()},
                { "id_create", id_user},
                { "dh", BuildBillNumber },
                { "id_shop_master", id_shop_master },
                { "APPID", appid },//收银员id
                { "push_url", busin_url},
                { "flag_type", "1" }
            };

            var response = MemberPost(ApiUrl.MemberJftz, param);
            result.Success = response.State == ServiceState.Done;
            result.Data = response.Data;
            result.Message.Add(response.Message);
            result.Level = response.Level;
            return result;
        }
        #endregion

        #region 会员充值(输入) MemberJeCz
        /// <summary>
        /// 会员输入充值
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public BaseResult Refund(Hashtable ht)
        {
            var result = new BaseResult();

            // Uses the first locally stored payment method whose flag_type is 1. If none exists,
            // id_pay is sent as null.
            var pay = new Tb_PayDAL(dbType).GetList().FirstOrDefault(t => t.flag_type == 1);

            // Unlike MemberJeCz, this top-up fixes the payment method, allows the gift amount to
            // be edited ("1") and sends flag_type "1".
            var param = new Dictionary<string, string>
            {
                { "id_shop", id_shop },//雇主主键，
                { "id_hy", ht["id_hy"].ToString() },//会员主键，
                { "rq", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },//单据日期
                { "je", ht["je"].ToString() },//本次充值金额
                { "je_zs", ht["je_zs"].ToString() },//本次赠送金额
                { "id_create", id_user},//当前用户id
                { "version",  VersionUtil.webversion },
                { "id_pay",  pay?.id },//付款方式ID
                { "flag_alloweditzsje", "1" },
                { "dh", BuildBillNumber },
                { "id_shop_master",id_shop_master },
                { "APPID", appid },//收银员id
                { "push_url", busin_url},
                { "flag_type", "1"  }
            };

            var response = MemberPost(ApiUrl.MemberJeCz, param);
            result.Success = response.State == ServiceState.Done;
            result.Data = response.Data;
            result.Message.Add(response.Message);
            result.Level = response.Level;

            return result;
        }
        #endregion

        #region 会员充值规则查询接口对接(输出) GetMemberCzRuleData
        public BaseResult GetRechargeRule()
        {
            var result = new BaseResult();

            var param = new Dictionary<string, string>
            {
                    { "id_shop", id_shop },//雇主主键，
                    { "APPID", appid },//收银员id
            };

            // Sends only the shop and app ids, and returns the service's recharge rules as Data
            // without any conversion.
            var response = MemberPost(ApiUrl.GetMemberCzRuleData, param);


            result.Success = response.State == ServiceState.Done;
            result.Data = response.Data;
            result.Message.Add(response.Message);
            result.Level = response.Level;

            return result;
        }
        #endregion

        #region 参数查询
        /// <summary>
        /// 通过参数代码查询参数信息
        /// </summary>
        /// <returns></returns>
        public BaseResult GetParmByCode()
        {
            var param = new Dictionary<string, string>
            {
                    { "id_shop", id_shop },//雇主主键，
                    { "code", "hy_czje_select" },
                     { "APPID", appid },//收银员id
            };

            // Asks for the fixed parameter code hy_czje_select and returns MemberPost's result as
            // it is.
            return MemberPost(ApiUrl.GetParmByCode, param,true);
        }
        #endregion

        #region 赠送金额查询
        /// <summary>
        /// 会员充值赠送金额(建议在重值信息输入会员充值值后调用此接口查询,不经常调用接口)
        /// 输出: MemberJeCz
        /// </summary>
        /// <returns></returns>
        public BaseResult GivenQuery(Hashtable ht)
        {
            var result = new BaseResult();

            var param = new Dictionary<string, string>
            {
                    { "id_shop", id_shop },//雇主主键，
                    { "id_hy", ht["id_hy"].ToString() },
                    { "je", ht["je"].ToString() },//会员充值价格
                    { "id_shop_master",id_shop_master },
                    { "APPID", appid },//收银员id
                    { "flag_type", "0"},
            };

            // Sends the member and intended top-up amount with flag_type "0"; the service's answer
            // is returned as Data for the gift-amount field.
            var response = MemberPost(ApiUrl.CZZSJeQuery, param);
            result.Success = response.State == ServiceState.Done;
            result.Data = response.Data;
            result.Message.Add(response.Message);
            result.Level = response.Level;

            return result;
        }

        #endregion

        #region 会员充值(输入)
        /// <summary>
        /// 会员输入充值
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public BaseResult MemberJeCz(Hashtable ht)
        {
            var result = new BaseResult();

            // Same endpoint as Refund, but the caller supplies the payment method and the
            // gift-edit flag, and flag_type is "0"; both keys must be in the Hashtable.
            var param = new Dictionary<string, string>
            {
                { "id_shop", id_shop },//雇主主键，
                { "id_hy", ht["id_hy"].ToString() },//会员主键，
                { "rq", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },//单据日期
                { "je", ht["je"].ToString() },//本次充值金额
                { "je_zs", ht["je_zs"].ToString() },//本次赠送金额
                { "id_create", id_user},//当前用户id
                { "version",  VersionUtil.webversion },
                { "id_pay",  ht["id_pay"].ToString()},//付款方式ID
                { "flag_alloweditzsje", ht["flag_alloweditzsje"].ToString() },
                { "dh", BuildBillNumber },
                { "id_shop_master",id_shop_master },
                { "APPID", appid },//收银员id
                { "push_url", busin_url},
                { "flag_type", "0" }
            };

            var response = MemberPost(ApiUrl.MemberJeCz, param);
            result.Success = response.State == ServiceState.Done;
            result.Data = response.Data;
            result.Message.Add(response.Message);
            result.Level = response.Level;

            return result;
        }
        #endregion 

        #region 会员密码修改(输入) MemberChangePwd
        public BaseResult MemberChangePwd(string id_hy,string new_pwd,string old_pwd)
        {
            var result = new BaseResult();

            // Both passwords are passed through EncryptUtil.Md5 before sending, so the service
            // compares hashes rather than the typed text.
            var param = new Dictionary<string, string>
            {
                    { "id_shop", id_shop },//雇主主键，
                    { "id_hy", id_hy},//会员主键，
                    { "new_pwd", EncryptUtil.Md5(new_pwd)},
                    { "old_pwd", EncryptUtil.Md5(old_pwd) },
                    {"APPID", appid },
                    { "push_url", busin_url},
                    { "flag_type", "0"},
            };

            var response = MemberPost(ApiUrl.MemberChangePwd, param);

            result.Success = response.State == ServiceState.Done;
            result.Data = response.Data;
            result.Message.Add(response.Message);
            result.Level = response.Level;

            return result;
        }
        #endregion

        #region 验证会员身份(输入)
        public BaseResult PhoneVerify(string content,string phone)
        {
            var result = new BaseResult();

            var param = new Dictionary<string, string>
            {
                { "id_shop", id_shop },//雇主主键，
                { "id_masteruser",id_masteruser },
                { "phone",phone },
                {"content",content }
            };

            // Uses DoPost instead of MemberPost and sends only the shop, owner, phone and content;
            // the response is mapped the same way as the other calls.
            var response = DoPost(ApiUrl.PhoneVerify, param);
            result.Success = response.State == ServiceState.Done;
            result.Data = response.Data;
            result.Message.Add(response.Message);
            result.Level = response.Level;

            return result;
        }
        #endregion

        /// <summary>
        /// 查询店铺参数
        /// </summary>
        /// <param name="parmcode"></param>
        /// <returns></returns>
        public int GetParamShop(string parmcode)
        {
            // A missing or non-numeric shop parameter gives 0, so callers cannot tell "unset" from
            // a real 0.
            int.TryParse(GetParamShopList(parmcode),out int result);
            return result;           
        }

        /// <summary>
        /// 查询总店参数
        /// </summary>
        /// <param name="parmcode"></param>
        /// <returns></returns>
        public int GetParam(string parmcode)
        {
            // Same as GetParamShop but reads the head-store parameter list; a value that cannot be
            // parsed also gives 0.
            int.TryParse(GetParamList(parmcode), out int result);
            return result;
        }
    }
}
