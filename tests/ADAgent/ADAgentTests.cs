extern alias ADAgent;
using System;
using Xunit;

namespace Security.Tests
{
    public class ADAgentTests
    {
        // OnStart (MonitorService.cs) creates Worker, whose names all come from StringResolver.GetString; the
        // encrypted resource is not in the project, so the service must not start.
        [Fact]
        public void OnStartFailsAtTheFirstHiddenString()
        {
            var service = new ADAgent::MonitorService();
            Exception ex = Assert.ThrowsAny<Exception>(() => ServiceRun.Start(service));
            while (ex.InnerException != null)
                ex = ex.InnerException;
            Assert.Contains("StringResolver.GetString", ex.StackTrace);
        }
    }
}
