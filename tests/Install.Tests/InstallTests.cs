using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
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
            Assert.True(FrmMain.ExeAllDeComp(package, target, bw));
            Assert.Equal("exe 1", File.ReadAllText(Path.Combine(target, "bin", "YPOSSelf.exe")));
            Assert.True(File.Exists(Path.Combine(target, "bin", "wav", "百.wav")));

            // The till has used its database; the repair brings a new exe and must keep the data.
            File.WriteAllText(Path.Combine(target, "bin", "Data", "yposmain.db"), "used db");
            File.WriteAllText(Path.Combine(target, "bin", "pic", "logo.png"), "shop logo");
            Package(package, "exe 2", "db 2", "logo 2");
            Assert.True(FrmMain.ExeAllDeComp(package, target, bw));
            Assert.Equal("exe 2", File.ReadAllText(Path.Combine(target, "bin", "YPOSSelf.exe")));
            Assert.Equal("used db", File.ReadAllText(Path.Combine(target, "bin", "Data", "yposmain.db")));
            Assert.Equal("shop logo", File.ReadAllText(Path.Combine(target, "bin", "pic", "logo.png")));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ARepairToANewFolderMovesTheAutostartThere()
        {
            const string name = "YPOSSelfInstallTest";
            FrmMain.SetAutoStart(true, name, @"C:\old\bin\YPOSSelf.exe");
            Assert.True(FrmMain.SetAutoStart(true, name, @"C:\new\bin\YPOSSelf.exe"));
            using (var run = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true))
            {
                Assert.Equal(@"C:\new\bin\YPOSSelf.exe", run.GetValue(name));
                run.DeleteValue(name);
            }
        }

        [Fact]
        public void WhileTheUpdaterRunsTheInstallerDropsItsPackageAndExits()
        {
            // The installer started in a copy of its own folder, while a process named
            // AuxiliaryToolUpdate runs (a copy of sleep under that name).
            var folder = NewFolder();
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            {
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            }
            var updater = Path.Combine(folder, "AuxiliaryToolUpdate");
            File.Copy("/bin/sleep", updater);
            Process.Start("chmod", "+x \"" + updater + "\"").WaitForExit();
            using (var running = Process.Start(updater, "60"))
            {
                try
                {
                    var display = Environment.GetEnvironmentVariable("DISPLAY");
                    var start = string.IsNullOrEmpty(display)
                        ? new ProcessStartInfo("xvfb-run", "-a mono Install.exe")
                        : new ProcessStartInfo("mono", "Install.exe");
                    start.WorkingDirectory = folder;
                    start.UseShellExecute = false;
                    start.EnvironmentVariables["MONO_IOMAP"] = "all";
                    using (var installer = Process.Start(start))
                    {
                        Assert.True(installer.WaitForExit(60000));
                        Assert.Equal(0, installer.ExitCode);
                    }
                }
                finally
                {
                    running.Kill();
                }
            }
            using (var zip = Ionic.Zip.ZipFile.Read(Path.Combine(folder, "bin.zip")))
            {
                Assert.True(zip.ContainsEntry("bin/YPOSSelf.exe"));
                Assert.True(zip.ContainsEntry("bin/Data/yposmain.db"));
                Assert.True(zip.ContainsEntry("bin/Data/yposbill.db"));
            }
            Directory.Delete(folder, true);
        }
    }
}
