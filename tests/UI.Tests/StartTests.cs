using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace UI.Tests
{
    /// <summary>
    /// The till's own start-up chain (Program.Main: FrmInit, DbUpdateBLL, DeleteDataBLL, the
    /// registration check, FrmLogin), run as a fresh till: a copy of the built files in a new folder,
    /// in an AppDomain based there with YPOSSelf.exe.config as its configuration.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void FreshStartShowsServerPromptOverStoreVerification()
        {
            // Program.RunningInstance kills the other processes that have this process's name: start
            // the till here only while there are none.
            var self = Process.GetCurrentProcess();
            Assert.All(Process.GetProcessesByName(self.ProcessName), p => Assert.Equal(self.Id, p.Id));

            string till = Path.Combine(Path.GetTempPath(), "ypos-ui-" + Guid.NewGuid().ToString("N"));
            // (the base has a trailing separator once BackOfficeFixture has given it one)
            TillFixture.CopyTill(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar), till);
            AppDomain domain = AppDomain.CreateDomain("till", null, new AppDomainSetup
            {
                ApplicationBase = till,
                ConfigurationFile = Path.Combine(till, "YPOSSelf.exe.config"),
            });
            try
            {
                var start = (TillStart)domain.CreateInstanceAndUnwrap(typeof(TillStart).Assembly.FullName, typeof(TillStart).FullName);
                string seen = start.Run();

                Assert.True(seen == "FrmHost over FrmLogin: 门店验证 / 验证门店", seen);
                string log = File.ReadAllText(Directory.GetFiles(Path.Combine(till, "Log", "SYS")).Single());
                Assert.Contains("开始验证门店是否注册", log);
                Assert.DoesNotContain("ERROR", log);
            }
            finally
            {
                AppDomain.Unload(domain);
                Directory.Delete(till, true);
            }
        }
    }

    /// <summary>
    /// Runs inside the till's AppDomain: starts YPOSSelf.exe's entry point on an STA thread and
    /// watches its open forms. Once the login form shows with the server-address prompt over it,
    /// it notes what the screen shows and closes both, which ends Main.
    /// </summary>
    public class TillStart : MarshalByRefObject
    {
        public string Run()
        {
            string seen = null;
            Exception error = null;
            var thread = new Thread(() =>
            {
                System.Windows.Forms.Timer watch = null;
                Application.Idle += (o, e) =>
                {
                    if (watch != null)
                    {
                        return;
                    }
                    watch = new System.Windows.Forms.Timer { Interval = 500 };
                    watch.Tick += (_o, _e) =>
                    {
                        var forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
                        var login = forms.OfType<FrmLogin>().FirstOrDefault();
                        var host = forms.OfType<FrmHost>().FirstOrDefault();
                        if (login == null)
                        {
                            return;
                        }
                        if (host != null)
                        {
                            var title = login.Controls.Find("title", true).Single();
                            var verify = login.Controls.Find("btnVerify", true).Single();
                            seen = $"FrmHost over FrmLogin: {(title.Visible ? title.Text : "")} / {(verify.Visible ? verify.Text : "")}";
                            host.Close();
                        }
                        else if (seen != null)
                        {
                            watch.Stop();
                            login.Close();
                        }
                    };
                    watch.Start();
                };
                try
                {
                    typeof(FrmLogin).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!thread.Join(TimeSpan.FromMinutes(2)))
            {
                return "start did not end: " + seen;
            }
            return error == null ? seen : error.ToString();
        }
    }
}
