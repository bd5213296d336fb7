// Stand-in for the servers that the self-checkout till talks to, which cannot be had here: one
// HttpListener on 127.0.0.1 answers, from its own SQLite data (made from seed.sql at start when
// absent), the POS back office (busin_url: /pos/*), the store sign-in (/sso/*), the member service
// (/Member/*, /WXMemberCard/SendTpMsg), the bill upload (/MQDataService/Send), the partner "frxs" API
// (/api/e21/*), the unified pay gateway and face-pay services (/pay/*), and the self-store and
// remote door services (/selfstore/*, /Member/SelfOpenDoor, /api/store/*). It is no copy of any real
// server: each path answers in the shape that the till's code reads.
// Run: mono BackOffice.exe [port, default 8790] [data file, default BackOffice.db beside the exe]
using System;
using System.IO;

namespace BackOffice
{
    /// <summary>
    /// 启动：端口、数据文件，然后一直服务到进程结束
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8790;
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string dataFile = args.Length > 1 ? Path.GetFullPath(args[1]) : Path.Combine(baseDir, "BackOffice.db");
            var store = new Store(dataFile, Path.Combine(baseDir, "seed.sql"));
            var server = new Server(port, store);
            server.Start();
            Console.WriteLine("BackOffice listening on " + server.BaseUrl + " data " + dataFile);
            server.Run();
            return 0;
        }
    }
}
