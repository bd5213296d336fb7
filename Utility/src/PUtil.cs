using System;
using System.Configuration;
using Model.Enums;

namespace Utility
{
    /// <summary>
    /// 程序类型
    /// </summary>
    public static class PUtil
    {
        /// <summary>
        /// appSetting PTYPE; this program is the self-checkout, SELFCASH, when it is not set.
        /// </summary>
        public static PTYPE TYPE
        {
            get
            {
                return Enum.TryParse(ConfigurationManager.AppSettings["PTYPE"], out PTYPE type) ? type : PTYPE.SELFCASH;
            }
        }
    }
}
