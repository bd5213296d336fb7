/*
 * Manual resend dialog with two text boxes for the start and end of the range. Resend_Click parses
 * both with the exact TimeFormat pattern and rejects a start later than the end. It then runs
 * ResendBLL.Resend on a worker task with the re-formatted strings, disabling the button until the
 * call returns. The result label shows a format error, an order error, or success or failure.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Forms;
using EDI;

namespace UI
{
    /// <summary>
    /// 数据重传：把所选时间段内已归档的销售单重新上传（ResendBLL.Resend），显示结果。
    /// </summary>
    public class FrmResend : FrmBase
    {
        private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        private readonly TextBoxEx txtBegin;
        private readonly TextBoxEx txtEnd;
        private readonly Label lblResult;
        private readonly Label btnResend;

        public FrmResend()
        {
            this.BackColor = Color.White;
            this.ClientSize = new Size(940, 720);
            this.Padding = new Padding(70, 20, 70, 50);
            this._Radius = 80;
            this.Text = "数据重传";

            // 默认时间段与每日自动重传相同：昨天零点到现在
            txtBegin = new TextBoxEx()
            {
                Dock = DockStyle.Top,
                Height = 120,
                Title = "开始时间 ",
                Prompt = TimeFormat,
                Value = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 00:00:00"),
            };
            txtEnd = new TextBoxEx()
            {
                Dock = DockStyle.Top,
                Height = 120,
                Title = "结束时间 ",
                Prompt = TimeFormat,
                Value = DateTime.Now.ToString(TimeFormat),
            };
            lblResult = new Label()
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(Utility.PublicUtil.DefaultFontName, 30F, FontStyle.Regular, GraphicsUnit.Pixel),
                ForeColor = Color.FromArgb(88, 102, 110),
            };
            btnResend = new Label()
            {
                Dock = DockStyle.Bottom,
                Height = 120,
                Image = Properties.Resources.button,
                BackColor = Color.FromArgb(255, 102, 0),
                Text = "开始重传",
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(Utility.PublicUtil.DefaultFontName, 48F, FontStyle.Regular, GraphicsUnit.Pixel),
                ForeColor = Color.White,
            };
            btnResend.Click += Resend_Click;
            this.Controls.Add(lblResult);
            this.Controls.Add(btnResend);
            this.Controls.Add(txtEnd);
            // txtBegin is added last of the two top-docked boxes, so it sits above txtEnd;
            // AddTitleBar then places the close row and title above both.
            this.Controls.Add(txtBegin);
            AddTitleBar("数据重传", 90);
        }

        private async void Resend_Click(object sender, EventArgs e)
        {
            DateTime begin, end;
            // Exact parse in the invariant culture with no style flags, so surrounding spaces
            // would fail, hence the Trim; a missing seconds part also fails.
            if (!DateTime.TryParseExact(txtBegin.Value.Trim(), TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out begin)
                || !DateTime.TryParseExact(txtEnd.Value.Trim(), TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out end))
            {
                lblResult.Text = "时间格式应为 " + TimeFormat;
                return;
            }
            // Equal times pass; only a start strictly after the end is rejected.
            if (begin > end)
            {
                lblResult.Text = "开始时间不能晚于结束时间";
                return;
            }
            // Re-formatted from the parsed values so the strings passed on match TimeFormat
            // exactly.
            string rqB = begin.ToString(TimeFormat);
            string rqE = end.ToString(TimeFormat);
            btnResend.Enabled = false;
            btnResend.Text = "重传中...";
            lblResult.Text = "正在重传，请稍候";
            Log.Info($"手动重传业务数据：{rqB} 至 {rqE}");
            // Runs on the thread pool so the dialog stays responsive; only the captured strings,
            // not the text boxes, are used off the UI thread.
            bool success = await Task.Run(() => new ResendBLL().Resend(rqB, rqE));
            lblResult.Text = success ? "重传完成" : "重传失败，请查看日志后重试";
            btnResend.Text = "开始重传";
            btnResend.Enabled = true;
        }
    }
}
