using System;

namespace Utility
{
    /// <summary>
    /// 时间
    /// </summary>
    public static class DateTimeUtil
    {
        /// <summary>
        /// 时间戳: seconds since 1970-01-01 UTC
        /// </summary>
        public static string GetTimeStamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
        }
    }
}
