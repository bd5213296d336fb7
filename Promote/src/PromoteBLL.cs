/*
 * Applies single-item promotions to a caller's PromoteSp lines in place. Both entry points start
 * with GetRules, which fetches the shop's rule rows from SQLite and filters them in memory by
 * date, time of day and member class. ExecuteTj then clears every line's promotion fields and
 * applies the best special price. ExecutePromote follows with ExecuteZs, which appends offers to
 * the caller's largess list and marks only lines that ExecuteTj left without a promotion bill.
 * Exceptions become a Message entry with Success false, and lines already changed stay changed.
 */
using Dapper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;

namespace Promote
{
    /// <summary>
    /// 促销引擎：读取本店当前有效的单品促销（tb_promote、tb_promote_shop），
    /// 给商品行计算特价，并给出顾客可选的赠品和加价购。
    /// ht 的键：id_shop、datetime（yyyy-MM-dd HH:mm:ss）、id_hyfl（会员分类，非会员为空）、
    /// is_hy_cx_select（1 会员价不参与促销，2 促销按零售价计算，3 促销按会员价计算）
    /// </summary>
    public class PromoteBLL
    {
        private readonly string _dbPath;
        private readonly string _xsfs;

        /// <param name="dbPath">公共库文件（yposmain.db）</param>
        /// <param name="xsfs">销售方式（SHYJPOS / NEWPOS），写入执行日志</param>
        public PromoteBLL(string dbPath, string xsfs)
        {
            _dbPath = dbPath;
            _xsfs = xsfs;
        }

