using System;
using System.Collections.Generic;
using System.Linq;

namespace Utility
{
    /// <summary>
    /// 请求签名: 按照参数名排序，所有参数值拼接，末尾加上签名key，取 MD5 (upper-case hex, UTF-8), as
    /// AuthenMgrBLL describes it. The back office (ticket), the pay gateway (UnifiedPayKey), the
    /// member service (appkey) and the self-store service (ticket) sign the same way.
    /// </summary>
    public static class SignUtil
    {
        /// <summary>
        /// 后台服务签名 (ticket or the sign-in key)
        /// </summary>
        public static string SignRequest(IDictionary<string, string> parameters, string key)
        {
            return Sign(parameters, key);
        }

        /// <summary>
        /// 聚合支付签名 (UnifiedPayKey)
        /// </summary>
        public static string SignRequestNew(IDictionary<string, string> parameters, string key)
        {
            return Sign(parameters, key);
        }

        /// <summary>
        /// 会员系统签名 (appkey)
        /// </summary>
        public static string SignRequestForHySys(IDictionary<string, string> parameters, string key)
        {
            return Sign(parameters, key);
        }

        /// <summary>
        /// 自助门店签名 (ticket)
        /// </summary>
        public static string SignRequestForSelfStore(IDictionary<string, string> parameters, string ticket)
        {
            return Sign(parameters, ticket);
        }

        /// <summary>
        /// MD5 of a string (upper-case hex)
        /// </summary>
        public static string StringToMD5(string str)
        {
            return EncryptUtil.Md5(str);
        }

        private static string Sign(IDictionary<string, string> parameters, string key)
        {
            string values = string.Concat(parameters.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Value ?? string.Empty));
            return EncryptUtil.Md5(values + key);
        }
    }
}
