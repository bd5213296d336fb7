/*
 * Builds and refreshes a paged shopping-cart view inside a FlowLayoutPanel. Build creates
 * _pagesize hidden card labels, each holding named child controls, and wires the quantity and
 * remove buttons. Fill binds one page of Line items to those cards, stores the full list in the
 * container's Tag, and updates the sibling "page" and "statistical" panels. Each button handler
 * changes the list, reprices it with the member held in the sibling "function" control's Tag, and
 * calls Fill again. Build must run before Fill, and the static page fields are shared by every
 * container.
 */
using BLL;
using log4net;
using Model;
using Model.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Utility;

namespace UI
{
    public class BuildControls
    {
        private static readonly ILog Log = LogManager.GetLogger("SYSLOG");

        /// <summary>
        /// These BLL instances are static, so every card, handler and container uses the same ones.
        /// </summary>
        static BaseBLL baseBLL = new BaseBLL();
        static AuthenMgrBLL authenMgrBLL = new AuthenMgrBLL();
        static Ts_LocalBLL ts_LocalBLL = new Ts_LocalBLL();
        //每页总数量 
        public static int _pagetotal;

        //每页索引
        public static int _pageindex;

        //每页显示数量
        public static int _pagesize;

        /// <summary>
        /// These four properties read the matching digit settings from the shared baseBLL on each
        /// access. Fill rounds displayed values with them.
        /// </summary>
        public static int _sl_digit => baseBLL.sl_digit;
        public static int _dj_digit => baseBLL.dj_digit;
        public static int _je_digit => baseBLL.je_digit;
        public static int _zk_digit => baseBLL.zk_digit;

