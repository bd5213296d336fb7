namespace Model.Enums
{
    /// <summary>
    /// 支付方式。The value is tb_pay.flag_type; the callers' names for one payment are aliases of
    /// one value: CodeTranslator's WxPay/ZfbPay/WgPay, FrmPay's WechatScan/AliScan/UnionScan,
    /// FrmPayScan's 微信/支付宝, FrmPayStored's 储值 and SavePosSelfBLL's 储值卡, and 商品条码 for a
    /// code that is no payment code (Unknown). Since an alias's ToString() may give any of its names,
    /// SavePosSelfBLL picks the payment class by value.
    /// </summary>
    public enum PayType
    {
        /// <summary>
        /// 非付款码（商品条码）
        /// </summary>
        Unknown = 0,
        商品条码 = 0,
        /// <summary>
        /// 储值卡 -> CzkPayBLL
        /// </summary>
        储值卡 = 3,
        储值 = 3,
        /// <summary>
        /// 支付宝 -> AliPayBLL
        /// </summary>
        ZfbPay = 4,
        AliScan = 4,
        支付宝 = 4,
        /// <summary>
        /// 微信 -> WxPayBLL
        /// </summary>
        WxPay = 5,
        WechatScan = 5,
        微信 = 5,
        /// <summary>
        /// 银联云闪付 -> YsfPayBLL
        /// </summary>
        WgPay = 10,
        UnionScan = 10,
        /// <summary>
        /// 微信刷脸 -> WxFacePayBLL (a pay method of its own in tb_pay)
        /// </summary>
        WechatFace = 11,
        /// <summary>
        /// 18位51开头的码
        /// </summary>
        Jnz = 51,
        券 = 101,
        券包 = 102,
        抵现 = 103
    }
}
