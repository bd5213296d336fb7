using BLL;
using Model;
using Online.Tests;
using Utility;
using Xunit;

namespace Maintenance.Tests
{
    /// <summary>
    /// The door calls (self-store service and remote door) and the refund, against the stand-in.
    /// </summary>
    [Collection("BackOffice")]
    public class DoorAndPayCallsTests
    {
        private readonly BackOfficeFixture _backOffice;

        public DoorAndPayCallsTests(BackOfficeFixture backOffice)
        {
            _backOffice = backOffice;
            TillData.Restore(backOffice.Url);
        }

        [Fact]
        public void SelfStore_GivesTheLeaveQrCodeAndOpensTheDoor()
        {
            var qr = new SelfStoreBLL().GetQRCode();
            Assert.True(qr.Success, string.Join(";", qr.Message));
            Assert.StartsWith(_backOffice.Url + "/selfstore/door?id_shop=SH001", qr.Data.ToString());

            Assert.True(new SelfStoreBLL().SelfOpenDoor().Success);
            Assert.Equal("out,paydone", _backOffice.Server<string>("select detail from bo_door_log where kind = 'opendoor' order by id desc limit 1"));
        }

        /// <summary>
        /// The remote door: a passed login keeps the door's keys, and with self_set_open_type 1 the door
        /// opens through it, signed with them.
        /// </summary>
        [Fact]
        public void RemoteDoor_LogsInAndOpensWithItsKeys()
        {
            var bll = new SelfStoreBLL();
            Assert.True(bll.GeRemoteOpenDoorLogin(_backOffice.Url + "/", "door01", "door123").Success);
            // a refused login leaves the keys of the passed one
            Assert.False(bll.GeRemoteOpenDoorLogin(_backOffice.Url + "/", "door01", "wrong").Success);
            Assert.Equal("DOORKEY-001", TillData.Scalar<string>(TillData.Main, "select value from ts_local where bm = 'open_door_key'"));

            TillData.Exec(TillData.Main, "insert into ts_local (bm, value) values ('self_set_open_type', '1'), ('self_set_open_address', @url)", new { url = _backOffice.Url + "/" });
            var opened = new SelfStoreBLL().SelfOpenDoor();
            Assert.True(opened.Success, string.Join(";", opened.Message));
            Assert.Equal("STORE-001 {\"away\":\"away\"}", _backOffice.Server<string>("select detail from bo_door_log where kind = 'machineopendoor' order by id desc limit 1"));
        }

        /// <summary>
        /// A refund of a paid WeChat order (total 5.00) succeeds in parts up to what was paid; one
        /// beyond that is refused and reported so.
        /// </summary>
        [Fact]
        public void Refund_PaidOrder_RefundsUpToItsTotal()
        {
            TillData.Exec(TillData.Main, "insert into tb_pay_config (id, id_shop, shop_code, flag_type, parmcode, parmvalue) values ('C1', 'SH001', '001', 5, 'pay_wx_is_use', '1'), ('C2', 'SH001', '001', 5, 'pay_wx_mch_id_child', '1600000001')");
            _backOffice.ServerExec("insert into bo_pay_order (out_trade_no, method, mch_id, total_fee, refund_fee, paid, rq) values ('R-ORDER-1', 'pay', '1600000001', 500, 0, 1, '2026-12-01 10:00:00')");

            var first = new RefundBLL().Refund("R-ORDER-1", "R-1", 500, 300, 5);
            Assert.True(first.Success, string.Join(";", first.Message));
            var second = new RefundBLL().Refund("R-ORDER-1", "R-2", 500, 300, 5);
            Assert.False(second.Success);
            Assert.Equal("退款金额不正确", second.Message[0]);
            Assert.Equal(300, _backOffice.Server<int>("select refund_fee from bo_pay_order where out_trade_no = 'R-ORDER-1'"));
        }
    }
}
