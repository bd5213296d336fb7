/*
 * Sends WeChat template notices for bills from the last 24 hours that have no row in
 * td_sendwxmessage yet. It reads those bills with BillDbDAL.GetHyXf, fills in member names, and
 * builds one Hashtable per bill with points, amount and a message type chosen from the payment
 * methods. It then adds a card code from the member record and posts the whole list as one signed
 * request to member_url. Only when the service answers Done are the bill ids written to
 * td_sendwxmessage, which keeps them out of later runs. Errors are logged and end the run without
 * rethrowing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace EDI
{
    public class WxTemplateSendBLL : BaseBLL
    {
        public void Send()
        {
            try
            {
                // The notice feature runs only when the iskt_wxxxtz parameter equals "1".
                if (GetParm("iskt_wxxxtz") != "1")
                {
                    return;
                }

                BillDbDAL billDbDAL = new BillDbDAL();

                //上传数据开始时间
                var startTime = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss");
                var endTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                //判读是否有要上传的数据
                var dt = billDbDAL.GetHyXf(startTime, endTime);
                if (dt == null || dt.Rows.Count <= 0)
                {
                    return;
                }
                Log.Info("开始执行发送微信通知业务");
                foreach (DataRow item in dt.Rows)
                {
                    // The name is looked up only when id_hy is set. Otherwise it keeps the empty
                    // string from the query.
                    if (!string.IsNullOrEmpty(item["id_hy"].ToString()))
                    {
                        item["name"] = mainDbDAL.GetHyName(item["id_hy"].ToString());
                    }
                }
                if (dt.Rows.Count > 0)
                {
                    Log.Info($"     有({dt.Rows.Count})张会员单据需发送");
                }
                else
                {
                    return;
                }
                // appid, appkey and member_url all come from BaseBLL and all three must be set.
                if (string.IsNullOrEmpty(appid) || string.IsNullOrEmpty(appkey) || string.IsNullOrEmpty(member_url))
                {
                    Log.Info("     未找到APPID APPKEY");
                    return;
                }
                List<Hashtable> hashtableList = new List<Hashtable>();
                Hashtable hashtable = null;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    var dr = dt.Rows[i];
                    // bonus is the points (jf_yd_mxtotal); totalamount is the money (je_ys).
                    hashtable = new Hashtable() { { "id_hy", dr["id_hy"] }, { "userName", dr["name"] }, { "id_bill", dr["id"] }, { "bonus", Convert.ToDecimal(dr["jf_yd_mxtotal"]).ToString("0.00") }, { "totalamount", Convert.ToDecimal(dr["je_ys"]).ToString("0.00") } };
                    //是否为储值卡
                    var pay_dt = new BillDbDAL().GetVTdLsSk(dr["id"].ToString());
                    foreach (DataRow item in pay_dt.Rows)
                    {
                        if (!string.IsNullOrEmpty(item["id_pay"].ToString()))
                        {
                            item["flag_type"] = mainDbDAL.GetPay(item["id_pay"].ToString());
                        }
                    }
                    var czk_dr = pay_dt.Select("flag_type = '3'").FirstOrDefault();
                    if (czk_dr != null)
                    {
                        hashtable.Add("amount", Convert.ToDecimal(czk_dr["je_czk"]).ToString("0.00"));
                        hashtable.Add("msg_type", "3");
                    }
                    else
                    {
                        hashtable.Add("amount", Convert.ToDecimal(dr["je_ys"]).ToString("0.00"));
                        hashtable.Add("msg_type", "1");
                    }
                    //获取会员编号
                    var hy_dt = mainDbDAL.GeTbHy(dr["id_hy"].ToString());
                    // A bill whose member has no record is left out of the request.
                    if (hy_dt == null || hy_dt.Rows.Count <= 0)
                    {
                        continue;
                    }
                    string cardCode = string.Empty;
                    // The member card number is preferred, and the phone number is used when the
                    // card is empty.
                    if (!string.IsNullOrEmpty(hy_dt.Rows[0]["membercard"].ToString()))
                    {
                        cardCode = hy_dt.Rows[0]["membercard"].ToString();
                    }
                    else
                    {
                        cardCode = hy_dt.Rows[0]["phone"].ToString();
                    }
                    hashtable.Add("cardCode", cardCode);
                    hashtableList.Add(hashtable);
                }

                //执行发送
                string json_param = Utility.JsonConvert.SerializeObject(hashtableList, string.Empty);
                Dictionary<string, string> param = new Dictionary<string, string>()
                {
                    { "id_masteruser", id_masteruser },
                    { "id_shop", id_shop},
                };
                // The dictionary is cleared right away, so id_masteruser and id_shop are not sent.
                // Only APPID, json_param, shopName and sign go out.
                param.Clear();
                param.Add("APPID", appid);
                param.Add("json_param", json_param);
                param.Add("shopName", mc_shop);
                // The signature is computed over the three parameters before "sign" is added, so
                // it is not part of its own input.
                var newSign = Utility.SignUtil.SignRequestForHySys(param, appkey);
                param.Add("sign", newSign);
                string url = member_url + "/WXMemberCard/SendTpMsg";
                string httpPostResult = string.Empty;
                try
                {
                    Log.Debug($"     请求报文：{url}?{Utility.HttpUtil.BuildQuery(param)}");
                    // A failed post is logged and returns at once, so no bill is marked and all of
                    // them are tried again on the next run.
                    httpPostResult = Utility.HttpUtil.Post(url, param, 30000);
                    Log.Debug("     返回报文：" + httpPostResult);
                }
                catch (Exception exp)
                {
                    Log.Error($"     {exp}");
                    return;
                }
                Model.ServiceResult result = Utility.JsonConvert.DeserializeObject<Model.ServiceResult>(httpPostResult);
                if (result.State == ServiceState.Done)
                {
                    Log.Info($"     微信通知发送成功{result.Message}");
                    // Every bill in dt is marked, including those left out at the member lookup,
                    // because the loop walks dt and not hashtableList.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        var dr = dt.Rows[i];
                        new BillDbDAL().AddSendWxMessage(dr["id"].ToString());
                    }
                }
                Log.Info("执行发送微信通知业务结束");
            }
            catch (Exception exp)
            {
                // The outer catch logs the full exception text at Info level.
                Log.Info($"发送微信通知出错：{exp}");
                return;
            }
        }
    }
}
