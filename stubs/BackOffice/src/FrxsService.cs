using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace BackOffice
{
    /// <summary>
    /// 合作方接口 "frxs" (ts_local frxs_url; JSON bodies, Authorization: Bearer token): the token of a
    /// known user, goods by barcode from the user's shop, and sales orders kept once each.
    /// </summary>
    public class FrxsService
    {
        /// <summary>
        /// signToken = md5(userName + staffCode + salt), lower-case (ServiceBLL)
        /// </summary>
        private const string SignSalt = "YOUR_SIGN_SALT";

        private readonly Store _store;

        public FrxsService(Store store)
        {
            _store = store;
        }

        public void Register(Dictionary<string, Func<Request, object>> routes)
        {
            routes["/api/e21/user/getToken"] = GetToken;
            routes["/api/e21/goods/posItem/findByItemCode"] = r => Authorized(r, FindByItemCode);
            routes["/api/e21/sales/order/add"] = r => Authorized(r, OrderAdd);
        }

        /// <summary>
        /// {userName, staffCode} -> {token, storeSysCode}
        /// </summary>
        private object GetToken(Request r)
        {
            JObject body = r.Json;
            JObject user = _store.Row("select * from bo_frxs_user where userName = @userName and staffCode = @staffCode",
                new { userName = (string)body["userName"], staffCode = (string)body["staffCode"] });
            if (user == null)
            {
                return Answer(false, -1, -1000, "用户不存在", null);
            }
            string token = Reply.NewId();
            _store.Exec("update bo_frxs_user set token = @token where userName = @userName", new { token, userName = (string)user["userName"] });
            return Answer(true, 0, 0, "获取成功", new { token, storeSysCode = (string)user["storeSysCode"] });
        }

        /// <summary>
        /// {itemCode} -> {id, itemCode, itemName, retailPrice, unitName}
        /// </summary>
        private object FindByItemCode(Request r, JObject body, JObject user)
        {
            JObject sp = _store.Row("select * from tb_shopsp where id_shop = @id_shop and barcode = @barcode and flag_delete = 0",
                new { id_shop = (string)user["id_shop"], barcode = (string)body["itemCode"] });
            if (sp == null)
            {
                return Answer(false, -1, -3000, "商品不存在", null);
            }
            return Answer(true, 0, 0, "查询成功", new { id = (string)sp["id_sp"], itemCode = (string)sp["barcode"], itemName = (string)sp["mc"], retailPrice = (decimal)sp["dj_ls"], unitName = (string)sp["dw"] });
        }

        /// <summary>
        /// {salesNo, sales, salesDetailList, ...}: kept once; a repeated salesNo gets the duplicate answer
        /// </summary>
        private object OrderAdd(Request r, JObject body, JObject user)
        {
            string salesNo = (string)body["salesNo"];
            if (string.IsNullOrEmpty(salesNo) || body["sales"] == null || !(body["salesDetailList"] is JArray))
            {
                return Answer(false, -1, -4000, "订单数据不完整", null);
            }
            if (_store.Row("select salesNo from bo_frxs_order where salesNo = @salesNo", new { salesNo }) != null)
            {
                return new { success = false, code = 1, errorCode = 10, msg = "短时间内，订单不要重复推送", data = (object)null, warnMsgType = 1 };
            }
            _store.Exec("insert into bo_frxs_order (salesNo, body, rq) values (@salesNo, @body, @rq)", new { salesNo, body = body.ToString(Newtonsoft.Json.Formatting.None), rq = Reply.Now });
            return Answer(true, 0, 0, "上传成功！", true);
        }

        /// <summary>
        /// The bearer token must be a user's, and signToken match that user
        /// </summary>
        private object Authorized(Request r, Func<Request, JObject, JObject, object> handler)
        {
            string token = (r.Authorization ?? string.Empty).Replace("Bearer", string.Empty).Trim();
            JObject user = string.IsNullOrEmpty(token) ? null : _store.Row("select * from bo_frxs_user where token = @token", new { token });
            if (user == null)
            {
                return new Status { Code = 401, Body = Answer(false, 401, 401, "未授权", null) };
            }
            JObject body = r.Json;
            string sign = Reply.Md5((string)user["userName"] + (string)user["staffCode"] + SignSalt).ToLower();
            if ((string)body["signToken"] != sign || (string)body["userName"] != (string)user["userName"])
            {
                return Answer(false, -1, -2000, "非法签名字符串，请联系服务商处理！", null);
            }
            return handler(r, body, user);
        }

        private static object Answer(bool success, int code, int errorCode, string msg, object data)
        {
            return new { success, code, errorCode, msg, data, warnMsgType = 0 };
        }
    }
}
