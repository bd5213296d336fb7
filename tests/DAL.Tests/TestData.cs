using Shared.Tests;
using Xunit;

// The tests share the Data\ databases beside them, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DAL.Tests
{
    /// <summary>
    /// The shipped databases for the tests: Restore puts the copies the build made back into Data\
    /// (ShippedDatabases), where BaseDAL opens them.
    /// </summary>
    public class TestData : ShippedDatabases
    {
        public static void Restore() => PutBackShipped();
    }
}
