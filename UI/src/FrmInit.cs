/*
 * Startup dialog that runs SysUpdateBLL.ExecUpdate on a BackgroundWorker once it is shown. It logs
 * either the exception message or the returned result, then closes itself in both cases, so a
 * failed check never leaves the dialog open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BLL;

namespace UI
{
    /// <summary>
    /// 启动时的更新检查：后台调用 SysUpdateBLL.ExecUpdate，完成（或失败）后自行关闭，启动继续。
    /// </summary>
    public class FrmInit : FrmBase
    {
        /// <summary>
        /// 后台参数（ts_parm_terrace）中自助收银对外版本号的编码
        /// </summary>
        private const string VersionCode = "selfcash_version";

        public FrmInit()
        {
            this.BackColor = Color.White;
            this.ClientSize = new Size(600, 260);
            this.StartPosition = FormStartPosition.CenterScreen;
            this._Radius = 40;
            this.Text = "检查更新";
            this.Controls.Add(new Label()
            {
                Dock = DockStyle.Fill,
                Image = Properties.Resources.init,
                ImageAlign = ContentAlignment.MiddleLeft,
                Padding = new Padding(60, 0, 0, 0),
                Text = "正在检查更新，请稍候...",
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(Utility.PublicUtil.DefaultFontName, 32F, FontStyle.Regular, GraphicsUnit.Pixel),
                ForeColor = Color.FromArgb(88, 102, 110),
            });
            // Starting from Shown means the dialog is visible before work begins, and Close is
            // never reached before the form is open.
            this.Shown += (o, e) => Check();
        }

        private void Check()
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += (o, e) =>
            {
                // 更新程序（AuxiliaryToolUpdate.exe）不随本程序发布，故不传其内容：有新版本时只记录，不启动升级
                e.Result = new SysUpdateBLL().ExecUpdate(null, VersionCode);
            };
            // Raised on the UI thread that started the worker, so Close can be called directly; an
            // exception from ExecUpdate arrives here as e.Error instead of propagating.
            bw.RunWorkerCompleted += (o, e) =>
            {
                if (e.Error != null)
                {
                    Log.Info("     检查更新失败：" + e.Error.Message);
                }
                else
                {
                    Log.Info("     检查更新完成：" + e.Result);
                }
                this.Close();
            };
            bw.RunWorkerAsync();
        }
    }
}
