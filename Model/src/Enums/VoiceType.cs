namespace Model.Enums
{
    /// <summary>
    /// 语音提示。HardwareHandle plays a wav for the first name of each value; the callers' names
    /// are aliases of the sound their meaning and the wav file name give.
    /// </summary>
    public enum VoiceType
    {
        /// <summary>
        /// smspok.wav 扫码商品成功
        /// </summary>
        SMOk = 1,
        新增 = 1,
        /// <summary>
        /// smspfail.wav 扫码商品失败
        /// </summary>
        SMFailed = 2,
        删除 = 2,
        /// <summary>
        /// paydz.wav 支付到账 + 金额
        /// </summary>
        PayOk = 3,
        PayComplete = 3,
        /// <summary>
        /// payfail.wav 支付失败
        /// </summary>
        PayFailed = 4,
        PayFail = 4,
        交易失败 = 4,
        /// <summary>
        /// paycancel.wav 支付取消
        /// </summary>
        PayCancel = 5,
        支付取消 = 5,
        /// <summary>
        /// smpayfail.wav 付款码不符
        /// </summary>
        SMPayFailed = 6,
        支付验证提示 = 6,
        /// <summary>
        /// smpayok.wav 已扫到付款码，支付中
        /// </summary>
        SMPayOk = 7,
        支付中 = 7,
        /// <summary>
        /// smspnotfind.wav 未找到商品
        /// </summary>
        SMNotFind = 8,
        /// <summary>
        /// inputhy.wav 请输入会员
        /// </summary>
        InputHY = 9,
        OpenCheck = 9,
        /// <summary>
        /// inputczk.wav 请输入储值卡密码
        /// </summary>
        InputCzk = 10,
        请输入储值卡密码 = 10,
        /// <summary>
        /// delspall.wav 清空商品（取消交易）
        /// </summary>
        DelSPAll = 11,
        结束 = 11,
        /// <summary>
        /// delsp.wav 删除商品
        /// </summary>
        DelSP = 12,
        删除商品 = 12,
        /// <summary>
        /// czkyebz.wav 储值卡余额不足
        /// </summary>
        CzkNum = 13,
        储值余额不足 = 13,
        /// <summary>
        /// ewmexit.wav 扫码出门
        /// </summary>
        EwmExit = 14,
        /// <summary>
        /// czknotfind.wav 储值卡不存在
        /// </summary>
        CzkNotFind = 15,
        储值卡不存在 = 15,
        /// <summary>
        /// hynotfind.wav 未找到会员
        /// </summary>
        HyNotFind = 16,
        NoHyMsg = 16,
        /// <summary>
        /// passworderror.wav 密码错误
        /// </summary>
        PasswordError = 17,
        储值卡密码不正确 = 17
    }
}
