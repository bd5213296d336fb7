/*
 * Strategy for hy_cx_select "3" and the factory's default, which applies member prices first and
 * then the special promotions. Compared with the "1" strategy, it keeps locked discounts (flag_zk)
 * and manual prices (flag_dj), leaves zero-priced lines alone, and refreshes amounts before the
 * promotions even when there is no member.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BLL
{
    public class PriceHyOnPromote : PriceBase
    {
        public override Model.BaseResult Execute(Model.Member member, ref List<Model.Line> list, bool settlement = false)
        {
            var result = new Model.BaseResult { Success = true };
            if (list == null || list.Count <= 0)
            {
                result.Success = false;
                return result;
            }
            if (settlement)
            {
                result = PromoteAll(member, ref list, "3");
                //计算四舍五入
                new RefreshFormula().Refresh(ref list);
                return result;
            }

            InitList(ref list);

            byte flag = 0;
            decimal zk = 1;
            if (member != null)
            {
                if (member.baseinfo != null && member.baseinfo.flag_yhlx != null)
                    flag = (byte)member.baseinfo.flag_yhlx;
                if (member.baseinfo != null && member.baseinfo.zk != null)
                    zk = (decimal)member.baseinfo.zk;
                foreach (var item in list)
                {
                    // Lines with a zero price are left unchanged by member pricing.
                    if (item.dj_tj_cx > 0 || item.dj == 0)
                    {
                        continue;
                    }
                    if (item.flag_zk != 1)
                        item.zk = (zk == 0 ? 1 : zk);
                    decimal dj = 0;
                    switch (flag)
                    {
                        case 1:
                            // Discount-rate members start from retail here, not from the current
                            // dj.
                            dj = item.dj_ls;
                            break;
                        case 2:
                            dj = item.dj_hy;
                            break;
                        case 3:
                            dj = item.dj_hy2;
                            break;
                        default:
                            dj = item.dj_hy3;
                            break;
                    }
                    if (item.flag_nozk == 1)
                    {
                        dj = item.dj_ls;
                        item.zk = 1;
                    }
                    // A manual price wins over any tier price, and also over the retail price that
                    // flag_nozk set just above.
                    if (item.flag_dj == 1)
                    {
                        dj = item.dj;
                    }
                    // For flag != 1, a manual price that differs from retail passes this test and
                    // is marked as a member price: a hand-set dj 7 with dj_ls 10 keeps 7 and gets
                    // is_dj_hy 1.
                    if ((flag == 1 && item.zk < 1 && item.zk > 0) || (flag != 1 && dj > 0 && dj != item.dj_ls))
                    {
                        item.dj = dj;
                        item.is_dj_hy = (byte)(flag == 1 ? 2 : 1);
                    }
                    else
                    {
                        // Manual prices are kept even when no member price applies.
                        if (item.flag_dj != 1)
                            item.dj = item.dj_ls;
                        item.is_dj_hy = 0;
                    }
                }
            }
            // PromoteSpecial sends each line's je, so amounts are refreshed first to reflect the
            // member prices.
            new RefreshFormula().Refresh(ref list);
            PromoteSpecial(member, ref list, "3");
            //计算四舍五入
            new RefreshFormula().Refresh(ref list);
            return result;
        }
    }
}