        /// <summary>
        /// 只执行特价：命中的行写入 dj_tj_cx、sl_cx、je_yh 和促销名称
        /// </summary>
        public PromoteResult ExecutePromoteForTj(List<PromoteSp> list, Hashtable ht)
        {
            var result = new PromoteResult();
            try
            {
                var rules = GetRules(ht, result);
                ExecuteTj(list, ht, rules, result);
                result.Success = true;
            }
            catch (Exception ex)
            {
                result.Message.Add("促销执行失败：" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 结算时执行全部促销：重算特价，并把满足条件的赠品、加价购加入 largess
        /// </summary>
        public PromoteResult ExecutePromote(List<PromoteSp> list, Hashtable ht, List<PromoteLargess> largess)
        {
            var result = new PromoteResult();
            try
            {
                var rules = GetRules(ht, result);
                // 上次结算已给出的赠品促销单（触发行带着该单号，放弃赠品时已清除）
                var given = new HashSet<string>(list.Where(t => !string.IsNullOrEmpty(t.id_billcx)).Select(t => t.id_billcx));
                // Must come after given is built, because ExecuteTj blanks id_billcx on every line
                // and would erase the record of gifts already offered.
                ExecuteTj(list, ht, rules, result);
                ExecuteZs(list, ht, rules, largess, given, result);
                result.Success = true;
            }
            catch (Exception ex)
            {
                result.Message.Add("促销执行失败：" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 本店在 ht 的日期、时段和会员分类下有效的单品特价和赠品促销
        /// </summary>
        private List<PromoteRule> GetRules(Hashtable ht, PromoteResult result)
        {
            // SQL filters only on shop, style and flags, and a rule linked to shop '0' reaches
            // every shop. The id_bill, xh order also settles ties in ExecuteTj, because its
            // OrderBy is stable: when prices are equal, the smaller id_bill wins.
            var sql = @"select b.id_bill,b.xh,b.rulename,b.preferential,b.id_object,b.id_object_largess,b.id_hyfl,
                               b.condition_1,b.result_1,b.result_2,b.day_b,b.day_e,b.time_b,b.time_e
                        from tb_promote b where b.style = 'dp' and b.preferential in ('tj','zs','jj') and b.flag_stop = 0 and b.flag_delete = 0
                        and exists(select id_bill from tb_promote_shop where id_bill = b.id_bill and (id_shop = '0' or id_shop = @id_shop))
                        order by b.id_bill,b.xh";
            List<PromoteRule> rows;
            using (var conn = new SQLiteConnection("Data Source=" + _dbPath))
            {
                rows = conn.Query<PromoteRule>(sql, new { id_shop = Convert.ToString(ht["id_shop"]) }).ToList();
            }
            // A missing or unparsable datetime throws here, before any line is touched.
            var now = DateTime.Parse(Convert.ToString(ht["datetime"]), CultureInfo.InvariantCulture);
            var id_hyfl = Convert.ToString(ht["id_hyfl"]);
            // A rule with an unparsable day_b or day_e is dropped, while an unparsable time_b or
            // time_e counts as all day.
            var rules = rows.Where(r => InDays(r, now) && InTime(r, now)
                                        && (string.IsNullOrEmpty(r.id_hyfl) || r.id_hyfl == "0" || r.id_hyfl == id_hyfl)).ToList();
            result.Message.Add(string.Format("促销({0})：店铺 {1} 有效促销 {2} 条", _xsfs, ht["id_shop"], rules.Count));
            return rules;
        }

        /// <summary>
        /// 日期在 day_b 至 day_e 之内（含首尾两天）
        /// </summary>
        private static bool InDays(PromoteRule rule, DateTime now)
        {
            // Only the Date parts are compared, so a day_e that carries a time still covers that
            // whole day.
            DateTime b, e;
            return DateTime.TryParse(rule.day_b, CultureInfo.InvariantCulture, DateTimeStyles.None, out b)
                && DateTime.TryParse(rule.day_e, CultureInfo.InvariantCulture, DateTimeStyles.None, out e)
                && b.Date <= now.Date && now.Date <= e.Date;
        }

        /// <summary>
        /// 时段 time_b 至 time_e；未设或首尾相同为全天，time_b 大于 time_e 时跨零点
        /// </summary>
        private static bool InTime(PromoteRule rule, DateTime now)
        {
            DateTime b, e;
            if (!DateTime.TryParse(rule.time_b, CultureInfo.InvariantCulture, DateTimeStyles.None, out b)
                || !DateTime.TryParse(rule.time_e, CultureInfo.InvariantCulture, DateTimeStyles.None, out e)
                || b.TimeOfDay == e.TimeOfDay)
                return true;
            // Only the clock time matters here, and the date is judged by InDays alone. So at
            // 01:00 on the day after day_e, an overnight window no longer applies.
            var t = now.TimeOfDay;
            if (b.TimeOfDay < e.TimeOfDay)
                return b.TimeOfDay <= t && t <= e.TimeOfDay;
            // Overnight window, for example 22:00–06:00: 23:15 passes the first test, 05:00 passes
            // the second, and 12:00 passes neither.
            return t >= b.TimeOfDay || t <= e.TimeOfDay;
        }

        /// <summary>
        /// 促销对象是该行的商品（id_sp 或 id_shopsp），且该行可参与促销：
        /// 方式 1 下已按会员价计价的行不参与
        /// </summary>
        private static bool Matches(string id_object, PromoteSp sp, Hashtable ht)
        {
            // Mode '1' screens these lines out of special prices and gifts alike, because
            // ExecuteTj and ExecuteZs both call this.
            if (Convert.ToString(ht["is_hy_cx_select"]) == "1" && sp.is_dj_hy != 0)
                return false;
            return sp.id_sp == id_object || sp.id_shopsp == id_object;
        }

        /// <summary>
        /// 单品特价：同一商品有多条特价时取最低价，只在低于原价时生效。
        /// 原价在方式 2 为零售价（结算后促销行回到零售价），其它方式为传入的折后单价
        /// </summary>
        private static void ExecuteTj(List<PromoteSp> list, Hashtable ht, List<PromoteRule> rules, PromoteResult result)
        {
            foreach (var sp in list)
            {
                //清除上次的促销结果
                sp.sl_cx = 0;
                sp.je_yh = 0;
                sp.dj_tj_cx = 0;
                sp.style = "";
                sp.preferential = "";
                sp.id_billcx = "";
                sp.cx_style_name = "";
                sp.cx_rule_name = "";
                sp.cx_zh_group = "";

                // Takes the lowest result_1 among matching 'tj' rules; for example, rules at 8.00
                // and 7.50 for one product pick 7.50.
                var rule = rules.Where(r => r.preferential == "tj" && Matches(r.id_object, sp, ht)).OrderBy(r => r.result_1).FirstOrDefault();
                var dj = Convert.ToString(ht["is_hy_cx_select"]) == "2" ? sp.dj_ls : sp.dj;
                if (rule == null || rule.result_1 >= dj)
                    continue;
                sp.dj_tj_cx = rule.result_1;
                sp.sl_cx = sp.sl;
                // Example: base 12.50, special 9.90 and sl 3 give je_yh 2.60 × 3 = 7.80; a
                // negative sl gives a negative je_yh.
                sp.je_yh = (dj - rule.result_1) * sp.sl;
                sp.style = "dp";
                sp.preferential = "tj";
                sp.id_billcx = rule.id_bill;
                sp.cx_style_name = "特价";
                sp.cx_rule_name = string.IsNullOrEmpty(rule.rulename) ? string.Format("特价{0:0.##}元", rule.result_1) : rule.rulename;
                sp.cx_zh_group = sp.zh_group;
                result.Message.Add(string.Format("特价 {0}：{1} {2:0.##} -> {3:0.##}，优惠 {4:0.##}", rule.id_bill, sp.mc, dj, rule.result_1, sp.je_yh));
            }
        }

        /// <summary>
        /// 赠品/加价购：同一促销单同一序号（id_bill、xh）的行为一条规则。买满 condition_1 件其中的 id_object，
        /// 每满一次可选 result_2 件其中的 id_object_largess；赠品单价为 0，加价购单价为 result_1。
        /// 触发的行若没有其它促销，记上本促销单号，顾客放弃赠品时据此取消；
        /// given 中的促销单上次已给出赠品，只重新记号，不再给出
        /// </summary>
        private static void ExecuteZs(List<PromoteSp> list, Hashtable ht, List<PromoteRule> rules, List<PromoteLargess> largess, HashSet<string> given, PromoteResult result)
        {
            // Rows sharing id_bill and xh form one rule. Each row may add a trigger product and a
            // selectable item, but condition_1, result_1, result_2, rulename and preferential come
            // from the first row only.
            foreach (var group in rules.Where(r => r.preferential == "zs" || r.preferential == "jj").GroupBy(r => new { r.id_bill, r.xh }))
            {
                var rule = group.First();
                // Lines that already hold a special price still count toward the quantity,
                // although the marking loop below skips them.
                var lines = list.Where(sp => group.Any(r => Matches(r.id_object, sp, ht))).ToList();
                if (lines.Count == 0)
                    continue;
                // Counts whole multiples of condition_1 in the combined quantity: condition_1 3
                // with sl 2 and 5 gives floor(7/3) = 2. A condition_1 of 0 or less gives 1
                // regardless of quantity.
                var times = rule.condition_1 > 0 ? Math.Floor(lines.Sum(t => t.sl) / rule.condition_1) : 1;
                if (times < 1)
                    continue;
                var free = rule.preferential == "zs";
                var dj = free ? 0 : rule.result_1;
                var styleName = free ? "赠品" : "加价购";
                var ruleName = !string.IsNullOrEmpty(rule.rulename) ? rule.rulename
                    : free ? string.Format("买{0:0.##}件赠{1:0.##}件", rule.condition_1, rule.result_2)
                    : string.Format("买{0:0.##}件可{1:0.##}元换购{2:0.##}件", rule.condition_1, dj, rule.result_2);
                // The check uses id_bill alone, so it covers every xh group of that bill.
                if (!given.Contains(rule.id_bill))
                {
                    // Offer size is times × result_2, for example 2 × 1 = 2 picks; each distinct
                    // id_object_largess is listed once with sl 0.
                    largess.Add(new PromoteLargess
                    {
                        id_dj_largess = dj,
                        id_sl_largess = times * rule.result_2,
                        is_largess = free,
                        li_rule_xh = rule.xh,
                        ls_cx_rule_name = ruleName,
                        ls_cx_style_name = styleName,
                        ls_dh = rule.id_bill,
                        LargessDetails = group.Select(r => r.id_object_largess).Distinct()
                            .Select(id => new PromoteLargessDetail { id_sp = id, sl = 0 }).ToList()
                    });
                    result.Message.Add(string.Format("{0} {1}：{2}，可选 {3:0.##} 件", styleName, rule.id_bill, ruleName, times * rule.result_2));
                }
                // A line already marked by an earlier group in this run is left to that group;
                // marked lines keep je_yh and dj_tj_cx at 0.
                foreach (var sp in lines.Where(t => string.IsNullOrEmpty(t.id_billcx)))
                {
                    sp.sl_cx = sp.sl;
                    sp.style = "dp";
                    sp.preferential = rule.preferential;
                    sp.id_billcx = rule.id_bill;
                    sp.cx_style_name = styleName;
                    sp.cx_rule_name = ruleName;
                    sp.cx_zh_group = sp.zh_group;
                }
            }
        }
    }
}
