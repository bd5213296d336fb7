using System;
using System.Linq;
using System.Windows.Forms;

namespace Utility
{
    /// <summary>
    /// 记住账号: the user names are kept in Setting.ini [Remember] UserName, newest first, joined by '|'.
    /// </summary>
    public static class RemindUtil
    {
        private const string Section = "Remember";
        private const string Key = "UserName";

        /// <summary>
        /// 记住的账号 ("user" or "user|older|...")
        /// </summary>
        public static string GetRemind()
        {
            return new IniUtil(PublicUtil.SettingIni).GetValue(Section, Key);
        }

        /// <summary>
        /// Puts the user name first in the remembered list.
        /// </summary>
        public static void SaveRemind(string username)
        {
            var names = new[] { username }.Concat(Names().Where(n => n != username));
            new IniUtil(PublicUtil.SettingIni).SetValue(Section, Key, string.Join("|", names));
        }

        /// <summary>
        /// Forgets the [Remember] entry named key (e.g. "UserName").
        /// </summary>
        public static void RemoveRemind(string key)
        {
            new IniUtil(PublicUtil.SettingIni).SetValue(Section, key, null);
        }

        /// <summary>
        /// The text box suggests the remembered user names.
        /// </summary>
        public static void InitAutoCompleteCustomSource(TextBox textBox)
        {
            textBox.AutoCompleteCustomSource.AddRange(Names());
            textBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            textBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
        }

        private static string[] Names()
        {
            return GetRemind().Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
