/*
 * Drives MemberBLL calls that reach the member service at the test back office. Each result is
 * checked in the returned Data and in the service's data file, read through
 * BackOfficeFixture.Server; for Add and Update it is also checked in the till's tb_hy. Every test
 * starts from TillData.Restore plus member class HF01.
 */
using System.Collections;
using System.Reflection;
using BLL;
using Newtonsoft.Json.Linq;
using Online.Tests;
using Xunit;

namespace Maintenance.Tests
{
    /// <summary>
    /// MemberBLL's member-service calls that no screen makes, against the stand-in's member service
    /// (seed: member HY001, 13800000001, pay password 666666, balance 200, 100 points; recharge rules
    /// 100 -> 10 and 200 -> 30).
    /// </summary>
    [Collection("BackOffice")]
    public class MemberCallsTests
    {
        /// <summary>
        /// Used to read the back office's data file and to take its url.
        /// </summary>
        private readonly BackOfficeFixture _backOffice;

        public MemberCallsTests(BackOfficeFixture backOffice)
        {
            _backOffice = backOffice;
            TillData.Restore(backOffice.Url);
            // Member class HF01, which the new member in Add refers to through id_hyfl.
            TillData.Exec(TillData.Main, "insert into tb_hyfl (id, bm, mc, flag_yhlx, zk, flag_delete) values ('HF01', '01', '普通会员', 2, 1, 0)");
        }

        [Fact]
        public void AddAndUpdate_KeepTheMemberAtTheServiceAndInTheTill()
        {
            var ht = new Hashtable
            {
                { "membercard", "880077" }, { "phone", "13800000077" }, { "name", "李四" }, { "id_hyfl", "HF01" }, { "birthday", "1995-06-01" },
                { "flag_nl", "0" }, { "flag_sex", "1" }, { "password", "123456" }, { "jf_qc", "0" }, { "je_qc", "0" }
            };
            // Data carries the new member's id, which is used to find the same row at the service
            // and in the till.
            var added = new MemberBLL().Add(ht);
            Assert.True(added.Success, string.Join(";", added.Message));
            string id = added.Data.ToString();
            Assert.Equal("李四", _backOffice.Server<string>("select name from tb_hy where id = @id", new { id }));
            Assert.Equal("13800000077", TillData.Scalar<string>(TillData.Main, "select phone from tb_hy where id = @id", new { id }));

            // The same table with id added turns the add into an update of that member; only the
            // name changes.
            ht["id"] = id;
            ht["name"] = "李四四";
            var updated = new MemberBLL().Update(ht);
            Assert.True(updated.Success, string.Join(";", updated.Message));
            Assert.Equal("李四四", _backOffice.Server<string>("select name from tb_hy where id = @id", new { id }));
            Assert.Equal("李四四", TillData.Scalar<string>(TillData.Main, "select name from tb_hy where id = @id", new { id }));
        }

        [Fact]
        public void RechargePointsAndPasswordCalls_ChangeTheMembersAccount()
        {
            var member = new MemberBLL();
            // Two rules are seeded. An amount of 150 reaches the 100 rule but not the 200 one, so
            // the expected bonus je_zs is 10.
            Assert.Equal(2, ((JArray)member.GetRechargeRule().Data).Count);
            Assert.Equal(10m, (decimal)((JObject)member.GivenQuery(new Hashtable { { "id_hy", "HY001" }, { "je", "150" } }).Data)["je_zs"]);

            var cz = member.MemberJeCz(new Hashtable { { "id_hy", "HY001" }, { "je", "100" }, { "je_zs", "10" }, { "id_pay", "PAY03" }, { "flag_alloweditzsje", "1" } });
            Assert.True(cz.Success, string.Join(";", cz.Message));
            var refund = member.Refund(new Hashtable { { "id_hy", "HY001" }, { "je", "50" }, { "je_zs", "0" } });
            Assert.True(refund.Success, string.Join(";", refund.Message));
            Assert.Equal(350m, _backOffice.Server<decimal>("select je_qm from bo_hy_account where id_hy = 'HY001'"));

            // The seeded 100 points plus 20 give 120 at the service.
            Assert.True(member.MemberJftz(new Hashtable { { "id_hy", "HY001" }, { "jf", "20" }, { "bz", "补积分" } }).Success);
            Assert.Equal(120m, _backOffice.Server<decimal>("select jf_qm from bo_hy_account where id_hy = 'HY001'"));

            // The third argument is checked against the current password. 000000 is refused and
            // 666666 is accepted; the last call then changes it back, so HY001 keeps its seeded
            // password for later tests sharing this back office.
            Assert.False(member.MemberChangePwd("HY001", "654321", "000000").Success);
            Assert.True(member.MemberChangePwd("HY001", "654321", "666666").Success);
            Assert.True(member.MemberChangePwd("HY001", "666666", "654321").Success);
        }

        [Fact]
        public void ParmByCodeAndPhoneVerify_AnswerFromTheServices()
        {
            var parm = new MemberBLL().GetParmByCode();
            Assert.True(parm.Success, string.Join(";", parm.Message));
            Assert.Equal("50,100,200", (string)((JObject)parm.Data)["parmvalue"]);

            // The service is expected to record the text it sent, so the newest bo_sms row for the
            // phone must hold it.
            var sent = new MemberBLL().PhoneVerify("您的验证码 1234", "13800000001");
            Assert.True(sent.Success, string.Join(";", sent.Message));
            Assert.Equal("您的验证码 1234", _backOffice.Server<string>("select content from bo_sms where phone = '13800000001' order by id desc limit 1"));
        }

        /// <summary>
        /// A till without the member service's appid and appkey asks the back office for them: a
        /// failed request (back office unreachable) is asked again at the next member call.
        /// </summary>
        [Fact]
        public void MemberSettings_AskedAgainAfterAFailedRequest()
        {
            // Clears BaseBLL's static _couponSysInfo through reflection, so settings cached by
            // earlier tests cannot stand in for the request this test needs.
            typeof(BaseBLL).GetField("_couponSysInfo", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // With appid and appkey removed, the call has to fetch them. Port 1 on loopback leaves
            // busin_url unreachable, so the first call fails.
            TillData.Exec(TillData.Main, "delete from ts_local where bm in ('appid', 'appkey'); update ts_local set value = 'http://127.0.0.1:1' where bm = 'busin_url'");
            Assert.False(new MemberBLL().GetParmByCode().Success);

            TillData.Exec(TillData.Main, "update ts_local set value = @url where bm = 'busin_url'", new { url = _backOffice.Url });
            // With the url restored, the next call asks again instead of keeping the earlier
            // failure, and stores the appid it gets in ts_local.
            var parm = new MemberBLL().GetParmByCode();
            Assert.True(parm.Success, string.Join(";", parm.Message));
            Assert.Equal("APP-MU001", TillData.Scalar<string>(TillData.Main, "select value from ts_local where bm = 'appid'"));
        }
    }
}
