/*
 * Maps hy_cx_select to a pricing strategy: "1" gives PriceHyNotPromote, "2" gives
 * PricePromoteNotHy, and "3" or any other value, null included, gives PriceHyOnPromote. Each
 * strategy passes its code on to the promotion engine.
 */
namespace BLL
{
    public class PriceFactory : BaseBLL
    {
        /// <summary>
        /// 解析改价、调价方式
        /// </summary>
        /// <returns></returns>
        public PriceBase Create()
        {
            string flag = GetParamList("hy_cx_select");
            switch (flag)
            {
                //不参与促销方式
                case "1":
                    return new PriceHyNotPromote();
                //促销优先方式
                case "2":
                    return new PricePromoteNotHy();
                //参与促销方式
                case "3":
                    return new PriceHyOnPromote();
                default:
                    return new PriceHyOnPromote();
            }
        }
    }
}
