/*
 * Takes payment for a list of order lines with a scanned WeChat or Alipay payment code. The
 * constructor fills in the item count and amount. It then wires two routes into Execute: Enter in
 * the zero-width code box, after the code's pay type is checked against the form's, and the Shown
 * event when a code was passed in. Execute sends the member, lines, pay type and code to
 * PosHandle.GoPay on a worker thread, with the shared _processing flag blocking overlapping runs.
 * It then shows the finish dialog, or shows an error prompt and closes.
 */
using BLL;
using Model;
using Model.Enums;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Utility;

namespace UI
{
    /// <summary>
    /// Scan订单支付
    /// </summary>
    public partial class FrmPayScan : FrmBase
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("PAYLOG");
        /// <summary>
        /// Set while Execute is sending a payment; both the Enter handler and Execute drop new
        /// codes while it is true.
        /// </summary>
        private bool _processing = false;
        private PayType _paytype;
        private Member _member;
        private List<Line> _lines;
        /// <summary>
        /// 兼容异常退出
        /// </summary>
        public FrmPayScan(Member member , List<Line> lines,PayType type, string code) {
            InitializeComponent();
            this.Height = 1500;
            _Radius = 80;
            // Pay types other than these two keep the WeChat tip image set by the designer.
            if (type == PayType.微信) {
                this.Prompt.Image = global::UI.Properties.Resources.pay_wx_tip;
            }
            else if (type == PayType.支付宝) {
                this.Prompt.Image = global::UI.Properties.Resources.pay_zfb_tip;
            }
            _paytype = type;
            _member = member;
            _lines = lines;
            // Returning here skips wiring the code box and Shown handlers, so the form can only be
            // closed; the labels keep their designer text.
            if (lines == null)
            {
                using (MessagePrompt m = new MessagePrompt("单据有误，请取消订单重新扫码",5))
                {
                    m.ShowDialog(this);
                }
                return;
            }
            // Sums the receivable amounts of all lines and rounds them with the shared digit
            // setting before MoLing may adjust the value by ref.
            var amount = lines.Sum(t => t.je_ys).Digit(BuildControls._je_digit);
            var count = 0;
            // Weighed and cut lines count as one item each; other lines add their quantity
            // truncated to int. For example, sl 2.0 and a weighed line give a count of 3.
            foreach (var d in lines) {
                if (d.flag_czfs == (int)Flag_czfs.称重 || d.flag_czfs == (int)Flag_czfs.剪切) {
                    count++;
                }
                else
                    count += (int)d.sl;
            }
            lblCount.Text = string.Format("（共{0}件，需支付）",count);
            //抹零
            new SavePosSelfBLL().MoLing(ref amount);
            lblAmount.Text = string.Format("¥{0}", amount);
            // Only Enter (char 13) triggers a payment; other keys just build up the text in the
            // code box.
            this.codebox.KeyPress += (object o, KeyPressEventArgs e) => {
                if (e != null && e.KeyChar == (char)13)  {
                    if (_processing) {
                        return;
                    }
                    var scanned = codebox.Text;
                    // Cleared before checking, so a rejected or failed code never stays in front
                    // of the next one.
                    codebox.Text = string.Empty;
                    var scannedType = CodeTranslator.To(scanned);
                    // A code whose detected type differs from the form's pay type gets a voice and
                    // text prompt and is not sent.
                    if (scannedType != PayType.支付宝 && type == PayType.支付宝)
                    {
                        new HardwareHandle().AsyncCall(VoiceType.支付验证提示);
                        using (MessagePrompt m = new MessagePrompt("请出示支付宝付款码",5))
                        {
                            m.ShowDialog(this);
                        }
                        return;
                    }
                    else if(scannedType != PayType.微信 && type == PayType.微信)
                    {
                        new HardwareHandle().AsyncCall(VoiceType.支付验证提示);
                        using (MessagePrompt m = new MessagePrompt("请出示微信付款码",5))
                        {
                            m.ShowDialog(this);
                        }
                        return;
                    }
                    this.Execute(scanned);
                }
            };
            // A code handed to the constructor is paid as soon as the form is visible, so its
            // dialogs have a shown owner.
            this.Shown += (object o, EventArgs e) => {
                if (!string.IsNullOrEmpty(code)) {
                    this.Execute(code);
                }
            };
        }

        private void Close_Click(object sender, EventArgs e)
        {
            new HardwareHandle().AsyncCall(VoiceType.支付取消);
            this.Close();
        }

        public async void Execute(string code)
        {
            if (_processing)
            {
                return;
            }
            _processing = true;
            Log.Info("开始执行扫码支付业务");
            if (string.IsNullOrEmpty(code))
            {
                // Cleared before the prompt so the next scan is accepted.
                _processing = false;
                using (MessagePrompt m = new MessagePrompt("未读取到付款码，请重新扫码",5))
                {
                    m.ShowDialog(this);
                }
                return;
            }
            Prompt.ImageAlign = ContentAlignment.MiddleCenter;
            Prompt.Image = UI.Properties.Resources.paying;
            new HardwareHandle().AsyncCall(VoiceType.支付中);
            var br = new BaseResult();
            // GoPay runs off the UI thread, so the form keeps painting the paying image; a null
            // result becomes a new BaseResult so later reads of Success and Message have an
            // object.
            br = await System.Threading.Tasks.Task.Run(() => {
                br = new PosHandle().GoPay(_member, this._lines, this._paytype, code, string.Empty, string.Empty);
                if (br == null)
                {
                    br = new BaseResult();
                }
                return br;
            });

            // Released before any dialog, so once the result is in, a new scan is no longer
            // blocked.
            _processing = false;
            if (br.Success)
            {
                Log.Info("开始弹出支付完成页");
                using (FrmPayFinnish f = new FrmPayFinnish())
                {
                    f.ShowDialog();
                }
            }
            else {
                new HardwareHandle().AsyncCall(VoiceType.交易失败);
                // Shows the first server message, or the network fallback text when none came
                // back; the form then closes after the prompt is dismissed.
                var s = br.Message.FirstOrDefault();
                if (string.IsNullOrEmpty(s))
                {
                    s = "可能网络出小差了";
                }
                using (MessagePrompt m = new MessagePrompt("支付失败",s, "重新支付", 7))
                {
                    m.ShowDialog(this);
                }
                this.Close();
            }
        }

    }
}
