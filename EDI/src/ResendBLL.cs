/*
 * Resends already-sent bills for a date range to the message service. It copies poslitedb over
 * poslitedb_temp, reads payments, headers and lines from the c tables through BillDbDAL, and
 * writes them into the copy as td_ls_sk, td_ls_1 and td_ls_2 through MiddleDbDAL. It then zips
 * data_temp_request into send_old.zip and sends the bytes through _MQDataService from BaseBLL. It
 * returns true when there is nothing to send or the send succeeds, and false on any failure or
 * exception.
 */
using System;
using System.Data.SQLite;
using System.IO;
using Model;
using Utility;

namespace EDI
{
    public class ResendBLL : BaseBLL
    {
        /// <summary>
        /// 数据重传
        /// </summary>
        /// <param name="rq_b">特定范围的开始时间</param>
        /// <param name="rq_e">特定范围的结束时间</param>
        public bool Resend(string rq_b = null, string rq_e = null)
        {
            try
            {
                Log.Info("开始向服务器发送历史业务数据......");
                //复制一个数据出来进行数据发送
                Log.Debug("     开始复制中间数据库文件");
                // Passing true overwrites the previous temp file, so each run writes into a fresh
                // copy of poslitedb instead of adding to rows left by an earlier run.
                File.Copy(poslitedb, poslitedb_temp, true);

                Log.Info("     开始时间：" + rq_b + " 结束时间：" + rq_e);
                var hisBillDAL = new BillDbDAL();
                try
                {
                    // AddExceptionBill runs only when the local date equals one hard-coded day.
                    // Any error it raises is caught and ignored so the resend continues.
                    if (DateTime.Now.ToString("yyyy-MM-dd") == "2023-09-14")
                    {
                        hisBillDAL.AddExceptionBill();
                    }
                }
                catch (Exception)
                {
                }
                //从主数据库读取数据
                var dtSkc = hisBillDAL.GetSkcTable(rq_b, rq_e);
                // An empty read of any of the three tables ends the run with true. Payments are
                // written to the copy before headers are read, so an empty header or line read
                // leaves a partly filled copy that is never zipped.
                if (dtSkc == null || dtSkc.Rows.Count <= 0)
                {
                    Log.Info("     所选时间段没有数据上传");
                    return true;
                }
                else
                {
                    var middleDbDAL = new MiddleDbDAL(poslitedb_temp);
                    // The row counts returned by AddRange are kept only for the success log.
                    int dataCountSkc = middleDbDAL.AddRange("td_ls_sk", dtSkc);

                    var dtLs1 = hisBillDAL.GetLs1Table(rq_b, rq_e);
                    if (dtLs1 == null || dtLs1.Rows.Count <= 0)
                    {
                        Log.Info("     所选时间段没有数据上传");
                        return true;
                    }
                    int dataCountLs1 = middleDbDAL.AddRange("td_ls_1", dtLs1);

                    var dtLs2 = hisBillDAL.GetLs2Table(rq_b, rq_e);
                    if (dtLs2 == null || dtLs2.Rows.Count <= 0)
                    {
                        Log.Info("     所选时间段没有数据上传");
                        return true;
                    }
                    int dataCountLs2 = middleDbDAL.AddRange("td_ls_2", dtLs2);

                    //压缩生成send_old.zip
                    string zipFileName = Path.GetFullPath(Path.Combine(data_temp, "send_old.zip"));
                    // Whether the zip file exists afterwards is the only check that compression
                    // worked.
                    ZipFileUtil.ExeComp(data_temp_request, zipFileName);

                    if (!File.Exists(zipFileName))
                    {
                        Log.Info("     压缩包文件不存在无法重传数据");
                        return false;
                    }

                    FileInfo fi = new FileInfo(zipFileName);
                    // Uses the same Id and Mode values as the regular upload in SendBLL.
                    _BinaryData.Id = "send";
                    _BinaryData.Mode = "update";
                    _BinaryData.Body = StreamUtil.WriteFileToByte(zipFileName);
                    _BinaryData.Length = Convert.ToInt32(fi.Length);

                    // SetParams from BaseBLL must succeed before sending. A false result ends the
                    // run with false and logs nothing here.
                    if (!SetParams()) return false;
                    //上传数据
                    MQDataService.BaseResult mq_result = _MQDataService.Send(_BinaryData);
                    // Only ServiceState.Done counts as success. No table is changed on either
                    // outcome, because the data already lives in the c tables.
                    if (mq_result.State == ServiceState.Done)
                    {
                        Log.Info($"     收款表重传({dataCountSkc})条数据");
                        Log.Info($"     零售表体重传({dataCountLs2})条数据");
                        Log.Info($"     零售表头重传({dataCountLs1})条数据");
                        Log.Info("向服务器发送历史业务数据成功");
                    }
                    else
                    {
                        Log.Info("     Message：" + mq_result.Message + " State：" + mq_result.State);
                        Log.Info("向服务器发送历史业务数据失败");
                        return false;
                    }
                    return true;
                }
            }
            catch (Exception exp)
            {
                // Any exception, including a File.Copy or database error, is logged by message
                // only and turned into false.
                Log.Error("     数据重传出错：" + exp.Message);
                return false;
            }
        }
    }
}
