/*
 * Takes payment from a member's stored-value balance. The user types a card number or phone and a
 * password; when a member is passed in, the account is filled and locked once the form is shown,
 * and only the password is needed. The confirm label or Enter runs Comfirm_Click. When no member
 * is known yet, it first looks up the member, checks the password, prices the lines and
 * pre-settles on a worker thread. It then calls PosHandle.GoPay with the password's MD5. Failures
 * map some server messages to clearer text and voice prompts.
 */
using BLL;
using Model;
using Model.Enums;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utility;

namespace UI
{
    /// <summary>
    /// 储值支付
    /// </summary>
    public partial class FrmPayStored : FrmBase
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("PAYLOG");
        private Member _member;
        private List<Line> _lines;
        /// <summary>
        /// Set while a payment request runs, so a second Enter or tap on confirm starts no second
        /// payment. It is cleared when the request ends, however it ends, so the user can retry.
        /// </summary>
        private bool _paying;
        public FrmPayStored(Member member,List<Line> lines) {
            InitializeComponent();
            this.Height = 1500;
            _Radius = 80;
            _member = member;
            _lines = lines;
            // The password voice prompt plays at construction, before the form is shown.
            new HardwareHandle().AsyncCall(VoiceType.请输入储值卡密码);
            this.Shown += (o, e) => {
                if (member != null) {
                    this.txtAccount.ReadOnly = true;
                    // An empty card number falls back to the phone; with no baseinfo the value
                    // ends up null.
                    this.txtAccount.Value = member.baseinfo?.membercard == "" ? member.baseinfo?.phone : member.baseinfo?.membercard;
                    this.txtPwd.Focus();
                }
            };
        }

        private void Close_Click(object sender, EventArgs e) {
            new HardwareHandle().AsyncCall(VoiceType.支付取消);
            this.Close();
        }

        /// <summary>
        /// With KeyPreview on, Enter anywhere on the form acts as a confirm tap; the _paying check
        /// makes repeated Enters harmless, and the key still goes on to base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                this.Comfirm_Click(null, null);
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private async void Comfirm_Click(object sender, EventArgs e)
        {
            if (_paying)
            {
                return;
            }
            var phone = txtAccount.Value;
            var password = txtPwd.Value;
            // Only the account is required; an empty password is still hashed and sent.
            if (string.IsNullOrEmpty(phone))
            {
                new MessagePrompt("请输入卡号/手机号！").ShowDialog(this);
                return;
            }
            _paying = true;
            // The mask covers the form for the whole request and is disposed in the finally block.
            var mask = new MaskPanel(this);
            comfirm.Text = "确认支付中...";
            var br = new BaseResult();
            var pay = Task.Run(() => {
                // With no member passed in, the flow is: look up by card or phone, verify the
                // password hash, then price the lines and pre-settle. _member is set only after
                // the pre-settlement succeeds, so a retry after a failure runs all of it again.
                if (_member == null)
                {
                    br = new MemberBLL().Search(phone);
                    // Several matches come back as a list with Success true ("查询到多个会员信息").
                    if (!br.Success || !(br.Data is Member))
                    {
                        br.Success = false;
                        return br;
                    }
                    var found = br.Data as Member;
                    // Sends a fresh Guid as dh, the found member's id and the MD5 of the password.
                    Hashtable check = new Hashtable()
                    {
                        { "dh", Guid.NewGuid().ToString() },
                        { "flag_type", 1 },
                        { "id_hy", found.baseinfo.id },
                        {"pay_pwd",  Utility.EncryptUtil.Md5(password)}
                    };
                    
                    br = new CzkPayBLL().CheckMember(check);
                    if (!br.Success)
                    {
                        return br;
                    }
                    var pf = new PriceFactory();
                    //价格相关
                    //交易前获取会员价格
                    br = pf.Create().Execute(found, ref _lines, false);
                    if (!br.Success)
                    {
                        return br;
                    }
                    //Pos与Api交易后接口
                    br = new SkLsSelfBLL().PreSk(found, ref _lines);
                    if (!br.Success)
                    {
                        return br;
                    }
                    _member = found;//设置member至全部
                }
                // Checked for both passed-in and found members; the message list is cleared so
                // only this text reaches the prompt.
                if (this._member.baseinfo.flag_cz != 1)
                {
                    br.Success = false;
                    br.Message.Clear();
                    br.Message.Add("会员储值不可用！");
                    return br;
                }
                // Only the password hash is filled in; the code and the other string argument are
                // empty for stored-value payment.
                br = new PosHandle().GoPay(_member, this._lines, PayType.储值, string.Empty, string.Empty, Utility.EncryptUtil.Md5(password));
                return br;
            });
            try
            {
                br = await pay;
            }
            finally
            {
                comfirm.Text = "确认支付";
                mask.Dispose();
                _paying = false;
            }
            if (!br.Success)
            {
                // With no first message, a default text is added and the failure voice plays. Then
                // the first message is matched: for example, a server reply containing "操作失败"
                // becomes "储值卡余额不足" with the low-balance voice, while a wrong password keeps its
                // text and only adds a voice.
                if (string.IsNullOrEmpty(br.Message.FirstOrDefault())) {
                    br.Message.Add("支付失败！");
                    new HardwareHandle().AsyncCall(VoiceType.交易失败);
                }
                if (br.Message.FirstOrDefault().Contains("操作失败")) {
                    br.Message.Clear();
                    br.Message.Add("储值卡余额不足");
                    new HardwareHandle().AsyncCall(VoiceType.储值余额不足);
                }
                else if(br.Message.FirstOrDefault().Contains("会员不存在")){
                    br.Message.Clear();
                    br.Message.Add("储值卡不存在");
                    new HardwareHandle().AsyncCall(VoiceType.储值卡不存在);
                }
                else if(br.Message.FirstOrDefault().Contains("密码不正确")){
                    new HardwareHandle().AsyncCall(VoiceType.储值卡密码不正确);
                }
                new MessagePrompt(br.Message.FirstOrDefault()).ShowDialog(this);
                return;
            }
            // Reached only on success; the finish dialog is shown modally with no owner.
            using (FrmPayFinnish f = new FrmPayFinnish())
            {
                f.ShowDialog();
            }
        }
    }
}
