/*
 * Runs the contact hub service in-process on a test port, with its server address setting pointed
 * there, and connects duplex clients over unsecured TCP. It checks that a password sent by one
 * client is pushed to every subscribed agent's callback. Unsubscribing or dropping a client must
 * not stop delivery to the others, and custom users can be added, listed, removed and purged. Each
 * test instance starts the service in its constructor, then aborts the host and ends the setting
 * in Dispose. Agents queue each callback as a pipe-joined string, which Next takes with a timeout.
 */
extern alias ContactHub;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.ServiceModel;
using Xunit;
using Hub = ContactHub::PWSyncServerWindowsService;

namespace Security.Tests
{
    [Collection("Services")]
    public class ContactHubTests : IDisposable
    {
        /// <summary>
        /// Callback object handed to the service; the two callbacks differ only by the custom
        /// prefix, so tests can tell which one the service used.
        /// </summary>
        public class Agent : ContactHub::IPWSyncContactCallback
        {
            public BlockingCollection<string> Received = new BlockingCollection<string>();
            public void OnPasswordReceived(string UserName, string Password, string Key, string Domain, string AuthID) { Received.Add(string.Join("|", UserName, Password, Key, Domain, AuthID)); }
            public void OnCustomPasswordReceived(string UserName, string Password, string Key, string Domain, string AuthID) { Received.Add("custom|" + string.Join("|", UserName, Password, Key, Domain, AuthID)); }
        }

        public const string Address = "net.tcp://localhost:18002/PWSyncContact";
        readonly Hub.ServerService service = new Hub.ServerService();
        /// <summary>
        /// A field initializer runs before the constructor body, so the setting is in place before
        /// the service starts; disposing it ends the setting.
        /// </summary>
        readonly IDisposable setting = ServiceRun.Setting(@"SOFTWARE\RentaNexSync\Server", "ServerURL", Address);

        public ContactHubTests()
        {
            ServiceRun.Start(service);
        }

        public void Dispose()
        {
            // Abort closes the host at once without waiting for the sessions the tests may leave
            // open.
            service.Host.Abort();
            setting.Dispose();
        }

        /// <summary>
        /// Each call makes a new factory and channel, so every client has its own session and
        /// callback instance. The ten-second send timeout bounds how long a hung call blocks a
        /// test.
        /// </summary>
        public static ContactHub::IPWSyncContact Connect(Agent agent, string address = Address)
        {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            binding.SendTimeout = TimeSpan.FromSeconds(10);
            return new DuplexChannelFactory<ContactHub::IPWSyncContact>(new InstanceContext(agent), binding, new EndpointAddress(address)).CreateChannel();
        }

        /// <summary>
        /// Returns null when nothing arrives within the wait, which tests use to assert that a
        /// callback was not made.
        /// </summary>
        static string Next(Agent agent, int milliseconds = 5000)
        {
            string value;
            return agent.Received.TryTake(out value, milliseconds) ? value : null;
        }

        [Fact]
        public void SendPasswordToServer_ReachesEverySubscribedAgent()
        {
            Agent first = new Agent(), second = new Agent();
            ContactHub::IPWSyncContact a = Connect(first), b = Connect(second), facade = Connect(new Agent());
            a.Subscribe("agent-1");
            b.Subscribe("agent-2");
            a.GetAllCustomUsers("");   // the session's calls are served in order: Subscribe is done
            b.GetAllCustomUsers("");

            // The expected return is 0; the facade connection never subscribes, so only first and
            // second should get the push.
            Assert.Equal(0, facade.SendPasswordToServer("jdoe", "N3w-Pa55", "key-1", "CORP", "auth-1"));

            Assert.Equal("jdoe|N3w-Pa55|key-1|CORP|auth-1", Next(first));
            Assert.Equal("jdoe|N3w-Pa55|key-1|CORP|auth-1", Next(second));
            // Channels are aborted rather than closed, so a faulted channel does not throw during
            // cleanup.
            foreach (object channel in new object[] { a, b, facade }) ((ICommunicationObject)channel).Abort();
        }

