using System;
using System.Windows.Forms;

namespace Install
{
    static class Program
    {
        /// <summary>
        /// 安装程序的主入口点 (STA: FolderBrowserDialog and COM need it)
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmMain());
        }
    }
}
