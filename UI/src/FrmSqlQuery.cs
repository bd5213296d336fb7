/*
 * Runs whatever SQL the user types into the multiline box through SQLiteHelper and shows the
 * results of a select in the grid. Query_Click decides the kind of statement from the text and
 * picks one of two database paths by table-name prefix. F5 and the run label both call it, and
 * Escape closes the window. Change statements need a confirmation first, and any exception from
 * either path is logged and shown to the user instead of propagating.
 */
namespace UI
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Utility;

    /// <summary>
    /// Maintenance window that runs typed SQL against either the bill database or the main sales
    /// database.
    /// </summary>
    public class FrmSqlQuery : FrmBase
    {
        /// <summary>
        /// Assigned here and not read anywhere in this form.
        /// </summary>
        private int tab = 1;
        /// <summary>
        /// The main database path is read from PublicUtil.DbPath once, when the form is
        /// constructed, so a later change to DbPath does not affect an open form.
        /// </summary>
        private readonly string conn_main = Utility.PublicUtil.DbPath;
        /// <summary>
        /// The bill database sits in the Data folder under the application's base directory.
        /// </summary>
        private readonly string conn_bill = AppDomain.CurrentDomain.BaseDirectory + @"Data\yposbill.db";
        private IContainer components;
        private DataGridView dataGridView1;
        private LabelEx btnRun;
        private Panel lblText;
        private Panel lblText1;
        private Panel lblText2;
        private TitleEx titleEx1;
        private TextBox textBox1;

        public FrmSqlQuery()
        {
            this.InitializeComponent();
            this.titleEx1.Text = "请输入查询的脚本或更新删除的脚本";
        }

        private void Exit_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            DataGridViewCellStyle style = new DataGridViewCellStyle();
            DataGridViewCellStyle style2 = new DataGridViewCellStyle();
            DataGridViewCellStyle style3 = new DataGridViewCellStyle();
            DataGridViewCellStyle style4 = new DataGridViewCellStyle();
            DataGridViewCellStyle style5 = new DataGridViewCellStyle();
            this.textBox1 = new TextBox();
            this.dataGridView1 = new DataGridView();
            this.btnRun = new LabelEx();
            this.lblText1 = new Panel();
            this.lblText2 = new Panel();
            this.lblText = new Panel();
            this.titleEx1 = new TitleEx();
            ((ISupportInitialize)this.dataGridView1).BeginInit();
            this.lblText1.SuspendLayout();
            this.lblText2.SuspendLayout();
            this.lblText.SuspendLayout();
            base.SuspendLayout();
            this.textBox1.BackColor = Color.White;
            this.textBox1.BorderStyle = BorderStyle.None;
            this.textBox1.Dock = DockStyle.Fill;
            this.textBox1.Font = new Font("微软雅黑", 12f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.textBox1.ForeColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.textBox1.Location = new Point(1, 1);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(0x3d2, 0x8a);
            this.textBox1.TabIndex = 0;
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToOrderColumns = true;
            style.BackColor = Color.White;
            this.dataGridView1.AlternatingRowsDefaultCellStyle = style;
            this.dataGridView1.BackgroundColor = Color.White;
            this.dataGridView1.BorderStyle = BorderStyle.None;
            this.dataGridView1.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
            this.dataGridView1.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            style2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            style2.BackColor = Color.WhiteSmoke;
            style2.Font = new Font("微软雅黑", 14f, FontStyle.Regular, GraphicsUnit.Pixel);
            style2.ForeColor = Color.FromArgb(0x33, 0x33, 0x33);
            style2.SelectionBackColor = Color.WhiteSmoke;
            style2.SelectionForeColor = SystemColors.HighlightText;
            style2.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = style2;
            this.dataGridView1.ColumnHeadersHeight = 0x25;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            style3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style3.BackColor = Color.FromArgb(0xf9, 0xf9, 0xf9);
            style3.Font = new Font("微软雅黑", 14f, FontStyle.Regular, GraphicsUnit.Pixel);
            style3.ForeColor = Color.FromArgb(0x33, 0x33, 0x33);
            style3.SelectionBackColor = Color.FromArgb(0xff, 0xf6, 0xed);
            style3.SelectionForeColor = Color.FromArgb(0x33, 0x33, 0x33);
            style3.WrapMode = DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = style3;
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.EnableHeadersVisualStyles = false;
            this.dataGridView1.GridColor = Color.FromArgb(0xc6, 0xce, 0xdb);
            this.dataGridView1.Location = new Point(1, 1);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            style4.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style4.BackColor = Color.White;
            style4.Font = new Font("微软雅黑", 14f, FontStyle.Regular, GraphicsUnit.Pixel);
            style4.ForeColor = Color.FromArgb(0x33, 0x33, 0x33);
            style4.SelectionBackColor = Color.FromArgb(0xf9, 0xf9, 0xf9);
            style4.SelectionForeColor = SystemColors.HighlightText;
            style4.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = style4;
            this.dataGridView1.RowHeadersVisible = false;
            style5.BackColor = Color.FromArgb(0xf4, 0xf6, 0xfb);
            this.dataGridView1.RowsDefaultCellStyle = style5;
            this.dataGridView1.RowTemplate.DefaultCellStyle.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.dataGridView1.RowTemplate.Height = 0x20;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new Size(0x3d2, 0x210);
            this.dataGridView1.TabIndex = 1;
            this.btnRun._BackColor = Color.FromArgb(0x55, 0x9b, 0xe1);
            this.btnRun._Border = 0;
            this.btnRun._BorderColor = Color.Transparent;
            this.btnRun._Radius = 15;
            this.btnRun.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnRun.Font = new Font("微软雅黑", 14f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.btnRun.ForeColor = Color.White;
            this.btnRun.Location = new Point(880, 700);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new Size(110, 40);
            this.btnRun.TabIndex = 1;
            this.btnRun.Text = "执行/查询(F5)";
            this.btnRun.TextAlign = ContentAlignment.MiddleCenter;
            this.btnRun.Click += new EventHandler(this.Query_Click);
            this.lblText1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblText1.BackColor = Color.Gainsboro;
            this.lblText1.Controls.Add(this.textBox1);
            this.lblText1.Location = new Point(10, 10);
            this.lblText1.Name = "lblText1";
            this.lblText1.Padding = new Padding(1);
            this.lblText1.Size = new Size(980, 140);
            this.lblText1.TabIndex = 0;
            this.lblText2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblText2.BackColor = Color.Gainsboro;
            this.lblText2.Controls.Add(this.dataGridView1);
            this.lblText2.Location = new Point(10, 160);
            this.lblText2.Name = "lblText2";
            this.lblText2.Padding = new Padding(1);
            this.lblText2.Size = new Size(980, 530);
            this.lblText2.TabIndex = 1;
            this.lblText.BackColor = Color.White;
            this.lblText.Controls.Add(this.lblText2);
            this.lblText.Controls.Add(this.lblText1);
            this.lblText.Controls.Add(this.btnRun);
            this.lblText.Dock = DockStyle.Fill;
            this.lblText.Location = new Point(0, 50);
            this.lblText.Name = "lblText";
            this.lblText.Size = new Size(0x3e8, 750);
            this.lblText.TabIndex = 0;
            this.titleEx1.BackColor = Color.White;
            this.titleEx1.Dock = DockStyle.Top;
            this.titleEx1.Image = null;
            this.titleEx1.Location = new Point(0, 0);
            this.titleEx1.Name = "titleEx1";
            this.titleEx1.Size = new Size(0x3e8, 50);
            this.titleEx1.TabIndex = 3;
            this.titleEx1.TextAlign = ContentAlignment.MiddleLeft;
            base.AutoScaleDimensions = new SizeF(8f, 20f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.ClientSize = new Size(0x3e8, 800);
            base.Controls.Add(this.lblText);
            base.Controls.Add(this.titleEx1);
            base.Name = "FrmSqlQuery";
            this.Text = "数据库管理";
            ((ISupportInitialize)this.dataGridView1).EndInit();
            this.lblText1.ResumeLayout(false);
            this.lblText1.PerformLayout();
            this.lblText2.ResumeLayout(false);
            this.lblText.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
        {
            // F5 runs the text and Escape closes the window; both keys still reach the base
            // handling afterwards.
            if (keyData == Keys.F5)
            {
                // Query_Click ignores its arguments, so nulls are passed.
                this.Query_Click(null, null);
            }
            else if (keyData == Keys.Escape)
            {
                this.Exit_Click(null, null);
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            try
            {
                // Text that neither starts with select nor mentions delete, update or insert does
                // nothing and shows no prompt. A select that also contains "delete" still runs as
                // a query, because the select test comes first.
                string text = this.textBox1.Text;
                // Statement kind is chosen case-insensitively: text that begins with "select" is
                // run as a query; other text containing delete, update or insert is a change.
                if (text.Trim().ToLower().StartsWith("select"))
                {
                    DataTable data = null;
                    // Text mentioning a table prefix "td_ls_" or "td_pos_" goes to the bill
                    // database; all other text goes to the main one.
                    if (text.ToLower().Contains("td_ls_") || text.ToLower().Contains("td_pos_"))
                    {
                        data = new SQLiteHelper(conn_bill).ExecuteDataTable(text);
                    }
                    else
                    {
                        data = new SQLiteHelper(conn_main).ExecuteDataTable(text);
                    }
                    // Binding the DataTable replaces whatever the grid showed before, and the
                    // columns follow each result's shape.
                    this.dataGridView1.DataSource = data;
                }
                else if ((text.ToLower().Contains("delete") || text.ToLower().Contains("update")) || text.ToLower().Contains("insert"))
                {
                    using (MessagePrompt prompt = new MessagePrompt("执行后可能会造成未知异常，是否继续？", false, false, "继续", "取消",5,""))
                    {
                        // Changes run only after the user picks "继续" in the warning prompt.
                        if (prompt.ShowDialog(this) == DialogResult.OK)
                        {
                            // The same prefix test used for queries routes the change, so "UPDATE
                            // td_pos_x ..." runs on the bill database and "UPDATE goods ..." runs
                            // on the main one.
                            if (text.ToLower().Contains("td_ls_") || text.ToLower().Contains("td_pos_"))
                            {
                                new SQLiteHelper(conn_bill).ExecuteNonQuery(text);
                            }
                            else
                            {
                                new SQLiteHelper(conn_main).ExecuteNonQuery(text);
                            }
                            // Success is reported whenever ExecuteNonQuery returns without
                            // throwing, whatever it changed.
                            using (MessagePrompt prompt2 = new MessagePrompt("执行成功",5))
                            {
                                prompt2.ShowDialog();
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception thrown by the database calls ends up here. Its message is logged
                // and shown, and the grid keeps its previous contents.
                Log.Error(exception.Message);
                using (MessagePrompt prompt3 = new MessagePrompt(exception.Message,5))
                {
                    prompt3.ShowDialog(this);
                    return;
                }
            }
        }
    }
}
