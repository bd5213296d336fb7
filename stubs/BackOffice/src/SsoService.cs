using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace BackOffice
{
    /// <summary>
    /// 门店登录 (PublicUtil.SSOUrl): checks the account it holds and answers the shop, its ticket and
    /// the service addresses, which are this same server.
    /// </summary>
    public class SsoService
    {
        /// <summary>
        /// The keys the till signs the sign-in requests with (AuthenMgrBLL)
        /// </summary>
        private const string ShopSignKey = "YOUR_SHOP_SIGN_KEY";
        private const string SignKey = "YOUR_SIGN_KEY";

        private readonly Store _store;
        private readonly string _baseUrl;

        public SsoService(Store store, string baseUrl)
        {
            _store = store;
            _baseUrl = baseUrl;
        }

        public void Register(Dictionary<string, Func<Request, object>> routes)
        {
            routes["/sso/ShopRegister"] = ShopRegister;
            routes["/sso/ThirdLogin"] = ThirdLogin;
        }

        /// <summary>
        /// {username, yzm = MD5(code), sign} -> ShopRegister
        /// </summary>
        private object ShopRegister(Request r)
        {
            if (!r.SignOk(ShopSignKey))
            {
                return Reply.Fail("签名错误");
            }
            JObject account = _store.Row("select * from bo_account where username = @username", new { username = r["username"] });
            if (account == null || !string.Equals((string)account["yzm"], r["yzm"], StringComparison.OrdinalIgnoreCase))
            {
                return Reply.Fail("账号或验证码错误");
            }
            JObject shop = Shop((string)account["id_shop"]);
            return Reply.Done(new
            {
                appserviceadress = _baseUrl,
                ticket = (string)shop["ticket"],
                id_masteruser = (string)shop["id_masteruser"],
                id_shop = (string)shop["id"],
                id_shop_master = (string)shop["id_shop_master"],
                id_cyuser = (string)shop["id_cyuser"],
                data_url = _baseUrl,
                date_now = Reply.Now,
                discern_no = (string)shop["discern_no"],
                init_date = (string)shop["init_date"],
                picserviceadress = _baseUrl,
                version = (string)shop["version"],
                flag_state = (int)shop["flag_state"],
                bm = (string)shop["bm"],
                mc = (string)shop["mc"]
            });
        }

        /// <summary>
        /// {username, pwd (plain), sign, bm_soft, rq_version}: the store account with its code or a
        /// cashier with the password -> BasicInfoModel (bm_soft and rq_version are not signed)
        /// </summary>
        private object ThirdLogin(Request r)
        {
            if (!r.SignOk(SignKey, "bm_soft", "rq_version"))
            {
                return Reply.Fail("签名错误");
            }
            string md5 = Reply.Md5(r["pwd"]);
            JObject account = _store.Row("select * from bo_account where username = @username and upper(yzm) = @md5", new { username = r["username"], md5 });
            JObject user = account != null
                ? _store.Row("select * from tb_user where id = @id", new { id = (string)account["id_user"] })
                : _store.Row("select * from tb_user where username = @username and upper(password) = @md5 and flag_delete = 0", new { username = r["username"], md5 });
            if (user == null)
            {
                return Reply.Fail("账号或密码错误！");
            }
            JObject shop = Shop((string)user["id_shop"]);
            return Reply.Done(new
            {
                appserviceadress = _baseUrl,
                bm_shop = (string)shop["bm"],
                busin_url = _baseUrl,
                data_url = _baseUrl,
                date_now = Reply.Now,
                discern_no = (string)shop["discern_no"],
                flag_industry = 0,
                id_cyuser = (string)shop["id_cyuser"],
                id_shop = (string)shop["id"],
                id_shop_master = (string)shop["id_shop_master"],
                id_user = (string)user["id"],
                id_user_master = (string)shop["id_masteruser"],
                init_date = (string)shop["init_date"],
                mc_shop = (string)shop["mc"],
                mc_user = (string)user["name"],
                ticket = (string)shop["ticket"],
                pic_url = _baseUrl,
                version = (string)shop["version"]
            });
        }

        private JObject Shop(string id)
        {
            return _store.Row("select s.*, b.id_shop_master, b.id_cyuser, b.ticket, b.discern_no, b.init_date, b.version from tb_shop s join bo_shop b on b.id = s.id where s.id = @id", new { id });
        }
    }
}
