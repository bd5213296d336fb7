/*
 * Starts the till program. It wires up exception logging and deals with a copy that is already
 * running. It then either logs in straight from the remembered key in the settings file, or goes
 * through update, database upgrade, old-data cleanup, store check and the login form before
 * opening the main form. An unhandled exception off the UI thread restarts the program after one
 * second, while exceptions on the UI thread are only logged.
 */
using BLL;
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using log4net;
using log4net.Config;
using Model;
using UI;
using Utility;

namespace UI
{
    static class Program
    {
        private const int SW_SHOWNORMAL = 1;
        [System.Runtime.InteropServices.DllImportAttribute("User32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);
        [System.Runtime.InteropServices.DllImportAttribute("User32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        private static ILog Log = LogManager.GetLogger("SYSLOG");
        [STAThread]
        static void Main(string[] args)
        {
            // CatchException sends UI-thread exceptions to the ThreadException handler below,
            // where they are logged and the program keeps running. This must be set before any
            // window is created.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            // Must run before the first log call so the SYSLOG logger writes through the
            // configured appenders.
            XmlConfigurator.Configure();
            Application.ThreadException += (object o,ThreadExceptionEventArgs e) => {
                Log.Error("ThreadException：" + e.Exception);
            };
            // An exception on another thread ends the process, so this handler logs it, waits one
            // second and calls SystemUtil.Restart to bring the till back.
            AppDomain.CurrentDomain.UnhandledException += (object o, UnhandledExceptionEventArgs e) => {
                Exception ex = e.ExceptionObject as Exception;
                Log.Error("UnhandledException：" + ex);
                Log.Info("意外闪退开始重启程序");
                Thread.Sleep(1000);
                SystemUtil.Restart();
            };

            Log.Info("args="+args.FirstOrDefault());
            // A non-null instance means a copy at the same path was found and this start had no
            // arguments. That copy is brought forward and this one ends by returning from Main.
            Process instance = RunningInstance(args);
            if (instance != null)
            {
                HandleRunningInstance(instance);
            }
            else
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                var result = new BaseResult();
                var debug = new IniUtil(PublicUtil.SettingIni).GetValue("Remember", "Debug");
                // Either the "auto" argument or Debug=1 in the Remember section skips the init and
                // login forms.
                if ((args != null && args.FirstOrDefault() == "auto") || debug == "1")
                {
                    //部分用户以debug方式使用，如果自动登录则直接启动程序
                    var rememberKey = new IniUtil(PublicUtil.SettingIni).GetValue("Remember", "Key").Split('|');
                    if (rememberKey.Length <= 1)
                    {
                        Log.Info("RememberKey NotExist");
                        return;
                    }
                    // Only the database upgrade runs on this path; the update dialog and data
                    // cleanup of the normal start are skipped.
                    new DbUpdateBLL().UpdateSqlBySelf();
                    var username = rememberKey[0];
                    var password = rememberKey[1].MD5Decrypt();
                    result = new AuthenMgrBLL().VerifyUser(new Tb_User() { username = username, password = password, });
                    // A failed login logs its first message and exits.
                    if (!result.Success)
                    {
                        Log.Info(result.Message.FirstOrDefault());
                        return;
                    }
                    // The receipt templates come down here as on the login form (the 04:00 restart
                    // takes this path), else a till set to a template prints no receipt.
                    new PrinterBLL().GetTemplate();
                    // After the main form closes the program ends, as after the normal start below.
                    Application.Run(new FrmMain());
                    return;
                }
                Log.Info("开始系统初始化");
                //程序自更新
                Log.Info("     开始检查更新");
                // ShowDialog blocks, so the update check finishes before the database upgrade
                // starts.
                var ui = new FrmInit();
                ui.ShowDialog();
                var bu = new DbUpdateBLL();
                Log.Info("     开始执行数据库升级");
                bu.UpdateSqlBySelf();
                var del = new DeleteDataBLL();
                del.Delete();
                Log.Info("     开始删除历史数据");
                del.DeleteHistory(30);
                Log.Info("     历史数据删除完成");
                var authen = new AuthenMgrBLL();
                Log.Info("     开始验证门店是否注册");
                // The store check only tells FrmLogin whether the store is registered, and the
                // start goes on either way. The main form opens only when the login dialog returns
                // OK.
                result = authen.IsVerifyStores(null);
                var login = new FrmLogin(result.Success);
                if (login.ShowDialog() == DialogResult.OK)
                {
                    Log.Info("系统初始化完毕");
                    Application.Run(new FrmMain());
                }
            }
        }

        /// <summary>
        /// Looks at other processes with this one's name. With no arguments and the same executable
        /// path, it shows a notice and returns that process. Otherwise, such as when started with
        /// "auto" or from another folder, it kills that process and keeps looking. It returns null
        /// when no copy is left to defer to.
        /// </summary>
        public static Process RunningInstance(string[] args)
        {
            Process current = Process.GetCurrentProcess();
            Process[] processes = Process.GetProcessesByName(current.ProcessName);
            //遍历与当前进程名称相同的进程列表 
            foreach (Process process in processes)
            {
                if (process.Id != current.Id)
                {
                    Log.Info(Assembly.GetExecutingAssembly().Location.Replace("/", "\\"));
                    Log.Info(current.MainModule.FileName);
                    if (args.Length == 0 && Assembly.GetExecutingAssembly().Location.Replace("/", "\\") == process.MainModule.FileName)
                    {
                        new MessagePrompt("已经启动了一个程序", MessageProperty.EnumMessageType.Information, null).ShowDialog();
                        return process;
                    }
                    else
                    {
                        Log.Info("强制退出程序");
                        process.Kill();
                    }
                }
            }
            return null;
        }

        public static void HandleRunningInstance(Process instance)
        {
            // Value 1 (SW_SHOWNORMAL) restores the existing window before bringing it to the front.
            ShowWindowAsync(instance.MainWindowHandle, SW_SHOWNORMAL);
            SetForegroundWindow(instance.MainWindowHandle);
        }
        
    }
}
