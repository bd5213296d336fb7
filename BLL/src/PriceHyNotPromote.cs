/*
 * Strategy for hy_cx_select "1". Outside settlement it applies the member's price or discount to
 * each line and then runs only the special promotions; at settlement it runs the full promotion
 * pass. Both paths end with RefreshFormula, so amounts match the new prices.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Utility;

namespace BLL
{
    /// <summary>
    /// 不参与促销方式改价调价
    /// </summary>
    public class PriceHyNotPromote : PriceBase
    {
        /// <summary>
        /// 不参与促销方式改价调价
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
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
                result = PromoteAll(member, ref list, "1");
                //计算四舍五入
                new RefreshFormula().Refresh(ref list);
                return result;
            }

            InitList(ref list);

            // flag comes from the member's flag_yhlx. A value of 1 keeps the current dj and relies
            // on zk; 2 and 3 pick dj_hy and dj_hy2; anything else, including the default 0 when
            // flag_yhlx is missing, picks dj_hy3.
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
                    // Every line gets the member discount here, overriding the flag_zk lock that
                    // InitList kept. A member zk of 0 is treated as 1.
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

                    // A member price applies only when it changes something: for flag 1, a rate
                    // strictly between 0 and 1; otherwise, a tier price above 0 that differs from
                    // retail. With flag 2, dj_ls 10 and dj_hy 8, the line gets dj 8 and is_dj_hy
                    // 1; with dj_hy 0 it falls back to 10 and is_dj_hy 0.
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
                new RefreshFormula().Refresh(ref list);
            }
            // Runs with or without a member, on the member-adjusted prices.
            PromoteSpecial(member, ref list, "1");
            //计算四舍五入
            new RefreshFormula().Refresh(ref list);

            return result;
        }
    }
}
