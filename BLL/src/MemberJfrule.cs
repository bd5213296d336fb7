/*
 * Works out member points for a sale from the point rules loaded for the current time. The public
 * Calculate picks one of two paths. When payment records total a nonzero amount, whole-bill rules
 * score that total into jf_yd. Otherwise each line is scored first by single-item rules, then by
 * category rules, and the lines still unscored are pooled and scored by bill rules into jf_yd. The
 * private Calculate applies one rule group by searching shop and member-level scopes from most to
 * least specific, and it stops at the first rule that yields nonzero points. Line results go into
 * jf_sp and flag_jf on the shared lines list, and every score is multiplied by hy_nbjf.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using DAL;
using Utility;

namespace BLL
{
    /// <summary>
    /// 积分规则表-Bll类 
    /// </summary>
    public class MemberJfrule : BaseBLL
    {
        /// <summary>
        /// 积分计算
        /// </summary>
        /// <param name="id_hyfl">会员等级</param>
        /// <param name="pos_sks">收款记录</param>
        /// <param name="lines">交易记录</param>
        /// <returns></returns>
        public BaseResult Calculate(string id_hyfl, decimal hy_nbjf, List<Td_Pos_Sk> pos_sks, ref List<Line> lines, ref decimal jf_yd)
        {
            // Success stays true on every path except when no rules are found; the results of the
            // private Calculate calls are not read here, only the points they write back.
            BaseResult rst = new BaseResult() { Success = true };

            string date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            // Rules are fetched with the current local time formatted as text, so which rules
            // apply depends on the moment of the call.
            var jfruleList = new Tb_Hy_JfruleDAL(dbType).GetList(date);//积分规则

            // With no rule at all nothing is scored, and jf_yd and the lines are left as passed
            // in.
            if (jfruleList == null || jfruleList.Count <= 0)
            {
                rst.Success = false;
                return rst;
            }
            if (pos_sks != null && pos_sks.Count > 0)
            {
                // The bill path needs a nonzero payment total after Digit with je_digit; an empty
                // list or a zero total falls through to the per-line path.
                decimal je_yj = (pos_sks.Sum(a => a.je)).Digit(je_digit);

                // Promotional share of lines that are not excluded and not yet scored, taken as
                // unit price je_ys/sl times the promotional quantity. For je_ys 100, sl 4 and
                // sl_cx 1 this adds 25, and the sum is passed as the bill's promotional amount.
                decimal sl_cx_js = lines.Where(t => t.flag_nojf == 0 && t.sl_cx != 0 && t.jf_sp == 0 && t.flag_jf == 0).Sum(t => (t.je_ys / t.sl) * t.sl_cx);

                if (je_yj != 0)
                {
                    var jf_rule_list = jfruleList.Where(t => t.style == "bill").ToList();
                    if (jf_rule_list != null && jf_rule_list.Count > 0)
                    {
                        // is_nojf_pay true keeps the promotional amount from being subtracted from
                        // the payment total inside the rule math.
                        Calculate(jf_rule_list, id_hyfl, je_yj, 0, 0, sl_cx_js, true, ref jf_yd);
                        jf_yd = (jf_yd * hy_nbjf).Digit(2);
                        // Points on this path belong to the whole bill, so any per-line points are
                        // cleared.
                        lines.ForEach(a => a.jf_sp = 0);
                    }
                    // The method returns here even when no bill rule exists, leaving jf_yd
                    // unchanged.
                    return rst;
                }
            }

            foreach (var item in lines)
            {
                if (item.flag_nojf != 1)
                {
                    // flag_jf is reset on every line that is not excluded, so a flag coming in
                    // from the caller does not carry over.
                    item.flag_jf = 0;
                    var jf_rule_list = jfruleList.Where(t => t.style == "dp" && t.id_object == item.id_sp).ToList();
                    if (jf_rule_list != null && jf_rule_list.Count > 0)
                    {
                        decimal jf = 0;
                        // Points are based on the line amount after je_yh_fp is taken off.
                        Calculate(jf_rule_list, id_hyfl, item.je_ys - item.je_yh_fp, item.sl, item.sl_cx, 0, false, ref jf);
                        item.flag_jf = 1;
                        item.jf_sp = (jf * hy_nbjf).Digit(2);
                    }
                }
            }

            var spfl_list = new Tb_SpflDAL(dbType).Get();

            foreach (var item in lines)
            {
                if (item.flag_nojf != 1)
                {
                    // Uses the category whose id is the line's category id; a line without one
                    // has none.
                    var spfl = spfl_list.FirstOrDefault(t => t.id == item.id_spfl);

                    var jf_rule_list = new List<Tb_Hy_Jfrule>();

                    if (spfl != null)
                    {
                        // A category rule matches when its id_object occurs as text anywhere in
                        // the category's path.
                        jf_rule_list = jfruleList.Where(t => t.style == "spfl" && spfl.path.Contains(t.id_object)).ToList();
                    }

                    if (jf_rule_list != null && jf_rule_list.Count > 0)
                    {
                        decimal jf = 0;
                        // Lines already scored by a single-item rule keep that result, so item
                        // rules take priority over category rules.
                        if (item.flag_jf != 1)
                        {
                            Calculate(jf_rule_list, id_hyfl, item.je_ys - item.je_yh_fp, item.sl, item.sl_cx, 0, false, ref jf);
                            item.flag_jf = 1;
                            item.jf_sp = (jf * hy_nbjf).Digit(2);
                        }
                    }
                }
            }
            // This is the amount of lines with flag_nojf 0 that are still unscored, and it goes to
            // the bill rules.
            decimal je_sum = (lines.Where(t => t.flag_nojf == 0 && t.jf_sp == 0 && t.flag_jf == 0).Sum(t => t.je_ys - t.je_yh_fp)).Digit(je_digit);

            // This is the promotional part of those same lines: unit price times promotional
            // quantity, less both promotional discounts.
            decimal je_cx = (lines.Where(t => t.flag_nojf == 0 && t.sl_cx != 0 && t.jf_sp == 0 && t.flag_jf == 0).Sum(t => t.dj * t.sl_cx - t.je_yh_cx - t.je_yh_cx_zsz)).Digit(je_digit);

            // Caps the promotional part at the pooled amount; je_sum 100 and je_cx 120 gives je_cx
            // 100.
            if (je_sum < je_cx) je_cx = je_sum;

            Log.Info($"未计算积分的总金额 je_sum:{je_sum} je_cx:{je_cx}");

            if (je_sum != 0)
            {
                var jf_rule_list = jfruleList.Where(t => t.style == "bill").ToList();
                if (jf_rule_list != null && jf_rule_list.Count > 0)
                {
                    // Here is_nojf_pay is false, so inside the rule math the promotional part is
                    // subtracted and then either scored separately or dropped, depending on each
                    // rule.
                    Calculate(jf_rule_list, id_hyfl, je_sum, 0, 0, je_cx, false, ref jf_yd);
                    jf_yd = (jf_yd * hy_nbjf).Digit(2);
                }
            }
            return rst;
        }

        /// <summary>
        /// 积分计算
        /// </summary>
        /// <param name="jfruleList"></param>
        /// <param name="id_hyfl">会员分类</param>
        /// <param name="je">金额</param>
        /// <param name="sl"></param>
        /// <param name="sl_cx">数量</param>
        /// <param name="je_cx">不积分金额</param>
        /// <param name="is_nojf_pay">积分抵现不积分</param>
        /// <param name="jf">积分</param>
        /// <returns></returns>
        private BaseResult Calculate(List<Tb_Hy_Jfrule> jfruleList, string id_hyfl, decimal je, decimal sl, decimal sl_cx, decimal je_cx, bool is_nojf_pay, ref decimal jf)
        {
            BaseResult rst = new BaseResult() { Success = true };

            Log.Info("开始计算会员积分");

            // The promotional amount can never exceed the total; je 50 with je_cx 80 makes je_cx
            // 50.
            if (je < je_cx) je_cx = je;
            // Each rule starts from the amounts passed in, as the promotional share is taken off
            // per rule below.
            decimal je_in = je, je_cx_in = je_cx;
            string id_shop_find = string.Empty, id_hyfl_find = string.Empty;
            // Scopes are tried in order: this shop and this level, any shop ("0") and this level,
            // this shop and any level, then any shop and any level.
            for (int i = 0; i < 4; i++)
            {
                switch (i)
                {
                    case 0: id_shop_find = id_shop; id_hyfl_find = id_hyfl; break;
                    case 1: id_shop_find = "0"; id_hyfl_find = id_hyfl; break;
                    case 2: id_shop_find = id_shop; id_hyfl_find = "0"; break;
                    case 3: id_shop_find = "0"; id_hyfl_find = "0"; break;
                }

                var jf_list = jfruleList.Where(t => t.id_shop == id_shop_find && t.id_hyfl == id_hyfl_find).ToList();

                if (jf_list != null && jf_list.Count > 0)
                {
                    foreach (var item in jf_list)
                    {
                        je = je_in;
                        je_cx = je_cx_in;
                        // item.je is the amount per rate unit. je_yh divides the promotional part
                        // and switches to item.je_cx only when there is a promotion and the rule
                        // scores promotions.
                        decimal je_yh = item.je;//优惠后金额
                        decimal je_ys = item.je;//优惠前金额

                        if (sl_cx > 0 || je_cx > 0)
                        {
                            if (item.je_cx != 0 && item.flag_cxjf == 1)
                                je_yh = item.je_cx;
                        }

                        decimal sr_jf = item.jf;//收入积分比例


                        // A rule that disables points ends the whole search with failure and
                        // leaves jf as it was.
                        if (item.flag_jf != 1)
                        {
                            rst.Success = false;
                            rst.Message.Add("商品设置不积分");
                            Log.Info(rst.Message.FirstOrDefault());
                            return rst;
                        }

                        // With flag_cxjf 0 the promotional part is taken out of je and earns
                        // nothing. With flag_cxjf 1 it is taken out of je but kept in je_cx, to be
                        // scored at its own rate. When only a quantity is given, the share is
                        // je/sl*sl_cx: je 100, sl 4 and sl_cx 1 gives je 75 and je_cx 25.
                        if (item.flag_cxjf == 0)
                        {
                            if (!is_nojf_pay)
                            {
                                if (je_cx != 0)
                                    je -= je_cx;
                                else if (sl_cx != 0 && sl != 0)
                                    je -= (je / sl) * sl_cx;
                            }
                            je_cx = 0;
                        }
                        else if (item.flag_cxjf == 1)
                        {
                            if (!is_nojf_pay)
                            {
                                if (je_cx != 0)
                                    je -= je_cx;
                                else if (sl_cx != 0 && sl != 0)
                                {
                                    je_cx = (je / sl) * sl_cx;
                                    je -= je_cx;
                                }
                            }
                        }

                        // The minimum is checked against je + je_cx, so with flag_cxjf 0 the
                        // removed promotional part no longer counts. Falling short ends the whole
                        // search.
                        if (item.je_min > Math.Abs(je + je_cx))
                        {
                            Log.Info("小于最小消费金额不积分");
                            rst.Success = false;
                            rst.Message.Add("小于最小消费金额不积分");
                            Log.Info(rst.Message.FirstOrDefault());
                            return rst;
                        }

                        // A rule with item.je 0 is skipped and the next rule is tried.
                        if (je_ys != 0)
                        {
                            // Points are je/je_ys*jf plus je_cx/je_yh*jf. For example, je 80,
                            // je_cx 20, item.je 10, item.je_cx 20 and item.jf 1 give 8 + 1 = 9.
                            // Mode 1 applies Digit(2), modes 2 and 3 floor or ceil first, and mode
                            // 4 uses Digit(0); any other mode leaves jf unchanged.
                            switch (item.flag_digitlx)
                            {
                                case 1: jf = (je / je_ys * sr_jf + je_cx / je_yh * sr_jf).Digit(2); break;
                                case 2: jf = Math.Floor(je / je_ys * sr_jf + je_cx / je_yh * sr_jf).Digit(2); break;
                                case 3: jf = Math.Ceiling(je / je_ys * sr_jf + je_cx / je_yh * sr_jf).Digit(2); break;
                                case 4: jf = (je / je_ys * sr_jf + je_cx / je_yh * sr_jf).Digit(0); break;
                            }

                            if (je < 0)
                            {
                                Log.Info("je为负数,积分*-1");
                                jf = jf * (-1);
                            }

                            // A zero result lets the search move on to the next rule or a broader
                            // scope, so the first nonzero result wins.
                            if (jf != 0)
                                return rst;
                        }
                    }
                }
            }
            return rst;
        }
    }
}