        [Fact]
        public void Unsubscribe_StopsDelivery()
        {
            Agent leaving = new Agent(), staying = new Agent();
            ContactHub::IPWSyncContact a = Connect(leaving), b = Connect(staying);
            a.Subscribe("agent-1");
            b.Subscribe("agent-2");
            // Unsubscribe comes before the ordering calls, so when they return the removal has
            // also been served.
            a.Unsubscribe();
            a.GetAllCustomUsers("");
            b.GetAllCustomUsers("");

            b.SendPasswordToServer("jdoe", "pw", "key", "CORP", "auth");

            Assert.Equal("jdoe|pw|key|CORP|auth", Next(staying));
            // A short wait keeps the negative check quick; the staying agent's push has already
            // been taken by then.
            Assert.Null(Next(leaving, 500));
            foreach (object channel in new object[] { a, b }) ((ICommunicationObject)channel).Abort();
        }

        [Fact]
        public void AgentThatHasGoneAway_OthersStillReceive()
        {
            Agent gone = new Agent(), staying = new Agent();
            ContactHub::IPWSyncContact a = Connect(gone), b = Connect(staying);
            a.Subscribe("gone");
            b.Subscribe("staying");
            a.GetAllCustomUsers("");
            b.GetAllCustomUsers("");
            ((ICommunicationObject)a).Abort();

            // Two sends check that after a push to the aborted client fails, the hub keeps serving
            // and still delivers later messages.
            b.SendPasswordToServer("jdoe", "pw", "key", "CORP", "auth");
            b.SendPasswordToServer("jdoe", "pw2", "key", "CORP", "auth");

            Assert.Equal("jdoe|pw|key|CORP|auth", Next(staying));
            Assert.Equal("jdoe|pw2|key|CORP|auth", Next(staying));
            ((ICommunicationObject)b).Abort();
        }

        [Fact]
        public void CustomUsers_AddListRemovePurge()
        {
            ContactHub::IPWSyncContact c = Connect(new Agent());
            Assert.True(c.PurgeAllCustomUsers(""));
            Assert.True(c.AddCustomUser("jdoe", "John Doe", ""));
            Assert.True(c.AddCustomUser("asmith", "Alice Smith", ""));
            // An upper-case copy of an existing name returns false, so names are compared without
            // regard to case.
            Assert.False(c.AddCustomUser("JDOE", "again", ""));
            // The list is expected in the order the users were added.
            Assert.Equal(new[] { "jdoe:John Doe", "asmith:Alice Smith" }, c.GetAllCustomUsers("").Select(u => u.UserName + ":" + u.DisplayName));

            Assert.True(c.RemoveCustomUser("jdoe", "John Doe", ""));
            // A second remove of the same user returns false because it is already gone.
            Assert.False(c.RemoveCustomUser("jdoe", "John Doe", ""));
            Assert.Equal(new[] { "asmith" }, c.GetAllCustomUsers("").Select(u => u.UserName));

            Assert.True(c.PurgeAllCustomUsers(""));
            Assert.Empty(c.GetAllCustomUsers(""));
            ((ICommunicationObject)c).Abort();
        }

        [Fact]
        public void GetPassword_HandsACustomUsersPasswordToTheAgents()
        {
            Agent agent = new Agent();
            ContactHub::IPWSyncContact a = Connect(agent), c = Connect(new Agent());
            // This agent subscribes with SubscribeAgent, and the assertions below expect it to
            // receive the custom callback.
            a.SubscribeAgent("agent-1");
            c.PurgeAllCustomUsers("");
            c.AddCustomUser("jdoe", "John Doe", "");
            a.GetAllCustomUsers("");

            // A name that is not a custom user gets an empty string and no callback; the
            // registered name gets its password back plus one custom callback.
            Assert.Equal(string.Empty, c.GetPassword("other", "pw", "key", "CORP", "auth", ""));
            Assert.Equal("pw", c.GetPassword("jdoe", "pw", "key", "CORP", "auth", ""));

            Assert.Equal("custom|jdoe|pw|key|CORP|auth", Next(agent));
            // Confirms that only one callback came from the two GetPassword calls.
            Assert.Null(Next(agent, 300));
            // Purging again leaves the user list empty for later tests against the same store.
            c.PurgeAllCustomUsers("");
            foreach (object channel in new object[] { a, c }) ((ICommunicationObject)channel).Abort();
        }
    }

    [Collection("Services")]
    public class ContactHubProcessTests
    {
        [Fact]
        public void StartsWithMonoServiceAndStopsOnSigterm()
        {
            // Runs the service assembly as a separate process with the same address setting,
            // waiting on port 18002 before stopping it.
            using (ServiceRun.Setting(@"SOFTWARE\RentaNexSync\Server", "ServerURL", ContactHubTests.Address))
                ServiceRun.StartAndStopWithMonoService(typeof(Hub.ServerService).Assembly, 18002);
        }
    }
}
