/*
 * Exercises the installer's own code in three ways: FrmMain's extraction and autostart methods are
 * called directly, and its form is driven on a separate STA thread through its private fields. The
 * whole Install.exe is also run as a child process under Mono. Packages are built with DotNetZip
 * using GB2312 entry names, the file tests work in temp folders of their own, and the autostart
 * test writes to and then removes a value in the machine's Run key.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Install;
using Microsoft.Win32;
using Xunit;

namespace Install.Tests
{
    /// <summary>
    /// The installer's jobs through its own code: extraction of a package (kept files on a repair)
    /// and the package drop for the updater. Run with MONO_IOMAP=all (the installer's paths use '\').
    /// </summary>
    public class InstallTests
    {
        private static string NewFolder()
        {
            // A GUID in the name keeps each test's folder apart from any other run's.
            var folder = Path.Combine(Path.GetTempPath(), "install-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static void Package(string zipPath, string exe, string db, string logo)
        {
            using (var zip = new Ionic.Zip.ZipFile())
            {
                // Names written as GB2312 with no UTF-8 flag, as packages made on a Chinese system are.
                zip.AlternateEncoding = Encoding.GetEncoding("gb2312");
                zip.AlternateEncodingUsage = Ionic.Zip.ZipOption.Always;
                // The entries mirror an installed till: exe, database, picture, and a wav whose
                // non-ASCII name only comes out right if the GB2312 names are read as such.
                zip.AddEntry("bin/YPOSSelf.exe", exe);
                zip.AddEntry("bin/Data/yposmain.db", db);
                zip.AddEntry("bin/pic/logo.png", logo);
                zip.AddEntry("bin/wav/百.wav", "wav");
                zip.Save(zipPath);
            }
        }

        [Fact]
        public void ExtractsThePackageAndARepairKeepsDatabasesAndPictures()
        {
            var folder = NewFolder();
            var target = Path.Combine(folder, "YPOSSelf");
            var package = Path.Combine(folder, "bin.zip");
            var bw = new BackgroundWorker { WorkerReportsProgress = true };

            Package(package, "exe 1", "db 1", "logo 1");
            // The first extraction into an empty target writes every entry, including the wav with
            // the GB2312 name.
            Assert.True(FrmMain.ExeAllDeComp(package, target, bw));
            Assert.Equal("exe 1", File.ReadAllText(Path.Combine(target, "bin", "YPOSSelf.exe")));
            Assert.True(File.Exists(Path.Combine(target, "bin", "wav", "百.wav")));

            // The till has used its database; the repair brings a new exe and must keep the data.
            File.WriteAllText(Path.Combine(target, "bin", "Data", "yposmain.db"), "used db");
            File.WriteAllText(Path.Combine(target, "bin", "pic", "logo.png"), "shop logo");
            // The second package changes all three files, so the asserts below tell which file was
            // replaced (the exe) and which were kept (the database and the logo).
            Package(package, "exe 2", "db 2", "logo 2");
            Assert.True(FrmMain.ExeAllDeComp(package, target, bw));
            Assert.Equal("exe 2", File.ReadAllText(Path.Combine(target, "bin", "YPOSSelf.exe")));
            Assert.Equal("used db", File.ReadAllText(Path.Combine(target, "bin", "Data", "yposmain.db")));
            Assert.Equal("shop logo", File.ReadAllText(Path.Combine(target, "bin", "pic", "logo.png")));
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// 开始安装 with the path row open collapses it first, and goes on when a window manager then
        /// settles the height at 331 instead of 330: here to a folder it cannot make, so it says so.
        /// </summary>
        [Fact]
        public void InstallWithThePathRowOpen_GoesOnWhateverHeightItSettlesAt()
        {
            // tips is written on the form's thread and read here only after Join has waited for
            // that thread to finish.
            string tips = null;
            // WinForms needs a single-threaded apartment with its own message loop, hence a
            // dedicated thread set to STA before it starts.
            var thread = new Thread(() =>
            {
                var form = new FrmMain();
                // Reaches the form's private controls by field name; Click raises a label's
                // protected OnClick the way a user's click would.
                T Field<T>(string name) => (T)typeof(FrmMain).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                void Click(string name) => typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Field<Label>(name), new object[] { EventArgs.Empty });
                // A folder under /proc can't be created, so the install ends with its failure
                // message.
                Field<TextBox>("lblSelect").Text = "/proc/no-such-folder/YPOSSelf";
                var watch = new System.Windows.Forms.Timer { Interval = 100 };
                // The deadline closes the form after 20 seconds even if the failure tip never
                // shows, so the test fails instead of hanging.
                DateTime until = DateTime.Now.AddSeconds(20);
                bool installing = false;
                form.SizeChanged += (o, e) =>
                {
                    // Once the install has started and the form has collapsed to 330, the height
                    // is nudged once to 331. Clearing installing limits this to one nudge and
                    // keeps the timer from clicking again, since 331 is not 400.
                    if (installing && form.Height == 330)
                    {
                        installing = false;
                        // BeginInvoke defers the resize until the current SizeChanged handling is
                        // over.
                        form.BeginInvoke(new Action(() => form.Height = 331));
                    }
                };
                watch.Tick += (o, e) =>
                {
                    // Waits for the 400 height that follows the lblLevel click before clicking
                    // install, so the install starts with the path row open.
                    if (!installing && form.Height == 400)
                    {
                        installing = true;
                        Click("btnInstall");
                    }
                    tips = Field<Label>("lblTips").Text;
                    if (tips.StartsWith("安装失败") || DateTime.Now > until)
                    {
                        watch.Stop();
                        form.Close();
                    }
                };
                form.Shown += (o, e) =>
                {
                    Click("lblLevel");
                    watch.Start();
                };
                Application.Run(form);
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            // The full failure text shows that the install went on past the 331 height to the
            // folder step.
            Assert.Equal("安装失败，无法安装到选定的目录", tips);
        }

        [Fact]
        public void ARepairToANewFolderMovesTheAutostartThere()
        {
            const string name = "YPOSSelfInstallTest";
            // Puts an old path under the name first; this call's result is not checked.
            FrmMain.SetAutoStart(true, name, @"C:\old\bin\YPOSSelf.exe");
            // A second call with a new path for the same name must succeed and overwrite the
            // value.
            Assert.True(FrmMain.SetAutoStart(true, name, @"C:\new\bin\YPOSSelf.exe"));
            using (var run = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true))
            {
                Assert.Equal(@"C:\new\bin\YPOSSelf.exe", run.GetValue(name));
                // Deleting the value leaves the Run key as it was before the test.
                run.DeleteValue(name);
            }
        }

        [Fact]
        public void WhileTheUpdaterRunsTheInstallerDropsItsPackageAndExits()
        {
            // The installer started in a copy of its own folder, while a process named
            // AuxiliaryToolUpdate runs (a copy of sleep under that name).
            var folder = NewFolder();
            // Install.exe runs from a copy of the test folder, so the bin.zip it drops lands in a
            // folder the test owns.
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            {
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            }
            var updater = Path.Combine(folder, "AuxiliaryToolUpdate");
            // sleep, copied under the updater's name and given 60 as its argument, is a process
            // with that name that stays alive for the whole run.
            File.Copy("/bin/sleep", updater);
            Process.Start("chmod", "+x \"" + updater + "\"").WaitForExit();
            using (var running = Process.Start(updater, "60"))
            {
                try
                {
                    var display = Environment.GetEnvironmentVariable("DISPLAY");
                    // With no DISPLAY, xvfb-run -a supplies a virtual X server for the WinForms
                    // installer.
                    var start = string.IsNullOrEmpty(display)
                        ? new ProcessStartInfo("xvfb-run", "-a mono Install.exe")
                        : new ProcessStartInfo("mono", "Install.exe");
                    start.WorkingDirectory = folder;
                    start.UseShellExecute = false;
                    // MONO_IOMAP=all lets Mono resolve the installer's backslash paths.
                    start.EnvironmentVariables["MONO_IOMAP"] = "all";
                    using (var installer = Process.Start(start))
                    {
                        // An exit code of 0 within a minute shows that the installer dropped its
                        // package and quit while the updater ran.
                        Assert.True(installer.WaitForExit(60000));
                        Assert.Equal(0, installer.ExitCode);
                    }
                }
                finally
                {
                    running.Kill();
                }
            }
            // The dropped bin.zip must hold the exe and both databases.
            using (var zip = Ionic.Zip.ZipFile.Read(Path.Combine(folder, "bin.zip")))
            {
                Assert.True(zip.ContainsEntry("bin/YPOSSelf.exe"));
                Assert.True(zip.ContainsEntry("bin/Data/yposmain.db"));
                Assert.True(zip.ContainsEntry("bin/Data/yposbill.db"));
                // the voice prompt for the point of an amount such as 1.50
                Assert.True(zip.ContainsEntry("bin/wav/..wav"));
            }
            Directory.Delete(folder, true);
        }
    }
}
