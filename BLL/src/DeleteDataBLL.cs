/*
 * Provides two cleanup routines for the local SQLite data. Delete finds every table whose CREATE
 * statement mentions both flag_delete and nlast, and removes the rows flagged as deleted.
 * DeleteHistory hands two DAL classes a cutoff derived from each one's own latest business date.
 */
using BLL;
using DAL;
using Dapper;
using Model;
using Model.Enums;
using System;
using System.Linq;
using System.Data;

namespace BLL
{
    public class DeleteDataBLL : BaseBLL
    {
        /// <summary>
        /// Used only by the DAL objects in DeleteHistory; Delete instead uses the inherited dbType.
        /// </summary>
        private readonly FlagDbType flagDbType = FlagDbType.SQLITE;
        /// <summary>
        /// 删除被删除的映射数据
        /// </summary>
        public void Delete()
        {
            Transaction((conn, tran) =>
            {
                Model.BaseResult returnValue = new BaseResult { Success = true };
                // Tables are matched by substring search on their CREATE text, so any table whose
                // SQL contains both words is included.
                foreach (Model.TableEntity tableEntity in conn.QueryList<Model.TableEntity>("select name from sqlite_master where type='table' and sql like '%flag_delete%' and sql like '%nlast%';", tran: tran).ToList())
                {
                    // The row holding the table's highest nlast is kept even if it is flagged
                    // deleted. For example, with flagged rows at nlast 5, 7 and 9 and a maximum of
                    // 9, the rows at 5 and 7 go and the row at 9 stays. The cast makes max compare
                    // numbers rather than text.
                    conn.Execute($"delete from {tableEntity.name} where flag_delete=1 and nlast<(select max(cast(nlast as long)) from {tableEntity.name}) ", null, tran);
                }
                // Success is always true here, and Delete discards the result anyway.
                return returnValue;
            }, dbType, System.Data.IsolationLevel.ReadCommitted);
        }
        /// <summary>
        /// 删除历史数据
        /// </summary>
        /// <param name="day"></param>
        public BaseResult DeleteHistory(int day)
        {
            BaseResult returnValue = new BaseResult();
            returnValue.Success = true;
            Td_Ls_1cDAL td_Ls_1cDal = new Td_Ls_1cDAL(flagDbType);
            object maxDate = td_Ls_1cDal.GetMaxDate();//最后的营业日期
            // A null maximum date skips this table entirely.
            if (maxDate != null)
            {
                DateTime date = DateTime.MinValue;
                DateTime.TryParse(maxDate.ToString(), out date);
                // The cutoff is the end of the day that lies day days before the last business
                // date. For example, with day = 30 it is 23:59:59 on the date 30 days before that
                // last date.
                var minDate = date.AddDays(-day).ToString("yyyy-MM-dd") + " 23:59:59";
                td_Ls_1cDal.DeleteHistory(minDate);
            }

            Td_Pos_1DAL td_pos_1dal = new Td_Pos_1DAL(flagDbType);
            object maxRq = td_pos_1dal.GetMaxDate();//最后的营业日期
            // The second table is handled the same way, with a cutoff computed from its own
            // maximum date rather than the first table's.
            if (maxRq != null)
            {
                DateTime rq = DateTime.MinValue;
                DateTime.TryParse(maxRq.ToString(), out rq);
                var minDate = rq.AddDays(-day).ToString("yyyy-MM-dd") + " 23:59:59";
                td_pos_1dal.DeleteHistory(minDate);
            }
            // Always reports success; nothing in this method sets Success to false.
            return returnValue;
        }
    }
}
