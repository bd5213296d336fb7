/*
 * Turns a scanned keyword into product data in a BaseResult. It looks in tb_sp_barcode first and
 * falls back to the barcode column of tb_shopsp. Every product-table query uses the same live-row
 * filter as GetSpById. Most outcomes load the final record by id through GetSpById. When several
 * candidates differ in retail price dj_ls, the first path reports failure and the multi-barcode
 * path returns all candidates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace DAL
{
    public class SearchBarcodeDAL : BaseSearchDAL
    {
        public SearchBarcodeDAL(Model.Enums.FlagDbType type)
            : base(type)
        {

        }

        /// <summary>
        /// 增强型搜索 包含商品名称、条码、编号
        /// </summary>
        /// <param name="keyword">查询条件</param>
        public BaseResult Search(string keyword)
        {           
            // Success starts true, and each failure branch sets it false and adds a message before
            // returning.
            BaseResult br = new BaseResult() { Success = true };
            if (string.IsNullOrEmpty(keyword))
            {
                br.Success = false;
                br.Message.Add("搜索条件不可为空");
                return br;
            }

            //进行条码表搜索
            string strsql_inner = "select id_sp from tb_sp_barcode where flag_delete = 0 and barcode = @keyword";
            // Only id_sp is selected, so these rows carry just the product link that the later
            // branches search on.
            List<Tb_Shopsp> data = this.QueryList<Tb_Shopsp>(strsql_inner, new { keyword }).ToList();

            // The count logged here decides which of the three branches below runs.
            SearchBarcodeDAL.Log.Info(string.Format("     按条码查找({0})记录数:{1}", keyword, data.Count));

            //如果搜索结果是0： 则在商品表中进行一次搜索 找到对应条码 如果不存在则返回没有找到商品
            //如果搜索结果为1： 则进行广度搜索 继续在商品表中进行搜索 如果找到多条记录则以搜索到的为准 如果没有则使用条码表搜索结果
            //如果搜索结果为多条：则进行广度搜索 在商品表中搜索 找到对应的价格 如果价格一致则返回一条数据
            if (data.Count == 0)
            {
                //条码表没搜到
                //进行商品搜索
                data = this.QueryList<Tb_Shopsp>("select id,dj_ls from tb_shopsp where flag_delete = 0 and flag_state not in ('2','9') and barcode = @keyword", new { keyword }).ToList();
                if (data.Count == 0)//没有搜索到记录
                {
                    br.Success = false;
                    br.Message.Add("未查询到此商品");
                    return br;
                }
                else if (data.Count == 1)
                {
                    br.Success = true;
                    br.Data = GetSpById(data.First().id);
                    return br;
                }
                else
                {
                    // If the matched products have different prices, the search fails. If all
                    // prices match, execution falls through and loads the first one; for example,
                    // two rows both priced 5.00 give the first row's full record.
                    if (data.Select(t => t.dj_ls).Distinct().Count() > 1)
                    {
                        br.Success = false;
                        br.Message.Add("查询到此条码存在多商品，请联系商家");
                        return br;
                    }
                }
               
                // Reached only when several products share the barcode and all have the same
                // dj_ls.
                br.Success = true;
                br.Data = GetSpById(data.First().id);
                return br;
            }
            else if (data.Count == 1)
            {
                //深度搜索<商品表> 如果搜索到则以此搜索结果为准
                string sp_id = Convert.ToString(this.ExecuteScalar("select id from tb_shopsp where flag_delete = 0 and flag_state not in ('2','9') and id_sp = @id_sp", new { id_sp = data.First().id_sp }));
                // Convert.ToString turns a null or DBNull scalar into an empty string, so this
                // check covers a missing product.
                if (string.IsNullOrEmpty(sp_id))
                {
                    // No live product has that id_sp, so the keyword is retried as a barcode on
                    // tb_shopsp, and only the single scalar id is kept.
                    sp_id = Convert.ToString(this.ExecuteScalar("select id from tb_shopsp where flag_delete = 0 and  flag_state not in ('2','9')  and barcode = @keyword", new { keyword }));
                    if(string.IsNullOrEmpty(sp_id))
                    {
                        br.Success = false;
                        br.Message.Add("未查询到此商品");
                        return br;
                    }
                }
                br.Success = true;
                br.Data = GetSpById(sp_id);
                return br;
            }
            else if (data.Count > 1)//进行商品广度搜索 根据搜索结果查找出商品ID 并进行匹配商品 如果价格不一致则返回多个商品 如果找到对应多个商品则将条码搜索数据直接返回
            {
                //进行商品广度搜索

                List<string> l_sp = new List<string>();
                // Collects the id_sp of every barcode row, duplicates included, for the in clause
                // below.
                data.ForEach(t => { l_sp.Add(t.id_sp); });

                string strsql = "and id_sp in @sp_ids";
                // From here on, data holds only id and dj_ls from tb_shopsp, not barcode rows.
                data = this.QueryList<Tb_Shopsp>("select id,dj_ls from tb_shopsp where flag_delete=0 and flag_state not in ('2','9') " + strsql, new { sp_ids = l_sp }).ToList();

                if (data.Count == 0)
                {
                    br.Success = false;
                    br.Message.Add("条码表存在此条码，但未查找到对应的商品");
                    return br;
                }
                else if (data.Count == 1)
                {
                    br.Success = true;
                    br.Data = GetSpById(data.First().id);
                    return br;
                }
                else
                {
                    // When prices differ the result is still Success. The message is added, and
                    // Data holds the candidate id and dj_ls rows rather than full records.
                    if (data.Select(t => t.dj_ls).Distinct().Count() > 1)
                    {
                        br.Success = true;
                        br.Message.Add("查询到此条码存在多商品，请联系商家");
                        br.Data = data;
                        return br;
                    }
                }
            }
            // Reached from the multi-row branch when every candidate has the same price, and the
            // first candidate is loaded in full.
            br.Success = true;
            br.Data = GetSpById(data.First().id);
            return br;
        }
    }
}
