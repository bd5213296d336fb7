/*
 * Saves a top-up flow record after stamping it with the session's user, id_lsjb and shop values,
 * and returns the data layer's int result.
 */
using System;
using Utility;
using System.Web;
using DAL;
using Model;


namespace BLL
{
    /// <summary>
    /// 充值流水
    /// </summary>
    public class Tz_Hy_CzflowBLL : BaseBLL
	{
        DAL.Tz_Hy_CzflowDAL DAL = new DAL.Tz_Hy_CzflowDAL(BaseBLL.dbType);
        #region 方法

	    /// <summary>
	    /// 增加一条数据
	    /// </summary>
	    public int Add(Model.Tz_Hy_Czflow model)
        {
            // Formatted local time. rq_create reuses the same string, so both timestamps match
            // exactly.
            model.rq = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            model.rq_create = model.rq;
            model.id_create =id_user;
            model.id_lsjb = id_lsjb;
            model.id_shop = id_shop;
            return DAL.Add(model);
		}


        #endregion
    }
}
