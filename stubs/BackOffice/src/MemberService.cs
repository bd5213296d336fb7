using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace BackOffice
{
    /// <summary>
    /// 会员系统 (membersysurl): members, their pay password, stored value and points, kept in tb_hy and
    /// bo_hy_account with a ledger (bo_hy_flow). Every call is signed with the APPKEY of its APPID.
    /// </summary>
    public class MemberService
    {
        private readonly Store _store;

        public MemberService(Store store)
        {
            _store = store;
        }

        public void Register(Dictionary<string, Func<Request, object>> routes)
        {
            routes["/Member/BaseQuery"] = r => Signed(r, BaseQuery);
            routes["/Member/CheckHY"] = r => Signed(r, CheckHY);
            routes["/Member/JeConsume"] = r => Signed(r, JeConsume);
            routes["/Member/MemberAdd"] = r => Signed(r, MemberAdd);
            routes["/Member/MemberEdit"] = r => Signed(r, MemberEdit);
            routes["/Member/MemberJftz"] = r => Signed(r, MemberJftz);
            routes["/Member/MemberJeCz"] = r => Signed(r, MemberJeCz);
            routes["/Member/GetMemberCzRuleData"] = r => Signed(r, GetMemberCzRuleData);
            routes["/Member/GetParmByCode"] = r => Signed(r, GetParmByCode);
            routes["/Member/CZZSJeQuery"] = r => Signed(r, CZZSJeQuery);
            routes["/Member/MemberChangePwd"] = r => Signed(r, MemberChangePwd);
            routes["/WXMemberCard/SendTpMsg"] = r => Signed(r, SendTpMsg);
        }

        /// <summary>
        /// The APPID must be known and the sign match its APPKEY; the handler gets the app's master id
        /// </summary>
        private object Signed(Request r, Func<Request, string, object> handler)
        {
            JObject app = _store.Row("select id_masteruser, appkey from bo_member_app where appid = @appid", new { appid = r["APPID"] });
            if (app == null || !r.SignOk((string)app["appkey"]))
            {
                return r.Path.EndsWith("GetParmByCode") ? Reply.Result(false, "签名错误") : Reply.Fail("签名错误");
            }
            return handler(r, (string)app["id_masteruser"]);
        }

        /// <summary>
        /// {phone (a phone or card number) or id_hy} -> Member {baseinfo, je {je_qm, je_qm_zs}, jf {jf_qm}}
        /// </summary>
        private object BaseQuery(Request r, string master)
        {
            JObject hy = string.IsNullOrEmpty(r["id_hy"])
                ? Member(master, "(h.phone = @key or h.membercard = @key)", r["phone"])
                : Member(master, "h.id = @key", r["id_hy"]);
            if (hy == null)
            {
                return Reply.Fail("会员不存在");
            }
            return Reply.Done(new
            {
                baseinfo = new
                {
                    id = (string)hy["id"],
                    id_hyfl = (string)hy["id_hyfl"],
                    membercard = (string)hy["membercard"],
                    name = (string)hy["name"],
                    phone = (string)hy["phone"],
                    hysr = (string)hy["hysr"],
                    rq_e = (string)hy["rq_e"],
                    flag_jf = (int)hy["flag_jf"],
                    flag_nl = (int)hy["flag_nl"],
                    flag_sex = (int)hy["flag_sex"],
                    flag_cz = (int)hy["flag_cz"],
                    flag_yhlx = (int?)hy["flag_yhlx"],
                    zk = (decimal?)hy["zk"]
                },
                je = new { je_qm = (decimal)hy["je_qm"], je_qm_zs = (decimal)hy["je_qm_zs"] },
                jf = new { jf_qm = (decimal)hy["jf_qm"] }
            });
        }

        /// <summary>
        /// {id_hy, password (MD5)} -> the member's pay password is checked
        /// </summary>
        private object CheckHY(Request r, string master)
        {
            JObject hy = Member(master, "h.id = @key", r["id_hy"]);
            return hy == null ? Reply.Fail("会员不存在")
                : PasswordOk(hy, r["password"]) ? Reply.Done(null, "验证通过") : Reply.Fail("会员密码不正确");
        }

        /// <summary>
        /// 储值消费 {id_hy, password (MD5), je, dh, id_bill, bm_djlx (2 or a negative je: a return)}: takes
        /// je off the balance (stored value first, then the gift part) and answers the new balance
        /// {je_ye, je_qm, je_qm_zs, je_zs}; the same bill number is taken once.
        /// </summary>
        private object JeConsume(Request r, string master)
        {
            JObject hy = Member(master, "h.id = @key", r["id_hy"]);
            if (hy == null)
            {
                return Reply.Fail("会员不存在");
            }
            if ((int)hy["flag_cz"] != 1)
            {
                return Reply.Fail("会员储值不可用");
            }
            if (!PasswordOk(hy, r["password"]))
            {
                return Reply.Fail("会员密码不正确");
            }
            decimal je = Number(r["je"]);
            bool back = r["bm_djlx"] == "2" || je < 0;
            string kind = back ? "refund" : "consume";
            decimal qm = (decimal)hy["je_qm"], qm_zs = (decimal)hy["je_qm_zs"], zs = 0;
            if (_store.Row("select id from bo_hy_flow where id_hy = @id_hy and dh = @dh and kind = @kind", new { id_hy = (string)hy["id"], dh = r["dh"], kind }) == null)
            {
                je = Math.Abs(je);
                if (back)
                {
                    qm += je;
                }
                else
                {
                    if (je > qm + qm_zs)
                    {
                        return Reply.Fail("余额不足，操作失败");
                    }
                    zs = Math.Max(0, je - qm);
                    qm -= je - zs;
                    qm_zs -= zs;
                }
                SaveBalance(hy, qm, qm_zs, (decimal)hy["jf_qm"]);
                Flow(hy, kind, r, back ? je : -je, -zs, 0);
            }
            return Reply.Done(new { je_ye = qm + qm_zs, je_qm = qm, je_qm_zs = qm_zs, je_zs = zs }, back ? "储值退款成功" : "储值消费成功");
        }

        /// <summary>
        /// 会员建档 {membercard, phone, name, id_hyfl, birthday, flag_nl, flag_sex, password, jf_qc, je_qc} -> the new id
        /// </summary>
        private object MemberAdd(Request r, string master)
        {
            if (Member(master, "h.phone = @key", r["phone"]) != null)
            {
                return Reply.Fail("手机号已存在");
            }
            if (!string.IsNullOrEmpty(r["membercard"]) && Member(master, "h.membercard = @key", r["membercard"]) != null)
            {
                return Reply.Fail("卡号已存在");
            }
            JObject hyfl = _store.Row("select flag_yhlx, zk from tb_hyfl where id = @id and id_masteruser = @master", new { id = r["id_hyfl"], master });
            if (hyfl == null)
            {
                return Reply.Fail("会员分类不存在");
            }
            string id = Reply.NewId();
            _store.Exec(@"insert into tb_hy (id, id_masteruser, id_shop, id_hyfl, membercard, wxmembercard, phone, name, flag_sex, flag_nl, birthday, flag_yhlx, zk, flag_jf, flag_cz, rq_b, rq_e, flag_stop, flag_delete, nlast)
                values (@id, @master, @id_shop, @id_hyfl, @membercard, '', @phone, @name, @flag_sex, @flag_nl, @birthday, @flag_yhlx, @zk, 1, 1, @rq_b, '2099-12-31', 0, 0, @nlast)",
                new { id, master, id_shop = r["id_shop"], id_hyfl = r["id_hyfl"], membercard = r["membercard"], phone = r["phone"], name = r["name"], flag_sex = Number(r["flag_sex"]), flag_nl = Number(r["flag_nl"]),
                    birthday = r["birthday"], flag_yhlx = (long?)hyfl["flag_yhlx"], zk = (decimal?)hyfl["zk"], rq_b = DateTime.Now.ToString("yyyy-MM-dd"), nlast = Reply.NewNlast() });
            string password = r["password"] ?? string.Empty;
            _store.Exec("insert into bo_hy_account (id_hy, password, je_qm, je_qm_zs, jf_qm) values (@id, @password, @je, 0, @jf)",
                new { id, password = Regex.IsMatch(password, "^[0-9A-Fa-f]{32}$") ? password.ToUpper() : Reply.Md5(password), je = Number(r["je_qc"]), jf = Number(r["jf_qc"]) });
            return Reply.Done(id, "会员新增成功");
        }

        /// <summary>
        /// 会员修改 {id, membercard, phone, name, id_hyfl, birthday, flag_nl, flag_sex}
        /// </summary>
        private object MemberEdit(Request r, string master)
        {
            JObject hy = Member(master, "h.id = @key", r["id"]);
            if (hy == null)
            {
                return Reply.Fail("会员不存在");
            }
            JObject other = Member(master, "h.phone = @key", r["phone"]);
            if (other != null && (string)other["id"] != (string)hy["id"])
            {
                return Reply.Fail("手机号已存在");
            }
            JObject hyfl = _store.Row("select flag_yhlx, zk from tb_hyfl where id = @id and id_masteruser = @master", new { id = r["id_hyfl"], master });
            if (hyfl == null)
            {
                return Reply.Fail("会员分类不存在");
            }
            _store.Exec(@"update tb_hy set membercard = @membercard, phone = @phone, name = @name, id_hyfl = @id_hyfl, birthday = @birthday, flag_nl = @flag_nl,
                flag_sex = @flag_sex, flag_yhlx = @flag_yhlx, zk = @zk, nlast = @nlast where id = @id",
                new { id = (string)hy["id"], membercard = r["membercard"], phone = r["phone"], name = r["name"], id_hyfl = r["id_hyfl"], birthday = r["birthday"], flag_nl = Number(r["flag_nl"]),
                    flag_sex = Number(r["flag_sex"]), flag_yhlx = (long?)hyfl["flag_yhlx"], zk = (decimal?)hyfl["zk"], nlast = Reply.NewNlast() });
            return Reply.Done(null, "会员修改成功");
        }

        /// <summary>
        /// 积分调整 {id_hy, jf, dh} -> {jf_qm}
        /// </summary>
        private object MemberJftz(Request r, string master)
        {
            JObject hy = Member(master, "h.id = @key", r["id_hy"]);
            if (hy == null)
            {
                return Reply.Fail("会员不存在");
            }
            decimal jf = (decimal)hy["jf_qm"] + Number(r["jf"]);
            if (jf < 0)
            {
                return Reply.Fail("积分不足，操作失败");
            }
            SaveBalance(hy, (decimal)hy["je_qm"], (decimal)hy["je_qm_zs"], jf);
            Flow(hy, "jftz", r, 0, 0, Number(r["jf"]));
            return Reply.Done(new { jf_qm = jf }, "积分调整成功");
        }

        /// <summary>
        /// 储值充值 {id_hy, je, je_zs, dh} -> {je_qm, je_qm_zs}; the same bill number is taken once
        /// </summary>
        private object MemberJeCz(Request r, string master)
        {
            JObject hy = Member(master, "h.id = @key", r["id_hy"]);
            if (hy == null)
            {
                return Reply.Fail("会员不存在");
            }
            decimal qm = (decimal)hy["je_qm"], qm_zs = (decimal)hy["je_qm_zs"];
            if (_store.Row("select id from bo_hy_flow where id_hy = @id_hy and dh = @dh and kind = 'cz'", new { id_hy = (string)hy["id"], dh = r["dh"] }) == null)
            {
                qm += Number(r["je"]);
                qm_zs += Number(r["je_zs"]);
                SaveBalance(hy, qm, qm_zs, (decimal)hy["jf_qm"]);
                Flow(hy, "cz", r, Number(r["je"]), Number(r["je_zs"]), 0);
            }
            return Reply.Done(new { je_qm = qm, je_qm_zs = qm_zs }, "充值成功");
        }

        /// <summary>
        /// 充值规则 -> [{je, je_zs}]
        /// </summary>
        private object GetMemberCzRuleData(Request r, string master)
        {
            return Reply.Done(_store.Rows("select je, je_zs from bo_hy_czrule where id_masteruser = @master order by je", new { master }));
        }

        /// <summary>
        /// {code} -> BaseResult {Data {parmcode, parmvalue}}
        /// </summary>
        private object GetParmByCode(Request r, string master)
        {
            JObject parm = _store.Row("select code as parmcode, value as parmvalue from bo_hy_parm where id_masteruser = @master and code = @code", new { master, code = r["code"] });
            return parm == null ? Reply.Result(false, "参数不存在") : Reply.Result(true, string.Empty, parm);
        }

        /// <summary>
        /// 充值赠送 {je} -> {je_zs} of the highest rule that je reaches
        /// </summary>
        private object CZZSJeQuery(Request r, string master)
        {
            decimal je = Number(r["je"]);
            decimal zs = _store.Rows("select je, je_zs from bo_hy_czrule where id_masteruser = @master", new { master })
                .Where(t => (decimal)t["je"] <= je).Select(t => (decimal)t["je_zs"]).DefaultIfEmpty(0).Max();
            return Reply.Done(new { je_zs = zs });
        }

        /// <summary>
        /// {id_hy, old_pwd, new_pwd (MD5)}
        /// </summary>
        private object MemberChangePwd(Request r, string master)
        {
            JObject hy = Member(master, "h.id = @key", r["id_hy"]);
            if (hy == null)
            {
                return Reply.Fail("会员不存在");
            }
            if (!PasswordOk(hy, r["old_pwd"]))
            {
                return Reply.Fail("原密码不正确");
            }
            _store.Exec("update bo_hy_account set password = @password where id_hy = @id", new { password = (r["new_pwd"] ?? string.Empty).ToUpper(), id = (string)hy["id"] });
            return Reply.Done(null, "密码修改成功");
        }

        /// <summary>
        /// 微信模板消息 {json_param [..], shopName}: kept in bo_wx_msg
        /// </summary>
        private object SendTpMsg(Request r, string master)
        {
            // Unlike a real template-message send, the messages are only stored in bo_wx_msg and
            // counted. None is delivered through WeChat.
            JArray messages = JArray.Parse(r["json_param"] ?? "[]");
            _store.Exec("insert into bo_wx_msg (appid, shopName, json_param, rq) values (@appid, @shopName, @json, @rq)",
                new { appid = r["APPID"], shopName = r["shopName"], json = messages.ToString(Newtonsoft.Json.Formatting.None), rq = Reply.Now });
            return Reply.Done(messages.Count, "发送成功");
        }

        private JObject Member(string master, string where, string key)
        {
            return _store.Row(@"select h.*, strftime('%m%d', h.birthday) as hysr, a.password, a.je_qm, a.je_qm_zs, a.jf_qm
                from tb_hy h join bo_hy_account a on a.id_hy = h.id where h.id_masteruser = @master and h.flag_delete = 0 and " + where, new { master, key });
        }

        private static bool PasswordOk(JObject hy, string password)
        {
            return string.Equals((string)hy["password"], password, StringComparison.OrdinalIgnoreCase);
        }

        private void SaveBalance(JObject hy, decimal je_qm, decimal je_qm_zs, decimal jf_qm)
        {
            _store.Exec("update bo_hy_account set je_qm = @je_qm, je_qm_zs = @je_qm_zs, jf_qm = @jf_qm where id_hy = @id", new { je_qm, je_qm_zs, jf_qm, id = (string)hy["id"] });
        }

        private void Flow(JObject hy, string kind, Request r, decimal je, decimal je_zs, decimal jf)
        {
            _store.Exec("insert into bo_hy_flow (id, id_hy, kind, dh, id_bill, id_shop, je, je_zs, jf, rq) values (@id, @id_hy, @kind, @dh, @id_bill, @id_shop, @je, @je_zs, @jf, @rq)",
                new { id = Reply.NewId(), id_hy = (string)hy["id"], kind, dh = r["dh"], id_bill = r["id_bill"], id_shop = r["id_shop"], je, je_zs, jf, rq = Reply.Now });
        }

        private static decimal Number(string text)
        {
            decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal value);
            return value;
        }
    }
}
