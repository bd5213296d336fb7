/*
 * Strategy for hy_cx_select "2": promotions go first, and any line that took part in a promotion
 * is sold at retail with no member discount. Outside settlement it clears the lines, runs the
 * special promotions and resets promoted lines. It then applies member pricing to all lines and
 * resets the promoted lines again. At settlement it runs the full promotion pass and applies the
 * same reset, without member pricing.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// 改价方式之五：不参与促销时，以零售价进行促销计算
    /// </summary>
    public class PricePromoteNotHy : PriceBase
    {
        public override BaseResult Execute(Member member, ref List<Line> list, bool settlement = false)
        {
            var result = new BaseResult { Success = true };
            if (list == null || list.Count <= 0)
            {
                result.Success = false;
                return result;
            }
            if (settlement)
            {
                // InitList is not called at settlement, so member prices left on the lines by the
                // earlier pass stay, except on promoted lines.
                result = PromoteAll(member, ref list, "2");
                //重置会员比例
                foreach (var item in list)
                {
                    // A line counts as promoted when the engine gave it a promotion quantity in
                    // sl_cx or in sl_cx_zsz.
                    if (item.sl_cx > 0 || item.sl_cx_zsz > 0)
                    {
                        item.zk = 1;
                        item.dj = item.dj_ls;
                    }
                }
                //变更价盖促销后，重新计算
                new RefreshFormula().Refresh(ref list);
                return result;
            }
            //第一步：初始化
            InitList(ref list);

            //领券特殊促销
            PromoteSpecial(member, ref list, "2");

            //重置会员比例
            foreach (var item in list)
            {
                // Resetting before RefreshFormula makes the amounts of promoted lines use retail
                // price and zk 1.
                if (item.sl_cx > 0 || item.sl_cx_zsz > 0)
                {
                    item.zk = 1;
                    item.dj = item.dj_ls;
                }
            }
            //重新计算
            new RefreshFormula().Refresh(ref list);

            //会员逻辑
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
                    item.zk = (zk == 0 ? 1 : zk);
                    decimal dj = 0;
                    switch (flag)
                    {
                        case 1:
                            dj = item.dj;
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
                    // Same member price choice as the "1" strategy. It also touches promoted
                    // lines, which the next loop undoes.
                    if ((flag == 1 && item.zk < 1 && item.zk > 0) || (flag != 1 && dj > 0 && dj != item.dj_ls))
                    {
                        item.dj = dj;
                        item.is_dj_hy = (byte)(flag == 1 ? 2 : 1);
                    }
                    else
                    {
                        item.dj = item.dj_ls;
                        item.is_dj_hy = 0;
                    }
                }
                //重置会员比例
                foreach (var item in list)
                {
                    // Without this second reset, promoted lines would keep the member price just
                    // set, for example dj_hy 8 instead of dj_ls 10.
                    if (item.sl_cx > 0 || item.sl_cx_zsz > 0)
                    {
                        item.zk = 1;
                        item.dj = item.dj_ls;
                    }
                }

                // Only reached when there is a member; without one, the earlier refresh already
                // matches the prices.
                new RefreshFormula().Refresh(ref list);
            }
            return result;
        }
    }
}
