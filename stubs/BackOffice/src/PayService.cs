/*
 * Answers pay, query, refund and face-auth calls from local tables only. Unlike a real payment
 * gateway, no payer is charged and no refund is paid out. An order turns paid only after a test
 * call to /test/setpaid marks it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace BackOffice
{
    /// <summary>
    /// 聚合支付网关与刷脸支付 (stand-in: no money moves). /pay/unified (also /pay/gateway), /pay/faceauth
    /// and /pay/facepay (the settings UnifiedPayUrl, FaceAuthUrl, FacePayUrl) answer by the form field method: pay,
    /// orderquery, refund, getfaceauth, facepay. An order stays unpaid (trade_state USERPAYING at pay,
    /// NOTPAY at query) unless a test has called /test/setpaid with its out_trade_no or with the
    /// payment code (auth_code / face_code) it pays with.
    /// </summary>
    public class PayService
    {
        private readonly Store _store;

        public PayService(Store store)
        {
            _store = store;
        }

        public void Register(Dictionary<string, Func<Request, object>> routes)
        {
            routes["/pay/unified"] = Gateway;
            routes["/pay/gateway"] = Gateway;
            routes["/pay/faceauth"] = Gateway;
            routes["/pay/facepay"] = Gateway;
            routes["/test/setpaid"] = SetPaid;
        }

        private object Gateway(Request r)
        {
            switch (r["method"])
            {
                case "pay":
                    return Pay(r, r["auth_code"]);
                case "facepay":
                    return Pay(r, r["face_code"]);
                case "orderquery":
                    return OrderQuery(r);
                case "refund":
                    return Refund(r);
                case "getfaceauth":
                    // Unlike a real face-payment service, authinfo here is just a fresh random id
                    // and appid is a fixed value, so neither works as a real credential.
                    return new { state = "SUCCESS", trade_state = "SUCCESS", code = "10000", msg = "OK", authinfo = Reply.NewId(), expires_in = 3600, appid = "wx0000000000000000", mch_id = r["mch_id"], sub_mch_id = r["mch_id"] };
                default:
                    return new { state = "FAIL", trade_state = "FAIL", code = "40001", msg = "不支持的 method " + r["method"] };
            }
        }

        /// <summary>
        /// pay / facepay {out_trade_no, total_fee (fen), auth_code | face_code}: the order is kept;
        /// paid only when it or its code was marked
        /// </summary>
        private object Pay(Request r, string code)
        {
            string out_trade_no = r["out_trade_no"];
            if (string.IsNullOrEmpty(out_trade_no))
            {
                return new { state = "FAIL", trade_state = "FAIL", code = "40001", msg = "缺少 out_trade_no" };
            }
            int.TryParse(r["total_fee"], NumberStyles.Integer, CultureInfo.InvariantCulture, out int total_fee);
            JObject order = _store.Row("select paid from bo_pay_order where out_trade_no = @out_trade_no", new { out_trade_no });
            bool paid = (order != null && (long)order["paid"] == 1) || Marked(out_trade_no) || Marked(code);
            _store.Exec(@"insert or replace into bo_pay_order (out_trade_no, method, mch_id, auth_code, total_fee, refund_fee, paid, transaction_id, rq)
                values (@out_trade_no, @method, @mch_id, @code, @total_fee, 0, @paid, @transaction_id, @rq)",
                new { out_trade_no, method = r["method"], mch_id = r["mch_id"], code, total_fee, paid = paid ? 1 : 0, transaction_id = paid ? Reply.NewId() : null, rq = Reply.Now });
            return Answer(out_trade_no, "USERPAYING", "等待用户付款");
        }

        /// <summary>
        /// orderquery {out_trade_no} -> its state (+ transaction_id when paid)
        /// </summary>
        private object OrderQuery(Request r)
        {
            JObject order = _store.Row("select * from bo_pay_order where out_trade_no = @out_trade_no", new { out_trade_no = r["out_trade_no"] });
            if (order == null)
            {
                return new { state = "FAIL", trade_state = "FAIL", code = "40004", msg = "订单不存在" };
            }
            if ((long)order["paid"] == 0 && (Marked(r["out_trade_no"]) || Marked((string)order["auth_code"])))
            {
                _store.Exec("update bo_pay_order set paid = 1, transaction_id = @transaction_id where out_trade_no = @out_trade_no",
                    new { transaction_id = Reply.NewId(), out_trade_no = r["out_trade_no"] });
            }
            return Answer(r["out_trade_no"], "NOTPAY", "订单未支付");
        }

        /// <summary>
        /// refund {out_trade_no, total_fee, refund_fee}: only a paid order with that total, up to what
        /// is left of it
        /// </summary>
        private object Refund(Request r)
        {
            JObject order = _store.Row("select * from bo_pay_order where out_trade_no = @out_trade_no and paid = 1", new { out_trade_no = r["out_trade_no"] });
            int.TryParse(r["refund_fee"], NumberStyles.Integer, CultureInfo.InvariantCulture, out int refund_fee);
            int.TryParse(r["total_fee"], NumberStyles.Integer, CultureInfo.InvariantCulture, out int total_fee);
            if (order == null || refund_fee <= 0 || (long)order["refund_fee"] + refund_fee > (long)order["total_fee"])
            {
                return new { state = "FAIL", trade_state = "FAIL", code = "40004", msg = order == null ? "订单未支付，不能退款" : "退款金额不正确" };
            }
            if (total_fee != (long)order["total_fee"])
            {
                return new { state = "FAIL", trade_state = "FAIL", code = "40004", msg = "订单金额不正确" };
            }
            _store.Exec("update bo_pay_order set refund_fee = refund_fee + @refund_fee where out_trade_no = @out_trade_no", new { refund_fee, out_trade_no = r["out_trade_no"] });
            return new { state = "SUCCESS", trade_state = "SUCCESS", code = "10000", msg = "退款成功", out_refund_no = r["out_refund_no"] };
        }

        /// <summary>
        /// 仅测试调用: /test/setpaid?out_trade_no=..|auth_code=.. marks that order, or any order paid
        /// with that code (face_code counts as auth_code), paid
        /// </summary>
        private object SetPaid(Request r)
        {
            int count = 0;
            foreach (string code in new[] { r["out_trade_no"], r["auth_code"] ?? r["face_code"] })
            {
                if (!string.IsNullOrEmpty(code))
                {
                    _store.Exec("insert or replace into bo_pay_mark (code, rq) values (@code, @rq)", new { code, rq = Reply.Now });
                    _store.Exec("update bo_pay_order set paid = 1, transaction_id = @transaction_id where paid = 0 and (out_trade_no = @code or auth_code = @code)",
                        new { code, transaction_id = Reply.NewId() });
                    count++;
                }
            }
            return count == 0 ? new { state = "FAIL", msg = "缺少 out_trade_no 或 auth_code" } : new { state = "SUCCESS", msg = "已标记为已支付" };
        }

        private bool Marked(string code)
        {
            return !string.IsNullOrEmpty(code) && _store.Row("select code from bo_pay_mark where code = @code", new { code }) != null;
        }

        private object Answer(string out_trade_no, string unpaid, string msg)
        {
            JObject order = _store.Row("select paid, transaction_id from bo_pay_order where out_trade_no = @out_trade_no", new { out_trade_no });
            if ((long)order["paid"] == 1)
            {
                return new { state = "SUCCESS", trade_state = "SUCCESS", code = "10000", msg = "支付成功", out_trade_no, transaction_id = (string)order["transaction_id"] };
            }
            return new { state = "SUCCESS", trade_state = unpaid, code = "10000", msg, out_trade_no };
        }
    }
}
