using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Dapper;
using Model;
using Online.Tests;
using Utility;

namespace UI.Tests
{
    /// <summary>
    /// A signed-in till for the screen tests: a copy of the built files in a new folder, an AppDomain
    /// based there with YPOSSelf.exe.config, and the back-office stand-in (BackOfficeFixture).
    /// </summary>
    public class TillFixture : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "ypos-screens-" + Guid.NewGuid().ToString("N"));
        private readonly AppDomain _domain;

        public BackOfficeFixture BackOffice { get; } = new BackOfficeFixture();
        public TillScreens Screens { get; }

        public TillFixture()
        {
            CopyTill(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar), _folder);
            _domain = AppDomain.CreateDomain("till", null, new AppDomainSetup
            {
                ApplicationBase = _folder + Path.DirectorySeparatorChar,
                ConfigurationFile = Path.Combine(_folder, "YPOSSelf.exe.config"),
            });
            Screens = (TillScreens)_domain.CreateInstanceAndUnwrap(typeof(TillScreens).Assembly.FullName, typeof(TillScreens).FullName);
            Screens.Source = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Copies the built till to a new folder. SQLite.Interop.dll is linked to the built one, not
        /// copied: the process then loads one SQLite for all its AppDomains (the loader keeps one copy
        /// of a file), while two copies from two folders mix their globals and crash in sqlite3_step.
        /// </summary>
        public static void CopyTill(string from, string to)
        {
            foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(dir.Replace(from, to));
            }
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                if (Path.GetFileName(file) == "SQLite.Interop.dll")
                {
                    symlink(file, file.Replace(from, to));
                }
                else
                {
                    File.Copy(file, file.Replace(from, to));
                }
            }
        }

        [DllImport("libc")]
        private static extern int symlink(string target, string linkpath);

        public void Dispose()
        {
            Screens.Stop();
            AppDomain.Unload(_domain);
            BackOffice.Dispose();
            Directory.Delete(_folder, true);
        }
    }

    /// <summary>
    /// Runs inside the till's AppDomain: puts the built databases back with the seeded shop signed in
    /// at the stand-in, runs a test's screen work on the till's UI thread, and drives the dialogs that
    /// the screens open (a MessagePrompt is noted in Prompts and closed).
    /// </summary>
    public class TillScreens : MarshalByRefObject
    {
        public static string Url;
        public static string ServerFile;
        public static readonly List<string> Prompts = new List<string>();
        /// <summary>
        /// Prompts that begin with one of these texts are answered with their 确定 button
        /// </summary>
        public static readonly List<string> Confirm = new List<string>();

        public string Source { get; set; }

        /// <summary>
        /// The shipped databases and Setting.ini, the shop SH001 and its cashier 1001 (password
        /// 123456, logged on), every service address at the stand-in (url, its data in serverFile)
        /// </summary>
        public void Restore(string url, string serverFile)
        {
            Url = url;
            ServerFile = serverFile;
            Prompts.Clear();
            Confirm.Clear();
            SQLiteConnection.ClearAllPools();
            string till = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string file in Directory.GetFiles(Path.Combine(Source, "Data"), "*.db"))
            {
                File.Copy(file, Path.Combine(till, "Data", Path.GetFileName(file)), true);
            }
            File.Copy(Path.Combine(Source, "Setting.ini"), Path.Combine(till, "Setting.ini"), true);
            new IniUtil(PublicUtil.SettingIni).SetValue("Remember", "Url", url);
            Exec("yposmain", @"insert into ts_local (bm, value) values ('id_masteruser', 'MU001'), ('id_shop', 'SH001'), ('id_shop_master', 'SH001'),
                    ('ticket', 'TICKET-SH001-7F3A9C'), ('appid', 'APP-MU001'), ('appkey', 'KEY-MU001-5D21E8'), ('mc_shop', '演示自助便利店'),
                    ('busin_url', @url), ('memberserviceadress', @url), ('selftstoreserviceadress', @url), ('posediadress', @url);
                insert into tb_shop (id, id_masteruser, bm, mc, id_shop_ps, flag_state, flag_delete, nlast) values ('SH001', 'MU001', '001', '演示自助便利店', 'SH001', 1, 0, 1);
                insert into tb_user (id, id_masteruser, id_shop, username, name, password, flag_state, flag_delete, nlast)
                    values ('U001', 'MU001', 'SH001', '1001', '自助收银员', 'E10ADC3949BA59ABBE56E057F20F883E', 1, 0, 1);", new { url });
            LogonModel.user = new Tb_User { id = "U001", username = "1001" };
        }

        public static int Exec(string db, string sql, object param = null)
        {
            using (var conn = new SQLiteConnection("Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", db + ".db")))
            {
                conn.Open();
                return conn.Execute(sql, param);
            }
        }

        /// <summary>
        /// A value from the till's database db, or from the stand-in's data (db "server")
        /// </summary>
        public static T Scalar<T>(string db, string sql, object param = null)
        {
            string file = db == "server" ? ServerFile : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", db + ".db");
            using (var conn = new SQLiteConnection("Data Source=" + file))
            {
                conn.Open();
                return conn.ExecuteScalar<T>(sql, param);
            }
        }

        /// <summary>
        /// The till's UI thread: one STA thread with a message loop for all the tests, as the till has.
        /// Mono's WindowsFormsSynchronizationContext posts every await's continuation to the thread
        /// that made the first control of the domain, so the screens must all run on that thread.
        /// </summary>
        private static Control _ui;
        private static Thread _thread;

        public TillScreens()
        {
            var ready = new ManualResetEventSlim();
            _thread = new Thread(() =>
            {
                _ui = new Control();
                _ui.CreateControl();
                ready.Set();
                Application.Run();
            });
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.Start();
            ready.Wait();
        }

        /// <summary>
        /// Runs the work on the till's UI thread and gives its answer, or the error
        /// </summary>
        public string Run(Func<string> work)
        {
            string answer = null;
            var done = new ManualResetEventSlim();
            _ui.BeginInvoke((Action)(() =>
            {
                try
                {
                    answer = work();
                }
                catch (Exception ex)
                {
                    answer = "ERROR " + ex;
                }
                done.Set();
            }));
            return done.Wait(TimeSpan.FromMinutes(2)) ? answer : "ERROR the screens did not finish";
        }

        public void Stop()
        {
            _ui.BeginInvoke((Action)Application.ExitThread);
            _thread.Join(TimeSpan.FromSeconds(30));
        }

        /// <summary>
        /// Raises a control's own event (OnClick, OnDoubleClick), as a tap does
        /// </summary>
        public static void Raise(Control control, string on = "OnClick")
        {
            control.GetType().GetMethod(on, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(EventArgs) }, null)
                .Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// A scan: the code typed into the screen's hidden box, then Enter
        /// </summary>
        public static void Scan(Form screen, string code)
        {
            var box = Field<TextBox>(screen, "codebox");
            box.Text = code;
            box.GetType().GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { new KeyPressEventArgs('\r') });
        }

        /// <summary>
        /// Lets the UI thread run (an async handler's continuations, the dialogs) until done is true
        /// </summary>
        public static void Until(Func<bool> done)
        {
            DateTime until = DateTime.Now.AddMinutes(1);
            while (!done() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        /// <summary>
        /// The control of the form that shows this text
        /// </summary>
        public static Control Labelled(Control root, string text)
        {
            return root.Controls.Cast<Control>().Select(c => c.Text == text ? c : Labelled(c, text)).FirstOrDefault(c => c != null);
        }

        private static System.Windows.Forms.Timer[] _driving = new System.Windows.Forms.Timer[0];

        /// <summary>
        /// Drives the dialogs while a screen's handler shows them: each step gets the newest open
        /// dialog until it answers true; a MessagePrompt is noted and closed (or confirmed, see
        /// Confirm). After a minute the dialogs are closed, so a broken screen ends the test instead
        /// of hanging it.
        /// </summary>
        public static void Drive(params Func<Form, bool>[] steps)
        {
            int next = 0;
            DateTime until = DateTime.Now.AddMinutes(1);
            var prompts = new System.Windows.Forms.Timer { Interval = 200 };
            var dialogs = new System.Windows.Forms.Timer { Interval = 300 };
            // a new drive ends the one before (one with no steps drives the prompts until then)
            foreach (var timer in _driving)
            {
                timer.Stop();
            }
            _driving = new[] { prompts, dialogs };
            prompts.Tick += (o, e) =>
            {
                foreach (var prompt in Application.OpenForms.OfType<MessagePrompt>().Where(f => f.Visible).ToList())
                {
                    string text = string.Concat(prompt.Controls.Cast<Control>().Select(c => c.Text)).Trim();
                    Prompts.Add(text);
                    if (Confirm.Any(text.StartsWith))
                    {
                        Raise(Labelled(prompt, "确定"));
                    }
                    else
                    {
                        prompt.Close();
                    }
                }
            };
            dialogs.Tick += (o, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal && !(f is MessagePrompt));
                if (dialog == null)
                {
                    return;
                }
                if (DateTime.Now > until)
                {
                    Prompts.Add("timed out in " + dialog.Text);
                    dialog.Close();
                }
                else if (next < steps.Length && steps[next](dialog))
                {
                    next++;
                }
                if (next == steps.Length)
                {
                    dialogs.Stop();
                    prompts.Stop();
                }
            };
            prompts.Start();
            dialogs.Start();
        }
    }
}