        /// <summary>
        /// Creates the card controls only once per container. A container that already has children
        /// is left as it is, so later calls reuse the existing cards.
        /// </summary>
        public static void Build(FlowLayoutPanel container)
        {
            if (container.Controls.Count > 0)
            {
                return;
            }
            else
            {
                container.Controls.Clear();
            }

            var _Height = container.Height;
            var _Width = container.Width;

            // This value is both the card height and the side of the square product image. The
            // text columns start at x = 230, just right of the image.
            var top = 230;

            for (int i = 1; i <= _pagesize; i++)
            {
                var rowTop = 150;

                // The card starts hidden. Fill shows it only when a line is bound to it and puts
                // that Line in the card's Tag.
                var t = new Label()
                {
                    BackgroundImage = Properties.Resources.goods_item,
                    Margin = new Padding(0, 20, 0, 0),
                    Width = _Width,
                    Height = top,
                    Visible = false,
                };
                container.Controls.Add(t);

                var img = new PictureBox()
                {
                    Name = "img",
                    Location = new Point(0, 0),
                    Height = top,
                    Width = top,
                    Padding = new Padding(30),
                    BackColor = Color.Transparent,
                    Image = Properties.Resources.image_default,
                    SizeMode = PictureBoxSizeMode.StretchImage,
                };
                t.Controls.Add(img);

                var tj = new PictureBox()
                {
                    Name = "tj",
                    Location = new Point(0, 0),
                    Height = 50,
                    Width = 80,
                    Padding = new Padding(0),
                    BackColor = Color.Transparent,
                    Image = Properties.Resources.tip_tj,
                    SizeMode = PictureBoxSizeMode.StretchImage,
                    Visible = false
                };
                // The badge is a child of the image, not of the card, so Fill must look for it
                // inside img.Controls.
                img.Controls.Add(tj);

                var mc = new Label()
                {
                    Name = "mc",
                    Text = "名称",
                    Font = new Font(PublicUtil.DefaultFontName, 28f, FontStyle.Regular, GraphicsUnit.Pixel),
                    ForeColor = ColorTranslator.FromHtml("#333333"),
                    Location = new Point(230, 36),
                    Height = 50,
                    Width = 576,
                    BackColor = Color.Transparent,
                    TextAlign = ContentAlignment.MiddleLeft,
                    AutoEllipsis = true,
                };
                t.Controls.Add(mc);

                var bm = new Label()
                {
                    Name = "bm",
                    Font = new Font(PublicUtil.DefaultFontName, 18f, FontStyle.Regular, GraphicsUnit.Pixel),
                    ForeColor = ColorTranslator.FromHtml("#333333"),
                    Location = new Point(230, 92),
                    Height = 30,
                    Width = 576,
                    BackColor = Color.Transparent,
                    TextAlign = ContentAlignment.MiddleLeft,
                    AutoEllipsis = true,
                };
                t.Controls.Add(bm);

                var sc = new Label()
                {
                    Name = "sc",
                    Text = "删除",
                    Font = new Font(PublicUtil.DefaultFontName, 30f, GraphicsUnit.Pixel),
                    ForeColor = ColorTranslator.FromHtml("#333333"),
                    Location = new Point(806, 26),
                    Height = 58,
                    Width = 103,
                    BackColor = Color.Transparent,
                    TextAlign = ContentAlignment.MiddleCenter,
                    Image = Properties.Resources.delete,
                    ImageAlign = ContentAlignment.MiddleCenter,
                    AutoEllipsis = true,
                };
                t.Controls.Add(sc);
                // The remove label gets its Line in its own Tag from Fill, because Delete_Click
                // reads sender.Tag rather than the parent card's Tag.
                sc.Click += Delete_Click;

                var dj = new Label()
                {
                    Name = "dj",
                    Text = "单价",
                    Location = new Point(230, rowTop),
                    Font = new Font(PublicUtil.DefaultFontName, 28f, FontStyle.Regular, GraphicsUnit.Pixel),
                    ForeColor = ColorTranslator.FromHtml("#333333"),
                    AutoSize = true,
                    BackColor = Color.Transparent,
                    TextAlign = ContentAlignment.MiddleRight,
                    AutoEllipsis = true,
                };
                t.Controls.Add(dj);

                // The unit label sits 5 px into the price label's right edge. AutoSize changes the
                // price width when its text changes, so Fill moves this label again after it sets
                // the text.
                var dw = new Label()
                {
                    Name = "dw",
                    Text = "单位",
                    Location = new Point(dj.Location.X + dj.Width - 5, rowTop),
                    Font = new Font(PublicUtil.DefaultFontName, 28f, FontStyle.Regular, GraphicsUnit.Pixel),
                    ForeColor = ColorTranslator.FromHtml("#999999"),
                    AutoSize = true,
                    BackColor = Color.Transparent,
                    TextAlign = ContentAlignment.MiddleLeft,
                    AutoEllipsis = true,
                };
                dw.BringToFront();
                t.Controls.Add(dw);

                var del = new Label()
                {
                    BackColor = System.Drawing.Color.White,
                    Font = new System.Drawing.Font("微软雅黑", 40F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel),
                    Image = global::UI.Properties.Resources.btnDel,
                    ForeColor = System.Drawing.Color.White,
                    Location = new System.Drawing.Point(440, rowTop - 5),
                    Margin = new System.Windows.Forms.Padding(0),
                    Name = "btnDel",
                    Size = new System.Drawing.Size(60, 60),
                    TextAlign = System.Drawing.ContentAlignment.MiddleCenter
                };
                t.Controls.Add(del);
                // Lowers the quantity by one. On a secondary terminal without function permission
                // "75", an authority dialog must return OK first.
                del.Click += (object sender, EventArgs e) =>
                {
                    #region 经理权限
                    if (PUtil.TYPE == PTYPE.副机)
                    {
                        string in_id_gnqxjk = "75";
                        var hasPermission = authenMgrBLL.GetFunctionAuthen(in_id_gnqxjk);
                        if (!hasPermission)
                        {
                            using (var frm = new FrmAuthority())
                            {
                                frm.bm = in_id_gnqxjk;
                                if (frm.ShowDialog((Label)sender) != DialogResult.OK) { return; }
                            }
                        }
                    }
                    #endregion

                    // The card's Tag is the bound Line. The container's Tag holds the full cart
                    // list that Fill stored last.
                    var model = (Line)((Label)sender).Parent.Tag;
                    var list = (List<Line>)container.Tag;

                    if (list.FirstOrDefault(x => x.xh == model.xh) != null)
                    {
                        // A quantity of 1 or less goes to the remove flow, which asks for
                        // confirmation. sc is passed as the sender because its Tag holds the same
                        // Line. Delete_Click runs the permission check again.
                        if (model.sl <= 1)
                        {
                            Delete_Click(sc, e);
                            return;
                        }

                        model.sl--;

                        // Resetting the index keeps a cart that fits on one page at page 0. Fill
                        // recomputes the index only for longer lists.
                        _pageindex = 0;

                        // The sibling "function" control carries the current member in its Tag, or
                        // null. Pricing takes the list by ref and may replace it, so the returned
                        // list is the one passed to Fill.
                        var function = container.Parent.Controls.Find("function", false).FirstOrDefault();
                        Member vipmodel = null;
                        if (function.Tag != null)
                        {
                            vipmodel = function.Tag as Member;
                        }
                        new BLL.PriceFactory().Create().Execute(vipmodel, ref list, false);

                        Fill(container, list);
                    }
                };

                var sl = new Label()
                {
                    Name = "sl",
                    Text = "数量",
                    Font = new Font(PublicUtil.DefaultFontName, 28f, FontStyle.Regular, GraphicsUnit.Pixel),
                    ForeColor = ColorTranslator.FromHtml("#333333"),
                    Height = 50,
                    Width = 155,
                    BackColor = Color.Transparent,
                    Location = new Point(490, rowTop),
                    TextAlign = ContentAlignment.MiddleRight,
                    AutoEllipsis = true
                };
                t.Controls.Add(sl);

                var add = new Label()
                {
                    BackColor = System.Drawing.Color.White,
                    Font = new System.Drawing.Font("微软雅黑", 40F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel),
                    Image = global::UI.Properties.Resources.btnAdd,
                    ForeColor = System.Drawing.Color.White,
                    Location = new System.Drawing.Point(540 + sl.Width, rowTop - 5),
                    Margin = new System.Windows.Forms.Padding(0),
                    Name = "btnAdd",
                    Size = new System.Drawing.Size(60, 60),
                    TextAlign = System.Drawing.ContentAlignment.MiddleCenter
                };
                t.Controls.Add(add);
                // Raises the quantity by one and reprices the cart. No permission check is done.
                // The selected line must still be in the container's list.
                add.Click += (object sender, EventArgs e) =>
                {
                    var model = (Line)((Label)sender).Parent.Tag;
                    var list = (List<Line>)container.Tag;

                    if (list.FirstOrDefault(x => x.xh == model.xh) != null)
                    {
                        model.sl++;

                        _pageindex = 0;

                        var function = container.Parent.Controls.Find("function", false).FirstOrDefault();
                        Member vipmodel = null;
                        if (function.Tag != null)
                        {
                            vipmodel = function.Tag as Member;
                        }
                        new BLL.PriceFactory().Create().Execute(vipmodel, ref list, false);

                        Fill(container, list);
                    }
                };

                var je = new Label()
                {
                    Name = "je",
                    Text = "金额",
                    Location = new Point(745, rowTop),
                    Font = new Font(PublicUtil.DefaultFontName, 28f, FontStyle.Regular, GraphicsUnit.Pixel),
                    ForeColor = ColorTranslator.FromHtml("#F76625"),
                    Height = 50,
                    Width = 175,
                    BackColor = Color.Transparent,
                    TextAlign = ContentAlignment.MiddleRight,
                    AutoEllipsis = true,
                };
                t.Controls.Add(je);
            }
        }

