/*
 * Base borderless dialog form that takes the shared icon and centres on its parent, and exposes a
 * static logger and a Setting.ini reader that hides FrmFrame's ini.
 */
using log4net;
using System;
using System.IO;
using System.Windows.Forms;

namespace UI
{
    public partial class FrmBase : FrmFrame
    {
        public static ILog Log = LogManager.GetLogger("SYSLOG");
        public FrmBase()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.icon;
            this.StartPosition = FormStartPosition.CenterParent;
        }

        public new static readonly Utility.IniUtil ini = new Utility.IniUtil(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Setting.ini"));
    }
}
