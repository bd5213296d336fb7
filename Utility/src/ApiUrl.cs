namespace Utility
{
    /// <summary>
    /// 后台服务路径, joined to the service address: SSOUrl (门店登录), busin_url (POS 后台; a relative
    /// path in DoPost) or the member system URL (MemberPost). No path may contain "http", since
    /// BaseBLL takes such a url as absolute.
    /// </summary>
    public static class ApiUrl
    {
        // 门店登录 (PublicUtil.SSOUrl)
        public const string ShopRegister = "/sso/ShopRegister";
        public const string ThirdLogin = "/sso/ThirdLogin";

        // POS 后台 (busin_url)
        public const string UserLogin = "/pos/UserLogin";
        public const string LszdRegister = "/pos/LszdRegister";
        public const string GetPosLszd = "/pos/GetPosLszd";
        public const string GetMemberSysInfo = "/pos/GetMemberSysInfo";
        public const string PrintTplService = "/pos/PrintTplService";
        public const string GetShopspByBarcode = "/pos/GetShopspByBarcode";
        public const string ChangePwd = "/pos/ChangePwd";
        public const string PhoneVerify = "/pos/PhoneVerify";

        // 会员系统 (membersysurl)
        public const string BaseQuery = "/Member/BaseQuery";
        public const string CheckHY = "/Member/CheckHY";
        public const string MemberAdd = "/Member/MemberAdd";
        public const string MemberEdit = "/Member/MemberEdit";
        public const string MemberJftz = "/Member/MemberJftz";
        public const string MemberJeCz = "/Member/MemberJeCz";
        public const string JeConsume = "/Member/JeConsume";
        public const string GetMemberCzRuleData = "/Member/GetMemberCzRuleData";
        public const string GetParmByCode = "/Member/GetParmByCode";
        public const string CZZSJeQuery = "/Member/CZZSJeQuery";
        public const string MemberChangePwd = "/Member/MemberChangePwd";
    }
}
