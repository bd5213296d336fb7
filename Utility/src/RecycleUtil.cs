using System;

namespace Utility
{
    /// <summary>
    /// 内存回收
    /// </summary>
    public static class RecycleUtil
    {
        /// <summary>
        /// Collects garbage and runs pending finalizers (images, fonts) so their memory is freed.
        /// </summary>
        public static void ClearMemory()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }
    }
}
