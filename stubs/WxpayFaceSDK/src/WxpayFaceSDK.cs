// Stand-in for the WeChat face-pay SDK (WxpayFaceSDK over the camera device's native library),
// which this machine lacks. It answers the request types the till sends, in the SDK's JSON shape:
// initWxpayface, getWxpayfaceRawdata, getWxpayfaceCode (the camera "recognises" one stand-in
// face and answers a new face code for the order) and updateWxpayfacePayResult. Like the SDK it
// answers "Need Init First" until initWxpayface has run, and returns non-zero for a request it
// cannot read.
using System;
using Newtonsoft.Json.Linq;

namespace UI
{
    public static class WxpayFaceSDK
    {
        /// <summary>
        /// The one face the stand-in camera recognises.
        /// </summary>
        public const string StandInOpenId = "standin-face-openid";

        private static bool _initialized;

        /// <summary>
        /// 调用刷脸服务：0 为调用成功，应答在 jsonResp
        /// </summary>
        public static int CallWxpayFaceService(string jsonReq, ref string jsonResp)
        {
            JObject req;
            try
            {
                req = JObject.Parse(jsonReq);
            }
            catch (Exception)
            {
                return -1;
            }
            var type = (string)req["type"];
            JObject resp;
            if (type == "initWxpayface")
            {
                _initialized = true;
                resp = Answer("SUCCESS", "SUCCESS");
            }
            else if (!_initialized)
            {
                resp = Answer("ERROR", "Need Init First");
            }
            else if (type == "getWxpayfaceRawdata")
            {
                resp = Answer("SUCCESS", "SUCCESS");
                resp["rawdata"] = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
            }
            else if (type == "getWxpayfaceCode")
            {
                var missing = Missing(req, "appid", "mch_id", "out_trade_no", "total_fee", "authinfo");
                if (missing != null)
                {
                    resp = Answer("PARAM_ERROR", missing + " is required");
                }
                else
                {
                    resp = Answer("SUCCESS", "SUCCESS");
                    resp["face_code"] = Guid.NewGuid().ToString("N");
                    resp["openid"] = StandInOpenId;
                    resp["sub_openid"] = string.IsNullOrEmpty((string)req["sub_mch_id"]) ? string.Empty : StandInOpenId;
                }
            }
            else if (type == "updateWxpayfacePayResult")
            {
                var missing = Missing(req, "paystatus");
                resp = missing == null ? Answer("SUCCESS", "SUCCESS") : Answer("PARAM_ERROR", missing + " is required");
            }
            else
            {
                return -1;
            }
            jsonResp = resp.ToString();
            return 0;
        }

        private static JObject Answer(string code, string msg)
        {
            return new JObject { ["return_code"] = code, ["return_msg"] = msg };
        }

        private static string Missing(JObject req, params string[] names)
        {
            foreach (var name in names)
            {
                if (string.IsNullOrEmpty((string)req[name]))
                {
                    return name;
                }
            }
            return null;
        }
    }
}
