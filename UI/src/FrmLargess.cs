/*
 * Shows a modal gift picker for a checkout's promotions. When the form loads it builds one header
 * and one row per gift from promoteLargess, and the shopper steps each gift's quantity up or down.
 * The − and + handlers write each quantity back into the same LargessItems objects, refresh the
 * promotion header, and keep _sl as the running total across all promotions. Confirming hands that
 * mutated list to TransfEvent subscribers and closes with OK; if nothing is picked, a two-button
 * MessagePrompt must first be answered OK. Both promoteLargess and a TransfEvent handler must be
 * set before the form is shown.
 */
namespace UI {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Model;
    using Utility;
    
    public class FrmLargess : FrmBase {
        
        /// <summary>
        /// Promotions to offer, read once by FrmLargess_Load, so it must be assigned before the
        /// form loads; null leaves the list empty. The + and − buttons overwrite each detail's sl
        /// in place, and Comfirm_Click passes this same list to TransfEvent.
        /// </summary>
        public List<Largess> promoteLargess;
        
        /// <summary>
        /// Receives the promotions list with the picked quantity of each gift held in its detail's
        /// sl.
        /// </summary>
        public delegate void TransfDelegate(List<Largess> result);

        public System.Windows.Forms.Label lblTitle;
        
        private System.Windows.Forms.Label btnExit;
        
        private System.Windows.Forms.Label btnOK;
        
        /// <summary>
        /// Total gifts picked across every promotion, moved by one on each accepted + or − click.
        /// At zero or less, Comfirm_Click asks before paying.
        /// </summary>
        private int _sl;
        
        private System.Windows.Forms.FlowLayoutPanel Main;
        
        /// <summary>
        /// Comfirm_Click invokes this directly, so a handler must be attached before the user can
        /// confirm.
        /// </summary>
        public event TransfDelegate TransfEvent;
        
        private System.ComponentModel.IContainer components;
        
        /// <summary>
        /// After the designer layout, the form is made 1500 tall. Main is anchored top and bottom,
        /// so it stretches by the height gained, and btnOK, docked at the bottom, follows the
        /// bottom edge. Load runs later, so the overflow check in FrmLargess_Load sees the
        /// stretched Main height.
        /// </summary>
        public FrmLargess() {
            this.InitializeComponent();
            this.Height = 1500;
            this._Radius = 80;
        }
        
        /// <summary>
        /// Paying on with no gift picked is allowed only if the prompt returns OK. Any other result
        /// (Cancel, or No from its close icon or Escape) leaves this form open so the shopper can
        /// still pick.
        /// </summary>
        private void Comfirm_Click(object sender, System.EventArgs e) {
            if (_sl <= 0) {
                using (MessagePrompt msg = new MessagePrompt("未选择赠品，确定支付吗？", false, false, "确认", "取消", 5)) {
                    if (msg.ShowDialog(this) != DialogResult.OK) {
                        return;
                    }
                }
            }
            this.TransfEvent(this.promoteLargess);
            // On a form shown with ShowDialog, setting DialogResult closes it and makes ShowDialog
            // return OK.
            this.DialogResult = DialogResult.OK;
        }
        
        /// <summary>
        /// Closes without setting DialogResult and without raising TransfEvent, so no picks are
        /// handed back.
        /// </summary>
        private void Close_Click(object sender, System.EventArgs e) {
            this.Close();
        }
        
