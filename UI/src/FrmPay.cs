/*
 * Shows the checkout screen where a member picks how to pay for a list of lines, with an item
 * count and a total that has gone through MoLing and rounding. A scanned code typed into the
 * hidden codebox and ended by Enter is sorted by CodeTranslator, and scan codes open FrmPayScan
 * with that code. Face payment runs on a worker task as a chain of WxpayFaceSDK calls: init, get
 * raw data, swap it for auth info through WxFacePayBLL, PreSk, get a face code, GoPay, then report
 * the result back. The flags _need_init and _need_refresh_authinfo and the cached auth fields are
 * shared by these calls, so init and auth refresh run only when needed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Model;
using Model.Enums;
using BLL;
using Newtonsoft.Json.Linq;
using Utility;
using log4net;

namespace UI
{
    public class FrmPay : FrmBase
    {
        private Member _member;
        /// <summary>
        /// Passed by ref to PreSk during face payment, so it may be replaced there; later sums read
        /// the new list.
        /// </summary>
        private List<Line> _lines;
        /// <summary>
        /// Every message on this screen goes to the logger named "PAYLOG".
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("PAYLOG");

        private IContainer components;
        private Label lblCount;
        private Label lblAmount;
        private Label lblPayType;
        private Label WxScanPay;
        private Label lblRecommend;
        private Label WxFacePay;
        private Label CzkPay;
        private Label ZfbScanPay;
        private Label lblOtherPay;
        private Panel label11;
        private Panel container;
        private Label lblTitle;
        private Panel panel1;
        private Panel panel2;
        private TextBox codebox;

        /// <summary>
        /// Both face flags start true, so the first face payment initialises the SDK and fetches
        /// auth info. When lines is null the constructor returns after building the controls:
        /// _member and _lines stay unset, the labels keep their designer text and no Enter handler
        /// is attached.
        /// </summary>
        public FrmPay(Member member, List<Line> lines)
        {
            this._need_init = true;
            this._need_refresh_authinfo = true;
            this._store_id = "DemoStore";
            this.InitializeComponent();
            this.Height = 1200;
            this._Radius = 80;
            Log.Info("打开聚合支付页面");
            if (lines == null) return;
            this._member = member;
            this._lines = lines;
            DecimalExtension.Digit(lines.Sum(t => t.sl), BuildControls._sl_digit);
            // 判断 满零处理
            var amount = lines.Sum(t => (t.je_ys));
            new SavePosSelfBLL().MoLing(ref amount);
            // The amount shown is rounded to BuildControls._je_digit places after MoLing has
            // changed it in place.
            amount = amount.Digit(BuildControls._je_digit);
            var sl = 0;
            foreach (var t in lines)
            {
                // Weighed and cut lines count as one item each whatever their quantity;
                // other lines add their quantity truncated to an int, so 2.7 counts as 2.
                if (t.flag_czfs == (int)Flag_czfs.称重 || t.flag_czfs == (int)Flag_czfs.剪切) sl++;
                else sl += (int)t.sl;
            }
            // Example: a weighed line plus a line whose sl is 3 gives 1 + 3 = 4 items.
            this.lblCount.Text = string.Format("（共{0}件，需支付）", sl);
            this.lblAmount.Text = string.Format("¥{0}", amount);
            // codebox has zero width, so keyed input such as a scanner's gathers there without
            // showing; char 13 (Enter) ends a code.
            this.codebox.KeyPress += (o, e) => {
                if (e != null && e.KeyChar == 13)
                {
                    var code = this.codebox.Text;
                    // The box is cleared before the dialog opens, so the next code does not start
                    // with this one's text.
                    this.codebox.Text = string.Empty;
                    var paytype = CodeTranslator.To(code);
                    if (paytype == PayType.WechatScan || paytype == PayType.AliScan || paytype == PayType.UnionScan)
                    {
                        // The scanned code is passed in, so FrmPayScan starts with a code already
                        // read.
                        using (var frm = new FrmPayScan(member, lines, paytype, code))
                        {
                            frm.ShowDialog(this);
                        }
                    }
                    else
                    {
                        using (var prompt = new MessagePrompt("请出示有效付款码！", 3, null))
                        {
                            prompt.ShowDialog(this);
                        }
                    }
                }
            };
        }
        /// <summary>
        /// need initwxpayface
        /// </summary>
        private bool _need_init;
        /// <summary>
        /// need refresh authinfo
        /// </summary>
        private bool _need_refresh_authinfo;
        /// <summary>
        /// auth-config merchant info
        /// </summary>
        private string _store_id;
        /// <summary>
        /// Set while a face payment runs, so a second tap starts no second payment. It is cleared
        /// when the payment ends, however it ends, so the user can pay again.
        /// </summary>
        private bool _face_paying;

        private void Close_Click(object sender, EventArgs e)
        {
            Close();
        }

        public void WechatPay_Click(object sender, EventArgs e)
        {
            Log.Info(string.Format("     选择微信扫码支付"));
            // A null code makes FrmPayScan start without a scanned code.
            using (var frm = new FrmPayScan(_member, _lines, PayType.WechatScan, null))
            {
                frm.ShowDialog(this);
            }
        }
        /// <summary>
        /// The SDK and payment calls run inside Task.Run, off the UI thread. Each check that fails
        /// returns br with one message. PreSk replaces br, and its Data becomes both the face-code
        /// out_trade_no and the form data for GoPay.
        /// </summary>
        private async void WechatFacePay_Click(object sender, EventArgs e)
        {
            // Read and set on the UI thread before any await, so a second tap while the task runs
            // returns at once.
            if (_face_paying) return;
            _face_paying = true;

            Log.Info(string.Format("     选择微信刷脸支付"));
            var br = new BaseResult();
            var pay = Task.Run(delegate
            {

                var ts_locals = new Ts_LocalBLL().Get();
                // The setting must equal "1" exactly; a missing entry gives null and is refused.
                var string_value= ts_locals.FirstOrDefault(t=>t.bm == "facepay_wx_is_link")?.value;
                if (string_value != "1")
                {
                    br.Success = false;
                    br.Message.Add("商家未启用微信刷脸支付，请使用其他支付方式");
                    return br;

                }

                // Returns true at once when the SDK is already initialised.
                if (!_Init())
                {
                    br.Success = false;
                    br.Message.Add("初始化失败，刷脸支付暂不可用请使用其他支付");
                    return br;

                }

                if (!_RefreshAuthinfo())
                {
                    br.Success = false;
                    br.Message.Add("验证失败，刷脸支付暂不可用请使用其他支付");
                    return br;

                }

                // 5.待支付的商品数据
                br = new SkLsSelfBLL().PreSk(_member, ref _lines);
                if (!br.Success)
                {
                    return br;
                }
                string form_data = br.Data.ToString();
                // Summed again after PreSk because PreSk may have replaced _lines.
                var amount = _lines.Sum(t => (t.je_ys));
                new SavePosSelfBLL().MoLing(ref amount);
                // The fee is in hundredths, and the cast drops the rest: 12.345 becomes 1234.5,
                // then 1234.
                var fee = (uint)(amount * 100);
                // 4.取付款码（当面付受理台：付款码）
                var r = _GetFaceCode(fee, form_data);
                // Item1 is face_code and Item2 is openid.
                var face_code = r.Item1;
                var openid = r.Item2;
                // _GetFaceCode returns nulls when the SDK call fails, so this check catches both a
                // failed call and an empty code.
                if (string.IsNullOrEmpty(face_code))
                {
                    br.Success = false;
                    br.Message.Add("获取人脸不成功，请重试");
                    return br;
                }
                // 6.请求订单支付
                return br = new PosHandle().GoPay(_member, _lines, PayType.WechatFace, face_code, form_data, openid);
                
            });
            try
            {
                // The await returns on the UI thread, so the form code below runs there. An
                // exception thrown in the task is rethrown here after finally has run.
                br = await pay;
            }
            finally
            {
                // Cleared however the task ends, even when it throws.
                _face_paying = false;
            }
            Log.Info(string.Format("     微信刷脸支付结果：{0}", br.Success));
            if (br.Success)
            {
                // On success the advert container of the open FrmMain is shown. The SDK result
                // report is put off until this form closes, and the return skips the failure
                // prompt.
                foreach (Form frm in Application.OpenForms) {
                    if (frm is FrmMain)
                    {
                        Log.Info(string.Format("     开始返回首页"));
                        ((FrmMain)frm).AdvertContainer.Show();
                        // 返回广告页
                        this.FormClosed += (_o, _e) => {
                            this._UpdatePayResult(br.Success);
                        };
                        return;
                    }
                }
            }
            // Reports the outcome to the SDK at once, then plays the PayFail voice and shows the
            // first error message.
            _UpdatePayResult(br.Success);
            new HardwareHandle().AsyncCall(VoiceType.PayFail);
            var errMsg = br.Message.FirstOrDefault();
            // Used when no step gave a message.
            if (string.IsNullOrEmpty(errMsg)) errMsg = "可能网络出小差了";
            using (var frm = new MessagePrompt("支付失败", errMsg, "重新支付", 7))
            {
                frm.ShowDialog(this);
            }
        }
        private void StoredPay_Click(object sender, EventArgs e)
        {
            Log.Info(string.Format("     选择会员储值支付"));
            using (var frm = new FrmPayStored(_member, _lines))
            {
                frm.ShowDialog(this);
            }
        }
        public void AliPay_Click(object sender, EventArgs e)
        {
            Log.Info(string.Format("     选择支付宝扫码支付"));
            using (var frm = new FrmPayScan(_member, _lines, PayType.AliScan, null))
            {
                frm.ShowDialog(this);
            }
        }

        #region 刷脸支付

        /// <summary>
        /// 调用wxpayface dll方法
        /// </summary>
        public JObject CallWxpayFace(JObject jreq)
        {
            // Adds version "1" and a Unix timestamp only when they are missing, which changes jreq
            // in place. Returns null when the native call returns nonzero or the reply is not
            // valid JSON; other exceptions reach the caller.
            try
            {
                if (!jreq.ContainsKey("version")) jreq["version"] = "1";
                if (!jreq.ContainsKey("now")) jreq["now"] = _GetTimeStamp();
                string content = "";
                int ret = WxpayFaceSDK.CallWxpayFaceService(jreq.ToString(), ref content);
                if (ret != 0) return null;
                return JObject.Parse(content);
            }
            catch (Newtonsoft.Json.JsonReaderException e)
            {
                Log.Error("CallWxpayFaceService resp parse fail: " + e.ToString());
                return null;
            }
        }
        /// <summary>
        /// A "Need Init First" reply forces _need_init, initialises again and retries once; if init
        /// fails the first reply is returned. Any exception gives null.
        /// </summary>
        public JObject CallWxpayFaceEx(JObject jreq)
        {
            JObject jresp;
            try
            {
                jresp = CallWxpayFace(jreq);
                // 对返回值为Need Init First的情况进行延迟初始化
                if (jresp != null && (string)jresp["return_msg"] == "Need Init First")
                {
                    _need_init = true;
                    // The retry sends the same jreq, which already holds the version and now set
                    // by the first call.
                    return _Init() ? CallWxpayFace(jreq) : jresp;
                }
                return jresp;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Uses the plain CallWxpayFace so that init cannot re-enter itself through the "Need Init
        /// First" path in CallWxpayFaceEx.
        /// </summary>
        private bool _Init()
        {
            if (!_need_init) return true;

            JObject jreq = JObject.FromObject(new
            {
                type = "initWxpayface"
            });
            JObject jresp = CallWxpayFace(jreq);
            if (jresp == null || (string)jresp["return_code"] != "SUCCESS")
            {
                Log.Info("     Init Fail: " + (jresp == null ? "null" : jresp.ToString()));
                return false;
            }
            // Cleared only on SUCCESS, so a failed init is tried again on the next payment.
            _need_init = false;
            return true;
        }
        private bool _RefreshAuthinfo()
        {

            // The cached auth info is reused only when it is present, not yet expired and no
            // refresh was asked for.
            if (!string.IsNullOrEmpty(_authinfo) && DateTime.Now < _authinfo_expire && !_need_refresh_authinfo) return true;


            JObject jreq = JObject.FromObject(new
            {
                type = "getWxpayfaceRawdata",
            });

            JObject jresp = CallWxpayFaceEx(jreq);

            if (jresp == null || (string)jresp["return_code"] != "SUCCESS")
            {
                Log.Info("     Get Rawdata Fail: " + (jresp == null ? "null" : jresp.ToString()));
                return false;
            }

            string rawdata = (string)jresp["rawdata"];

            // The SDK raw data is swapped for auth info through WxFacePayBLL; on success Data
            // holds a PayResult.
            var br = new WxFacePayBLL().GetAuthInfo(rawdata);
            if (!br.Success) return false;
            var r = (PayResult)br.Data;
            _authinfo = r.authinfo;
            // Example: expires_in 3600 keeps the cache valid for one hour after this fetch.
            _authinfo_expire = DateTime.Now.AddSeconds(r.expires_in);
            _sub_mch_id = r.sub_mch_id;
            _appid = r.appid;
            _mch_id = r.mch_id;

            // Cleared only after every auth and merchant field has been stored.
            _need_refresh_authinfo = false;
            return true;
        }
        /// <summary>
        /// Builds its request from the cached auth fields, so _RefreshAuthinfo must succeed first.
        /// Returns (face_code, openid, sub_openid), or three nulls on failure. The fee is sent as a
        /// string.
        /// </summary>
        private Tuple<string, string, string> _GetFaceCode(uint total_fee, string out_trade_no)
        {
            JObject jreq = JObject.FromObject(new
            {
                type = "getWxpayfaceCode",
                appid = _appid,
                mch_id = _mch_id,
                store_id = _store_id,
                out_trade_no = out_trade_no,
                total_fee = total_fee.ToString(),
                pay_channel = "FACEPAY",
                authinfo = _authinfo,
                sub_mch_id = _sub_mch_id,
            });

            JObject jresp = CallWxpayFaceEx(jreq);

            if (jresp == null || (string)jresp["return_code"] != "SUCCESS")
            {
                Log.Info("     Get FaceCode Fail: " + (jresp == null ? "null" : jresp.ToString()));
                return Tuple.Create<string, string, string>(null, null, null);
            }
            return Tuple.Create((string)jresp["face_code"], (string)jresp["openid"], (string)jresp["sub_openid"]);
        }

        /// <summary>
        /// Sends SUCCESS or ERROR with the cached auth fields; logs the reply and returns false
        /// when the call fails.
        /// </summary>
        private bool _UpdatePayResult(bool success)
        {
            JObject jreq = JObject.FromObject(new
            {
                type = "updateWxpayfacePayResult",
                appid = _appid,
                mch_id = _mch_id,
                store_id = _store_id,
                authinfo = _authinfo,
                paystatus = success ? "SUCCESS" : "ERROR",
                sub_mch_id = _sub_mch_id,
            });

            JObject jresp = CallWxpayFaceEx(jreq);

            if (jresp == null || (string)jresp["return_code"] != "SUCCESS")
            {
                Log.Info("     Update PayResult Fail: " + (jresp == null ? "null" : jresp.ToString()));
                return false;
            }
            else
                return true;
        }
        private long _GetTimeStamp()
        {
            // Whole seconds since the Unix epoch in UTC; the fraction is dropped by the cast.
            return (long)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds;
        }

        private bool _use_service_provider;
        private string _authinfo;
        private DateTime _authinfo_expire;
        private string _mch_id, _appid, _sub_mch_id;
        /// <summary>
        /// Changing the value marks auth info for refresh on the next face payment; setting the
        /// same value leaves the flag as it is.
        /// </summary>
        private bool UseServiceProvider
        {
            get { return _use_service_provider; }
            set
            {
                if (value != _use_service_provider)
                {
                    _need_refresh_authinfo = true;
                }
                _use_service_provider = value;
            }
        }
        #endregion 刷脸支付
        /// <summary>
        /// Enables the face button only when the setting is "1"; the click handler checks the
        /// setting again at payment time.
        /// </summary>
        private void FrmPay_Load(object sender, EventArgs e)
        {
            var ts_locals = new Ts_LocalBLL().Get();
            var string_value = ts_locals.FirstOrDefault(t => t.bm == "facepay_wx_is_link")?.value;
            WxFacePay.Enabled = string_value == "1";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docked controls lay out in reverse order of adding, so lblTitle, added last, sits at the
        /// top, then lblCount and lblAmount, and container fills the rest. codebox sits at the
        /// origin with zero width.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblCount = new Label();
            this.lblAmount = new Label();
            this.lblPayType = new Label();
            this.WxScanPay = new Label();
            this.lblRecommend = new Label();
            this.WxFacePay = new Label();
            this.CzkPay = new Label();
            this.ZfbScanPay = new Label();
            this.lblOtherPay = new Label();
            this.label11 = new Panel();
            this.container = new Panel();
            this.panel2 = new Panel();
            this.panel1 = new Panel();
            this.lblTitle = new Label();
            this.codebox = new TextBox();
            this.container.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblCount
            // 
            this.lblCount.BackColor = Color.Transparent;
            this.lblCount.Dock = DockStyle.Top;
            this.lblCount.Font = new Font("微软雅黑", 36F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblCount.ForeColor = Color.FromArgb(51, 51, 51);
            this.lblCount.Location = new Point(50, 130);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new Size(840, 80);
            this.lblCount.TabIndex = 2;
            this.lblCount.Text = "(共0件)";
            this.lblCount.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblAmount
            // 
            this.lblAmount.BackColor = Color.Transparent;
            this.lblAmount.Dock = DockStyle.Top;
            this.lblAmount.Font = new Font("微软雅黑", 72F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblAmount.ForeColor = Color.FromArgb(255, 102, 0);
            this.lblAmount.Location = new Point(50, 210);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new Size(840, 141);
            this.lblAmount.TabIndex = 3;
            this.lblAmount.Text = "¥ 0.00";
            this.lblAmount.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblPayType
            // 
            this.lblPayType.BackColor = Color.Transparent;
            this.lblPayType.Dock = DockStyle.Top;
            this.lblPayType.Font = new Font("微软雅黑", 48F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblPayType.ForeColor = Color.FromArgb(51, 51, 51);
            this.lblPayType.Location = new Point(0, 0);
            this.lblPayType.Name = "lblPayType";
            this.lblPayType.Size = new Size(840, 124);
            this.lblPayType.TabIndex = 0;
            this.lblPayType.Text = "请选择支付方式";
            this.lblPayType.TextAlign = ContentAlignment.BottomCenter;
            // 
            // WxScanPay
            // 
            this.WxScanPay.BackColor = Color.Transparent;
            this.WxScanPay.FlatStyle = FlatStyle.Flat;
            this.WxScanPay.Font = new Font("微软雅黑", 30F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.WxScanPay.ForeColor = Color.FromArgb(51, 51, 51);
            this.WxScanPay.Image = Properties.Resources.pay_wx_scan;
            this.WxScanPay.ImageAlign = ContentAlignment.TopLeft;
            this.WxScanPay.Location = new Point(155, 179);
            this.WxScanPay.Name = "WxScanPay";
            this.WxScanPay.Size = new Size(170, 200);
            this.WxScanPay.TabIndex = 1;
            this.WxScanPay.Tag = "";
            this.WxScanPay.Text = "微信扫码";
            this.WxScanPay.TextAlign = ContentAlignment.BottomCenter;
            this.WxScanPay.Click += new EventHandler(this.WechatPay_Click);
            // 
            // lblRecommend
            // 
            this.lblRecommend.BackColor = Color.Transparent;
            this.lblRecommend.Image = Properties.Resources.pay_tuijian;
            this.lblRecommend.Location = new Point(318, 155);
            this.lblRecommend.Name = "lblRecommend";
            this.lblRecommend.Size = new Size(82, 45);
            this.lblRecommend.TabIndex = 2;
            // 
            // WxFacePay
            // 
            this.WxFacePay.BackColor = Color.Transparent;
            this.WxFacePay.FlatStyle = FlatStyle.Flat;
            this.WxFacePay.Font = new Font("微软雅黑", 30F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.WxFacePay.ForeColor = Color.FromArgb(51, 51, 51);
            this.WxFacePay.Image = Properties.Resources.pay_wx_face;
            this.WxFacePay.ImageAlign = ContentAlignment.TopRight;
            this.WxFacePay.Location = new Point(536, 179);
            this.WxFacePay.Name = "WxFacePay";
            this.WxFacePay.Size = new Size(170, 200);
            this.WxFacePay.TabIndex = 4;
            this.WxFacePay.Tag = "";
            this.WxFacePay.Text = " 刷脸支付";
            this.WxFacePay.TextAlign = ContentAlignment.BottomCenter;
            this.WxFacePay.Click += new EventHandler(this.WechatFacePay_Click);
            // 
            // CzkPay
            // 
            this.CzkPay.BackColor = Color.Transparent;
            this.CzkPay.FlatStyle = FlatStyle.Flat;
            this.CzkPay.Font = new Font("微软雅黑", 30F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.CzkPay.ForeColor = Color.FromArgb(51, 51, 51);
            this.CzkPay.Image = Properties.Resources.pay_czk;
            this.CzkPay.ImageAlign = ContentAlignment.MiddleLeft;
            this.CzkPay.Location = new Point(115, 534);
            this.CzkPay.Name = "CzkPay";
            this.CzkPay.Size = new Size(250, 200);
            this.CzkPay.TabIndex = 7;
            this.CzkPay.Tag = "";
            this.CzkPay.Text = "储值支付";
            this.CzkPay.TextAlign = ContentAlignment.MiddleRight;
            this.CzkPay.Click += new EventHandler(this.StoredPay_Click);
            // 
            // ZfbScanPay
            // 
            this.ZfbScanPay.BackColor = Color.Transparent;
            this.ZfbScanPay.FlatStyle = FlatStyle.Flat;
            this.ZfbScanPay.Font = new Font("微软雅黑", 30F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.ZfbScanPay.ForeColor = Color.FromArgb(51, 51, 51);
            this.ZfbScanPay.Image = Properties.Resources.pay_zfb_scan;
            this.ZfbScanPay.ImageAlign = ContentAlignment.MiddleLeft;
            this.ZfbScanPay.Location = new Point(496, 534);
            this.ZfbScanPay.Name = "ZfbScanPay";
            this.ZfbScanPay.Size = new Size(250, 200);
            this.ZfbScanPay.TabIndex = 9;
            this.ZfbScanPay.Tag = "";
            this.ZfbScanPay.Text = "支付宝扫码";
            this.ZfbScanPay.TextAlign = ContentAlignment.MiddleRight;
            this.ZfbScanPay.Click += new EventHandler(this.AliPay_Click);
            // 
            // lblOtherPay
            // 
            this.lblOtherPay.AutoSize = true;
            this.lblOtherPay.BackColor = Color.Transparent;
            this.lblOtherPay.Font = new Font("微软雅黑", 30F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblOtherPay.ForeColor = Color.FromArgb(51, 51, 51);
            this.lblOtherPay.Location = new Point(115, 473);
            this.lblOtherPay.Name = "lblOtherPay";
            this.lblOtherPay.Size = new Size(227, 39);
            this.lblOtherPay.TabIndex = 6;
            this.lblOtherPay.Text = "其他支付方式：";
            this.lblOtherPay.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label11
            // 
            this.label11.BackgroundImage = Properties.Resources.line_vertical;
            this.label11.Font = new Font("微软雅黑", 12F);
            this.label11.ForeColor = Color.FromArgb(153, 153, 153);
            this.label11.Location = new Point(411, 179);
            this.label11.Name = "label11";
            this.label11.Size = new Size(18, 200);
            this.label11.TabIndex = 3;
            this.label11.Text = "|||||||||||";
            // 
            // container
            // 
            this.container.BackgroundImageLayout = ImageLayout.Center;
            this.container.Controls.Add(this.panel2);
            this.container.Controls.Add(this.lblPayType);
            this.container.Controls.Add(this.WxScanPay);
            this.container.Controls.Add(this.panel1);
            this.container.Controls.Add(this.label11);
            this.container.Controls.Add(this.ZfbScanPay);
            this.container.Controls.Add(this.WxFacePay);
            this.container.Controls.Add(this.CzkPay);
            this.container.Controls.Add(this.lblRecommend);
            this.container.Controls.Add(this.lblOtherPay);
            this.container.Dock = DockStyle.Fill;
            this.container.Location = new Point(50, 351);
            this.container.Name = "container";
            this.container.Size = new Size(840, 699);
            this.container.TabIndex = 4;
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.Transparent;
            this.panel2.BackgroundImage = Properties.Resources.line_horizontal;
            this.panel2.Location = new Point(115, 435);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(610, 18);
            this.panel2.TabIndex = 5;
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = Properties.Resources.line_vertical;
            this.panel1.Font = new Font("微软雅黑", 12F);
            this.panel1.ForeColor = Color.FromArgb(153, 153, 153);
            this.panel1.Location = new Point(411, 534);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(18, 200);
            this.panel1.TabIndex = 8;
            this.panel1.Text = "|||||||||||";
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = DockStyle.Top;
            this.lblTitle.FlatStyle = FlatStyle.Flat;
            this.lblTitle.Font = new Font("微软雅黑", 36F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblTitle.ForeColor = Color.FromArgb(51, 51, 51);
            this.lblTitle.Image = Properties.Resources.close;
            this.lblTitle.ImageAlign = ContentAlignment.MiddleRight;
            this.lblTitle.Location = new Point(50, 50);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(840, 80);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            this.lblTitle.Click += new EventHandler(this.Close_Click);
            // 
            // codebox
            // 
            this.codebox.Location = new Point(0, 0);
            this.codebox.Name = "codebox";
            this.codebox.Size = new Size(0, 21);
            this.codebox.TabIndex = 0;
            // 
            // FrmPay
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.ClientSize = new Size(940, 1100);
            this.Controls.Add(this.codebox);
            this.Controls.Add(this.container);
            this.Controls.Add(this.lblAmount);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.lblTitle);
            this.Name = "FrmPay";
            this.Padding = new Padding(50);
            this.Tag = "10";
            this.Text = "支付方式页";
            this.Load += new EventHandler(this.FrmPay_Load);
            this.container.ResumeLayout(false);
            this.container.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	}
}
