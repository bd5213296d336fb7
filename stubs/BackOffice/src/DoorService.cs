using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace BackOffice
{
    /// <summary>
    /// 门禁 (stand-in: no door here): the self-store service (selftstoreserviceadress:
    /// /selfstore/gettempgzhqrcode, /Member/SelfOpenDoor; BaseResult answers) and the remote door service
    /// (self_set_open_address: api/store/machinelogo, api/store/machineopendoor; {code "200", data}).
    /// Each request is logged in bo_door_log.
    /// </summary>
    public class DoorService
    {
        private readonly Store _store;
        private readonly string _baseUrl;

        public DoorService(Store store, string baseUrl)
        {
            _store = store;
            _baseUrl = baseUrl;
        }

        public void Register(Dictionary<string, Func<Request, object>> routes)
        {
            routes["/selfstore/gettempgzhqrcode"] = QrCode;
            routes["/Member/SelfOpenDoor"] = OpenDoor;
            routes["/api/store/machinelogo"] = MachineLogin;
            routes["/api/store/machineopendoor"] = MachineOpenDoor;
        }

        /// <summary>
        /// {id_shop, expire_seconds, flag_door} -> Data: the content of a leave-the-store QR code
        /// </summary>
        private object QrCode(Request r)
        {
            if (!ShopKnown(r["id_shop"]))
            {
                return Reply.Result(false, "门店不存在");
            }
            string code = _baseUrl + "/selfstore/door?id_shop=" + Uri.EscapeDataString(r["id_shop"]) + "&flag_door=" + r["flag_door"] + "&scene=" + Reply.NewId();
            Log("qrcode", r["id_shop"], code);
            return Reply.Result(true, "获取成功", code);
        }

        /// <summary>
        /// {id_shop, flag_door, flag_pay} -> the door opens
        /// </summary>
        private object OpenDoor(Request r)
        {
            if (!ShopKnown(r["id_shop"]))
            {
                return Reply.Result(false, "门店不存在");
            }
            Log("opendoor", r["id_shop"], r["flag_door"] + "," + r["flag_pay"]);
            return Reply.Result(true, "开门成功");
        }

        /// <summary>
        /// {account, pwd} -> {code "200", data {storelogo, stroeName, key, fixedValue}}
        /// </summary>
        private object MachineLogin(Request r)
        {
            JObject account = _store.Row("select storelogo, stroeName, key, fixedValue from bo_door_account where account = @account and pwd = @pwd", new { account = r["account"], pwd = r["pwd"] });
            Log("machinelogo", null, r["account"] + (account == null ? " refused" : string.Empty));
            return account == null ? (object)new { code = "401", msg = "账号或密码错误" } : new { code = "200", msg = "登录成功", data = account };
        }

        /// <summary>
        /// {storelogo, stime, encryption, fixedValue, sign = MD5(storelogo + stime + key)} -> code "200"
        /// </summary>
        private object MachineOpenDoor(Request r)
        {
            JObject account = _store.Row("select key from bo_door_account where storelogo = @storelogo", new { storelogo = r["storelogo"] });
            bool ok = account != null && string.Equals(Reply.Md5(r["storelogo"] + r["stime"] + (string)account["key"]), r["sign"], StringComparison.OrdinalIgnoreCase);
            Log("machineopendoor", null, r["storelogo"] + " " + r["encryption"] + (ok ? string.Empty : " refused"));
            return ok ? new { code = "200", msg = "开门成功" } : new { code = "403", msg = "签名错误" };
        }

        private bool ShopKnown(string id_shop)
        {
            return _store.Row("select id from tb_shop where id = @id_shop", new { id_shop }) != null;
        }

        private void Log(string kind, string id_shop, string detail)
        {
            _store.Exec("insert into bo_door_log (kind, id_shop, detail, rq) values (@kind, @id_shop, @detail, @rq)", new { kind, id_shop, detail, rq = Reply.Now });
        }
    }
}
