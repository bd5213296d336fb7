/*
 * Handles store verification, user login and permission checks for the POS client, saving what the
 * remote service returns as key/value rows through Ts_LocalDAL. Store setup is done by
 * VerifyStores, or by SSOLogin for a user not found locally. Each posts a signed request, backs up
 * the database files and saves the returned shop settings. RegisterLszd then registers this
 * machine as a terminal keyed by the inherited mac field. Login checks the local user table first
 * and calls the service only when no local user exists; GetPosLszd then checks whether the
 * terminal is stopped. Saved rows such as "bm", "mac" and "id_lszd" let later runs skip these
 * steps.
 */
using DAL;
using Model;
using Model.Enums;
using Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace BLL
{
    /// <summary>
    /// Uses dbType, mac, id_shop, id_masteruser, id_user, busin_url, shop and DoPost inherited from
    /// BaseBLL. RegisterLszd and GetPosLszd rewrite mac, so later calls on the same instance see
    /// the changed value.
    /// </summary>
    public class AuthenMgrBLL : BaseBLL
    {
        /// <summary>
        /// 不管是什么用户GG都能验证门店
        /// </summary>
        public BaseResult IsVerifyStores(string flag_type = null)
        {
            // Returns Success false with no message when no "bm" row has a value, so the store
            // must go through VerifyStores first. When the stored "mac" row differs from the
            // current mac, the result is whatever RegisterLszd returns. Otherwise it succeeds
            // without any network call.
            BaseResult result = new BaseResult() { Success = true };

            // 如果存在供应商编码就说明门店已经验证过
            var entity_bm = new Ts_LocalBLL().Get().Where(t => t.bm == "bm").FirstOrDefault();
            var value_bm = entity_bm?.value ?? string.Empty;
            if (string.IsNullOrEmpty(value_bm))
            {
                result.Success = false;
                return result;
            }

            //验证机器码
            var dal = new Ts_LocalDAL(dbType);
            var entity_mac = dal.Get().Where(t => t.bm == "mac").FirstOrDefault();
            var value_mac = entity_mac?.value;
            // A missing "mac" row yields null, so it also triggers registration unless mac is
            // itself null.
            if (value_mac != mac)
            {
                result = RegisterLszd(null, flag_type);
            }
            return result;
        }

        // 验证门店(超级密码登录就验证门店)
        public BaseResult VerifyStores(Tb_User user, string flag_type = null)
        {
            // Runs the full store setup in order: remote check, backup copy of the database files,
            // saving the returned shop rows, then terminal registration. A failure at any step
            // returns early with one message.
            BaseResult result = new BaseResult() { Success = true };

            // 签名串（按照参数名排序，所有参数值拼接，末尾加上签名key）
            var param = new Dictionary<string, string>()
            {
                { "username",user.username },
                { "yzm",EncryptUtil.Md5(user.password)}
            };
            // The signature is computed before "sign" is added, so it covers only username and the
            // MD5 of the password.
            param.Add("sign", SignUtil.SignRequest(param, "YOUR_SHOP_SIGN_KEY"));
            Log.Info("     开始验证门店操作");
            var web_result = DoPost(PublicUtil.SSOUrl + ApiUrl.ShopRegister, param, false);
            if (web_result.State != ServiceState.Done)
            {
                result.Success = false;
                // DoPost may return no message, so a fixed connection-failure text is put in its
                // place and the caller always has a line to show.
                if (string.IsNullOrEmpty(web_result.Message))
                {
                    web_result.Message = "无法连接到远程服务器";
                }
                result.Message.Add(web_result.Message);
                return result;
            }
            try
            {
                string curPath = AppDomain.CurrentDomain.BaseDirectory;
                // The backup copies are made only while yposmainbase.db is missing, so an existing
                // snapshot is never overwritten here. Any IO error is reported as a database
                // failure and stops before any settings are saved.
                if (!System.IO.File.Exists(curPath + @"Data\yposmainbase.db"))
                {
                    System.IO.File.Copy(curPath + @"Data\yposmain.db", curPath + @"Data\yposmainbase.db", true);
                    System.IO.File.Copy(curPath + @"Data\yposbill.db", curPath + @"Data\yposbillbase.db", true);

                }
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("     {0}", ex));
                result.Success = false;
                result.Message.Clear();
                result.Message.Add("无法连接数据库！");
                return result;
            }
            // Data holds the ShopRegister as text. discern_no, version and flag_state are turned
            // into strings because every Ts_Local value is text.
            var service = JsonConvert.DeserializeObject<ShopRegister>(web_result.Data.ToString());
            // Fifteen rows are saved. "posediadress" holds data_url and "mc_shop" holds mc, and
            // the "bm" row is the one IsVerifyStores later checks.
            List<Ts_Local> locals = new List<Ts_Local> {
                new Ts_Local
                {
                    bm = "appserviceadress",
                    value = service.appserviceadress
                },
                new Ts_Local
                {
                    bm = "ticket",
                    value = service.ticket
                },
                new Ts_Local
                {
                    bm= "id_masteruser",
                    value = service.id_masteruser
                },
                new Ts_Local
                {
                    bm = "id_shop",
                    value = service.id_shop
                },
                new Ts_Local
                {
                    bm = "id_shop_master",
                    value = service.id_shop_master
                },
                new Ts_Local
                {
                    bm = "id_cyuser",
                    value= service.id_cyuser
                },
                new Ts_Local
                {
                    bm = "posediadress",
                    value = service.data_url
                },
                new Ts_Local
                {
                    bm = "date_now" ,
                    value = service.date_now
                },
                new Ts_Local
                {
                    bm = "shop_discern_no",
                    value = service.discern_no.ToString()
                },
                new Ts_Local
                {
                    bm = "init_date"
                    ,value = service.init_date
                },
                new Ts_Local
                {
                    bm ="picserviceadress",
                    value = service.picserviceadress
                },
                 new Ts_Local
                {
                    bm ="version",
                    value = service.version.ToString()
                }
                ,new Ts_Local
                {
                    bm ="flag_state",
                    value =service.flag_state.ToString()
                },new Ts_Local
                {
                    bm = "bm",
                    value = service.bm
                },new Ts_Local
                {
                    bm = "mc_shop",
                    value = service.mc
                }
            };
            var dal = new Ts_LocalDAL(dbType);
            dal.Add(locals);
            // Registration runs after the rows are saved. If an earlier id_lszd and a matching mac
            // row are already stored, RegisterLszd returns without a request.
            result = RegisterLszd(null, flag_type);
            if (!result.Success) return result;
            return result;
        }

        // 门店登录
        public BaseResult VerifyUser(Tb_User user)
        {
            // VerifyLocalUser signals three outcomes through Success and the first message. It
            // gives success, failure with a message (wrong password), which is returned as is, or
            // failure with no message (user not found). Only the last case goes on to
            // VerifyServiceUser.
            BaseResult result = new BaseResult();
            // 优先验证本地，是否是本地用户
            result = VerifyLocalUser(ref user);
            if (!result.Success && !string.IsNullOrEmpty(result.Message.FirstOrDefault()))
            {
                return result;
            }
            // 如果本地没有找到用户，再调用service查询一边
            if (!result.Success && string.IsNullOrEmpty(result.Message.FirstOrDefault()))
            {
                Log.Info("     开始调用接口验证用户");
                result = VerifyServiceUser(ref user);
                if (!result.Success)
                {
                    return result;
                }
            }
            // 查询POS机状态(获取POS机信息)
            result = GetPosLszd(null);
            if (result.Success)
            {
                // VerifyLastLoginTime returns an empty string when no warning is needed, and that
                // empty string is still added as a message.
                result.Message.Add(VerifyLastLoginTime());
                result.Level = ErrorLevel.Info;
            }

            // These are set even when GetPosLszd failed. On every path that reaches here, user is
            // the record from the local table or the service, not the object the caller passed in.
            LogonModel.user = user;
            LogonModel.shop = shop;
            return result;
        }

        // 退出登录
        public BaseResult Logout(string password)
        {
            // Checks against the record from Tb_UserBLL().GetItem() with no filter. No record
            // gives failure without a message, and a mismatch gives the wrong-password message.
            BaseResult result = new BaseResult() { Success = true };
            // The stored password is upper-cased before comparison, so a match relies on
            // EncryptUtil.Md5 returning upper-case text; VerifyLocalUser compares the same way.
            string yzm = EncryptUtil.Md5(password);
            var user = new Tb_UserBLL().GetItem();
            if (user == null)
            {
                result.Success = false;
            }
            else if (user != null && yzm == user.password.ToUpper())
            {
                result.Success = true;
            }
            else
            {
                result.Message.Add("密码错误！");
                result.Success = false;
            }

            return result;
        }

        // 旧登录方式
        // 门店登录
        public BaseResult SSOLogin(Tb_User user, bool verify = true, string app_type = null)
        {
            // Follows the same local-first order as VerifyUser. An unknown user is checked against
            // PublicUtil.SSOUrl, and on success the returned shop and user settings are saved
            // before the optional terminal steps.
            BaseResult result = new BaseResult();
            // 优先验证本地，是否是本地用户
            result = VerifyLocalUser(ref user);
            if (!result.Success && !string.IsNullOrEmpty(result.Message.FirstOrDefault()))
            {
                return result;
            }
            // 如果本地没有找到用户，再调用service查询一边
            if (!result.Success && string.IsNullOrEmpty(result.Message.FirstOrDefault()))
            {
                // 签名串（按照参数名排序，所有参数值拼接，末尾加上签名key）
                var param = new Dictionary<string, string>()
                {
                    { "username",user.username },
                    { "pwd",user.password}
                };
                // Only username and pwd are signed, because bm_soft and rq_version are added after
                // the signature. Unlike VerifyStores and VerifyServiceUser, pwd is sent as given,
                // not as its MD5.
                param.Add("sign", SignUtil.SignRequest(param, "YOUR_SIGN_KEY"));
                param.Add("bm_soft", "2");
                param.Add("rq_version", VersionUtil.webversion);
                var web_result = DoPost(PublicUtil.SSOUrl + ApiUrl.ThirdLogin, param, false);
                if (web_result.State != ServiceState.Done)
                {
                    result.Data = web_result.Data;
                    // The service's Data is passed back with its message, or with a generic wrong
                    // account/password text when it gives none.
                    result.Message.Add(web_result.Message != null ? web_result.Message : "账号或密码错误！");
                    result.Success = false;
                }
                else
                {
                    // 服务端接口调用成功，验证密码一致后执行下面逻辑
                    try
                    {
                        // Only the SQLite setup makes a backup. Here yposmainbase.db is
                        // overwritten on every service login, while VerifyStores copies only when
                        // the backup is missing and also copies yposbill.db.
                        if (dbType == FlagDbType.SQLLite)
                        {
                            string curPath = AppDomain.CurrentDomain.BaseDirectory;
                            System.IO.File.Copy(curPath + @"Data\yposmain.db", curPath + @"Data\yposmainbase.db", true);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex.Message);
                        result.Success = false;
                        result.Message.Clear();
                        result.Message.Add("基本数据库被损坏，请联系管理员！");
                        return result;
                    }
                    var service = JsonConvert.DeserializeObject<BasicInfoModel>(web_result.Data.ToString());
                    // Eighteen rows come from BasicInfoModel, and some keys differ from the field
                    // names. "id_masteruser" holds id_user_master, "shopname" holds mc_shop,
                    // "username" holds mc_user and "posediadress" holds data_url.
                    List<Ts_Local> locals = new List<Ts_Local>{
                        new Ts_Local
                        {
                            bm = "appserviceadress",
                            value = service.appserviceadress
                        },
                        new Ts_Local
                        {
                            bm = "bm_shop",
                            value = service.bm_shop
                        },
                        new Ts_Local
                        {
                            bm = "busin_url",
                            value = service.busin_url
                        },
                        new Ts_Local
                        {
                            bm = "posediadress",
                            value = service.data_url
                        },
                        new Ts_Local
                        {
                            bm = "date_now" ,
                            value = service.date_now
                        },
                        new Ts_Local
                        {
                            bm = "shop_discern_no",
                            value = service.discern_no
                        },
                        new Ts_Local
                        {
                            bm="flag_industry",
                            value = service.flag_industry.ToString()
                        },
                        new Ts_Local
                        {
                            bm = "id_cyuser",
                            value = service.id_cyuser
                        },
                        new Ts_Local
                        {
                            bm = "id_shop",
                            value = service.id_shop
                        },
                        new Ts_Local
                        {
                            bm = "id_shop_master",
                            value = service.id_shop_master
                        },
                        new Ts_Local
                        {
                            bm = "id_user",
                            value = service.id_user
                        },
                        new Ts_Local
                        {
                            bm = "id_masteruser",
                            value = service.id_user_master
                        },
                        new Ts_Local
                        {
                            bm = "init_date",
                            value = service.init_date
                        },
                        new Ts_Local
                        {
                            bm = "shopname",
                            value = service.mc_shop
                        },
                        new Ts_Local
                        {
                            bm = "username",
                            value = service.mc_user
                        },
                        new Ts_Local
                        {
                            bm = "ticket",
                            value = service.ticket
                        },
                        new Ts_Local
                        {
                            bm =  "picserviceadress",
                            value = service.pic_url
                        },
                        new Ts_Local
                        {
                            bm = "version",
                            value = service.version
                        }
                    };

                    var dal = new Ts_LocalDAL(dbType);
                    dal.Add(locals);

                    // 保存本地登录信息
                    result.Success = true;
                    // Clearing the messages leaves an empty success result for the terminal checks
                    // that follow.
                    result.Message.Clear();
                }
                if (!result.Success)
                {
                    return result;
                }
            }

            // A local user also arrives here with Success true. With verify false, no terminal
            // check runs and the login result is returned. Otherwise RegisterLszd runs before
            // GetPosLszd so the terminal is registered before its state is asked for, and a
            // non-empty app_type rewrites mac in both.
            if (verify && result.Success)
            {
                // 验证(注册)零售终端,是否是合法零售终端
                result = RegisterLszd(app_type, null);
                if (!result.Success)
                {
                    return result;
                }
                // 查询POS机状态(获取POS机信息)
                result = GetPosLszd(app_type);
            }

            return result;
        }

        // 验证功能权限
        public bool GetFunctionAuthen(string bm, string iduser = null)
        {
            // Grants a permission only when the list for the user contains an entry with this bm
            // whose flag_type is "1"; the user defaults to the inherited id_user. A missing entry
            // or any other flag denies.
            AuthenDAL dal = new AuthenDAL(dbType);
            if (iduser == null)
            {
                iduser = id_user;
            }
            var authen = dal.GetFunctionAuthen(iduser).Where(t => t.bm == bm).FirstOrDefault();
            if (authen != null && authen.flag_type == "1")
            {
                return true;
            }
            return false;
        }

        // 验证数据权限
        public bool GetDataAuthen(string bm)
        {
            // Works the opposite way from GetFunctionAuthen: a matching entry with flag_type "1"
            // returns false, and a missing entry or any other flag returns true. It always checks
            // the inherited id_user.
            AuthenDAL dal = new AuthenDAL(dbType);
            var authen = dal.GetDataAuthen(id_user).Where(t => t.bm == bm).FirstOrDefault();
            if (authen != null && authen.flag_type == "1")
            {
                return false;
            }
            return true;
        }

        // 通过用户权限码验证并返回用户Id
        public BaseResult GetUserByXQM(string qxm, string bm)
        {
            // Finds the user whose qxm matches, then checks that user's function permission for
            // bm. The result carries only Success and a message; Data is not set.
            BaseResult result = new BaseResult();
            var dal = new Tb_UserDAL(dbType);
            var user = dal.GetItem(new { qxm });
            if (user != null)
            {
                if (!GetFunctionAuthen(bm, user.id))
                {
                    result.Success = false;
                    result.Message.Add("请输入更高权限的权限码");
                    return result;
                }
                result.Success = true;
                return result;
            }
            result.Success = false;
            result.Message.Add("未找到此用户");
            return result;
        }

        /// <summary>
        /// Returns failure with no message when the user is unknown, which tells the caller to try
        /// the service. It returns a message on a wrong password. On success it replaces the
        /// caller's user with the stored record through ref.
        /// </summary>
        private BaseResult VerifyLocalUser(ref Tb_User user)
        {
            BaseResult result = new BaseResult() { Success = true };
            string yzm = EncryptUtil.Md5(user.password);
            Tb_User result_user = null;
            var dal = new Tb_UserDAL(dbType);
            // The full-width colon is replaced and written back to user.username, so a service
            // lookup after a local miss also sends the replaced name. "abc:001" gives
            // GetChild("001", "abc"), and parts after a second colon are ignored.
            user.username = user.username.Replace("：", ":");
            var names = user.username.Split(':');

            if (user.username.Contains(":"))//上级：用户
            {
                result_user = dal.GetChild(names[1], names[0]);
            }
            else
            {
                result_user = dal.GetItem(new { user.username });
            }
            if (result_user == null)
            {
                result.Success = false;
            }
            else if (result_user != null && yzm == result_user.password.ToUpper())
            {
                user = result_user;
                result.Success = true;
            }
            else
            {
                result.Message.Add("密码错误");
                result.Success = false;
            }

            return result;
        }

        /// <summary>
        /// Posts the inherited id_masteruser and id_shop, the name and the MD5 of the password to
        /// busin_url + UserLogin. On success the caller's user is replaced by the Tb_User read from
        /// Data.
        /// </summary>
        private BaseResult VerifyServiceUser(ref Tb_User user)
        {
            BaseResult result = new BaseResult() { Success = true };
            var param = new Dictionary<string, string>()
            {
                { "id_masteruser",id_masteruser },
                { "id_shop",id_shop },
                { "username",user.username },
                { "pwd",EncryptUtil.Md5(user.password)}
            };
            var web_result = DoPost(busin_url + ApiUrl.UserLogin, param);
            if (web_result.State != ServiceState.Done)
            {
                result.Data = web_result.Data;
                result.Message.Add(web_result.Message != null ? web_result.Message : "账号或密码错误");
                result.Success = false;
            }
            else
            {
                user = JsonConvert.DeserializeObject<Tb_User>(web_result.Data.ToString());
                result.Success = true;
                result.Message.Clear();
            }

            return result;
        }

        // 验证上次登录时间
        string VerifyLastLoginTime()
        {
            // Reads Remember/LastLoginTime from the settings INI. It warns with both dates when
            // the last login is at least two days back, e.g. three days ago warns and one day ago
            // gives an empty string. A missing or empty value gives an empty string, and
            // unparsable text throws from Convert.ToDateTime.
            string result = string.Empty;
            string lastLoginTime = new IniUtil(PublicUtil.SettingIni).GetValue("Remember", "LastLoginTime");
            string format = "yyyy-MM-dd";
            DateTime now = DateTime.Now;
            if (lastLoginTime != null && lastLoginTime != "")
            {
                DateTime lastLogin = Convert.ToDateTime(lastLoginTime);
                if (now.AddDays(-2) >= lastLogin)
                {
                    result = "您上次登入日期：" + lastLogin.ToString(format) + "\r" +
                        "当前的电脑日期：" + now.ToString(format) + "\r" +
                        "确定日期是否正确？                 ";
                }
            }
            return result;
        }

        BaseResult RegisterLszd(string app_type = null, string flag_type = null)
        {
            // Skips registration when a saved id_lszd exists together with a "mac" row equal to
            // the current mac. On success it saves the returned id as "id_lszd", the mac used as
            // "mac" and discern_no as "lszd_discern_no". A failed request or empty Data gives the
            // supplier-contact message.
            BaseResult result = new BaseResult() { Success = true };
            var dal = new Ts_LocalDAL(dbType);
            List<Ts_Local> ts_locals = new List<Ts_Local>();
            List<Ts_Local> locals = dal.Get();
            var id_lszd = locals?.Where(t => t.bm == "id_lszd")?.FirstOrDefault()?.value ?? string.Empty;
            // A terminal registered from another machine (IsVerifyStores found another mac) registers again.
            if (!string.IsNullOrEmpty(id_lszd) && locals.Any(t => t.bm == "mac" && t.value == mac))
            {
                return result;
            }
            if (!string.IsNullOrEmpty(app_type))
            {
                // A non-empty app_type replaces the first two characters of the shared mac field
                // with "00", e.g. "AB12CD" becomes "0012CD". Applying it again gives the same
                // value, so RegisterLszd and GetPosLszd can both run it. mac needs at least two
                // characters here.
                mac = "00" + mac.Remove(0, 2);
            }
            // 签名串（按照参数名排序，所有参数值拼接，末尾加上签名key）
            var param = new Dictionary<string, string>()
            {
                {"computer",System.Environment.MachineName },
                { "id_masteruser",id_masteruser },
                { "id_shop",id_shop },
                { "mac",mac },
                { "os","Windows"},
                { "osversion",SystemUtil.GetOSVersion()},
                { "app_type",app_type}
            };
            if (!string.IsNullOrEmpty(flag_type))
            {
                param.Add("flag_type", flag_type);
            }
            // The signature covers every entry added so far: app_type even when it is null, and
            // flag_type only when given.
            param.Add("sign", SignUtil.SignRequest(param, "YOUR_SIGN_KEY"));
            Log.Info("     开始验证零售终端");
            // This request goes to ApiUrl.LszdRegister alone, without the PublicUtil.SSOUrl prefix
            // used by the store and login requests.
            var web_result = DoPost(ApiUrl.LszdRegister, param, false);
            if (web_result.State == ServiceState.Done && !string.IsNullOrEmpty(web_result.Data + ""))
            {
                var message = new { id = "", discern_no = "" };
                var jsonData = JsonConvert.DeserializeAnonymousType(web_result.Data.ToString(), message);
                Ts_Local ts_id = new Ts_Local
                {
                    bm = "id_lszd",
                    value = jsonData.id
                };
                Ts_Local ts_mac = new Ts_Local
                {
                    bm = "mac",
                    value = mac
                };
                Ts_Local ts_discern = new Ts_Local
                {
                    bm = "lszd_discern_no",
                    value = jsonData.discern_no
                };
                ts_locals.Add(ts_id);
                ts_locals.Add(ts_mac);
                ts_locals.Add(ts_discern);
                dal.Add(ts_locals);
                result.Success = true;
            }
            else
            {
                result.Success = false;
                result.Message.Add("终端不可用，请联系供应商。");
            }
            return result;
        }
        BaseResult GetPosLszd(string app_type = null)
        {
            // Success is set to true at the end on every path except an explicit flag_stop of 1. A
            // failed request or empty Data does not block login.
            BaseResult result = new BaseResult();
            if (!string.IsNullOrEmpty(app_type))
            {
                mac = "00" + mac.Remove(0, 2);
            }
            var param = new Dictionary<string, string>()
            {
                { "id_masteruser",id_masteruser },
                { "id_shop",id_shop },
                { "mac",mac}
            };
            // app_type is sent only when given, whereas RegisterLszd always puts it in its
            // parameters.
            if (!string.IsNullOrEmpty(app_type))
            {
                param.Add("app_type", app_type);
            }
            Log.Info("     开始获取零售终端");
            var web_result = DoPost(ApiUrl.GetPosLszd, param);
            if (web_result.State == ServiceState.Done && !string.IsNullOrEmpty(web_result.Data + ""))
            {
                var message = new { flag_stop = 0 };
                var jsonData = JsonConvert.DeserializeAnonymousType(web_result.Data.ToString(), message);
                // A response without flag_stop reads as 0 and counts as active. A stopped terminal
                // is reported at Info level.
                if (jsonData.flag_stop == 1)
                {
                    result.Success = false;
                    result.Message.Add("终端被停用，请在后台POS管理查看。");
                    result.Level = ErrorLevel.Info;
                    return result;
                }
            }
            result.Success = true;

            return result;
        }
    }
}
