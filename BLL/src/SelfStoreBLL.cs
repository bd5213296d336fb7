/*
 * Talks to two door services for a self-service store. GetQRCode and SelfOpenDoor send requests
 * signed with SignUtil.SignRequestForSelfStore and _ticket through the inherited MemberPost. When
 * the local setting self_set_open_type is "1", SelfOpenDoor switches to the remote service
 * instead. For that service, a passed GeRemoteOpenDoorLogin stores the store code, name, key and
 * fixed value in local settings, and GeRemoteOpenDoor then reads them to build and MD5-sign its
 * request.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using Utility;

namespace BLL
{
    public class SelfStoreBLL : BaseBLL
    {
        /// <summary>
        /// Passed as the signing value for both requests sent to self_url.
        /// </summary>
        private static readonly string _ticket = "YOUR_SELFSTORE_TICKET";

        /// <summary>
        /// 获取开门二维码
        /// </summary>
        /// <returns></returns>
        public BaseResult GetQRCode()
        {
            BaseResult rst = new BaseResult() { Success = true };

            // Asks for a code valid for 60 seconds for the out door; the signature is computed
            // over these four fields and appended afterwards.
            Dictionary<string, string> param = new Dictionary<string, string>
            {
                { "id_shop",id_shop},
                { "expire_seconds","60"},
                { "flag_door","out"},
                { "flag_check","1"}
            };

            string sign = SignUtil.SignRequestForSelfStore(param, _ticket);
            param.Add("sign", sign);

            return MemberPost(self_url + "/selfstore/gettempgzhqrcode", param, false);
        }

        /// <summary>
        /// 自助开门
        /// </summary>
        /// <returns></returns>
        public BaseResult SelfOpenDoor()
        {
            var df_local_list = new Ts_LocalDAL(dbType).Get();

            var local = df_local_list.FirstOrDefault(t => t.bm == "self_set_open_type");

            // Only the value "1" picks the remote service; a missing setting keeps the default
            // path.
            if (local?.value == "1")
                return GeRemoteOpenDoor();

            BaseResult rst = new BaseResult() { Success = true };

            // flag_pay is paydone here, which the QR code request does not send.
            Dictionary<string, string> param = new Dictionary<string, string>
            {
                { "id_shop",id_shop},
                { "flag_door","out"},
                { "flag_pay","paydone"},
                { "flag_check","1"}
            };

            string sign = SignUtil.SignRequestForSelfStore(param, _ticket);
            param.Add("sign", sign);

            return MemberPost(self_url + "/Member/SelfOpenDoor", param, false);
        }

        /// <summary>
        /// 远程开门的登陆
        /// </summary>
        /// <param name="url"></param>
        /// <param name="account"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public BaseResult GeRemoteOpenDoorLogin(string url, string account, string pwd)
        {
            // Starts as failure; only a reply with code 200 sets Success.
            BaseResult rst = new BaseResult() { Success = false };

            try
            {
                Ts_LocalDAL ts_localDAL = new Ts_LocalDAL(dbType);

                Dictionary<string, string> param = new Dictionary<string, string>();
                string path = "api/store/machinelogo"; //url字段+path就是远程开门的请求地址
                param.Add("account", account);//账户
                param.Add("pwd", pwd);//密码

                // The logged request leaves out pwd and shows only the base url, not url + path.
                Log.Info($"     请求报文：{url}?{HttpUtil.BuildQuery(param.Where(p => p.Key != "pwd").ToDictionary(p => p.Key, p => p.Value))}");

                // url + path is plain concatenation, so the stored address needs its own trailing
                // separator.
                string result = HttpUtil.Post(url + path, param, 30000);

                if (!string.IsNullOrEmpty(result))
                {
                    Log.Info($"     返回报文：{result}\r");

                    var dataModel = JsonConvert.DeserializeObject<ServiceModel>(result);

                    rst.Data = dataModel;

                    // A reply that parses to null throws here and ends in the catch with Success
                    // false.
                    if (dataModel.code == "200")
                    {
                        List<Ts_Local> ts_local_update_list = new List<Ts_Local>();

                        // Only a passed login saves these values; GeRemoteOpenDoor later reads
                        // them back.
                        ts_local_update_list.Add(new Ts_Local() { bm = "open_door_storelogo", value = dataModel?.data?.storelogo });
                        ts_local_update_list.Add(new Ts_Local() { bm = "open_door_stroeName", value = dataModel?.data?.stroeName });
                        ts_local_update_list.Add(new Ts_Local() { bm = "open_door_key", value = dataModel?.data?.key });
                        ts_local_update_list.Add(new Ts_Local() { bm = "open_door_fixedValue", value = dataModel?.data?.fixedValue });
                        IniUtil ini = new IniUtil(PublicUtil.SettingIni);
                        // FixedValue is also written to the settings ini file under
                        // RemoteOpenDoor.
                        ini.SetValue("RemoteOpenDoor", "FixedValue", dataModel?.data?.fixedValue);
                        //更新本地数据
                        ts_localDAL.Add(ts_local_update_list);

                        rst.Success = true;
                        rst.Message.Add("验证通过");
                        return rst;
                    }
                }
                // An empty reply or any code other than 200 ends here.
                rst.Message.Add("验证失败");

                return rst;
            }
            catch (Exception ex)
            {
                // The exception path returns without a message, and Data may already hold the
                // parsed reply.
                Log.Error($"远程开门登录异常：{ex.Message}");
                rst.Success = false;

                return rst;
            }
        }

        /// <summary>
        /// 远程开门
        /// </summary>
        /// <returns></returns>
        public BaseResult GeRemoteOpenDoor()
        {
            BaseResult rst = new BaseResult() { Success = false };

            try
            {
                var df_local_list = new Ts_LocalDAL(dbType).Get();
                // The address comes from self_set_open_address. The other three values are the
                // ones saved by a passed login and are null when no such setting exists.
                string url = df_local_list.FirstOrDefault(t => t.bm == "self_set_open_address")?.value;

                string storelogo = df_local_list.FirstOrDefault(t => t.bm == "open_door_storelogo")?.value;

                // fixedValue is URL-encoded as UTF-8 before being placed in the form.
                string fixedValue = HttpUtility.UrlEncode(df_local_list.FirstOrDefault(t => t.bm == "open_door_fixedValue")?.value, System.Text.Encoding.UTF8);

                string key = df_local_list.FirstOrDefault(t => t.bm == "open_door_key")?.value;

                string stime = DateTimeUtil.GetTimeStamp();

                var model = new { away = "away" }; //开门编码
                Dictionary<string, string> param = new Dictionary<string, string>();

                string path = "api/store/machineopendoor"; //url字段+path就是远程开门的请求地址
                param.Add("storelogo", storelogo);//门店编码
                param.Add("stime", stime);//请求时间戳
                // encryption carries the anonymous object above, serialized by JsonConvert.
                param.Add("encryption", JsonConvert.SerializeObject(model, ""));//加密数据
                param.Add("fixedValue", fixedValue);
                // The key itself is not sent; it only enters the MD5 of storelogo, stime and key
                // joined in that order.
                string sign = SignUtil.StringToMD5(storelogo + stime + key);
                param.Add("sign", sign);

                Log.Info($"     请求报文：{url + path}?{HttpUtil.BuildQuery(param)}");

                string result = HttpUtil.Post(url + path, param, 30000);
                if (!string.IsNullOrEmpty(result))
                {
                    Log.Info($"     返回报文：{result}\r");
                    var dataModel = JsonConvert.DeserializeObject<ServiceModel>(result);

                    // Only code 200 counts as opened; every other outcome, including an exception,
                    // returns Success false with no message.
                    if (dataModel.code == "200")
                    {
                        rst.Success = true;
                        rst.Message.Add("开门成功");
                        return rst;
                    }
                }
                return rst;
            }
            catch (Exception ex)
            {
                Log.Error($"远程开门异常：{ex.Message}");
            }
            return rst;
        }
    }
}
