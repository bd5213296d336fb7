using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BLL;
using Model;
using QRCoder;

namespace UI
{
    /// <summary>
    /// 无购物离店：向自助门店服务取开门二维码（SelfStoreBLL.GetQRCode，Data 为二维码的内容），
    /// 画出二维码供顾客扫码开门；二维码有效期内显示，到期或点关闭后关闭。
    /// </summary>
    public class FrmShopLeave : FrmBase
    {
        /// <summary>
        /// 二维码有效秒数，与请求的 expire_seconds 一致
        /// </summary>
        private const int ExpireSeconds = 60;

        private readonly Timer timer = new Timer() { Interval = 1000 };
        private readonly PictureBox picQRCode;
        private readonly Label lblTip;
        private int _countdown = ExpireSeconds;

        public FrmShopLeave()
        {
            this.BackColor = Color.White;
            this.ClientSize = new Size(800, 900);
            this.Padding = new Padding(20);
            this._Radius = 80;
            this.Text = "离店";

            picQRCode = new PictureBox()
            {
                Dock = DockStyle.Fill,
                SizeMode = PictureBoxSizeMode.Zoom,
            };
            lblTip = new Label()
            {
                Dock = DockStyle.Bottom,
                Height = 120,
                Text = "正在获取开门二维码...",
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(Utility.PublicUtil.DefaultFontName, 36F, FontStyle.Regular, GraphicsUnit.Pixel),
                ForeColor = Color.FromArgb(88, 102, 110),
            };
            this.Controls.Add(picQRCode);
            this.Controls.Add(lblTip);
            AddTitleBar("未购物离店", 100);

            timer.Tick += (o, e) =>
            {
                _countdown--;
                if (_countdown <= 0)
                {
                    this.Close();
                    return;
                }
                lblTip.Text = string.Format("请用微信扫码开门离店（{0}）", _countdown);
            };
            this.Shown += FrmShopLeave_Shown;
        }

        private async void FrmShopLeave_Shown(object sender, EventArgs e)
        {
            Log.Info("无购物离店，获取开门二维码");
            BaseResult br = await Task.Run(() =>
            {
                try
                {
                    return new SelfStoreBLL().GetQRCode();
                }
                catch (Exception ex)
                {
                    BaseResult failed = new BaseResult() { Success = false };
                    failed.Message.Add(ex.Message);
                    return failed;
                }
            });
            if (this.IsDisposed)
            {
                return;
            }
            string content = br.Data?.ToString();
            if (!br.Success || string.IsNullOrEmpty(content))
            {
                lblTip.Text = br.Message.FirstOrDefault() ?? "获取开门二维码失败";
                Log.Info("     获取开门二维码失败：" + lblTip.Text);
                return;
            }
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(content, QRCodeGenerator.ECCLevel.M))
            {
                picQRCode.Image = Image.FromStream(new MemoryStream(new PngByteQRCode(data).GetGraphic(20)));
            }
            lblTip.Text = string.Format("请用微信扫码开门离店（{0}）", _countdown);
            timer.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
