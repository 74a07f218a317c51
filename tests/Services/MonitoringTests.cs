/*
 * Runs the monitoring service in-process through MonitoringHub and checks that an event from any
 * client is pushed to every subscribed callback. Unsubscribing or dropping a client must leave the
 * other subscribers served, and debug categories are written to a dated log file. Clients use the
 * mail agent's client type over unsecured TCP, and each Subscriber queues callbacks as pipe-joined
 * strings. MonitoringHub sets the address setting before starting the service and counts
 * subscribers by reading its static callback delegate through reflection. The process test runs
 * the assembly separately at the same address.
 */
extern alias Monitoring;
extern alias MailAgent;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.ServiceModel;
using Xunit;

namespace Security.Tests
{
    [Collection("Services")]
    public class MonitoringTests : IDisposable
    {
        public const string SubKey = @"SOFTWARE\RentaNexSync\Monitoring";
        public const string Address = "net.tcp://localhost:18001";

        /// <summary>
        /// Next returns null after the wait, which lets tests drain a queue by looping until null.
        /// </summary>
        public class Subscriber : MailAgent::IPWSyncMonitoringContactCallback
        {
            public BlockingCollection<string> Received = new BlockingCollection<string>();
            public void OnEventReceived(string Category, string Status, string Message, string UserName, string Key, string Domain, string AuthID) { Received.Add(string.Join("|", Category, Status, Message, UserName, Key, Domain, AuthID)); }

            public string Next(int milliseconds = 5000)
            {
                string value;
                return Received.TryTake(out value, milliseconds) ? value : null;
            }
        }

        /// <summary>
        /// Each test gets its own hub, started in the field initializer and aborted in Dispose.
        /// </summary>
        readonly MonitoringHub hub = new MonitoringHub();

        public void Dispose()
        {
            hub.Dispose();
        }

        // 006's client, as the mail agent, the facade and the AD agent make it
        public static MailAgent::PWSyncMonitoringContactClient Connect(Subscriber subscriber)
        {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            binding.SendTimeout = TimeSpan.FromSeconds(10);
            return new MailAgent::PWSyncMonitoringContactClient(new InstanceContext(subscriber), binding, new EndpointAddress(Address));
        }

        [Fact]
        public void NotifyToMonitoring_ReachesEverySubscriber()
        {
            Subscriber first = new Subscriber(), second = new Subscriber();
            var a = Connect(first);
            var b = Connect(second);
            var agent = Connect(new Subscriber());
            a.Subscribe("");
            b.Subscribe("");
            a.NotifyToMonitoring("Sync", "READY", "", "", "", "", "");   // the session's calls are served in order: Subscribe is done
            b.NotifyToMonitoring("Sync", "READY", "", "", "", "", "");
            // The READY events also reach both subscribers, so the queues are drained first;
            // otherwise Next would return a READY line.
            while (first.Next(300) != null) { }
            while (second.Next(300) != null) { }

            // The sending client never subscribes, yet the call returns 0 and the event still
            // reaches both subscribers.
            Assert.Equal(0, agent.NotifyToMonitoring("Sync", "SATISFIED", "password applied", "jdoe", "key-1", "CORP", @"CORP\agent1"));

            Assert.Equal(@"Sync|SATISFIED|password applied|jdoe|key-1|CORP|CORP\agent1", first.Next());
            Assert.Equal(@"Sync|SATISFIED|password applied|jdoe|key-1|CORP|CORP\agent1", second.Next());
            a.Abort(); b.Abort(); agent.Abort();
        }

        [Fact]
        public void Unsubscribe_StopsDelivery()
        {
            Subscriber leaving = new Subscriber(), staying = new Subscriber();
            var a = Connect(leaving);
            var b = Connect(staying);
            a.Subscribe("");
            b.Subscribe("");
            a.NotifyToMonitoring("Sync", "READY", "", "", "", "", "");   // Subscribe is one-way: done once READY is back
            b.NotifyToMonitoring("Sync", "READY", "", "", "", "", "");
            while (leaving.Next(300) != null) { }
            while (staying.Next(300) != null) { }
            a.Unsubscribe();
            // After Unsubscribe the same session can still send; its event reaches the staying
            // subscriber while the leaving one must get nothing.
            a.NotifyToMonitoring("Sync", "SATISFIED", "first", "jdoe", "", "", "");
            Assert.Equal("Sync|SATISFIED|first|jdoe|||", staying.Next());

            b.NotifyToMonitoring("Sync", "SATISFIED", "second", "jdoe", "", "", "");

            Assert.Equal("Sync|SATISFIED|second|jdoe|||", staying.Next());
            Assert.Null(leaving.Next(500));
            a.Abort(); b.Abort();
        }

