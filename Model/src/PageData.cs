/*
 * One page of a paged query: Total counts all matching rows, while Data holds only this page.
 */
using System;
using System.Collections.Generic;

namespace Model
{
    /// <summary>
    /// 分页结果：总行数与本页数据
    /// </summary>
    public class PageData<T>
    {
        public int Total { get; set; }
        public List<T> Data { get; set; }
    }
}
