using System.Collections; using System.Collections.Generic; using Model; using BLL; using Model.Enums; using System.Reflection;
using Xunit;
namespace Sale.Tests { public class ZzDebug { 
 static string R() => System.Configuration.ConfigurationManager.AppSettings["ReceiptFolder"] + ",";
[Fact] public void P() {
  string s = "";
  SaleData.Restore(); s += R();
  log4net.LogManager.GetLogger("PAYLOG").Info("x"); s += "log:" + R();
  var b = new CzkPayBLL();
  var m = typeof(BaseBLL).GetMethod("MemberPost", BindingFlags.NonPublic|BindingFlags.Instance, null, new[]{typeof(string), typeof(Dictionary<string,string>)}, null);
  m.Invoke(b, new object[]{ "/Member/JeConsume", new Dictionary<string,string>{{"a","b"}} }); s += "mp:" + R();
  Assert.True(false, s);
} } }
