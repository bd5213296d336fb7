using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace UI
{
    /// <summary>
    /// 选项列表：每个条目一行按钮，点击后以 (键, 值) 触发 TransfEvent 并关闭。
    /// </summary>
    public class FrmSettingPrint : FrmBase
    {
        public delegate void TransfDelegate(string key, string value);

        public event TransfDelegate TransfEvent;

        /// <summary>
        /// 每行高度
        /// </summary>
        private const int RowHeight = 58;

        private readonly List<Label> rows = new List<Label>();

        public FrmSettingPrint(Dictionary<string, string> items)
        {
            this.BackColor = Color.White;
            this.Padding = new Padding(1);
            this.ShowInTaskbar = false;
            foreach (var item in items)
            {
                Label row = new Label()
                {
                    Text = item.Key,
                    Tag = item.Value,
                    Dock = DockStyle.Top,
                    Height = RowHeight,
                    Font = new Font(Utility.PublicUtil.DefaultFontName, 24F, FontStyle.Regular, GraphicsUnit.Pixel),
                    ForeColor = Color.FromArgb(41, 45, 144),
                    BackColor = Color.White,
                    BorderStyle = BorderStyle.FixedSingle,
                };
                row.Click += Row_Click;
                rows.Add(row);
            }
            // Dock=Top 的控件后加的排在上面，倒序加入使显示顺序与字典一致
            for (int i = rows.Count - 1; i >= 0; i--)
            {
                this.Controls.Add(rows[i]);
            }
            this.ClientSize = new Size(300, rows.Count * RowHeight + this.Padding.Vertical);
        }

        /// <summary>
        /// 行文字的对齐方式
        /// </summary>
        public ContentAlignment TextAlign
        {
            get { return rows.Count > 0 ? rows[0].TextAlign : ContentAlignment.MiddleLeft; }
            set { rows.ForEach(t => t.TextAlign = value); }
        }

        private void Row_Click(object sender, EventArgs e)
        {
            Label row = (Label)sender;
            TransfEvent?.Invoke(row.Text, row.Tag as string);
            this.Close();
        }
    }
}
