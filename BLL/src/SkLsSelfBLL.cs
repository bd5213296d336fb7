/*
 * Prepares the pending sale lines for checkout. PreSk rejects a null or empty list, runs the
 * member and lines through the pricing pipeline that PriceFactory creates, and returns that
 * pipeline's result with Data replaced by BuildBillNumber.
 */
using Model;
using System;
using System.Linq;
using System.Collections.Generic;
using DAL;
using Model.Enums;


namespace BLL
{
    /// <summary>
    /// 【收款】收款零时表
    /// </summary>
    public class SkLsSelfBLL : BaseBLL
    {
        /// <summary>
        /// 【收款】预处理零时表数据
        /// </summary>
        /// <returns></returns>
        public BaseResult PreSk(Member member, ref List<Line> lines)
        {
            //***1、前置处理-统一收款结果***
            BaseResult baseResult = new BaseResult
            {
                Success = true
            };

            //***2、参数判断***
            if (lines == null || lines.Count <= 0)
            {
                baseResult.Success = false;
                baseResult.Message.Add("请扫码录入商品");
                return baseResult;
            }

            //***3、统一处理数据***
            //正常销售收款/电子券销售收款
            PriceFactory factory = new PriceFactory();
            // lines is passed by ref, so Execute may replace the list the caller holds.
            baseResult = factory.Create().Execute(member, ref lines, true);
            // Data is set whether or not Execute succeeded, overwriting anything Execute put
            // there.
            baseResult.Data = BuildBillNumber;
            return baseResult;
        }


    }
}
