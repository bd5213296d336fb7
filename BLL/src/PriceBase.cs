/*
 * Shared base for the checkout pricing strategies: each subclass resets its sale lines, applies
 * member prices and runs the promotion engine through the helpers here. InitList clears every
 * promotion and total field so a recalculation starts again from retail prices. PromoteSpecial and
 * PromoteAll both copy the lines into Promote.PromoteSp objects, pass them with a context table to
 * Promote.PromoteBLL, then copy the engine's results back onto the lines with the same xh.
 * PromoteAll also turns gift results into Model.Largess records, filling in goods details from the
 * database. The lines are changed in place and amounts are not recomputed here, so callers run
 * RefreshFormula afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DAL;
using Utility;

namespace BLL
{
    public abstract class PriceBase : BaseBLL
    {

        /// <summary>
        /// 执行方法
        /// </summary>
        /// <returns></returns>
        public abstract Model.BaseResult Execute(Model.Member member, ref List<Model.Line> list, bool settlement = false);

        /// <summary>
        /// 初始化参数
        /// </summary>
        /// <param name="list"></param>
        protected void InitList(ref List<Model.Line> list)
        {
            foreach (var item in list)
            {
                item.sl_cx = 0;
                item.je_yh_cx = 0;
                item.je_yh_cx_zsz = 0;
                item.cx_style_name = "";
                item.cx_rule_name = "";
                item.style = "";
                item.preferential = "";
                item.id_billcx = "";
                item.cx_zh_group = "";
                item.cx_examine = "";
                item.sl_billxl = 0;
                item.bm_djlx = "";
                item.sl_dbcx_xl = 0;
                item.sl_dbcx_hyxl = 0;
                item.sl_cx_zsz = 0;
                item.je_cx_yh_zsz = 0;
                item.rulename_cx_zsz = "";
                item.id_billcx_zsz = "";
                item.bm_djlx_zsz = "";
                item.dj_tj_cx = 0;
                item.je_yh_total = 0;
                item.je_ys = 0;
                // A line locked with flag_zk == 1 keeps its discount rate; every other line goes
                // back to 1, meaning no discount.
                if (item.flag_zk != 1)
                {
                    item.zk = 1;
                }
                // Manual prices (flag_dj == 1) and zero prices are kept; any other price returns
                // to retail, so dj 8 with dj_ls 10 becomes 10.
                if (item.flag_dj != 1 && item.dj > 0)
                {
                    item.dj = item.dj_ls;
                }
            }
        }

        #region 重新计算领券、满赠、满减特殊促销

        /// <summary>
        /// Runs only the special promotions (coupon, spend-and-gift and spend-and-reduce, per the
        /// region title) through ExecutePromoteForTj. type is the calling strategy's hy_cx_select
        /// code and reaches the engine as is_hy_cx_select. id_hyfl is empty when there is no
        /// member.
        /// </summary>
        protected void PromoteSpecial(Model.Member member, ref List<Model.Line> list, string type)
        {
            //传入参数
            var ht = new Hashtable
            {
                {"id_masteruser",id_masteruser},
                {"id_shop",id_shop},
                {"datetime",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                {"id_hyfl",member != null ? member.baseinfo?.id_hyfl : string.Empty},
                {"is_hy_cx_select",type}
            };

            // Lines with dzc_type "je" are not sent, so they keep the promotion fields that
            // InitList cleared. dj is sent already multiplied by zk: dj 10 at zk 0.9 goes in as 9.
            // Every line is placed in group A.
            var vip = list.Where(t => t.dzc_type != "je").Select(t => new Promote.PromoteSp
            {
                xh = t.xh,
                dj = t.dj * t.zk,
                dj_ls = t.dj_ls,
                is_dj_hy = t.is_dj_hy,
                barcode = t.barcode,
                bm = t.bm,
                bm_djlx = t.bm_djlx,
                id_sp = t.id_sp,
                id_shopsp = t.id_shopsp,
                dw = t.dw,
                id_shop = t.id_shop,
                id_spfl = t.id_spfl,
                je = t.je,
                sl = t.sl,
                mc = t.mc,
                zh_group = "A"
            }).ToList();//传入参数

            //新数据库
            var xsfs = PUtil.TYPE == Model.Enums.PTYPE.NEWERP ? "SHYJPOS" : "NEWPOS";
            // The engine is built with PublicUtil.DbPath and a sales mode string chosen by
            // PUtil.TYPE.
            var promote = new Promote.PromoteBLL(PublicUtil.DbPath, xsfs);
            //执行特殊的促销
            var result = promote.ExecutePromoteForTj(vip, ht);
            // Engine messages are logged whether or not the run succeeded.
            foreach (var item in result.Message)
            {
                Log.Info("     " + item);
            }
            //执行成功后的操作
            if (result.Success)
            {
                //循环list，把执行后的信息存入datatable
                foreach (var item in list)
                {
                    //取出获取信息
                    var model = vip.FirstOrDefault(t => t.xh == item.xh);
                    // Results are read back from the same PromoteSp objects that were passed in,
                    // matched on xh. Lines that were not sent have no match and are skipped. Lines
                    // that share an xh all get the first match's values.
                    if (model == null)
                        continue;
                    // Only promotion fields are copied, so je and the totals stay stale until the
                    // caller runs RefreshFormula.
                    item.sl_cx = model.sl_cx;
                    item.je_yh_cx = model.je_yh;
                    item.cx_style_name = model.cx_style_name;
                    item.cx_rule_name = model.cx_rule_name;
                    item.style = model.style;
                    item.preferential = model.preferential;
                    item.id_billcx = model.id_billcx;
                    item.cx_zh_group = model.cx_zh_group;
                    item.cx_examine = model.cx_examine;
                    item.sl_billxl = model.sl_billxl;
                    item.bm_djlx = model.bm_djlx;
                    item.sl_dbcx_xl = model.sl_dbcx_xl;
                    item.sl_dbcx_hyxl = model.sl_dbcx_hyxl;
                    item.sl_cx_zsz = model.sl_cx_zsz;
                    // The engine's je_cx_yh_zsz maps to the line's je_yh_cx_zsz, just as je_yh
                    // maps to je_yh_cx.
                    item.je_yh_cx_zsz = model.je_cx_yh_zsz;
                    item.rulename_cx_zsz = model.rulename_cx_zsz;
                    item.id_billcx_zsz = model.id_billcx_zsz;
                    item.bm_djlx_zsz = model.bm_djlx_zsz;
                    item.dj_tj_cx = model.dj_tj_cx;
                }
            }
        }
        #endregion

        #region 促销

        /// <summary>
        /// Full promotion pass, used at settlement. Unlike PromoteSpecial, it sends the promotion
        /// state already on the lines, so the engine sees earlier special-promotion results, and it
        /// collects gifts. Success is set to true whatever the engine reported, so an engine
        /// failure shows only in the log and in unchanged lines.
        /// </summary>
        protected Model.BaseResult PromoteAll(Model.Member member, ref List<Model.Line> list, string type)
        {
            Model.BaseResult result = new Model.BaseResult();
            //传入参数
            var ht = new Hashtable
            {
                {"id_masteruser",id_masteruser},
                {"id_shop",id_shop},
                {"datetime",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                {"id_hyfl",member != null ? member.baseinfo?.id_hyfl : string.Empty},
                {"is_hy_cx_select",type}
            };
            // Passed to ExecutePromote and read after the call, so this list is where the engine's
            // gift results arrive.
            var largessResult = new List<Promote.PromoteLargess>();


            // Gift lines (flag_zs or flag_zs_jj) are not sent, so their fields stay as they are.
            var vip = list.Where(t => !t.flag_zs && !t.flag_zs_jj).Select(t => new Promote.PromoteSp
            {
                xh = t.xh,
                dj = t.dj * t.zk,
                dj_ls = t.dj_ls,
                is_dj_hy = t.is_dj_hy,
                barcode = t.barcode,
                bm = t.bm,
                bm_djlx = t.bm_djlx,
                id_sp = t.id_sp,
                id_shopsp = t.id_shopsp,
                dw = t.dw,
                id_shop = t.id_shop,
                id_spfl = t.id_spfl,
                je = t.je,
                sl = t.sl,
                mc = t.mc,
                sl_cx = t.sl_cx,
                je_yh = t.je_yh_cx,
                cx_style_name = t.cx_style_name,
                cx_rule_name = t.cx_rule_name,
                style = t.style,
                preferential = t.preferential,
                id_billcx = t.id_billcx,
                cx_zh_group = t.cx_zh_group,
                cx_examine = t.cx_examine,
                sl_billxl = t.sl_billxl,
                sl_dbcx_xl = t.sl_dbcx_xl,
                sl_dbcx_hyxl = t.sl_dbcx_hyxl,
                sl_cx_zsz = t.sl_cx_zsz,
                je_cx_yh_zsz = t.je_yh_cx_zsz,
                rulename_cx_zsz = t.rulename_cx_zsz,
                id_billcx_zsz = t.id_billcx_zsz,
                bm_djlx_zsz = t.bm_djlx_zsz,
                dj_tj_cx = t.dj_tj_cx,
                zh_group = "A"
            }).ToList();//传入参数

            //新数据库
            var xsfs = PUtil.TYPE == Model.Enums.PTYPE.NEWERP ? "SHYJPOS" : "NEWPOS";
            var promote = new Promote.PromoteBLL(PublicUtil.DbPath, xsfs);
            // ExecutePromote writes line results into the vip objects and gift results into
            // largessResult.
            var result2 = promote.ExecutePromote(vip, ht, largessResult ?? new List<Promote.PromoteLargess>());
            foreach (var item in result2.Message)
            {
                Log.Info("     " + item);
            }
            //执行成功后的操作
            if (result2.Success)
            {
                //循环list，把执行后的信息存入datatable
                foreach (var item in list)
                {
                    //取出获取信息
                    var model = vip.FirstOrDefault(t => t.xh == item.xh);
                    // Same copy-back as in PromoteSpecial: lines are matched on xh and unmatched
                    // lines are skipped.
                    if (model == null)
                        continue;
                    item.sl_cx = model.sl_cx;
                    item.je_yh_cx = model.je_yh;
                    item.cx_style_name = model.cx_style_name;
                    item.cx_rule_name = model.cx_rule_name;
                    item.style = model.style;
                    item.preferential = model.preferential;
                    item.id_billcx = model.id_billcx;
                    item.cx_zh_group = model.cx_zh_group;
                    item.cx_examine = model.cx_examine;
                    item.sl_billxl = model.sl_billxl;
                    item.bm_djlx = model.bm_djlx;
                    item.sl_dbcx_xl = model.sl_dbcx_xl;
                    item.sl_dbcx_hyxl = model.sl_dbcx_hyxl;
                    item.sl_cx_zsz = model.sl_cx_zsz;
                    item.je_yh_cx_zsz = model.je_cx_yh_zsz;
                    item.rulename_cx_zsz = model.rulename_cx_zsz;
                    item.id_billcx_zsz = model.id_billcx_zsz;
                    item.bm_djlx_zsz = model.bm_djlx_zsz;
                    item.dj_tj_cx = model.dj_tj_cx;
                }
            }
            if (largessResult != null)
            {
                // Builds one Largess record per gift result, each with its detail items. Data is
                // an empty list when no gifts came back.
                List<Model.Largess> largesss = new List<Model.Largess>();

                //加载商品数据
                Tb_ShopspDAL spDal = new Tb_ShopspDAL(dbType);
                //循环列表位置
                foreach (var item in largessResult)
                {
                    //复制
                    Model.Largess laregess = new Model.Largess
                    {
                        id_dj_largess = item.id_dj_largess,
                        id_sl_largess = item.id_sl_largess,
                        is_largess = item.is_largess,
                        li_rule_xh = item.li_rule_xh,
                        ls_cx_rule_name = item.ls_cx_rule_name,
                        ls_cx_style_name = item.ls_cx_style_name,
                        ls_dh = item.ls_dh,
                    };
                    // The record is added before its details are filled. Because the list holds
                    // the same object, assigning LargessDetails afterwards still updates the
                    // stored record.
                    largesss.Add(laregess);
                    List<Model.LargessItems> items = new List<Model.LargessItems>();
                    foreach (var item1 in item.LargessDetails)
                    {
                        // The gift id is looked up first as id_sp and then as the shop goods id
                        // (tb_shopsp.id). If neither is found, price defaults to 0 and the text
                        // fields stay null.
                        var itemCodeModels = spDal.GetItem(new { id_sp = item1.id_sp });
                        if (itemCodeModels == null)
                        {
                            itemCodeModels = spDal.GetItem(new { id = item1.id_sp });
                        }
                        // sl and id_sp come from the engine; price, unit, name and barcode come
                        // from the goods lookup.
                        items.Add(new Model.LargessItems
                        {
                            sl = item1.sl,
                            id_sp = item1.id_sp,
                            dj_ls = itemCodeModels?.dj_ls ?? 0,
                            dw = itemCodeModels?.dw,
                            mc = itemCodeModels?.mc,
                            barcode = itemCodeModels?.barcode
                        });
                    }
                    laregess.LargessDetails = items;
                }
                result.Data = largesss;
            }
            result.Success = true;

            return result;
        }

        #endregion
    }
}
