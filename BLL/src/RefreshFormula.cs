/*
 * Recomputes each line's amounts from its quantity, price and discount, optionally applying an
 * edit to one line first. MoLing holds the modes for rounding off a total.
 */
using System.Collections.Generic;
using Utility;

namespace BLL
{
    public class RefreshFormula : BaseBLL
    {
        public void Refresh(ref List<Model.Line> list, Model.Line line = null)
        {
            if (list == null)
                return;
            foreach (var item in list)
            {
                //更新数量、改价
                if (item.xh == line?.xh)
                {
                    item.sl = line.sl;
                    item.dj = line.dj;
                    item.zk = line.zk;
                }
                //重新计算金额
                item.je = (item.dj * item.sl).Digit(je_digit);
                item.je_zk = (item.dj * item.sl * item.zk).Digit(je_digit);
                // je_yh_total adds the discount loss (je - je_zk) to the three reductions, while
                // je_ys subtracts those reductions from the discounted amount, so before rounding
                // je_ys + je_yh_total equals je.
                item.je_yh_total = (item.je - item.je_zk + item.je_yh + item.je_yh_cx + item.je_yh_cx_zsz).Digit(je_digit);
                item.je_ys = (item.je_zk - item.je_yh - item.je_yh_cx - item.je_yh_cx_zsz).Digit(je_digit);
            }
        }

        /// <summary>
        /// 摸零算法
        /// </summary>
        /// <param name="je_z"></param>
        /// <param name="je_ml"></param>
        /// <returns></returns>
        private static bool MoLing(decimal je, ref decimal je_z, ref decimal je_ml, string mode = null)
        {
            // An empty or blank mode acts like "0" or any unknown value: nothing is rounded off.
            // je_z is the kept amount and je_ml the removed part, so je_z + je_ml equals je; the
            // method returns true in every case.
            switch (!string.IsNullOrWhiteSpace(mode) ? mode : "")
            {
                case "0":
                    je_z = je;
                    je_ml = 0;
                    break;
                case "1":
                    je_z = je.Digit(1, false);
                    je_ml = je - je_z;
                    break;
                case "2":
                    je_z = je.Digit(0, false);
                    je_ml = je - je_z;
                    break;
                case "3":
                    je_z = je.Digit(1);
                    je_ml = je - je_z;
                    break;
                case "4":
                    je_z = je.Digit(0);
                    je_ml = je - je_z;
                    break;
                // Mode 5 keeps Digit(1, false) and adds 0.05 when je exceeds it by at least 0.05.
                // Mode 6 does the same with Digit(0, false) and 0.5.
                case "5":
                    je_z = (je - je.Digit(1, false) >= 0.05M) ? je.Digit(1, false) + 0.05M : je.Digit(1, false);
                    je_ml = je - je_z;
                    break;
                case "6":
                    je_z = (je - je.Digit(0, false) >= 0.5M) ? je.Digit(0, false) + 0.5M : je.Digit(0, false);
                    je_ml = je - je_z;
                    break;
                default:
                    je_z = je;
                    je_ml = 0;
                    break;
            }
            return true;
        }
    }
}