        /// <summary>
        /// When pagelist is given, it is shown in place of lines. Paging, totals and the container
        /// Tag still use lines.
        /// </summary>
        public static void Fill(FlowLayoutPanel container, List<Line> lines, List<Line> pagelist = null)
        {
            var data = lines ?? new List<Line>();

            if (pagelist != null)
            {
                data = pagelist;
            }
            if (data.Count > _pagesize)
            {
                _pageindex = data.Count % _pagesize == 0 ? data.Count / _pagesize - 1 : data.Count / _pagesize;
                data = data.Skip(_pageindex * _pagesize).Take(_pagesize).ToList();
            }

            FileInfo[] files = null;
            // Product pictures are looked up in an SpPic folder under the application directory.
            // With no folder, files stays null and every card gets the default image.
            string dirSpPic = System.AppDomain.CurrentDomain.BaseDirectory + @"SpPic";
            if (Directory.Exists(dirSpPic))
            {
                files = new DirectoryInfo(dirSpPic).GetFiles();
            }
            for (int i = 0; i < container.Controls.Count; i++)
            {
                Line model = null;
                // Cards past the end of the page's data are hidden, not removed.
                if (data.Count > i)
                {
                    model = data[i];
                }

                var label = container.Controls[i];
                if (model == null)
                {
                    label.Visible = false;
                    continue;
                }
                else
                {
                    label.Visible = true;
                }

                var mc = label.Controls.Find("mc", false).FirstOrDefault();
                var bm = label.Controls.Find("bm", false).FirstOrDefault();
                var sc = label.Controls.Find("sc", false).FirstOrDefault();
                var dj = label.Controls.Find("dj", false).FirstOrDefault();
                var dw = label.Controls.Find("dw", false).FirstOrDefault();
                var sl = label.Controls.Find("sl", false).FirstOrDefault();
                var je = label.Controls.Find("je", false).FirstOrDefault();
                var img = label.Controls.Find("img", false).FirstOrDefault();
                var tj = img.Controls.Find("tj", false).FirstOrDefault();
                var btnAdd = label.Controls.Find("btnAdd", false).FirstOrDefault();
                var btnDel = label.Controls.Find("btnDel", false).FirstOrDefault();

                // The setting is read once for each visible card. The plus and minus buttons stay
                // visible unless the stored value is exactly "0", and a missing setting shows
                // them.
                string jjsp = ts_LocalBLL.GetItem("self_set_jjsp")?.value;
                btnAdd.Visible = btnDel.Visible = jjsp != "0";

                label.Tag = model;
                bm.Text = model.barcode;
                // The remove label needs its own copy of the Line for Delete_Click.
                sc.Tag = model;
                mc.Text = model.mc ?? "";
                dj.Text = $"¥{model.dj_ls.Digit(_dj_digit)}";
                dw.Text = "/" + model.dw;
                dw.Location = new Point(dj.Location.X + dj.Width - 5, dw.Location.Y);
                // Weighed or cut goods show a quantity rounded to _sl_digit. Other goods show the
                // quantity truncated to a whole number.
                if (model.flag_czfs == (int)Flag_czfs.称重 || model.flag_czfs == (int)Flag_czfs.剪切)
                {
                    sl.Text = $"x{model.sl.Digit(_sl_digit)}";
                }
                else
                {
                    sl.Text = $"x{(int)model.sl}";
                }

                je.Text = $"¥{model.je_ys.Digit(_je_digit)}";

                // A file matches when its name without the extension equals the product id. An id
                // of "0" never matches.
                var file = files?.Where(t => t.Name.Replace(t.Extension, "").Equals(model.id_sp) && model.id_sp != "0").FirstOrDefault();
                // Each refresh loads a new image, so the card's previous one is released first.
                ((PictureBox)img).Image?.Dispose();
                if (file != null)
                {
                    ((PictureBox)img).Image = StreamUtil.ReadImageFile(file.FullName) ?? Properties.Resources.image_default;
                }
                else
                {
                    ((PictureBox)img).Image = Properties.Resources.image_default;
                }
                // The badge shows only for lines whose preferential value is "tj".
                if (tj != null)
                {
                    tj.Visible = model.preferential == "tj";
                }
            }

            var PageUI = container.Parent.Controls.Find("page", false).FirstOrDefault();
            var statistical = container.Parent.Controls.Find("statistical", false).FirstOrDefault();

            // An empty or null cart shows the guide background, from pic//bg_guide.png if it can
            // be read and otherwise from the built-in resource, and hides the totals panel and
            // both paging buttons.
            if (lines == null || lines.Count == 0)
            {
                #region 购物车清空数据后再次切换界面
                container.BackgroundImage = StreamUtil.ReadImageFile(AppDomain.CurrentDomain.BaseDirectory + @"pic//bg_guide.png") ?? Properties.Resources.scan_guide;
                _pagetotal = 0;//页数数据赋空
                var pageUp = PageUI.Controls.Find("PageUp", false).FirstOrDefault();
                var pageDown = PageUI.Controls.Find("PageDown", false).FirstOrDefault();
                statistical.Visible = pageUp.Visible = pageDown.Visible = false;
                #endregion
            }
            else
            {
                container.BackgroundImage = null;
                var pageUp = PageUI.Controls.Find("PageUp", false).FirstOrDefault();
                var pageDown = PageUI.Controls.Find("PageDown", false).FirstOrDefault();
                // The paging buttons appear only when the cart holds more lines than there are
                // cards.
                pageUp.Visible = pageDown.Visible = lines.Count > container.Controls.Count;
                statistical.Visible = true;
                _pagetotal = lines.Count;
            }

            #region 样式赋值
            var lblTotalCount = statistical.Controls.Find("lblTotalCount", true).FirstOrDefault();
            var lblTotalAmount = statistical.Controls.Find("lblTotalAmount", true).FirstOrDefault();
            // The full list, which may be null, is stored for the button handlers to read back.
            container.Tag = lines;
            var list = lines ?? new List<Line>();
            var totalCount = 0;
            // Weighed or cut lines count as one item each. Other lines add their whole quantity.
            // For example, 2 pieces plus a 0.5 kg weighed line gives 3.
            foreach (var item in list)
            {
                if (item.flag_czfs == (int)Flag_czfs.称重 || item.flag_czfs == (int)Flag_czfs.剪切)
                {
                    totalCount++;
                }
                else
                {
                    totalCount += (int)item.sl;
                }
            }
            lblTotalCount.Text = totalCount.ToString();
            // The total amount is the sum of each line's je_ys, rounded to _je_digit.
            lblTotalAmount.Text = list.Sum(t => t.je_ys).Digit(_je_digit).ToString();
            #endregion
        }
        /// <summary>
        /// 购物车移除商品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Delete_Click(object sender, EventArgs e)
        {
            #region 经理权限
            // On a secondary terminal without function permission "75", an authority dialog must
            // return OK before the confirmation prompt is shown.
            if (PUtil.TYPE == PTYPE.副机)
            {
                string in_id_gnqxjk = "75";
                var hasPermission = authenMgrBLL.GetFunctionAuthen(in_id_gnqxjk);
                if (!hasPermission)
                {
                    using (var frm = new FrmAuthority())
                    {
                        frm.bm = in_id_gnqxjk;
                        if (frm.ShowDialog((Label)sender) != DialogResult.OK) { return; }
                    }
                }
            }
            #endregion

            var model = (Line)((Label)sender).Tag;

            //二次确认提示窗口
            MessagePrompt frm1 = new MessagePrompt("确定要从购物车移除该商品吗？", false, false, "确定", "再想想", 5, model.mc);
            // The prompt is disposed as soon as it closes. Only its result is used afterwards.
            DialogResult dr1 = frm1.ShowDialog((Label)sender);
            frm1.Dispose();
            if (dr1 == DialogResult.OK)
            {
                new HardwareHandle().AsyncCall(VoiceType.删除商品);
                // The sender is a label on a card, so its parent's parent is the cart container.
                var container = (FlowLayoutPanel)((Label)sender).Parent.Parent;
                var list = (List<Line>)container.Tag;
                // If the cart has any gift lines (flag_zs_jj or flag_zs), all of them are dropped
                // into a new list before the selected line is removed. Otherwise the list held in
                // the container's Tag is changed in place.
                if (list.FirstOrDefault(t => t.flag_zs_jj || t.flag_zs) != null)
                {
                    list = list.Where(t => !t.flag_zs_jj && !t.flag_zs).ToList();
                }
                list.Remove(list.FirstOrDefault(x => x.xh == model.xh));
                // Renumbers the remaining lines from 1, so that xh stays a 1-based position.
                // Removing xh 2 from 1, 2, 3 leaves 1, 3, which becomes 1, 2.
                foreach (var item in list)
                {
                    var index = list.IndexOf(item);
                    item.xh = index + 1;
                }
                _pageindex = 0;

                // As in the quantity handlers, the cart is repriced with the current member before
                // it is redrawn.
                var function = container.Parent.Controls.Find("function", false).FirstOrDefault();
                Member vipmodel = null;
                if (function.Tag != null)
                {
                    vipmodel = function.Tag as Member;
                }
                new BLL.PriceFactory().Create().Execute(vipmodel, ref list, false);

                Fill(container, list);
            }
        }
    }
}
