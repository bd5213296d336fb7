/*
 * Handles WeChat face payment in two calls to the unified pay service: GetAuthInfo gets the SDK
 * credential for a rawdata blob, and Pay charges the face code. Both read the pay configuration,
 * require pay_wx_is_use set to "1" and a non-empty pay_wx_mch_id_face, and take the store id from
 * a flag_type 5 setting or the inherited bm_shop. Both sign the parameters with the unified pay
 * key and post them. A call succeeds only when state and trade_state are "SUCCESS" and code is
 * "10000".
 */
using System;
using System.Linq;
using System.Collections;
using Model;
using Utility;
using System.Collections.Generic;
using System.Web;

namespace BLL
{
    /// <summary>
    /// 微信刷脸支付
    /// </summary>
    public class WxFacePayBLL : BasePayBLL
    {
        public override BaseResult Pay(Hashtable ht)
        {
            BaseResult result = new BaseResult
            {
                Success = false
            };
            // Only json_data and je_pay are checked here. auth_code, openid and dh are read
            // without a check, so they must also be present.
            if (!ht.ContainsKey("json_data") || !ht.ContainsKey("je_pay"))
            {
                result.Success = false;
                result.Message.Add("缺少必要参数");
                return result;
            }
            var json_data = ht["json_data"].ToString();
            // je_pay must parse as a decimal under the current culture.
            var je = Convert.ToDecimal(ht["je_pay"].ToString());
            var face_code = ht["auth_code"].ToString();
            var openid = ht["openid"].ToString();
            var outnum = ht["dh"].ToString();
            // The amount is converted to cents: je_pay 12.34 gives 1234. Convert.ToUInt32 rounds
            // to the nearest whole number with ties to even, so 12.345 becomes 1234. A negative
            // amount throws OverflowException.
            var total_fee = Convert.ToUInt32(je * 100);
            result = _FaceCodePay(face_code, openid, outnum, total_fee, json_data);
            return result;
        }

        /// <summary>
        /// 获取初始化凭证
        /// </summary>
        /// <param name="rawdata"></param>
        /// <returns></returns>
        public BaseResult GetAuthInfo(string rawdata)
        {
            BaseResult result = new BaseResult()
            {
                Success = true
            };

            // Unlike the Alipay flow, the switch and merchant number checks here do not filter on
            // flag_type; only the store id lookup does.
            List<Tb_Pay_Config> list = GetPayConfig();
            if (list == null || !list.Any())
            {
                result.Success = false;
                result.Message.Add("商家未设置微信刷脸支付，请使用其他支付方式");
                Log.Info(result.Message.FirstOrDefault());
                return result;
            }
            else if (list.FirstOrDefault(d => d.parmcode == "pay_wx_is_use" && d.parmvalue == "1") == null)
            {
                result.Success = false;
                result.Message.Add("商家未启用微信刷脸支付，请使用其他支付方式");
                Log.Info(result.Message.FirstOrDefault());
                return result;
            }
            var mch_id = list.FirstOrDefault(d => d.parmcode == "pay_wx_mch_id_face" && !string.IsNullOrEmpty(d.parmvalue));
            if (mch_id == null)
            {
                result.Success = false;
                result.Message.Add("商家未设置微信刷脸支付子商户号，请使用其他支付");
                Log.Info("     " + result.Message.FirstOrDefault());
                return result;
            }
            string mch_id_value = mch_id.parmvalue;

            // store_id starts as the inherited bm_shop and is replaced by a non-empty flag_type 5
            // pay_wx_store_id. The same value is also sent as pid.
            var store_id = bm_shop;
            var exist_store_id = list.FirstOrDefault(d => d.flag_type == 5 && d.parmcode == "pay_wx_store_id" && !string.IsNullOrEmpty(d.parmvalue));
            if (exist_store_id != null)
            {
                store_id = exist_store_id.parmvalue;
            }

            var store_name = mc_shop;
            var param = new Dictionary<string, string>
            {
                { "method","getfaceauth"},
                {"agent_id" , PublicUtil.AgentID},
                { "mch_id" , mch_id_value},
                { "store_id" , store_id},
                { "store_name" , store_name},
                { "device_id" , mac},
                { "rawdata" , rawdata},
                { "paytype" , "WECHAT"},
                { "version" ,VersionUtil.webversion},
                {"pid" ,store_id}
            };

            // The signature is computed over the raw rawdata, and the URL-encoded copy replaces it
            // only after signing, so reordering these lines would sign a different string.
            string sign = SignUtil.SignRequestNew(param, PublicUtil.UnifiedPayKey);
            param.Add("sign", sign);

            param["rawdata"] = HttpUtility.UrlEncode(rawdata);

            string url = PublicUtil.FaceAuthUrl;
            Log.Info("     凭证请求报文：" + url + "?" + HttpUtil.BuildQuery(param));
            string ret = HttpUtil.Post_KeepAlive(url, param, 60000, false);
            Log.Info("     凭证返回报文：" + ret);
            // A null deserialization is replaced by an empty PayResult so the status check below
            // still runs.
            PayResult re = Newtonsoft.Json.JsonConvert.DeserializeObject<PayResult>(ret) ?? new PayResult();
            // If any one of the three fields is off, the call fails. The parsed reply is still
            // returned in Data so the caller can read its msg and codes.
            if (re.state != "SUCCESS" || re.trade_state != "SUCCESS" || re.code != "10000")
            {
                result.Success = false;
                result.Data = re;
                result.Message.Add("     获取SDK调用凭证失败，错误信息：[" + re.msg + "]!");
                return result;
            }

            result.Data = re;

            return result;
        }

