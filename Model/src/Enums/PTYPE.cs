namespace Model.Enums
{
    /// <summary>
    /// 程序类型 (Utility.PUtil.TYPE, from the appSetting PTYPE). This program is the self-checkout,
    /// SELFCASH; the other members are the editions that the shared code still tests for.
    /// </summary>
    public enum PTYPE
    {
        /// <summary>自助收银</summary>
        SELFCASH = 0,
        /// <summary>新ERP (promotions run with xsfs SHYJPOS)</summary>
        NEWERP = 1,
        /// <summary>早版本 SQLite 前台 (DbUpdateBLL adds the tb_shopsp special-price columns)</summary>
        SQLITE = 2,
        /// <summary>副机</summary>
        副机 = 3,
        方维 = 4,
        sollavia = 5
    }
}
