using Online.Tests;
using Xunit;

namespace Sale.Tests
{
    /// <summary>
    /// One back-office stand-in (BackOfficeFixture) for all the test classes of this run.
    /// </summary>
    [CollectionDefinition("BackOffice")]
    public class BackOfficeCollection : ICollectionFixture<BackOfficeFixture>
    {
    }
}