        [Fact]
        public void SubscriberThatHasGoneAway_OthersStillReceive()
        {
            Subscriber gone = new Subscriber(), staying = new Subscriber();
            var a = Connect(gone);
            var b = Connect(staying);
            a.Subscribe("");
            b.Subscribe("");
            a.NotifyToMonitoring("Sync", "READY", "", "", "", "", "");
            b.NotifyToMonitoring("Sync", "READY", "", "", "", "", "");
            while (staying.Next(300) != null) { }
            // Once this client is aborted its callback cannot be reached, and the two sends below
            // check that the hub still delivers to the rest.
            a.Abort();

            b.NotifyToMonitoring("Sync", "SATISFIED", "first", "jdoe", "", "", "");
            b.NotifyToMonitoring("Sync", "SATISFIED", "second", "jdoe", "", "", "");

            Assert.Equal("Sync|SATISFIED|first|jdoe|||", staying.Next());
            Assert.Equal("Sync|SATISFIED|second|jdoe|||", staying.Next());
            b.Abort();
        }

        // a category with DEBUG in it (any case) goes, without its "DEBUG:" part, to the debug log
        // in the folder the registry value DebugLogPath names; other categories do not
        [Fact]
        public void DebugCategoryWritesTheDebugLog()
        {
            string folder = Path.Combine(Path.GetTempPath(), "pwsync-monitoring-debug-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The setting is cached in a static field named cachedSetting on a type found by name
            // in the service assembly, reached by reflection.
            var cached = typeof(Monitoring::MonitorService).Assembly.GetType("MonitoringContactService").GetField("cachedSetting");
            cached.SetValue(null, string.Empty);   // read once per process: read it again
            using (ServiceRun.Setting(SubKey, "DebugLogPath", folder))
            {
                var agent = Connect(new Subscriber());
                agent.NotifyToMonitoring("debug:Sync", "UNSATISFIED", "not applied", "jdoe", "key-2", "CORP", @"CORP\agent1");
                agent.NotifyToMonitoring("Sync", "SATISFIED", "applied", "jdoe", "key-3", "CORP", @"CORP\agent1");
                agent.Abort();
            }
            // Cleared again after the setting ends, so later tests do not run with the temporary
            // folder cached.
            cached.SetValue(null, string.Empty);

            string[] files = Directory.GetFiles(folder);
            Assert.Single(files);
            // The file name date is in day-month-year order, unlike the utility log's year-first
            // name.
            Assert.Equal("PWSyncMonitoringDebug_" + DateTime.Now.ToString("dd-MM-yyyy") + ".log", Path.GetFileName(files[0]));
            string[] lines = File.ReadAllLines(files[0]);
            Assert.Single(lines);
            // Only the end of the line is compared, so its start is not checked; the fields follow
            // in the order they were passed, joined by pipes.
            Assert.EndsWith(@" tb_umam|Sync|UNSATISFIED|not applied|jdoe|key-2|CORP|CORP\agent1", lines[0]);
            Directory.Delete(folder, true);
        }
    }

    // 007 started in-process at the test address (006 reads the same setting)
    public class MonitoringHub : IDisposable
    {
        /// <summary>
        /// The setting field is initialized before the constructor body runs, so the service starts
        /// at the test address.
        /// </summary>
        readonly Monitoring::MonitorService service = new Monitoring::MonitorService();
        readonly IDisposable setting = ServiceRun.Setting(MonitoringTests.SubKey, "ServerURL", MonitoringTests.Address);

        public MonitoringHub()
        {
            ServiceRun.Start(service);
        }

        public static int SubscriberCount()
        {
            // The length of the invocation list is taken as the subscriber count, and a null
            // delegate counts as zero.
            Delegate callbacks = (Delegate)typeof(Monitoring::MonitorService).Assembly.GetType("MonitoringContactService").GetField("Callbacks").GetValue(null);
            return callbacks == null ? 0 : callbacks.GetInvocationList().Length;
        }

        public void Dispose()
        {
            // Abort stops the host at once; the setting is ended afterwards so the next hub can
            // set it again.
            service.Host.Abort();
            setting.Dispose();
        }
    }

    [Collection("Services")]
    public class MonitoringProcessTests
    {
        [Fact]
        public void StartsWithMonoServiceAndStopsOnSigterm()
        {
            // The address setting is in force while the separate process starts, and port 18001
            // matches the test address.
            using (ServiceRun.Setting(MonitoringTests.SubKey, "ServerURL", MonitoringTests.Address))
                ServiceRun.StartAndStopWithMonoService(typeof(Monitoring::MonitorService).Assembly, 18001);
        }
    }
}
