using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BackOffice
{
    /// <summary>
    /// POS 后台 (busin_url): terminals, cashiers, goods lookups, receipt templates and the master-data
    /// download, from its own tables. Every call but LszdRegister is signed with the shop's ticket.
    /// </summary>
    public class PosService
    {
        /// <summary>
        /// The key the till signs LszdRegister with (AuthenMgrBLL.RegisterLszd)
        /// </summary>
        private const string SignKey = "YOUR_SIGN_KEY";

        private readonly Store _store;
        private readonly string _baseUrl;

        public PosService(Store store, string baseUrl)
        {
            _store = store;
            _baseUrl = baseUrl;
        }

        public void Register(Dictionary<string, Func<Request, object>> routes)
        {
            routes["/pos/GetMemberSysInfo"] = r => Signed(r, GetMemberSysInfo);
            routes["/pos/UserLogin"] = r => Signed(r, UserLogin);
            routes["/pos/LszdRegister"] = LszdRegister;
            routes["/pos/GetPosLszd"] = r => Signed(r, GetPosLszd);
            routes["/pos/GetShopspByBarcode"] = r => Signed(r, GetShopspByBarcode);
            routes["/pos/PrintTplService"] = r => Signed(r, PrintTplService);
            routes["/pos/ChangePwd"] = r => Signed(r, ChangePwd);
            routes["/pos/PhoneVerify"] = r => Signed(r, PhoneVerify);
            routes["/pos/DownloadData"] = r => Signed(r, DownloadData);
        }

        /// <summary>
        /// The shop named by id_shop must exist under id_masteruser and the sign match its ticket
        /// </summary>
        private object Signed(Request r, Func<Request, object> handler)
        {
            JObject shop = _store.Row("select b.ticket from tb_shop s join bo_shop b on b.id = s.id where s.id = @id_shop and s.id_masteruser = @id_masteruser",
                new { id_shop = r["id_shop"], id_masteruser = r["id_masteruser"] });
            if (shop == null)
            {
                return Reply.Fail("门店不存在");
            }
            return r.SignOk((string)shop["ticket"]) ? handler(r) : Reply.Fail("签名错误");
        }

        /// <summary>
        /// -> {URL, APPID, APPKEY} of the member service (this server)
        /// </summary>
        private object GetMemberSysInfo(Request r)
        {
            JObject app = _store.Row("select appid, appkey from bo_member_app where id_masteruser = @id_masteruser", new { id_masteruser = r["id_masteruser"] });
            if (app == null)
            {
                return Reply.Fail("未开通会员系统");
            }
            return Reply.Done(new { URL = _baseUrl, APPID = (string)app["appid"], APPKEY = (string)app["appkey"] });
        }

        /// <summary>
        /// {username, pwd = MD5} -> the tb_user row
        /// </summary>
        private object UserLogin(Request r)
        {
            JObject user = _store.Row("select * from tb_user where id_masteruser = @id_masteruser and username = @username and flag_delete = 0 and (id_shop = @id_shop or id_shop = '0')",
                new { id_masteruser = r["id_masteruser"], id_shop = r["id_shop"], username = r["username"] });
            if (user == null)
            {
                return Reply.Fail("用户不存在");
            }
            if (!string.Equals((string)user["password"], r["pwd"], StringComparison.OrdinalIgnoreCase))
            {
                return Reply.Fail("密码错误");
            }
            return Reply.Done(user);
        }

        /// <summary>
        /// {computer, mac, os, osversion, app_type, [flag_type]} -> {id, discern_no}; a terminal already
        /// registered with the same mac keeps its id and number.
        /// </summary>
        private object LszdRegister(Request r)
        {
            if (!r.SignOk(SignKey))
            {
                return Reply.Fail("签名错误");
            }
            var key = new { id_masteruser = r["id_masteruser"], id_shop = r["id_shop"], mac = r["mac"] ?? string.Empty, app_type = r["app_type"] ?? string.Empty };
            if (_store.Row("select id from tb_shop where id = @id_shop and id_masteruser = @id_masteruser", key) == null)
            {
                return Reply.Fail("门店不存在");
            }
            JObject lszd = _store.Row("select id, discern_no from bo_lszd where id_shop = @id_shop and mac = @mac and app_type = @app_type", key);
            if (lszd == null)
            {
                long count = (long)_store.Row("select count(1) as n from bo_lszd where id_shop = @id_shop", key)["n"];
                lszd = new JObject { ["id"] = Reply.NewId(), ["discern_no"] = (count + 1).ToString("000") };
                _store.Exec("insert into bo_lszd (id, id_masteruser, id_shop, mac, app_type, discern_no, flag_stop, rq_create) values (@id, @id_masteruser, @id_shop, @mac, @app_type, @discern_no, 0, @rq)",
                    new { id = (string)lszd["id"], key.id_masteruser, key.id_shop, key.mac, key.app_type, discern_no = (string)lszd["discern_no"], rq = Reply.Now });
            }
            _store.Exec("update bo_lszd set computer = @computer, os = @os, osversion = @osversion, flag_type = @flag_type where id = @id",
                new { computer = r["computer"], os = r["os"], osversion = r["osversion"], flag_type = r["flag_type"], id = (string)lszd["id"] });
            return Reply.Done(lszd);
        }

        /// <summary>
        /// {mac} -> {id, discern_no, flag_stop} of the shop's terminal with that mac
        /// </summary>
        private object GetPosLszd(Request r)
        {
            JObject lszd = _store.Row("select id, discern_no, flag_stop from bo_lszd where id_shop = @id_shop and mac = @mac",
                new { id_shop = r["id_shop"], mac = r["mac"] });
            return lszd == null ? Reply.Fail("零售终端未注册") : Reply.Done(lszd);
        }

        /// <summary>
        /// {barcode, query_type} -> the shop's goods row with that barcode (or a second barcode of it),
        /// marked source "server"
        /// </summary>
        private object GetShopspByBarcode(Request r)
        {
            JObject sp = _store.Row("select * from tb_shopsp where id_shop = @id_shop and flag_delete = 0 and (barcode = @barcode or id_sp in (select id_sp from tb_sp_barcode where barcode = @barcode and flag_delete = 0))",
                new { id_shop = r["id_shop"], barcode = r["barcode"] });
            if (sp == null)
            {
                return Reply.Fail("未找到条码(" + r["barcode"] + ")的商品");
            }
            sp["source"] = "server";
            return Reply.Done(sp);
        }

        /// <summary>
        /// {type} -> the master's receipt templates of that type [{Id, Size, Attribute, Count, Sleep, Blank}]
        /// </summary>
        private object PrintTplService(Request r)
        {
            return Reply.Done(_store.Rows("select Id, Size, Attribute, Count, Sleep, Blank from bo_print_template where id_masteruser = @id_masteruser and type = @type",
                new { id_masteruser = r["id_masteruser"], type = r["type"] }));
        }

        /// <summary>
        /// {id_user, old_pwd, new_pwd (MD5)}: the user's password is changed when the old one matches
        /// </summary>
        private object ChangePwd(Request r)
        {
            JObject user = _store.Row("select password from tb_user where id = @id_user and id_masteruser = @id_masteruser", new { id_user = r["id_user"], id_masteruser = r["id_masteruser"] });
            if (user == null)
            {
                return Reply.Fail("用户不存在");
            }
            if (!string.Equals((string)user["password"], r["old_pwd"], StringComparison.OrdinalIgnoreCase))
            {
                return Reply.Fail("原密码错误");
            }
            _store.Exec("update tb_user set password = @new_pwd, nlast = @nlast where id = @id_user", new { new_pwd = r["new_pwd"], nlast = Reply.NewNlast(), id_user = r["id_user"] });
            return Reply.Done(null, "密码修改成功");
        }

        /// <summary>
        /// {phone, content}: the message goes to a member's phone (kept in bo_sms)
        /// </summary>
        private object PhoneVerify(Request r)
        {
            if (_store.Row("select id from tb_hy where id_masteruser = @id_masteruser and phone = @phone and flag_delete = 0", new { id_masteruser = r["id_masteruser"], phone = r["phone"] }) == null)
            {
                return Reply.Fail("会员不存在");
            }
            _store.Exec("insert into bo_sms (id_shop, phone, content, rq) values (@id_shop, @phone, @content, @rq)", new { id_shop = r["id_shop"], phone = r["phone"], content = r["content"], rq = Reply.Now });
            return Reply.Done(null, "验证信息已发送");
        }

        /// <summary>
        /// {table_name, nlast} -> the rows of that master-data table newer than nlast, of this master
        /// and of this shop or all shops ('0'), as InitBLL states; the bo_* tables are not given out.
        /// </summary>
        private object DownloadData(Request r)
        {
            string table = r["table_name"] ?? string.Empty;
            List<string> columns = table.StartsWith("bo_") ? new List<string>() : _store.Columns(table);
            if (columns.Count == 0)
            {
                return Reply.Fail("没有可下载的表 " + table);
            }
            long.TryParse(r["nlast"], out long nlast);
            string sql = "select * from \"" + table + "\" where 1 = 1";
            if (columns.Contains("nlast"))
            {
                sql += " and nlast > @nlast";
            }
            if (columns.Contains("id_masteruser"))
            {
                sql += " and id_masteruser = @id_masteruser";
            }
            if (columns.Contains("id_shop"))
            {
                sql += " and (id_shop = @id_shop or id_shop = '0')";
            }
            sql += columns.Contains("nlast") ? " order by nlast" : string.Empty;
            return Reply.Done(_store.Rows(sql, new { nlast, id_masteruser = r["id_masteruser"], id_shop = r["id_shop"] }));
        }
    }
}
