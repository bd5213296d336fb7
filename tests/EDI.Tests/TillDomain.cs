using System;
using System.IO;

namespace EDI.Tests
{
    /// <summary>
    /// Runs the EDI jobs in an AppDomain based on the test folder with a trailing separator, as the
    /// till's own domain is (BillDbDAL joins BaseDirectory + @"Data\yposbill.db"); the domain that
    /// xunit makes under Mono has none.
    /// </summary>
    public class TillDomain : MarshalByRefObject
    {
        private static readonly AppDomain Domain = AppDomain.CreateDomain("Till", null, new AppDomainSetup
        {
            ApplicationBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar
        });

        public static TillDomain Create() => (TillDomain)Domain.CreateInstanceAndUnwrap(typeof(TillDomain).Assembly.FullName, typeof(TillDomain).FullName);

        public bool Send() => new SendBLL().Send();

        public bool Resend(string rq_b, string rq_e) => new ResendBLL().Resend(rq_b, rq_e);

        public void WxTemplateSend() => new WxTemplateSendBLL().Send();
    }
}