        /// <summary>
        /// 微信刷脸支付
        /// </summary>
        /// <param name="face_code"></param>
        /// <param name="openid"></param>
        /// <param name="out_trade_no"></param>
        /// <param name="total_fee"></param>
        /// <param name="json_data"></param>
        /// <returns></returns>
        private BaseResult _FaceCodePay(string face_code, string openid, string out_trade_no, uint total_fee,
            string json_data)
        {
            BaseResult br = new BaseResult
            {
                Success = false
            };
            // Pay reaches this method directly, so the same configuration checks run again here,
            // with their own messages.
            List<Tb_Pay_Config> li = GetPayConfig();
            if (li == null || !li.Any())
            {
                br.Success = false;
                br.Message.Add("没有设置微信支付类型，不能支付！");
                Log.Info("    " + br.Message.FirstOrDefault());
                return br;
            }
            if (li.FirstOrDefault(d => d.parmcode == "pay_wx_is_use" && d.parmvalue == "1") == null)
            {
                br.Success = false;
                br.Message.Add("没有启用微信支付，不能支付！");
                Log.Info("    " + br.Message.FirstOrDefault());
                return br;
            }
            var mch_id_config = li.FirstOrDefault(d => d.parmcode == "pay_wx_mch_id_face" && !string.IsNullOrEmpty(d.parmvalue));
            if (mch_id_config == null)
            {
                br.Success = false;
                br.Message.Add("商家未设置微信刷脸支付子商户号，请使用其他支付");
                Log.Info("    " + br.Message.FirstOrDefault());
                return br;
            }
            var mch_id = mch_id_config.parmvalue;

            var store_id = bm_shop;
            var exist_store_id = li.FirstOrDefault(d => d.flag_type == 5 && d.parmcode == "pay_wx_store_id" && !string.IsNullOrEmpty(d.parmvalue));
            if (exist_store_id != null)
            {
                store_id = exist_store_id.parmvalue;
            }

            // The shop name mc_shop becomes the order body, and json_data is sent unchanged as
            // goods_detail.
            var body = mc_shop;

            var param = new Dictionary<string, string>
            {
                {"method","facepay"},
                {"agent_id" , PublicUtil.AgentID},
                {"mch_id" , mch_id},
                { "openid",openid},
                { "out_trade_no", out_trade_no},
                {"body" , body},
                {"total_fee" , total_fee.ToString()},
                { "face_code", face_code},
                { "paytype" , "WECHAT"},
                { "version" ,VersionUtil.webversion},
                {"pid" ,store_id},
                { "goods_detail",json_data}
            };
            string sign = SignUtil.SignRequestNew(param, PublicUtil.UnifiedPayKey);
            param.Add("sign", sign);

            var url = PublicUtil.FacePayUrl;
            Log.Info("     刷脸支付请求报文：" + url + "?" + HttpUtil.BuildQuery(param));
            var responseText = HttpUtil.Post_KeepAlive(url, param, 60000, false);
            Log.Info("     刷脸支付返回报文：" + responseText);
            PayResult result = new PayResult();
            // An empty reply skips parsing and leaves a fresh PayResult for the status check.
            if (!string.IsNullOrEmpty(responseText))
            {
                result = JsonConvert.DeserializeObject<PayResult>(responseText) ?? new PayResult();
            }
            // A failure returns only a generic retry message, without the service reply. A success
            // returns br with no data or message, only Success set to true.
            if (result.state != "SUCCESS" || result.trade_state != "SUCCESS" || result.code != "10000")
            {
                br.Success = false;
                br.Message.Add("支付失败,请重试");
                return br;
            }
            br.Success = true;
            return br;
        }
    }
}
