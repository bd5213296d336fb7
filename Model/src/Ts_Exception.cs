/*
 * Plain exception-bill record with no logic. Unlike the string dates on the other records,
 * rq_create here is a DateTime; flag_solved is a plain int.
 */
using System;
using System.Collections.Generic;

namespace Model
{
    /// <summary>
    /// 异常单据（ts_exception）
    /// </summary>
    public class Ts_Exception
    {
        public string id { get; set; }
        public DateTime rq_create { get; set; }
        public string id_bill { get; set; }
        public string dh { get; set; }
        public int flag_type { get; set; }
        public string bz { get; set; }
        public int flag_solved { get; set; }
        public string dh_trade_no { get; set; }
    }
}
