/*
 * Uploads pending sale bills dated up to one minute ago and, after a successful send, moves them
 * from the pending tables into the c tables. BillDbDAL first stages header, payment and line rows
 * into tmp tables, and the header sums are checked against the line and payment sums. The tmp rows
 * of every table named by mainDbDAL.GetProjectSend are then copied into a fresh copy of poslitedb,
 * the folder is zipped, and the zip is sent through _MQDataService. Only a Done result moves the
 * tmp rows into the c tables and deletes them from the pending ones. Every check before the send
 * returns false without touching the pending tables.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using Model;
using Utility;

namespace EDI
{   
    public class SendBLL : BaseBLL
    {
        /// <summary>
        /// 发送数据
        /// </summary>
        public bool Send()
        {
            try
            {
                Log.Info("开始向服务器发送业务数据......");

                //复制一个数据出来进行数据发送
                Log.Debug("     开始复制中间数据库文件");
                File.Copy(poslitedb, poslitedb_temp, true);

                //上传数据截至时间
                var Datetime = DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss");

                BillDbDAL billDbDAL = new BillDbDAL();

                //判读是否有要上传的数据
                if (billDbDAL.GetLs1Count(Datetime) <= 0)
                {
                    Log.Info("     没有业务数据上传");
                    return true;
                }

                //清空上传数据的临时表
                if (billDbDAL.DeleteDataTmp() == -2)
                {
                    Log.Info("     清空上传数据的临时表出错");
                    return false;
                }

                //插入符合条件的数据到临时表
                var Ls1Result = billDbDAL.AddLs1Tmp(Datetime);
                // GetLs1Count already found rows, so staging none is reported as an insert error.
                if (Ls1Result <= 0)
                {
                    Log.Info("     插入数据到td_ls_1_tmp出错");
                    return false;
                }
                Log.Debug($"     td_ls_1_tmp记录条数({Ls1Result})");

                //插入符合条件的数据到临时表
                var SkResult = billDbDAL.AddSkTmp();
                // The staged bills must produce at least one payment row, and below at least one
                // line row, or the whole upload stops.
                if (SkResult <= 0)
                {
                    Log.Info("     插入数据到td_ls_sk_tmp出错");
                    return false;
                }
                Log.Debug($"     td_ls_sk_tmp记录条数({SkResult})");

                //插入符合条件的数据到临时表
                var Ls2Result = billDbDAL.AddLs2Tmp();
                if (Ls2Result <= 0)
                {
                    Log.Info("     插入数据到td_ls_2_tmp出错");
                    return false;
                }
                Log.Debug($"     td_ls_2_tmp记录条数({Ls2Result})");

                //验证上传数据是否正确
                decimal td_ls_1_totaljine_tmp = 0.0000m;    //    表头应收金额求和
                decimal td_ls_1_total_je_mxtotal_tmp = 0.0000m;    //    表头商品总金额求和
                decimal td_ls_sk_totaljine_tmp = 0.0000m;    //    收款单写入主数据源的所有金额求和
                decimal td_ls_2_totaljine_tmp = 0.0000m;    //    明细写入主数据源的所有金额求和

                //求取表头金额汇总
                DataTable ds_ls_1_total = billDbDAL.GetLs1TmpTotal();
                if (ds_ls_1_total != null && ds_ls_1_total.Rows.Count > 0)
                {
                    td_ls_1_total_je_mxtotal_tmp = Convert.ToDecimal(ds_ls_1_total.Rows[0][0]);
                    td_ls_1_totaljine_tmp = Convert.ToDecimal(ds_ls_1_total.Rows[0][1]);
                }

                //明细写入主数据源的所有金额求和
                var ds_ls_2_total = billDbDAL.GetLs2TmpTotal();
                if (ds_ls_2_total != null && ds_ls_2_total.Rows.Count > 0)
                {
                    td_ls_2_totaljine_tmp = Convert.ToDecimal(ds_ls_2_total.Rows[0][0]);
                }

                //验证明细表与表头金额一致
                if (Math.Round(td_ls_1_total_je_mxtotal_tmp, 7) != Math.Round(td_ls_2_totaljine_tmp, 7))
                {
                    Log.Info($"     临时明细表总金额:{td_ls_2_totaljine_tmp}不等于表头商品总金额:{td_ls_1_total_je_mxtotal_tmp}");
                    return false;
                }

                //收款单写入主数据源的所有金额求和
                var ds_ls_sk_total = billDbDAL.GetSkTmpTotal();
                if (ds_ls_sk_total != null && ds_ls_sk_total.Rows.Count > 0)
                {
                    td_ls_sk_totaljine_tmp = Convert.ToDecimal(ds_ls_sk_total.Rows[0][0]);
                }

                //验证收款单表与表头金额一致
                if (Math.Round(td_ls_1_totaljine_tmp, 7) != Math.Round(td_ls_sk_totaljine_tmp, 7))
                {
                    Log.Info($"     临时收款表金额汇总: {td_ls_sk_totaljine_tmp}不等于表头应收金额:{td_ls_1_totaljine_tmp}");
                    return false;
                }
                Log.Debug("     临时表传输数据记录验证完成");

                // Each returned row carries a table_name that names a base table whose _tmp rows
                // are sent.
                DataTable dt = mainDbDAL.GetProjectSend();

                //从数据中间表插入数据到临时数据库
                MiddleDbDAL middleDbDAL = new MiddleDbDAL(poslitedb_temp);

                foreach (DataRow dr in dt.Rows)
                {
                    // Each table name is recorded in the copy's tablelist before its rows are
                    // added. A failed insert ends the run.
                    string sql = $"insert into tablelist (name) values('{dr["table_name"]}')";
                    if (middleDbDAL.ExecuteSQL(sql) <= 0)
                    {
                        Log.Debug($"     {dr["table_name"]}插入nlast值失败");
                        // These early exits report the failed copy with nothing sent; the temp
                        // tables stay filled and the next run clears them again.
                        return false;
                    }

                    // An empty tmp table for any listed name fails the whole upload.
                    var dataTable = billDbDAL.GetTmpDataTable(dr["table_name"].ToString());
                    if (dataTable == null || dataTable.Rows.Count <= 0)
                    {
                        Log.Info($"     中间表{dr["table_name"]}插入数据条数为空");
                        return false;
                    }

                    if (middleDbDAL.AddRange(dr["table_name"].ToString(), dataTable) <= 0)
                    {
                        Log.Debug($"     {dr["table_name"]}表数据插入SQLite数据库失败");
                        return false;
                    }
                }

                Log.Debug("     开始压缩中间数据库为request.zip");
                string zipFileName = Path.GetFullPath(Path.Combine(data_temp, "send.zip"));
                // The old send.zip is deleted first, so the existence check after ExeComp reflects
                // this run's compression.
                if (File.Exists(zipFileName))
                {
                    File.Delete(zipFileName);
                }
                ZipFileUtil.ExeComp(data_temp_request, zipFileName);

                if (!File.Exists(zipFileName))
                {
                    Log.Info("     文件：" + zipFileName + "不存在");
                    return false;
                }

                FileInfo fi = new FileInfo(zipFileName);
                // These values match the ones ResendBLL uses for its resend.
                _BinaryData.Id = "send";
                _BinaryData.Mode = "update";
                Log.Debug("     开始进行数据文件转换");
                _BinaryData.Body = StreamUtil.WriteFileToByte(zipFileName);
                _BinaryData.Length = Convert.ToInt32(fi.Length);

                // SetParams from BaseBLL must succeed before the send, or the run returns false.
                if (!SetParams()) return false;
                //上传数据
                MQDataService.BaseResult mq_result = _MQDataService.Send(_BinaryData);
                // Only ServiceState.Done leads to the move into the c tables. Any other state
                // returns false with the pending rows untouched.
                if (mq_result.State == ServiceState.Done)
                {
                    Log.Info($"     业务表(收款数据)上传记录({SkResult})条");
                    Log.Info($"     业务表(零售单体)上传记录({Ls2Result})条");
                    Log.Info($"     业务表(零售单头)上传记录({Ls1Result})条");
                    Log.Info("向服务器发送业务数据成功");

                    //移动数据至C表
                    if (billDbDAL.DeleteAddTmpTable() > 0)
                    {
                        //删除A表中的数据
                        billDbDAL.DeleteLs1ExistsTmp();
                        // The results of the three pending-table deletes are not checked.
                        billDbDAL.DeleteLs2ExistsTmp();
                        billDbDAL.DeleteSkExistsTmp();
                    }
                    else
                    {
                        Log.Info("     业务数据移入C表出错");
                        return false;
                    }
                }
                else
                {
                    Log.Info("     Message：" + mq_result.Message + " State：" + mq_result.State);
                    Log.Info("     上传单据失败，请联系管理员");
                    return false;
                }
                return true;
            }
            catch (Exception exp)
            {
                // The exception message is logged and false is returned. How many tables were
                // already changed depends on which step threw.
                Log.Error("     上传业务数据出错：" + exp.Message);
                return false;
            }
        }
    }
}
