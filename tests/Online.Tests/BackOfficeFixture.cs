using System;
using System.Configuration;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Dapper;
using Utility;

namespace Online.Tests
{
    /// <summary>
    /// The back-office stand-in (stubs/BackOffice) for the test run: started with mono on a free port
    /// (or BackOfficePort), with its own data file made from its seed, and stopped at the end.
    /// FreshTill gives each test a till as installed (the shipped databases, no Setting.ini) that
    /// signs in at the stand-in.
    /// </summary>
    public class BackOfficeFixture : IDisposable
    {
        private readonly Process _process;
        private readonly StringBuilder _output = new StringBuilder();

        public string Url { get; }
        public string DataFile { get; }

        public BackOfficeFixture()
        {
            // The till's base folder ends in a separator and the code joins file names to it
            // (AuthenMgrBLL: BaseDirectory + @"Data\yposmain.db"); xunit's domain under Mono has none,
            // so it is given one (Mono keeps it in SetupInformationNoCopy).
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                var setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain);
                setup.ApplicationBase = baseDir + Path.DirectorySeparatorChar;
                baseDir = AppDomain.CurrentDomain.BaseDirectory;
            }
            // tests/Online.Tests/bin/<configuration>/net48/ -> stubs/BackOffice/bin/<configuration>/net48/
            string configuration = new DirectoryInfo(baseDir.TrimEnd(Path.DirectorySeparatorChar)).Parent.Name;
            string exe = Path.GetFullPath(Path.Combine(baseDir, "..", "..", "..", "..", "..", "stubs", "BackOffice", "bin", configuration, "net48", "BackOffice.exe"));
            // A free port, unless the test config names one (appSettings BackOfficePort): Mono's
            // appSettings cannot change at run time, so tests that reach the pay gateway through
            // UnifiedPayUrl start the stand-in on that url's port.
            if (!int.TryParse(ConfigurationManager.AppSettings["BackOfficePort"], out int port))
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
            }
            Url = "http://127.0.0.1:" + port;
            DataFile = Path.Combine(Path.GetTempPath(), "backoffice-test-" + Guid.NewGuid().ToString("N") + ".db");

            var ready = new ManualResetEventSlim();
            _process = new Process
            {
                StartInfo = new ProcessStartInfo("mono", $"\"{exe}\" {port} \"{DataFile}\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                }
            };
            DataReceivedEventHandler collect = (o, e) =>
            {
                lock (_output)
                {
                    _output.AppendLine(e.Data);
                }
                if (e.Data != null && e.Data.StartsWith("BackOffice listening"))
                {
                    ready.Set();
                }
            };
            _process.OutputDataReceived += collect;
            _process.ErrorDataReceived += collect;
            _process.Start();
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            if (!ready.Wait(TimeSpan.FromSeconds(60)))
            {
                Dispose();
                throw new InvalidOperationException("BackOffice.exe did not start (" + exe + "):\n" + _output);
            }
        }

        /// <summary>
        /// A till as installed: the shipped databases back in Data\, no Setting.ini, the sign-in
        /// address (FrmHost) at the stand-in
        /// </summary>
        public void FreshTill()
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string file in Directory.GetFiles(Path.Combine(baseDir, "Shipped"), "*.db"))
            {
                File.Copy(file, Path.Combine(baseDir, "Data", Path.GetFileName(file)), true);
            }
            foreach (string file in new[] { @"Data/yposmainbase.db", @"Data/yposbillbase.db", "Setting.ini" })
            {
                File.Delete(Path.Combine(baseDir, file));
            }
            PublicUtil.SSOUrl = Url;
        }

        /// <summary>
        /// A value of the till's ts_local ("" when absent)
        /// </summary>
        public string Local(string bm)
        {
            return Till<string>("select value from ts_local where bm = @bm", new { bm }) ?? string.Empty;
        }

        public T Till<T>(string sql, object param = null)
        {
            return Scalar<T>(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "yposmain.db"), sql, param);
        }

        /// <summary>
        /// A value from the stand-in's own data file (what the back office holds)
        /// </summary>
        public T Server<T>(string sql, object param = null)
        {
            return Scalar<T>(DataFile, sql, param);
        }

        /// <summary>
        /// A change made at the back office (as its staff would, e.g. stopping a terminal)
        /// </summary>
        public void ServerExec(string sql, object param = null)
        {
            using (var conn = new SQLiteConnection("Data Source=" + DataFile))
            {
                conn.Open();
                conn.Execute(sql, param);
            }
        }

        private static T Scalar<T>(string file, string sql, object param)
        {
            using (var conn = new SQLiteConnection("Data Source=" + file))
            {
                conn.Open();
                return conn.ExecuteScalar<T>(sql, param);
            }
        }

        public void Dispose()
        {
            if (!_process.HasExited)
            {
                _process.Kill();
            }
            _process.WaitForExit(10000);
            SQLiteConnection.ClearAllPools();
            File.Delete(DataFile);
        }
    }
}
