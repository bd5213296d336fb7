using System.IO;
using System.Linq;
using BLL;
using Model;
using Online.Tests;
using Utility;
using Xunit;

namespace Maintenance.Tests
{
    /// <summary>
    /// The cashier calls that no screen makes: the password change, the logout check and the old SSO
    /// login, against the stand-in (seed: cashier U001 1001/123456, store account demo/888888).
    /// </summary>
    [Collection("BackOffice")]
    public class UserCallsTests
    {
        private readonly BackOfficeFixture _backOffice;

        public UserCallsTests(BackOfficeFixture backOffice)
        {
            _backOffice = backOffice;
            TillData.Restore(backOffice.Url);
        }

        /// <summary>
        /// The logged-on cashier (not the first user of tb_user) gets the new password, at the back
        /// office and in the till, and the logout check then takes only the new one.
        /// </summary>
        [Fact]
        public void UpdatePwd_ChangesTheCashiersPassword_LogoutChecksIt()
        {
            var result = new Tb_UserBLL().UpdatePwd("654321", "123456");
            try
            {
                Assert.True(result.Success, string.Join(";", result.Message));
                Assert.Equal(EncryptUtil.Md5("654321"), _backOffice.Server<string>("select password from tb_user where id = 'U001'"));
                Assert.Equal(EncryptUtil.Md5("654321"), TillData.Scalar<string>(TillData.Main, "select password from tb_user where id = 'U001'"));
                Assert.Equal("ADMIN-PWD", TillData.Scalar<string>(TillData.Main, "select password from tb_user where id = 'U000'"));

                Assert.True(new AuthenMgrBLL().Logout("654321").Success);
                Assert.Equal("密码错误！", new AuthenMgrBLL().Logout("123456").Message.Single());
            }
            finally
            {
                _backOffice.ServerExec("update tb_user set password = @pwd where id = 'U001'", new { pwd = EncryptUtil.Md5("123456") });
            }
        }

        /// <summary>
        /// A user the till does not hold signs in at the store sign-in (ThirdLogin), which fills the
        /// shop's settings; a wrong password is refused.
        /// </summary>
        [Fact]
        public void SSOLogin_SignsInAtTheStoreSignIn()
        {
            PublicUtil.SSOUrl = _backOffice.Url;
            TillData.Exec(TillData.Main, "delete from ts_local where bm = 'busin_url'");

            var refused = new AuthenMgrBLL().SSOLogin(new Tb_User { username = "demo", password = "000000" });
            Assert.False(refused.Success);
            Assert.Equal("账号或密码错误！", refused.Message.Single());

            var result = new AuthenMgrBLL().SSOLogin(new Tb_User { username = "demo", password = "888888" });
            Assert.True(result.Success, string.Join(";", result.Message));
            Assert.Equal(_backOffice.Url, TillData.Scalar<string>(TillData.Main, "select value from ts_local where bm = 'busin_url'"));
            Assert.Equal("U001", TillData.Scalar<string>(TillData.Main, "select value from ts_local where bm = 'id_user'"));
            Assert.True(File.Exists(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Data", "yposmainbase.db")));
        }
    }
}
