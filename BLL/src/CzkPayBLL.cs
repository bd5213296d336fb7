/*
 * Makes stored-value card payments and member identity checks by posting to member service
 * endpoints. Both methods require certain Hashtable keys. Each builds a parameter dictionary that
 * mixes those values with the inherited shop and app identifiers, then calls MemberPost. The
 * returned state, message, data and level are copied into a BaseResult, and Success is true only
 * when the service state is Done.
 */
using Model;
using Utility;
using System;
using System.Collections;
using System.Collections.Generic;

namespace BLL
{
    /// <summary>
    /// 储值卡收银
    /// </summary>
    public class CzkPayBLL : BasePayBLL
    {
        public override BaseResult Pay(Hashtable ht)
        {
            BaseResult result = new BaseResult() { Success = false };
            Log.Info("开始储值支付......");
            // All seven keys must be present; if any is missing, the method returns at once
            // without calling the service. A key that is present with a null value would still
            // fail at the ToString calls below.
            if (!ht.ContainsKey("flag_type") || !ht.ContainsKey("dh") || !ht.ContainsKey("id_hy") || !ht.ContainsKey("openid") || !ht.ContainsKey("bm_djlx") || !ht.ContainsKey("id_bill") || !ht.ContainsKey("je_pay"))
            {
                result.Success = false;
                result.Message.Add("缺少必要参数");
                Log.Info("     储值支付缺少必要参数");
                return result;
            }
            var flag_type = ht["flag_type"].ToString();
            var dh = ht["dh"].ToString();
            var id_hy = ht["id_hy"].ToString();
            var openid = ht["openid"].ToString();
            //flag_type 0-线下储值支付 1-线上的支付 2-调整单里的储值支付 3-线上订单退款 4-调整单里的储值退款
            //bm_djlx 1-零售单 2零售单退款
            var bm_djlx = ht["bm_djlx"].ToString();//交易类型
            var id_bill = ht["id_bill"].ToString();
            var je = ht["je_pay"].ToString();
            //记做会员消费
            Log.Info("     开始调用储值支付接口");
            // The caller's openid is sent as the password field. rq is the local time, formatted
            // with the current culture's default pattern.
            var param = new Dictionary<string, string>()
            {
                {"password", openid},
                {"APPID", appid},
                {"bm_djlx",bm_djlx},//0-储值充值 1-储值消费 2-储值退款 3-宝贝积分
                {"dh", dh},
                {"flag_type", flag_type},
                {"id_bill",id_bill},
                {"id_hy",id_hy},
                {"id_shop",id_shop},
                {"id_shop_master",id_shop_master},
                {"je", je},
                {"name_shop",mc_shop},
                {"push_url",busin_url},
                {"rq",DateTime.Now.ToString()}
            };
            // Posts to the JeConsume endpoint. flag_type and bm_djlx are passed through exactly as
            // the caller gave them, so their codes follow the notes above.
            var chargeResult = MemberPost(ApiUrl.JeConsume, param);
            result.Success = chargeResult.State == ServiceState.Done;
            // The result starts with no messages, so after clearing it holds exactly one: the
            // service's own text.
            result.Message.Clear();
            result.Message.Add(chargeResult.Message);
            result.Data = chargeResult.Data;
            result.Level = chargeResult.Level;
            Log.Info("     调用储值支付接口结束");
            return result;
        }

        /// <summary>
        /// 用于支付前校验会员身份信息
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public BaseResult CheckMember(Hashtable ht)
        {
            BaseResult result = new BaseResult() { Success = false };
            // Needs four keys. Unlike Pay, this path writes no log lines, and the password comes
            // from pay_pwd instead of openid.
            if (!ht.ContainsKey("flag_type") || !ht.ContainsKey("dh") || !ht.ContainsKey("id_hy") || !ht.ContainsKey("pay_pwd"))
            {
                result.Success = false;
                result.Message.Add("缺少必要参数");
                return result;
            }
            var flag_type = ht["flag_type"].ToString();//支付类型
            var dh = ht["dh"].ToString();//订单编号
            var id_hy = ht["id_hy"].ToString();//会员ID
            var pay_pwd = ht["pay_pwd"].ToString();//密码
            var param = new Dictionary<string, string>()
            {
                {"APPID", appid},
                { "flag_type",flag_type},
                {"dh",dh},
                {"id_hy",id_hy},
                {"id_shop",id_shop},
                {"id_shop_master",id_shop_master},
                { "password",pay_pwd}
            };

            var response = MemberPost(ApiUrl.CheckHY, param);

            result.Success = response.State == ServiceState.Done;
            result.Message.Add(response.Message);
            result.Data = response.Data;
            result.Level = response.Level;
            return result;
        }
    }
}
