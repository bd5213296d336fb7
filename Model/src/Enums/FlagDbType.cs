namespace Model.Enums
{
    /// <summary>
    /// 数据库类型。BaseDAL.GetConnection opens only the four Chinese names; every other name is an
    /// alias with the same value, so a table opened under several names always reaches one file:
    /// 公共库 = POS = SQLLite = 1  -> Data\yposmain.db (tb_*/ts_* master data and settings;
    ///                                App.config DbType=POS, and PrinterBLL's tb_spfl lookup);
    /// 订单库 = SQLITE = SQLite = Temporary = Mysql = 2 -> Data\yposbill.db (td_*, td_id_*,
    ///                                ts_exception: the bills, joined with td_ls_1 in one statement);
    /// 临时库 = 3 -> Data\Temp\poslite.db; 数据库 = 4 -> Data\poslite.db (the middle database).
    /// </summary>
    public enum FlagDbType
    {
        Unknown = 0,
        公共库 = 1,
        POS = 1,
        SQLLite = 1,
        订单库 = 2,
        SQLITE = 2,
        SQLite = 2,
        Temporary = 2,
        Mysql = 2,
        临时库 = 3,
        数据库 = 4
    }
}
