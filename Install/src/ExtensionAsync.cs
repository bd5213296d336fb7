using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Install
{
    /// <summary>
    /// 后台任务：work 在 BackgroundWorker 线程上运行，进度与结束回调在界面线程上执行
    /// </summary>
    public static class ExtensionAsync
    {
        /// <summary>
        /// Runs work with a new result and the worker (which reports progress); completed gets the
        /// returned result, or a failed one with the message when work throws.
        /// </summary>
        public static void DoWorkAsync(Control control, Func<FrmMain.BaseResult, BackgroundWorker, FrmMain.BaseResult> work,
            Action<object> completed, Action<ProgressChangedEventArgs> progress)
        {
            var bw = new BackgroundWorker { WorkerReportsProgress = true };
            bw.DoWork += (s, e) => e.Result = work(new FrmMain.BaseResult(), bw);
            bw.ProgressChanged += (s, e) => control.Invoke(new Action(() => progress(e)));
            bw.RunWorkerCompleted += (s, e) =>
            {
                var result = e.Error == null ? e.Result : new FrmMain.BaseResult { Success = false, Message = e.Error.Message };
                control.Invoke(new Action(() => completed(result)));
            };
            bw.RunWorkerAsync();
        }
    }
}
