/*
 * Message starts empty, never null; Success stays false unless PromoteBLL finishes without
 * throwing.
 */
using System.Collections.Generic;

namespace Promote
{
    /// <summary>
    /// 促销执行结果，Message 为执行日志
    /// </summary>
    public class PromoteResult
    {
        public bool Success { get; set; }
        public List<string> Message { get; set; } = new List<string>();
    }
}
