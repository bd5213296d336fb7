/*
 * Takes a freshly installed till through its first run against the test back office. Each test
 * restores the shipped databases with FreshTill, and every test except the one with a missing bill
 * database first calls VerifyStores with the store account. Results are checked in the BaseResult,
 * in the till's ts_local through Local and Till, and in the back office's data file through
 * Server. The class fixture starts one back office for the whole class, so a change made there,
 * such as stopping the terminal, is undone in a finally block.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Xunit;

// The tests share the till's Data\ databases beside them, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Online.Tests
{
    /// <summary>
    /// The first run of a fresh till against the back-office stand-in, through the till's own BLL
    /// classes: store verification, terminal registration, cashier login, the stopped terminal, the
    /// master-data download and the member lookup (the seed: stubs/BackOffice/seed.sql).
    /// </summary>
    public class FirstRunTests : IClassFixture<BackOfficeFixture>
    {
        /// <summary>
        /// The store account seeded at the back office; the wrong code 000000 is used for the
        /// refusals.
        /// </summary>
        private static readonly Tb_User StoreAccount = new Tb_User { username = "demo", password = "888888" };
        private readonly BackOfficeFixture _backOffice;

        public FirstRunTests(BackOfficeFixture backOffice)
        {
            _backOffice = backOffice;
            // Runs for every test, so each begins with no ticket, no Setting.ini and no base
            // copies of the databases.
            _backOffice.FreshTill();
        }

        [Fact]
        public void VerifyStores_RefusesAWrongCodeAndKeepsTheShopItSignsIn()
        {
            var bll = new AuthenMgrBLL();

            BaseResult refused = bll.VerifyStores(new Tb_User { username = "demo", password = "000000" });
            Assert.False(refused.Success);
            Assert.Equal("账号或验证码错误", refused.Message.First());
            // A refused code leaves no ticket behind.
            Assert.Equal(string.Empty, _backOffice.Local("ticket"));

            BaseResult result = bll.VerifyStores(StoreAccount);
            // Success must come with no messages; the shop id, name, ticket and both service
            // addresses are then read from ts_local.
            Assert.True(result.Success && result.Message.Count == 0, string.Join(";", result.Message));
            Assert.Equal("MU001", _backOffice.Local("id_masteruser"));
            Assert.Equal("SH001", _backOffice.Local("id_shop"));
            Assert.Equal("演示自助便利店", _backOffice.Local("mc_shop"));
            Assert.Equal("TICKET-SH001-7F3A9C", _backOffice.Local("ticket"));
            Assert.Equal(_backOffice.Url, _backOffice.Local("appserviceadress"));
            Assert.Equal(_backOffice.Url, _backOffice.Local("posediadress"));
        }

        [Fact]
        public void VerifyStores_RegistersTheTerminalAtTheBackOffice()
        {
            BaseResult result = new AuthenMgrBLL().VerifyStores(StoreAccount);

            Assert.True(result.Success, string.Join(";", result.Message));
            string id_lszd = _backOffice.Local("id_lszd");
            Assert.NotEqual(string.Empty, id_lszd);
            // The terminal id saved in ts_local must match a bo_lszd row holding the same mac and
            // discern number as the till.
            Assert.Equal(_backOffice.Local("mac"), _backOffice.Server<string>("select mac from bo_lszd where id = @id_lszd", new { id_lszd }));
            Assert.Equal(_backOffice.Local("lszd_discern_no"), _backOffice.Server<string>("select discern_no from bo_lszd where id = @id_lszd", new { id_lszd }));

            // A database brought from another machine (another mac beside its id_lszd) registers
            // this machine again at start.
            string this_mac = _backOffice.Local("mac");
            // Overwrites the saved mac with another machine's. IsVerifyStores is expected to
            // register again and put this machine's mac back.
            new Ts_LocalBLL().Add(new Ts_Local { bm = "mac", value = "00-11-22-33-44-55" });
            Assert.True(new AuthenMgrBLL().IsVerifyStores().Success);
            Assert.Equal(this_mac, _backOffice.Local("mac"));
        }

        [Fact]
        public void VerifyStores_FailsWhenItCannotCopyTheDatabases()
        {
            // the bill database is missing, so its copy (Data\yposbillbase.db) cannot be made
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "yposbill.db"));

            // With yposbill.db deleted the copy step fails, so VerifyStores must return the single
            // database message and leave ticket unset.
            BaseResult result = new AuthenMgrBLL().VerifyStores(StoreAccount);

            // It fails with this message and saves nothing.
            Assert.False(result.Success);
            Assert.Equal("无法连接数据库！", result.Message.Single());
            Assert.Equal(string.Empty, _backOffice.Local("ticket"));
        }

        [Fact]
        public void VerifyUser_RefusesAWrongPasswordAndLogsTheCashierIn()
        {
            new AuthenMgrBLL().VerifyStores(StoreAccount);

            // A wrong password gives the message below; the right one fills LogonModel.user with
            // the cashier's id and name.
            BaseResult wrong = new AuthenMgrBLL().VerifyUser(new Tb_User { username = "1001", password = "654321" });
            Assert.False(wrong.Success);
            Assert.Equal("密码错误", wrong.Message.First());

            BaseResult right = new AuthenMgrBLL().VerifyUser(new Tb_User { username = "1001", password = "123456" });
            Assert.True(right.Success, string.Join(";", right.Message));
            Assert.Equal("U001", LogonModel.user.id);
            Assert.Equal("自助收银员", LogonModel.user.name);
        }

        [Fact]
        public void VerifyUser_RefusesATerminalStoppedAtTheBackOffice()
        {
            new AuthenMgrBLL().VerifyStores(StoreAccount);
            var terminal = new { id = _backOffice.Local("id_lszd") };
            // Stopping the terminal at the back office makes VerifyUser refuse it. The finally
            // block starts it again so the class's other tests can still log in.
            _backOffice.ServerExec("update bo_lszd set flag_stop = 1 where id = @id", terminal);
            try
            {
                BaseResult result = new AuthenMgrBLL().VerifyUser(new Tb_User { username = "1001", password = "123456" });

                Assert.False(result.Success);
                Assert.Equal("终端被停用，请在后台POS管理查看。", result.Message.First());
            }
            finally
            {
                _backOffice.ServerExec("update bo_lszd set flag_stop = 0 where id = @id", terminal);
            }
        }

        [Fact]
        public void Init_BringsTheMasterDataDown()
        {
            new AuthenMgrBLL().VerifyStores(StoreAccount);

            // The counts and values below come from the back office's seed, as brought down by
            // Init.
            BaseResult result = new InitBLL().Init(new BackgroundWorker { WorkerReportsProgress = true }, true);

            Assert.True(result.Success, string.Join(";", result.Message));
            Assert.Equal(7L, _backOffice.Till<long>("select count(1) from tb_shopsp where id_shop = 'SH001'"));
            Assert.Equal("E1DB6F0379E148A24BE84916D1457BD0", _backOffice.Till<string>("select password from tb_user where username = '1001'"));
            Assert.Equal("3", _backOffice.Till<string>("select parmvalue from ts_parm where parmcode = 'hy_cx_select'"));
            Assert.Equal(2L, _backOffice.Till<long>("select count(1) from tb_promote"));
            Assert.Equal("welcome.mp4", new Tb_AdvertBLL().GetList().Single().filename);
        }

        [Fact]
        public void Search_FindsTheMemberAtTheMemberService()
        {
            new AuthenMgrBLL().VerifyStores(StoreAccount);

            // Searching by phone returns a Member whose base info and balance come from the member
            // service.
            BaseResult result = new MemberBLL().Search("13800000001");

            Assert.True(result.Success, string.Join(";", result.Message));
            var member = Assert.IsType<Member>(result.Data);
            Assert.Equal("HY001", member.baseinfo.id);
            Assert.Equal("张三", member.baseinfo.name);
            Assert.Equal("会员价", member.baseinfo.mc_zk);
            Assert.Equal(200m, member.je.je_qm);
        }
    }
}
