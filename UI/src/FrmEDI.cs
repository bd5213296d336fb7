/*
 * Upload dialog whose bottom button starts an upload on a thread-pool task: SendBLL sends the
 * finished sales bills, then WxTemplateSendBLL sends its notifications. The centre label shows the
 * outcome. The button is disabled and relabelled for the duration of the run and restored
 * afterwards, so the next run starts from the same state.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using EDI;

namespace UI
{
    /// <summary>
    /// 数据上传：立即上传已完成的销售单（SendBLL）并发送会员消费通知（WxTemplateSendBLL），显示结果。
    /// </summary>
    public class FrmEDI : FrmBase
    {
        private readonly Label lblResult;
        private readonly Label btnSend;

        public FrmEDI()
        {
            this.BackColor = Color.White;
            this.ClientSize = new Size(800, 500);
            this.Padding = new Padding(20);
            this._Radius = 80;
            this.Text = "数据上传";

            lblResult = new Label()
            {
                Dock = DockStyle.Fill,
                Text = "将已完成的销售单立即上传到服务器",
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(Utility.PublicUtil.DefaultFontName, 30F, FontStyle.Regular, GraphicsUnit.Pixel),
                ForeColor = Color.FromArgb(88, 102, 110),
            };
            btnSend = new Label()
            {
                Dock = DockStyle.Bottom,
                Height = 120,
                Image = Properties.Resources.button,
                BackColor = Color.FromArgb(255, 102, 0),
                Text = "立即上传",
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(Utility.PublicUtil.DefaultFontName, 48F, FontStyle.Regular, GraphicsUnit.Pixel),
                ForeColor = Color.White,
            };
            btnSend.Click += Send_Click;
            this.Controls.Add(lblResult);
            this.Controls.Add(btnSend);
            // Added after the body controls so the top-docked close row and title are laid out
            // above them.
            AddTitleBar("数据上传", 90);
        }

        private async void Send_Click(object sender, EventArgs e)
        {
            // Returns early while an upload is running, since Enabled stays cleared for that whole
            // time.
            if (!btnSend.Enabled)
            {
                return;
            }
            btnSend.Enabled = false;
            btnSend.Text = "上传中...";
            lblResult.Text = "正在上传，请稍候";
            Log.Info("手动上传业务数据");
            // Both sends run off the UI thread so the dialog keeps painting; only SendBLL's result
            // decides the message, and the notification send's outcome is not checked.
            bool success = await Task.Run(() =>
            {
                bool sent = new SendBLL().Send();
                new WxTemplateSendBLL().Send();
                return sent;
            });
            lblResult.Text = success ? "上传完成" : "上传失败，请查看日志后重试";
            btnSend.Text = "立即上传";
            btnSend.Enabled = true;
        }
    }
}
