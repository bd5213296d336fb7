using System;
using System.Collections;
using System.Collections.Generic;
using Xunit;
namespace BLL.Tests {
  public class ZzPromoteDebug {
    [Fact]
    public void Dbg() {
      TestData.Restore();
      TestData.Exec(TestData.Main, "insert into tb_promote (id, id_masteruser, id_bill, dh, xh, style, preferential, id_object, result_1, day_b, day_e, flag_stop, flag_delete) values ('r1', 'M1', 'B1', 'CX1', 1, 'dp', 'tj', 'SP1', 7.5, '2000-01-01', '2099-12-31', 0, 0)");
      TestData.Exec(TestData.Main, "insert into tb_promote_shop (id, id_masteruser, id_bill, id_shop, flag_delete) values ('s1', 'M1', 'B1', '0', 0)");
      var ht = new Hashtable { {"id_masteruser","M1"},{"id_shop","S1"},{"datetime",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},{"id_hyfl",null},{"is_hy_cx_select","2"} };
      var list = new List<Promote.PromoteSp> { new Promote.PromoteSp { xh = 1, id_sp = "SP1", id_shopsp = "SP1", dj = 10m, dj_ls = 10m, sl = 2, mc = "A", zh_group = "A" } };
      var r = new Promote.PromoteBLL(Utility.PublicUtil.DbPath, "NEWPOS").ExecutePromoteForTj(list, ht);
      throw new Exception(r.Success + " " + string.Join(" | ", r.Message));
    }
  }
}