        /// <summary>
        /// Main is a FlowLayoutPanel, so the Location values set here are replaced by the flow
        /// order. Each panel is 840 wide, the width of Main, so each one lands on its own line: a
        /// promotion header followed by its gift rows.
        /// </summary>
        private void FrmLargess_Load(object sender, System.EventArgs e) {
            if (this.promoteLargess == null) {
                return;
            }
            foreach (Largess item in this.promoteLargess) {
                // Header panel: a red block 300 wide starting at x 25 shows the style name and the
                // picked count, then the rule name runs from x 325 to 810.
                Panel P1 = new Panel();
                Label lblCXRule = new Label();
                Label lblCXName = new Label();
                P1.Controls.Add(lblCXRule);
                P1.Controls.Add(lblCXName);
                P1.BackColor = System.Drawing.Color.FromArgb(242, 242, 242);
                P1.Location = new System.Drawing.Point(0, 0);
                P1.Margin = new Padding(0);
                P1.Name = "P1";
                P1.Size = new System.Drawing.Size(840, 120);
                P1.TabIndex = 2;
                lblCXRule.BackColor = System.Drawing.Color.Red;
                lblCXRule.Font = new System.Drawing.Font("微软雅黑", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
                lblCXRule.ForeColor = System.Drawing.Color.White;
                lblCXRule.Location = new System.Drawing.Point(25, 25);
                lblCXRule.Margin = new Padding(0);
                lblCXRule.Name = "lblCXRule";
                lblCXRule.Size = new System.Drawing.Size(300, 70);
                lblCXRule.TabIndex = 0;
                // The header shows how many gifts of this promotion are picked, none when the form
                // loads.
                lblCXRule.Text = string.Format("{0}，已选{1}件", item.ls_cx_style_name, item.LargessDetails.Sum(t => t.sl));
                lblCXRule.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                lblCXName.BackColor = System.Drawing.Color.Transparent;
                lblCXName.Font = new System.Drawing.Font("微软雅黑", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
                lblCXName.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
                lblCXName.Location = new System.Drawing.Point(325, 25);
                lblCXName.Margin = new Padding(0);
                lblCXName.Name = "lblCXName";
                lblCXName.Padding = new Padding(10, 0, 0, 0);
                lblCXName.Size = new System.Drawing.Size(485, 70);
                lblCXName.TabIndex = 0;
                lblCXName.Text = item.ls_cx_rule_name;
                lblCXName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                this.Main.Controls.Add(P1);
                // One row 160 tall per gift. The top half holds the picture (0–200) and the name
                // (200–840). The bottom half holds the sale price (200–325), the struck-out
                // regular price (325–580), then −, count and + starting at 580, 660 and 760.
                foreach (Model.LargessItems detail in item.LargessDetails) {
                    Panel P2 = new Panel();
                    Label lblPicture = new Label();
                    Label lblItemName = new Label();
                    Label btnDel = new Label();
                    Label txtNum = new Label();
                    Label lblSalePrice = new Label();
                    Label btnAdd = new Label();
                    Label lblPrice = new Label();
                    P2.Controls.Add(lblPicture);
                    P2.Controls.Add(lblItemName);
                    P2.Controls.Add(btnDel);
                    P2.Controls.Add(txtNum);
                    P2.Controls.Add(lblSalePrice);
                    P2.Controls.Add(btnAdd);
                    P2.Controls.Add(lblPrice);
                    P2.Location = new System.Drawing.Point(0, 120);
                    P2.Margin = new Padding(0, 0, 0, 1);
                    P2.Name = "P2";
                    P2.Size = new System.Drawing.Size(840, 160);
                    // Before adding a row, this checks whether the last control added (at least
                    // the header) plus this row would reach past Main's height. If so, Main is
                    // widened by the scroll bar width so the vertical scroll bar sits beside the
                    // 840-wide rows instead of over them. Example for a Main 700 tall: header
                    // 0–120, rows at 120, 281 and 442, the third ending at 602. A fourth row gives
                    // 602+160=762>700 and triggers the widening; a third gave 441+160=601 and did
                    // not.
                    if (Main.Controls[Main.Controls.Count - 1].Bottom + P2.Height > Main.Height) Main.Width = 840 + SystemInformation.VerticalScrollBarWidth;
                    P2.TabIndex = 1;
                    lblPicture.BackColor = System.Drawing.Color.White;
                    lblPicture.Font = new System.Drawing.Font("微软雅黑", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
                    lblPicture.ForeColor = System.Drawing.Color.White;
                    lblPicture.Image = global::UI.Properties.Resources.image_default;
                    lblPicture.Location = new System.Drawing.Point(0, 0);
                    lblPicture.Margin = new Padding(0);
                    lblPicture.Name = "lblPicture";
                    lblPicture.Size = new System.Drawing.Size(200, 160);
                    lblPicture.TabIndex = 0;
                    lblPicture.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    lblItemName.BackColor = System.Drawing.Color.White;
                    lblItemName.Font = new System.Drawing.Font("微软雅黑", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
                    lblItemName.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
                    lblItemName.Location = new System.Drawing.Point(200, 0);
                    lblItemName.Margin = new Padding(0);
                    lblItemName.Name = "lblItemName";
                    lblItemName.Padding = new Padding(10, 0, 0, 0);
                    lblItemName.Size = new System.Drawing.Size(640, 80);
                    lblItemName.TabIndex = 0;
                    lblItemName.Text = detail.mc;
                    lblItemName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    btnDel.BackColor = System.Drawing.Color.White;
                    btnDel.Font = new System.Drawing.Font("微软雅黑", 40F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
                    btnDel.Image = global::UI.Properties.Resources.btnDel;
                    btnDel.ForeColor = System.Drawing.Color.White;
                    btnDel.Location = new System.Drawing.Point(580, 80);
                    btnDel.Margin = new Padding(0);
                    btnDel.Name = "btnDel";
                    btnDel.Size = new System.Drawing.Size(80, 80);
                    btnDel.TabIndex = 0;
                    btnDel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    // − handler: reads the count back from txtNum, where unparsable text counts as
                    // 0, and stops at 0. Otherwise it stores the lower count in this row's detail,
                    // lowers the shared _sl and re-sums the header. It captures this row's txtNum
                    // and detail and its promotion's header label, so a click touches only those.
                    btnDel.Click += new EventHandler((_o, _e) => {
                        int value;
                        int.TryParse(txtNum.Text, out value);
                        if (value <= 0) { return; }
                        value--;
                        txtNum.Text = value.ToString();
                        detail.sl = value;
                        _sl--;
                        lblCXRule.Text = string.Format("{0}，已选{1}件", item.ls_cx_style_name, item.LargessDetails.Sum(t => t.sl));
                    });
                    btnAdd.BackColor = System.Drawing.Color.White;
                    btnAdd.Font = new System.Drawing.Font("微软雅黑", 40F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
                    btnAdd.Image = global::UI.Properties.Resources.btnAdd;
                    btnAdd.ForeColor = System.Drawing.Color.White;
                    btnAdd.Location = new System.Drawing.Point(760, 80);
                    btnAdd.Margin = new Padding(0);
                    btnAdd.Name = "btnAdd";
                    btnAdd.Size = new System.Drawing.Size(80, 80);
                    btnAdd.TabIndex = 0;
                    btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    // + handler: the cap is the promotion's id_sl_largess, applied to each gift
                    // row on its own rather than to the promotion's total. Example with
                    // id_sl_largess 2: clicks take a row from 0 to 1 to 2, and a third click
                    // returns. A second row of the same promotion can also reach 2, making the
                    // header show 4.
                    btnAdd.Click += new EventHandler((_o, _e) => {
                        int value;
                        int.TryParse(txtNum.Text, out value);
                        if (value >= item.id_sl_largess) { return; }
                        value++;
                        txtNum.Text = value.ToString();
                        detail.sl = value;
                        _sl++;
                        lblCXRule.Text = string.Format("{0}，已选{1}件", item.ls_cx_style_name, item.LargessDetails.Sum(t => t.sl));
                    });
                    txtNum.BackColor = System.Drawing.Color.White;
                    txtNum.Font = new System.Drawing.Font("微软雅黑", 40F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
                    txtNum.Location = new System.Drawing.Point(660, 80);
                    txtNum.ForeColor = System.Drawing.Color.FromArgb(255, 102, 0);
                    txtNum.Margin = new Padding(0);
                    txtNum.Name = "txtNum";
                    txtNum.Size = new System.Drawing.Size(100, 80);
                    txtNum.TabIndex = 0;
                    // Every row starts at 0 whatever detail.sl holds, and both handlers count from
                    // this text.
                    txtNum.Text = "0";
                    txtNum.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    lblSalePrice.BackColor = System.Drawing.Color.White;
                    lblSalePrice.Font = new System.Drawing.Font("微软雅黑", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
                    lblSalePrice.ForeColor = System.Drawing.Color.FromArgb(255, 102, 0);
                    lblSalePrice.Location = new System.Drawing.Point(200, 80);
                    lblSalePrice.Margin = new Padding(0);
                    lblSalePrice.Name = "lblSalePrice";
                    lblSalePrice.Padding = new Padding(10, 0, 0, 0);
                    lblSalePrice.Size = new System.Drawing.Size(125, 80);
                    lblSalePrice.TabIndex = 0;
                    // The sale price comes from the promotion's id_dj_largess, so it is the same
                    // on each of its rows. The struck-out price beside it is the gift's own
                    // per-unit price and unit.
                    lblSalePrice.Text = string.Format("¥{0}", item.id_dj_largess.Digit(2));
                    lblSalePrice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    lblPrice.BackColor = System.Drawing.Color.White;
                    lblPrice.Font = new System.Drawing.Font("微软雅黑", 24F, System.Drawing.FontStyle.Strikeout, System.Drawing.GraphicsUnit.Pixel);
                    lblPrice.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
                    lblPrice.Location = new System.Drawing.Point(325, 80);
                    lblPrice.Margin = new Padding(0);
                    lblPrice.Name = "lblPrice";
                    lblPrice.Padding = new Padding(10, 0, 0, 0);
                    lblPrice.Size = new System.Drawing.Size(255, 80);
                    lblPrice.TabIndex = 0;
                    lblPrice.Text = string.Format("¥{0}/{1}", detail.dj_ls.Digit(2), detail.dw);
                    lblPrice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    this.Main.Controls.Add(P2);
                }
            }
        }
        
        /// <summary>
        /// Releases the designer container, if any, before the base form's own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if ((disposing && (components != null))) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Designer layout: the title, a close icon at the top right, the pay button docked along
        /// the bottom, and the scrolling Main list at (50,150), 840 by 700, in a 940 by 1000 client
        /// area. It also wires Load to FrmLargess_Load, which fills Main.
        /// </summary>
        private void InitializeComponent() {
			this.lblTitle = new System.Windows.Forms.Label();
			this.btnExit = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Label();
			this.Main = new System.Windows.Forms.FlowLayoutPanel();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.AutoSize = true;
			this.lblTitle.BackColor = System.Drawing.Color.Transparent;
			this.lblTitle.Font = new System.Drawing.Font("微软雅黑", 48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.lblTitle.Location = new System.Drawing.Point(70, 64);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(219, 62);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "选择赠品";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnExit
			// 
			this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnExit.BackColor = System.Drawing.Color.Transparent;
			this.btnExit.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnExit.ForeColor = System.Drawing.Color.Transparent;
			this.btnExit.Image = global::UI.Properties.Resources.close;
			this.btnExit.Location = new System.Drawing.Point(810, 60);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(70, 70);
			this.btnExit.TabIndex = 0;
			this.btnExit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnExit.Click += new System.EventHandler(this.Close_Click);
			// 
			// btnOK
			// 
			this.btnOK.BackColor = System.Drawing.Color.Transparent;
			this.btnOK.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.btnOK.Font = new System.Drawing.Font("微软雅黑", 48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.btnOK.ForeColor = System.Drawing.Color.White;
			this.btnOK.Image = global::UI.Properties.Resources.button_d;
			this.btnOK.Location = new System.Drawing.Point(0, 850);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(940, 150);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "去支付";
			this.btnOK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnOK.Click += new System.EventHandler(this.Comfirm_Click);
			// 
			// Main
			// 
			this.Main.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
			this.Main.AutoScroll = true;
			this.Main.BackColor = System.Drawing.Color.White;
			this.Main.Location = new System.Drawing.Point(50, 150);
			this.Main.Name = "Main";
			this.Main.Size = new System.Drawing.Size(840, 700);
			this.Main.TabIndex = 0;
			// 
			// FrmLargess
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(940, 1000);
			this.Controls.Add(this.Main);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblTitle);
			this.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.KeyPreview = true;
			this.Name = "FrmLargess";
			this.Text = "输入条码";
			this.Load += new System.EventHandler(this.FrmLargess_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

        }
    }
}
