/*
 * Runs a borderless installer window that extracts an embedded archive into a chosen folder. If a
 * process named AuxiliaryToolUpdate is running, the constructor writes that archive beside the
 * executable and ends the process without showing the form. Otherwise Install_Click hands three
 * lambdas to ExtensionAsync.DoWorkAsync. The first writes bin.zip into the target folder, extracts
 * it through ExeAllDeComp, creates a desktop shortcut and records the executable path under HKCU.
 * The second shows an error, or closes the form, registers autostart under HKLM and launches the
 * installed program. CreateParams, WndProc and InitFormMove give the window its shadow and let it
 * be dragged, and Expansion animates the height to reveal the folder row.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Install.Properties;

namespace Install
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// Sequential layout keeps the four ints in the order DwmExtendFrameIntoClientArea reads
        /// them; WndProc sets only bottomHeight.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MARGINS
        {
            public int leftWidth;
            public int rightWidth;
            public int topHeight;
            public int bottomHeight;
        }
        /// <summary>
        /// Refreshed every time CreateParams is read; it decides both whether the class drop shadow
        /// is added and whether WndProc calls the DWM functions.
        /// </summary>
        private bool aeroEnabled = false; //是否启用Aero

        /// <summary>
        /// Added to the window class only when composition is off, so the borderless form still
        /// gets a system shadow.
        /// </summary>
        private const int CS_DROPSHADOW = 0x00020000;
        private const int WM_NCPAINT = 0x0085;
        private const int WM_ACTIVATEAPP = 0x001C;
        /// <summary>
        /// WndProc answers this hit test with HTCAPTION in place of HTCLIENT, so pressing on the
        /// form's own surface drags it like a title bar.
        /// </summary>
        private const int WM_NCHITTEST = 0x0084;
        private const int HTCLIENT = 0x1;
        private const int HTCAPTION = 0x2;

        /// <summary>
        /// True while the form sits at the expanded height 400, false at 330; only Expansion flips
        /// it, and only when an end height is reached. Install_Click waits on it.
        /// </summary>
        private bool expansion;
        /// <summary>
        /// Used as the default folder name, the executable name under bin, the HKCU\SOFTWARE subkey
        /// name and the HKLM Run value name.
        /// </summary>
        private readonly string exeName = "YPOSSelf";
        /// <summary>
        /// Becomes the desktop .lnk file name and the shortcut's description.
        /// </summary>
        private static readonly string shortcutName = "超赢云自助收银";
        #region DllImport
        [DllImport("Gdi32.dll")]
        private static extern IntPtr CreateRoundRectRgn
        (
        int nLeftRect, // x-coordinate of the upper-left corner of the region.
        int nTopRect, // y-coordinate of the upper-left corner of the region.
        int nRightRect, // x-coordinate of the lower-right corner of the region.
        int nBottomRect, // y-coordinate of the lower-right corner of the region.
        int nWidthEllipse, // width of ellipse for rounded corners.
        int nHeightEllipse // height of ellipse for rounded corners.
        );

        /// <summary>
        /// Used by WndProc on non-client paint; DwmIsCompositionEnabled is used by
        /// CheckAeroEnabled.
        /// </summary>
        [DllImport("dwmapi.dll")]
        public static extern int DwmExtendFrameIntoClientArea(IntPtr hWnd, ref MARGINS pMarInset);

        [DllImport("dwmapi.dll")]
        public static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int attrValue, int attrSize);

        [DllImport("dwmapi.dll")] // 检查Aero是否开启
        public static extern int DwmIsCompositionEnabled(ref int pfEnabled);

        /// <summary>
        /// ReleaseCapture and SendMessage are used together by MouseDown to hand a press on a
        /// control over to a window move.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);
        #endregion

        public FrmMain()
        {
            InitializeComponent();
            // The header panel is a child control, so its presses never reach the WM_NCHITTEST
            // rewrite; this hook makes it drag the window too.
            InitFormMove(lblHead);

            // When the updater process is running, WriteAllBytes ends the process, so nothing
            // after this call runs in that case.
            if (WriteAllBytes())
            {
                return;
            }
            // Default target folder, e.g. D:\YPOSSelf; Path_Click replaces it with the picked
            // folder plus exeName.
            lblSelect.Text = @"D:\" + exeName;

            #region
            lblSelect.Focus();
            // A zero-length selection at TextLength puts the caret at the end of the path.
            lblSelect.Select(lblSelect.TextLength, 0);
            // Checks only the default path while the form is being built; choosing another folder
            // later does not recheck or change the caption.
            if (File.Exists(lblSelect.Text + "\\bin\\" + exeName + ".exe"))
            {
                btnInstall.Text = @"开始修复";
            }
            #endregion
        }

        /// <summary>
        /// WinForms reads this when the window handle is created, which is also when aeroEnabled
        /// gets its value.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                aeroEnabled = CheckAeroEnabled();

                CreateParams cp = base.CreateParams;
                if (!aeroEnabled)
                {
                    cp.ClassStyle |= CS_DROPSHADOW;
                }
                // With WS_EX_COMPOSITED, Windows paints the form and its children bottom-to-top
                // with double buffering, which cuts flicker during the height animation.
                cp.ExStyle |= 0x02000000; // Turn on WS_EX_COMPOSITED
                return cp;
            }
        }
        /// <summary>
        /// 检查Aero是否开启
        /// </summary>
        /// <returns></returns>
        private bool CheckAeroEnabled()
        {
            // DWM composition exists only from major version 6; earlier systems are reported as
            // having none.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                int enabled = 0;
                // The HRESULT is ignored; if the call fails, enabled stays 0 and false is
                // returned.
                DwmIsCompositionEnabled(ref enabled);
                return (enabled == 1) ? true : false;
            }
            return false;
        }
        /// <summary>
        /// 定义窗口样式
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_NCPAINT: // 边框阴影处理
                    // Runs on every non-client paint while composition is on; the message still
                    // goes on to base.WndProc afterwards.
                    if (aeroEnabled)
                    {
                        var v = 2;
                        DwmSetWindowAttribute(Handle, 2, ref v, 4);
                        MARGINS margins = new MARGINS()
                        {
                            bottomHeight = 1
                        };
                        DwmExtendFrameIntoClientArea(Handle, ref margins);
                    }
                    break;
                default:
                    break;
            }

            // Base processing must come first, because m.Result holds the hit-test answer only
            // after it runs.
            base.WndProc(ref m);

            // Example: a press on empty form area returns HTCLIENT, which becomes HTCAPTION, so
            // Windows moves the window. Child controls get their own hit tests and are not
            // affected.
            if (m.Msg == WM_NCHITTEST && (int)m.Result == HTCLIENT)
                m.Result = (IntPtr)HTCAPTION;
        }
        /// <summary>
        /// 定义窗体移动
        /// </summary>
        /// <param name="hwnd"></param>
        public static void MouseDown(IntPtr hwnd)
        {
            // The control that received MouseDown holds mouse capture; releasing it first lets the
            // message sent to the form handle take over the drag.
            ReleaseCapture();
            SendMessage(hwnd, 0x0112, 0xF012, 0);
        }
        /// <summary>
        /// 窗口拖动
        /// </summary>
        /// <param name="cs"></param>
        private void InitFormMove(params Control[] cs)
        {
            foreach (Control c in cs)
            {
                if (c == null || c.IsDisposed)
                    continue;

                // Uses the form's Handle, not the control's, so the whole window moves. Each call
                // adds another handler and none are removed.
                c.MouseDown += delegate (object _o, MouseEventArgs _e)
                {
                    MouseDown(this.Handle);
                };
            }
        }
        private void Path_Click(object sender, EventArgs e)
        {
            // If the dialog is cancelled, the current path stays unchanged.
            FolderBrowserDialog fb = new FolderBrowserDialog();
            if (fb.ShowDialog() == DialogResult.OK)
            {
                lblSelect.Text = fb.SelectedPath + "\\" + exeName;
                // Choosing a drive root such as D:\ gives "D:\\YPOSSelf" from the line above;
                // collapsing doubled separators turns it into D:\YPOSSelf.
                lblSelect.Text = lblSelect.Text.Replace(@"\\", @"\");
            }
        }
        private void HighLevel_Click(object sender, EventArgs e)
        {
            // Expansion marshals all its work back to the UI thread with Invoke, so the pool
            // thread only blocks until the animation ends.
            ThreadPool.QueueUserWorkItem(Expansion);
        }
        /// <summary>
        /// Changes the height one pixel per pass, from 330 to 400 (70 steps) or back. The folder
        /// row sits at y 351 to 380, below the 330-pixel client area, so it is visible only when
        /// expanded. DoEvents lets the form repaint between steps.
        /// </summary>
        private void Expansion(object obj)
        {
            Invoke(new Action(() =>
            {
                while (true)
                {
                    if (!expansion)
                    {
                        this.Size = new Size(this.Size.Width, this.Size.Height + 1);
                        // The exact equality test depends on each pass changing the height by
                        // exactly one pixel.
                        if (this.Size.Height == 400)
                        {
                            expansion = true;
                            break;
                        }
                    }
                    else
                    {
                        this.Size = new Size(this.Size.Width, this.Size.Height - 1);
                        if (this.Size.Height == 330)
                        {
                            expansion = false;
                            break;
                        }
                    }
                    Application.DoEvents();
                }
            }));
        }
        /// <summary>
        /// 更新程序运行时释放安装包后退出
        /// </summary>
        /// <returns></returns>
        public bool WriteAllBytes()
        {
            // Any running process with that name counts; FirstOrDefault returns null only when
            // none is found.
            if (Process.GetProcessesByName("AuxiliaryToolUpdate").FirstOrDefault() != null)
            {
                // Runs from the constructor, before the form is shown, so the window never appears
                // in this mode.
                WindowState = FormWindowState.Minimized;
                ShowInTaskbar = false;
                // The resource bytes go beside the running executable as bin.zip, overwriting an
                // existing file.
                File.WriteAllBytes(AppDomain.CurrentDomain.BaseDirectory + "\\bin.zip", Resources.bin);
                // Environment.Exit does not return, so the return true below is never reached.
                Environment.Exit(0);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Exit, Install and Path each use three handlers: MouseMove and MouseDown show the hover
        /// or pressed look, and MouseLeave restores the designer's original. The cast to Label
        /// holds because the designer wires these handlers only to labels.
        /// </summary>
        private void Exit_MouseDown(object sender, MouseEventArgs e)
        {
            var lbl = (Label)sender;
            lbl.Image = Resources.close_on;
        }

        private void Exit_MouseLeave(object sender, EventArgs e)
        {
            var lbl = (Label)sender;
            lbl.Image = Resources.close;
        }

        private void Exit_MouseMove(object sender, MouseEventArgs e)
        {
            var lbl = (Label)sender;
            lbl.Image = Resources.close_on;
        }

        private void Install_MouseDown(object sender, MouseEventArgs e)
        {
            var lbl = (Label)sender;
            lbl.Image = Resources.button_on;
        }

        private void Install_MouseLeave(object sender, EventArgs e)
        {
            var lbl = (Label)sender;
            lbl.Image = Resources.button;
        }

        private void Install_MouseMove(object sender, MouseEventArgs e)
        {
            var lbl = (Label)sender;
            lbl.Image = Resources.button_on;
        }

        private void Path_MouseDown(object sender, MouseEventArgs e)
        {
            var lbl = (Label)sender;
            lbl.BackColor = Color.FromArgb(224, 87, 6);
        }

        private void Path_MouseLeave(object sender, EventArgs e)
        {
            var lbl = (Label)sender;
            lbl.BackColor = Color.FromArgb(236, 102, 23);
        }

        private void Path_MouseMove(object sender, MouseEventArgs e)
        {
            var lbl = (Label)sender;
            lbl.BackColor = Color.FromArgb(224, 87, 6);
        }

        private void Close_Click(object sender, EventArgs e)
        {
            // Ends the process at once, even while an install is in progress.
            Environment.Exit(0);
        }
        /// <summary>
        /// Entry names are decoded as gb2312 so Chinese file names come out correctly. Returns true
        /// if at least one entry was extracted.
        /// </summary>
        public static bool ExeAllDeComp(string From, string To, System.ComponentModel.BackgroundWorker bw)
        {
            var extracted = false;
            using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(From, new Ionic.Zip.ReadOptions { Encoding = System.Text.Encoding.GetEncoding("gb2312") }))
            {
                for (int i = 0; i < zip.Count; i++)
                {
                    var item = zip[i];
                    // Each nested test skips an entry only when its name contains the listed
                    // string and the target file already exists. On a repair, existing copies of
                    // these databases and images are kept; on a first install everything is
                    // extracted. Contains matches substrings, so "mylogo.png" counts as
                    // "logo.png".
                    if (!item.FileName.Contains("yposbill.db") || !File.Exists(To + "\\" + item.FileName.Replace('/', '\\')))
                    {
                        if (!item.FileName.Contains("yposmain.db") || !File.Exists(To + "\\" + item.FileName.Replace('/', '\\')))
                        {
                            if (!item.FileName.Contains("remote.exe") || !File.Exists(To + "\\" + item.FileName.Replace('/', '\\')))
                            {
                                if (!item.FileName.Contains("bg_guide.png") || !File.Exists(To + "\\" + item.FileName.Replace('/', '\\')))
                                {
                                    if (!item.FileName.Contains("bg_home.png") || !File.Exists(To + "\\" + item.FileName.Replace('/', '\\')))
                                    {
                                        if (!item.FileName.Contains("btn_ksgw.png") || !File.Exists(To + "\\" + item.FileName.Replace('/', '\\')))
                                        {
                                            if (!item.FileName.Contains("btn_qzf.png") || !File.Exists(To + "\\" + item.FileName.Replace('/', '\\')))
                                            {
                                                if (!item.FileName.Contains("btn_smld.png") || !File.Exists(To + "\\" + item.FileName.Replace('/', '\\')))
                                                {
                                                    if (!item.FileName.Contains("company.png") || !File.Exists(To + "\\" + item.FileName.Replace('/', '\\')))
                                                    {
                                                        if (!item.FileName.Contains("logo.png") || !File.Exists(To + "\\" + item.FileName.Replace('/', '\\')))
                                                        {
                                                            if (!item.FileName.Contains("welcome.png") || !File.Exists(To + "\\" + item.FileName.Replace('/', '\\')))
                                                            {
                                                                // Progress uses the index before extraction: with 20
                                                                // entries, entry 5 reports 25 and the last reports
                                                                // 95, so this loop never reports 100.
                                                                bw.ReportProgress(i * 100 / zip.Count, "正在解压：" + To + "\\" + item.FileName.Replace('/', '\\'));

                                                                Thread.Sleep(1);
                                                                // Every entry that is not skipped replaces any
                                                                // existing file at its target path.
                                                                item.Extract(To, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                                                                extracted = true;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return extracted;
        }

        public bool CreateDesktopShortcut(string FileName, string FileFullName)
        {
            try
            {
                // e.g. Desktop\超赢云自助收银.lnk. An old shortcut is deleted first so CreateShortcut
                // starts clean.
                var desktopPath = string.Concat(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\", FileName, ".lnk");
                if (File.Exists(desktopPath))
                {
                    File.Delete(desktopPath);
                }
                Type t = Marshal.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8"));
                // The COM object is created from its CLSID through late binding; CreateShortcut's
                // result is cast to the IWshRuntimeLibrary interface to set its properties.
                dynamic shell = Activator.CreateInstance(t);

                var shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(desktopPath);

                shortcut.TargetPath = FileFullName;

                shortcut.WorkingDirectory = Path.GetDirectoryName(FileFullName);

                shortcut.WindowStyle = 1;

                shortcut.Description = FileName;

                // Takes the icon from the target executable itself.
                shortcut.IconLocation = FileFullName;

                shortcut.Save();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Deletes only the files directly inside the folder; subfolders and the folder itself
        /// remain.
        /// </summary>
        public static void DeleteDirectory(string directoryPath)
        {
            var files = Directory.GetFiles(directoryPath).ToList();
            for (int i = 0; i < files.Count; i++)
            {
                File.Delete(files[i]);
            }
        }
        /// <summary>
        /// Writes under HKLM, which needs administrator rights. SelfRunning turns any failure into
        /// false, and Install_Click ignores the result.
        /// </summary>
        public static bool SetAutoStart(bool onOff, string appName, string appPath)
        {
            bool ret = true;
            // IsExistKey runs first (it creates the Run key when missing). The value is written
            // whenever onOff is true, so a repair to a new folder moves it there, and removed when
            // it is present and onOff is false; otherwise nothing is touched and true is returned.
            if (IsExistKey(appName) | onOff)
            {
                ret = SelfRunning(onOff, appName, appPath);
            }
            else if (IsExistKey(appName) && !onOff)
            {
                ret = SelfRunning(onOff, appName, appPath);
            }
            return ret;
        }

        private static bool IsExistKey(string keyName)
        {
            try
            {
                bool _exist = false;
                Microsoft.Win32.RegistryKey local = Microsoft.Win32.Registry.LocalMachine;
                // Opened writable, so without write access to HKLM this throws and the catch
                // reports false.
                Microsoft.Win32.RegistryKey rk = local.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                if (rk == null)
                {
                    rk = local.CreateSubKey("SOFTWARE")
                        .CreateSubKey("Microsoft")
                        .CreateSubKey("Windows")
                        .CreateSubKey("CurrentVersion")
                        .CreateSubKey("Run");
                }
                string[] keyNames = rk.GetValueNames();
                // The value names are copied out before the key is closed, so the loop below needs
                // no open key.
                rk.Close();
                foreach (string kName in keyNames)
                {
                    // Upper-casing both sides makes the match case-insensitive, as registry value
                    // names are.
                    if (kName.ToUpper() == keyName.ToUpper())
                    {
                        _exist = true;
                        return _exist;
                    }
                }
                return _exist;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// With isStart true, writes a string value such as YPOSSelf =
        /// D:\YPOSSelf\bin\YPOSSelf.exe. Otherwise it deletes the value whose name matches exeName
        /// without regard to case. Any exception returns false.
        /// </summary>
        private static bool SelfRunning(bool isStart, string exeName, string path)
        {
            try
            {
                Microsoft.Win32.RegistryKey local = Microsoft.Win32.Registry.LocalMachine;
                Microsoft.Win32.RegistryKey rk = local.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                if (rk == null)
                {
                    local.CreateSubKey(@"SOFTWARE//Microsoft//Windows//CurrentVersion//Run");
                }

                if (isStart)
                {
                    rk.SetValue(exeName, path);
                    rk.Close();
                }
                else
                {
                    string[] keyNames = rk.GetValueNames();
                    foreach (string keyName in keyNames)
                    {
                        if (keyName.ToUpper() == exeName.ToUpper())
                        {
                            rk.DeleteValue(exeName);
                            rk.Close();
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Carries the outcome from the work lambda to the completion lambda; Message is set only
        /// on failure.
        /// </summary>
        public class BaseResult
        {
            public string Message { get; set; }
            public bool Success { get; set; }
        }
        private void Install_Click(object sender, EventArgs e)
        {
            // Hiding both controls keeps them from being clicked again while the install runs.
            btnInstall.Visible = lblLevel.Visible = false;
            progressBar1.Visible = true;
            var exePath = lblSelect.Text;
            // Both paths are read once at click time, e.g. D:\YPOSSelf gives
            // D:\YPOSSelf\bin\YPOSSelf.exe.
            var fileFullName = exePath + "\\bin\\" + exeName + ".exe";
            // The first lambda fills br and reports through bw, the second handles the result cast
            // to BaseResult, and the third applies progress reports to the bar and tip label.
            ExtensionAsync.DoWorkAsync(this, (br, bw) =>
            {
                br.Success = true;
                #region 变更目录
                // The path panel is collapsed before installing, and this spins until Expansion
                // has collapsed it (a window manager may then settle the height off 330).
                if (expansion)
                {
                    // Toggling through the same handler queues Expansion, which collapses the form
                    // and clears expansion.
                    HighLevel_Click(sender, e);
                    while (expansion)
                    {
                        Application.DoEvents();
                    }
                }
                #endregion

                #region
                var desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\";
                var delFile = desktopPath + shortcutName + ".lnk";

                // Any existing shortcut is removed before files are replaced; File.Delete does the
                // removal, and the shortcut object created just before it is discarded.
                if (File.Exists(delFile))
                {
                    Type t = Marshal.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8"));
                    dynamic shell = Activator.CreateInstance(t);
                    _ = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(desktopPath + shortcutName + ".lnk");
                    File.Delete(delFile);
                }
                #endregion

                #region 获取安装目录
                try
                {
                    var tmp = new DirectoryInfo(exePath);
                    // Cuts FullName after the last occurrence of the folder name, dropping a
                    // trailing separator: "D:\YPOSSelf\" becomes "D:\YPOSSelf". CreateDirectory
                    // also creates any missing parent folders. An invalid path or denied access
                    // leads to the failure message.
                    string folder = tmp.FullName.Substring(0, tmp.FullName.LastIndexOf(tmp.Name) + tmp.Name.Length);
                    Directory.CreateDirectory(folder);
                }
                catch
                {
                    br.Success = false;
                    br.Message = "无法安装到选定的目录";
                    return br;
                }
                #endregion

                #region 解压
                try
                {
                    // The archive is written inside the install folder itself and deleted once
                    // extraction is done.
                    var tempPath = exePath + "\\bin.zip";
                    File.WriteAllBytes(tempPath, Resources.bin);

                    // These 100 reports with 1 ms pauses move the bar from 0 to 99 with a status
                    // text; they are not tied to any real work.
                    for (int i = 0; i < 100; i++)
                    {
                        bw.ReportProgress(i, "开始获取压缩文件......");
                        Thread.Sleep(1);
                    }

                    bw.ReportProgress(0, "开始解压文件到安装目录......");
                    Thread.Sleep(50);

                    // The return value is ignored; when every entry is skipped, the install still
                    // counts as successful.
                    ExeAllDeComp(tempPath, exePath, bw);
                    if (File.Exists(tempPath))
                    {
                        File.Delete(tempPath);
                    }

                    for (int i = 0; i < 100; i++)
                    {
                        bw.ReportProgress(i, "开始移除压缩包......");
                        Thread.Sleep(1);
                    }

                    // The result is ignored, so a failed shortcut does not stop the install.
                    CreateDesktopShortcut(shortcutName, fileFullName);

                    for (int i = 0; i < 100; i++)
                    {
                        bw.ReportProgress(i, "开始创建桌面快捷方式......");
                        Thread.Sleep(1);
                    }

                    //写入注册表
                    try
                    {
                        Microsoft.Win32.RegistryKey hkCu = Microsoft.Win32.Registry.CurrentUser;
                        Microsoft.Win32.RegistryKey software = hkCu.OpenSubKey("SOFTWARE", true);
                        // Creates or opens HKCU\SOFTWARE\YPOSSelf; any registry failure is
                        // swallowed, and then the 99 report below is skipped too.
                        Microsoft.Win32.RegistryKey key = software.CreateSubKey(exeName);
                        // 向registry key对象写入新值
                        key.SetValue("Path", fileFullName);

                        bw.ReportProgress(99, "开始写入注册表......");
                        Thread.Sleep(100);
                    }
                    catch
                    {

                    }
                    // 100 fits the progress bar's default range of 0 to 100, which the designer
                    // leaves unchanged.
                    bw.ReportProgress(100, "安装成功");
                    Thread.Sleep(500);
                }
                catch (Exception ex)
                {
                    br.Success = false;
                    br.Message = ex.Message;
                    return br;
                }
                #endregion
                return br;
            }, br =>
            {
                var value = br as BaseResult;
                // A null result falls through to the success branch.
                if (value != null && !value.Success)
                {
                    lblTips.Text = "安装失败，" + value.Message;
                    lblTips.ForeColor = Color.Red;
                    // The install and change-folder controls stay hidden, so after a failure the
                    // form offers no second attempt.
                    progressBar1.Visible = false;
                }
                else
                {
                    // Close only starts closing the form; the autostart and launch lines below
                    // still run within this handler.
                    Close();
                    SetAutoStart(true, exeName, fileFullName);
                    Process.Start(Path.GetFullPath(fileFullName)); // under Mono a till started by a path with '\' has no valid base directory
                }
            },
            args =>
            {
                // Percentages from every report go straight to the bar; UserState, when present,
                // replaces the tip text.
                this.progressBar1.Value = args.ProgressPercentage;
                if (args.UserState != null)
                {
                    this.lblTips.Text = args.UserState.ToString();
                }
            });
        }
    }
}
