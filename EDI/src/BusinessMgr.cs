/*
 * Runs two endless jobs on separate background threads: uploading documents and sending member
 * consumption notices. Each thread calls its job, logs any exception, and sleeps before the next
 * round.
 */
using System;
using System.Threading;

namespace EDI
{
    /// <summary>
    /// 后台数据交换：单据上传与会员消费通知各一个后台线程，循环执行，每轮之间暂停
    /// </summary>
    public class BusinessMgr
    {
        private static log4net.ILog Log = log4net.LogManager.GetLogger("EDILOG");

        /// <summary>
        /// 每轮之间的暂停（毫秒）
        /// </summary>
        private const int Pause = 60 * 1000;

        /// <summary>
        /// 启动后台线程
        /// </summary>
        public void MultiThreadExecute()
        {
            // A new BLL object is created for every round, so no state carries over between
            // rounds.
            Start("EDI-Send", () => new SendBLL().Send());
            Start("EDI-WxTemplate", () => new WxTemplateSendBLL().Send());
        }

        private void Start(string name, Action job)
        {
            new Thread(() =>
            {
                // An exception is logged and the thread keeps looping; the pause always follows,
                // so rounds start 60 s after the previous one ends.
                while (true)
                {
                    try
                    {
                        job();
                    }
                    catch (Exception exp)
                    {
                        Log.Error($"{name}出错：{exp}");
                    }
                    Thread.Sleep(Pause);
                }
            })
            { IsBackground = true, Name = name }.Start();
        }
    }
}
