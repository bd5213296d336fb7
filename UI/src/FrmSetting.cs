/*
 * Settings dialog built as a scrolling single-column list of check and text rows, each preloaded
 * from the ts_local rows read once in the constructor. Value returns an empty string for a missing
 * code, and Part splits a pipe-separated value into segments. Save_Click validates the numbers and
 * the duty times, then builds fourteen code/value pairs. Pipe values reuse their stored first
 * segment through WithFlag, and all pairs are written with one AddRang call. The door-login button
 * checks credentials on a worker task and, on success, stores the door mode and address
 * immediately, separately from Save.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BLL;
using Model;

namespace UI
{
    /// <summary>
    /// 本机设置（登录页齿轮）：编辑 ts_local 中自助收银读取的 self_set_* 设置、微信刷脸支付开关与远程开门设置，保存回 ts_local。
    /// “标志|值”形式的设置只改值，保留原有的标志（没有时为 1）。
    /// </summary>
    public class FrmSetting : FrmBase
    {
        /// <summary>
        /// Shared width of every row and of the door-login button, so all entries line up in the
        /// panel.
        /// </summary>
        private const int RowWidth = 770;

        private readonly Ts_LocalBLL localBLL = new Ts_LocalBLL();
        /// <summary>
        /// Snapshot taken once in the constructor; Value and WithFlag read only this list, so
        /// writes made later in the session do not change what they return.
        /// </summary>
        private readonly List<Ts_Local> locals;
        private readonly FlowLayoutPanel rows;

        private readonly CheckBoxEx chkBarcode;
        private readonly CheckBoxEx chkJjsp;
        private readonly CheckBoxEx chkGwd;
        private readonly TextBoxEx txtAutoCancel;
        private readonly TextBoxEx txtPayWait;
        private readonly CheckBoxEx chkPrint;
        private readonly TextBoxEx txtPrinter;
        private readonly TextBoxEx txtTemplate;
        private readonly TextBoxEx txtSsd;
        private readonly CheckBoxEx chkFacePay;
        private readonly CheckBoxEx chkYrzs;
        private readonly TextBoxEx txtYrzsDays;
        private readonly TextBoxEx txtYrzsBegin;
        private readonly TextBoxEx txtYrzsEnd;
        private readonly CheckBoxEx chkRemoteDoor;
        private readonly TextBoxEx txtDoorUrl;
        private readonly TextBoxEx txtStoreUrl;
        private readonly TextBoxEx txtDoorAccount;
        private readonly TextBoxEx txtDoorPwd;

        public FrmSetting()
        {
            this.BackColor = Color.White;
            this.ClientSize = new Size(940, 1800);
            this.Padding = new Padding(70, 20, 70, 40);
            this._Radius = 80;
            this.Text = "本机设置";
            locals = localBLL.Get();

            // TopDown with WrapContents off keeps a single column; AutoScroll adds a scrollbar
            // once the rows exceed the panel height.
            rows = new FlowLayoutPanel()
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false,
                AutoScroll = true,
            };
            Label btnSave = new Label()
            {
                Dock = DockStyle.Bottom,
                Height = 120,
                Image = Properties.Resources.button,
                BackColor = Color.FromArgb(255, 102, 0),
                Text = "保存",
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(Utility.PublicUtil.DefaultFontName, 48F, FontStyle.Regular, GraphicsUnit.Pixel),
                ForeColor = Color.White,
            };
            btnSave.Click += Save_Click;

            // Only an explicit "0" turns these three off, so a missing code, which reads as an
            // empty string, shows as checked.
            chkBarcode = AddCheck("手动输入条码", Value("self_set_barcode") != "0");
            chkJjsp = AddCheck("加减商品数量", Value("self_set_jjsp") != "0");
            chkGwd = AddCheck("购物袋按钮", Value("self_set_ffgwd") != "0");
            txtAutoCancel = AddText("自动取消(秒) ", "无操作多少秒后取消交易", Value("self_set_autocancel"));
            txtPayWait = AddText("支付等待(秒) ", "扫码支付查询结果的时长", Value("self_set_paywait"));
            // Printing counts as on when the second segment is "2": "1|2" checks the box, while
            // "1|1" or a value without a pipe does not.
            chkPrint = AddCheck("打印小票", Part(Value("self_set_is_print"), 1) == "2");
            txtPrinter = AddText("打印机 ", "为空时用默认打印机", Part(Value("self_set_printer"), 1));
            txtTemplate = AddText("小票模板 ", "模板编号，为空时用固定格式", Part(Value("self_set_template_id"), 1));
            // A stored "0" in the second segment is shown as an empty box; Save writes "0" back
            // when the box is left empty.
            txtSsd = AddText("信号灯串口 ", "如 COM1，为空时不用信号灯", NoZero(Part(Value("self_set_is_ssd"), 1)));
            chkFacePay = AddCheck("微信刷脸支付", Value("facepay_wx_is_link") == "1");
            // Four segments are read: flag, days, start, end; e.g. "1|12345|08:00|20:00" checks
            // the box and fills all three text rows.
            string yrzs = Value("self_set_is_yrzs");
            chkYrzs = AddCheck("有人值守", Part(yrzs, 0) == "1");
            txtYrzsDays = AddText("值守星期 ", "1-7，如 12345", Part(yrzs, 1));
            txtYrzsBegin = AddText("值守开始 ", "HH:mm，如 08:00", Part(yrzs, 2));
            txtYrzsEnd = AddText("值守结束 ", "HH:mm，如 20:00", Part(yrzs, 3));
            chkRemoteDoor = AddCheck("远程开门", Value("self_set_open_type") == "1");
            txtDoorUrl = AddText("开门服务 ", "远程开门服务地址", Value("self_set_open_address"));
            txtStoreUrl = AddText("门店服务 ", "自助门店服务地址（离店二维码、开门）", Value("selftstoreserviceadress"));
            // Account and password always start empty and are not part of Save; only the
            // door-login button uses them.
            txtDoorAccount = AddText("开门账号 ", "远程开门账号", "");
            txtDoorPwd = AddText("开门密码 ", "远程开门密码", "");
            txtDoorPwd.PasswordChar = '●';
            Label btnDoorLogin = new Label()
            {
                Size = new Size(RowWidth, 90),
                Text = "远程开门登录",
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(Utility.PublicUtil.DefaultFontName, 36F, FontStyle.Regular, GraphicsUnit.Pixel),
                ForeColor = Color.White,
                BackColor = Color.FromArgb(0x55, 0x9b, 0xe1),
            };
            btnDoorLogin.Click += DoorLogin_Click;
            // Added after all setting rows, so it is the last entry in the list.
            rows.Controls.Add(btnDoorLogin);

            this.Controls.Add(rows);
            this.Controls.Add(btnSave);
            AddTitleBar("本机设置", 90, ContentAlignment.TopLeft);
        }

        private string Value(string bm)
        {
            // The first row with the code wins; a missing row or a null value gives an empty
            // string, so Part never receives null.
            return locals.FirstOrDefault(t => t.bm == bm)?.value ?? string.Empty;
        }

        /// <summary>
        /// “a|b|c”的第 index 段，没有时为空
        /// </summary>
        private static string Part(string value, int index)
        {
            // Without a pipe, index 0 is the whole string: Part("abc", 0) is "abc" and Part("abc",
            // 1) is empty.
            string[] parts = value.Split('|');
            return parts.Length > index ? parts[index] : string.Empty;
        }

        private static string NoZero(string value)
        {
            return value == "0" ? string.Empty : value;
        }

        /// <summary>
        /// 以原设置的标志段（没有时为 1）拼上新值
        /// </summary>
        private string WithFlag(string bm, string value)
        {
            // Trace: stored "2|x" gives flag "2", so WithFlag(bm, "COM1") returns "2|COM1"; stored
            // "0" has no pipe and stored "|x" has an empty flag, so both give "1|COM1".
            string flag = Part(Value(bm), 0);
            if (string.IsNullOrEmpty(flag) || !Value(bm).Contains("|"))
            {
                flag = "1";
            }
            return flag + "|" + value;
        }

        private CheckBoxEx AddCheck(string title, bool value)
        {
            CheckBoxEx check = new CheckBoxEx() { Width = RowWidth, Title = title, TitleWidth = 300, Value = value };
            rows.Controls.Add(check);
            return check;
        }

        private TextBoxEx AddText(string title, string prompt, string value)
        {
            TextBoxEx text = new TextBoxEx() { Width = RowWidth, Title = title, Prompt = prompt, Value = value };
            rows.Controls.Add(text);
            return text;
        }

        private void Save_Click(object sender, EventArgs e)
        {
            int autocancel, paywait;
            // Auto-cancel is required: empty, non-numeric, zero or negative input stops the save
            // before anything is written.
            if (!int.TryParse(txtAutoCancel.Value.Trim(), out autocancel) || autocancel <= 0)
            {
                Prompt("自动取消秒数应为正整数");
                return;
            }
            string paywaitText = txtPayWait.Value.Trim();
            // Pay-wait may be left empty and is then saved as an empty string; any other entry
            // must be a positive integer.
            if (paywaitText != "" && (!int.TryParse(paywaitText, out paywait) || paywait <= 0))
            {
                Prompt("支付等待秒数应为正整数");
                return;
            }
            string begin = txtYrzsBegin.Value.Trim();
            string end = txtYrzsEnd.Value.Trim();
            DateTime time;
            // Start and end are checked only while the duty box is checked; the parsed time itself
            // is discarded. The days text is saved as typed, without checks.
            if (chkYrzs.Value && (!DateTime.TryParseExact(begin, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out time)
                || !DateTime.TryParseExact(end, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out time)))
            {
                Prompt("值守时间应为 HH:mm");
                return;
            }
            string ssd = txtSsd.Value.Trim();
            // Check boxes map to "1"/"0", except printing, whose second segment becomes "2" or
            // "1". The duty setting is rebuilt from all four parts rather than through WithFlag,
            // so its first segment follows the check box.
            List<Ts_Local> list = new List<Ts_Local>()
            {
                new Ts_Local() { bm = "self_set_barcode", value = chkBarcode.Value ? "1" : "0" },
                new Ts_Local() { bm = "self_set_jjsp", value = chkJjsp.Value ? "1" : "0" },
                new Ts_Local() { bm = "self_set_ffgwd", value = chkGwd.Value ? "1" : "0" },
                new Ts_Local() { bm = "self_set_autocancel", value = autocancel.ToString() },
                new Ts_Local() { bm = "self_set_paywait", value = paywaitText },
                new Ts_Local() { bm = "self_set_is_print", value = WithFlag("self_set_is_print", chkPrint.Value ? "2" : "1") },
                new Ts_Local() { bm = "self_set_printer", value = WithFlag("self_set_printer", txtPrinter.Value.Trim()) },
                new Ts_Local() { bm = "self_set_template_id", value = WithFlag("self_set_template_id", txtTemplate.Value.Trim()) },
                new Ts_Local() { bm = "self_set_is_ssd", value = WithFlag("self_set_is_ssd", ssd == "" ? "0" : ssd) },
                new Ts_Local() { bm = "facepay_wx_is_link", value = chkFacePay.Value ? "1" : "0" },
                new Ts_Local() { bm = "self_set_is_yrzs", value = string.Join("|", chkYrzs.Value ? "1" : "0", txtYrzsDays.Value.Trim(), begin, end) },
                new Ts_Local() { bm = "self_set_open_type", value = chkRemoteDoor.Value ? "1" : "0" },
                new Ts_Local() { bm = "self_set_open_address", value = DoorUrl() },
                new Ts_Local() { bm = "selftstoreserviceadress", value = txtStoreUrl.Value.Trim() },
            };
            // All fourteen pairs go in one call; the locals snapshot is not refreshed afterwards.
            localBLL.AddRang(list);
            Log.Info("保存本机设置");
            // The prompt is modal, so DialogResult is set only after it has been dismissed.
            Prompt("保存成功");
            // Setting DialogResult ends the dialog: Mono ignores a Close made while the modal owner
            // (FrmLogin) is the active form.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 远程开门服务地址：接口路径直接接在其后，故以“/”结尾
        /// </summary>
        private string DoorUrl()
        {
            string url = txtDoorUrl.Value.Trim();
            // Appends a slash only when missing, e.g. "abc" becomes "abc/"; an empty entry stays
            // empty, so no lone "/" is stored.
            return url == "" || url.EndsWith("/") ? url : url + "/";
        }

        private async void DoorLogin_Click(object sender, EventArgs e)
        {
            string url = DoorUrl();
            string account = txtDoorAccount.Value.Trim();
            string pwd = txtDoorPwd.Value.Trim();
            // All three are required; the address has already passed through DoorUrl, so it ends
            // with "/".
            if (url == "" || account == "" || pwd == "")
            {
                Prompt("请填写开门服务地址、账号和密码");
                return;
            }
            // The login call runs on the thread pool; the await resumes on the UI thread, so the
            // check box below can be set directly.
            BaseResult br = await Task.Run(() => new SelfStoreBLL().GeRemoteOpenDoorLogin(url, account, pwd));
            if (br.Success)
            {
                // On success the door mode and address are written at once, without Save; the
                // account and password are not stored.
                localBLL.AddRang(new List<Ts_Local>()
                {
                    new Ts_Local() { bm = "self_set_open_type", value = "1" },
                    new Ts_Local() { bm = "self_set_open_address", value = url },
                });
                chkRemoteDoor.Value = true;
            }
            // The first message from the server is preferred; otherwise a fixed pass or fail text
            // is shown.
            Prompt(br.Message.FirstOrDefault() ?? (br.Success ? "验证通过" : "验证失败"));
        }

        private void Prompt(string text)
        {
            using (MessagePrompt prompt = new MessagePrompt(text, 5))
            {
                prompt.ShowDialog(this);
            }
        }
    }
}
