/*
 * Runs the facade as a separate mono-service process on port 8003 and calls it over net.tcp.
 * FacadeFixture, shared by every FacadeTests instance, loads an organizational unit with the
 * caller's target entry, two users and two groups through ldapadd, writes a private registry file
 * naming that entry and the monitoring address, and starts the service with MONO_REGISTRY_PATH
 * pointing at that file; its Dispose stops the process and removes the OU and the registry
 * directory. Each test opens its own channel and aborts it at the end. The tests cover password
 * forwarding to a contact hub, licence refusals that reach monitoring, and mapped-user and
 * mapped-group lookups.
 */
extern alias ContactHub;
extern alias Monitoring;
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using FenleRo.Utils;
using PWSyncFacadeWindowsService;
using Xunit;

namespace Security.Tests
{
    // 005 facade, run as README runs it (mono-service) with its own registry (MONO_REGISTRY_PATH) against the
    // AD stand-in (bash stubs/start.sh): the caller's entry with the target settings, two users and two groups.
    public class FacadeFixture : IDisposable
    {
        /// <summary>
        /// T is unique per fixture; Ou and Auth are recomputed from it on every read.
        /// </summary>
        public readonly string T = "fa" + Guid.NewGuid().ToString("N").Substring(0, 8);
        public string Ou { get { return "ou=" + T + ",dc=pwsync,dc=local"; } }
        public string Auth { get { return T + "-admin@pwsync.local"; } }
        readonly string registry, lockFile;

        static string Entry(string cn, string parent, string cls, params string[] lines)
        {
            // Builds one LDIF record ending in a blank line, e.g. Entry("user1", Ou, "user",
            // "sAMAccountName: user1") gives "dn: cn=user1,<Ou>\nobjectClass: user\ncn:
            // user1\nsAMAccountName: user1\n\n"; a cls that contains "\nobjectClass: x" adds a
            // second objectClass line.
            return string.Format("dn: cn={0},{1}\nobjectClass: {2}\ncn: {0}\n{3}\n\n", cn, parent, cls, string.Join("\n", lines));
        }

        public FacadeFixture()
        {
            // cfg must equal the DN that Entry builds for the caller entry, because the registry
            // file points GroupStructure at it.
            string cfg = "cn=" + T + "cfg," + Ou;
            // All records go to ldapadd in one input, with the OU first so its children can be
            // added; notificationemail names user2, which GetTargetUsers must leave out.
            ServiceRun.Run("ldapadd", "-x -H ldap://localhost:389/ -D cn=admin,dc=pwsync,dc=local -w secret", input:
                "dn: " + Ou + "\nobjectClass: organizationalUnit\nou: " + T + "\n\n" +
                Entry(T + "cfg", Ou, "user\nobjectClass: pwsyncTarget", "sAMAccountName: administrator", "userPrincipalName: " + Auth, "objectGUID: " + Guid.NewGuid(),
                    "pwdLastSet: 0", "targetkey: " + Ou, "targetname: displayName", "notificationemail: user2@" + T + ".local;admin@pwsync.local",
                    "excludedUsers: -:-:-:-:-:-:AUTO:ON:ON", "userIncludeAtts: cn;displayName", "usermappeddetailatts: none", "usermlateraldetailatts: none",
                    "passwordmonitor: keyattribute=displayName;upnsuffix=" + T + ".local", "attributedefines: Name:displayName", "mapindex: none") +
                Entry("user1", Ou, "user", "sAMAccountName: user1", "userPrincipalName: user1@" + T + ".local", "displayName: K-0001", "userAccountControl: 512") +
                Entry("user2", Ou, "user", "sAMAccountName: user2", "userPrincipalName: user2@" + T + ".local", "displayName: K-0002", "userAccountControl: 512") +
                Entry("grp1", Ou, "group\nobjectClass: extensibleObject", "sAMAccountName: grp1", "userPrincipalName: grp1@" + T + ".local", "displayName: G-0001") +
                Entry("grp2", Ou, "group\nobjectClass: extensibleObject", "sAMAccountName: grp2", "userPrincipalName: grp2@" + T + ".local", "displayName: G-0002"));

            // The registry follows Mono's file layout: one directory per key under LocalMachine,
            // with its values in values.xml.
            registry = Path.Combine(Path.GetTempPath(), T);
            string key = Path.Combine(registry, "LocalMachine", "software", "fenlero", "powersync3");
            Directory.CreateDirectory(key);
            // MonitoringURL is MonitoringTests.Address, so refusals reach the hub that Refusal
            // starts.
            File.WriteAllText(Path.Combine(key, "values.xml"), "<values>\n<value name=\"GroupStructure\"\ntype=\"string\">" + cfg + "</value>\n" +
                "<value name=\"MonitoringURL\"\ntype=\"string\">" + MonitoringTests.Address + "</value>\n</values>\n");

            // Checking the port first keeps a leftover process on 8003 from being tested in place
            // of the new one.
            Assert.False(ServiceRun.Listening(8003), "port 8003 is taken");
            // The returned lock file is what StopWithMonoService needs; startup counts as done
            // once port 8003 listens, and only this process receives MONO_REGISTRY_PATH.
            lockFile = ServiceRun.StartWithMonoService(typeof(FacadeService).Assembly, () => ServiceRun.Listening(8003), new Dictionary<string, string> { { "MONO_REGISTRY_PATH", registry } });
        }

        public void Dispose()
        {
            // The process is stopped first, then ldapdelete -r removes the OU with its children,
            // then the registry directory goes.
            ServiceRun.StopWithMonoService(lockFile, () => ServiceRun.Listening(8003));
            ServiceRun.Run("ldapdelete", "-x -r -H ldap://localhost:389/ -D cn=admin,dc=pwsync,dc=local -w secret " + Ou);
            Directory.Delete(registry, true);
        }
    }

    /// <summary>
    /// The Services collection runs these tests one at a time together with the other classes in
    /// that collection, which share port 8003 and registry settings.
    /// </summary>
    [Collection("Services")]
    public class FacadeTests : IClassFixture<FacadeFixture>, IDisposable
    {
        /// <summary>
        /// An AD target filtered on userAccountControl 512, the value both users carry, with
        /// users.xml as its map.
        /// </summary>
        const string AdRequest = "<Target><Type>AD</Type><Filter>userAccountControl</Filter><Tools><Filter Name=\"userAccountControl\">512</Filter></Tools><Map>users.xml</Map></Target>";
        static readonly EncryptHandle Eh = new EncryptHandle("tests");
        readonly FacadeFixture fx;
        readonly IPWSyncFacade facade;

        public FacadeTests(FacadeFixture fixture)
        {
            fx = fixture;
            // SecurityMode.None on the client side; the channel is opened by the first call rather
            // than explicitly.
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            binding.SendTimeout = TimeSpan.FromMinutes(3);   // under Mono, closing the duplex clients that the facade opens waits about a minute
            facade = new ChannelFactory<IPWSyncFacade>(binding, new EndpointAddress("net.tcp://localhost:8003/PWSyncFacade")).CreateChannel();
        }

        // each test's session ends with it: the facade serves 10 open sessions at most (Mono's MaxConcurrentSessions)
        // and leaves the 11th client waiting in Open for ever
        public void Dispose()
        {
            ((ICommunicationObject)facade).Abort();
        }

        // the arguments as the facade decrypts them (the keys the code names)
        string Mapped(Func<string, string, string, string, string> job, string id, string request, string auth = null)
        {
            // Each argument is encrypted with its own key name; the source key attribute is fixed
            // to displayName, which is why users are found by values such as K-0001; auth defaults
            // to the fixture's caller.
            return job(Eh.Encrypt(id, "USER_NAME_KEY_PLACEHOLDER"), Eh.Encrypt("displayName", "SOURCE_KEY_ATTRIBUTE_KEY_PLACEHOLDER"),
                Eh.Encrypt(request, "DOMAIN_KEY_PLACEHOLDER"), Eh.Encrypt(auth ?? fx.Auth, "AUTH_ID_KEY_PLACEHOLDER"));
        }

        [Fact]
        public void PassPasswordToServer_ReachesTheContactHubsAgents()
        {
            // The contact hub class from the ContactHub alias runs inside this test process.
            var hub = new ContactHub::PWSyncServerWindowsService.ServerService();
            // the hub at the facade's default ServerURL, whatever another test left in the shared setting
            using (ServiceRun.Setting(@"SOFTWARE\RentaNexSync\Server", "ServerURL", "net.tcp://localhost:8002/PWSyncContact"))
                ServiceRun.Start(hub);
            try
            {
                var agent = new ContactHubTests.Agent();
                var contact = ContactHubTests.Connect(agent, "net.tcp://localhost:8002/PWSyncContact");
                // The agent subscribes before the facade call, so that the forwarded password has
                // somewhere to go.
                contact.Subscribe("agent");
                contact.GetAllCustomUsers("");
                // id, key and domain stay encrypted from end to end; the test compares the
                // encrypted strings, not their plain values.
                string id = Eh.Encrypt("user1", "PWSyncID"), key = Eh.Encrypt("sAMAccountName", "PWSyncSourceKeyAttribute"), domain = Eh.Encrypt("PWSYNC", "PWSyncDomain");

                facade.PassPasswordToServer(id, "N3w-Pa55", key, domain, "PWSYNC\\administrator");

                string received;
                // TryTake waits up to 15 seconds and makes the test fail rather than hang when
                // nothing arrives.
                Assert.True(agent.Received.TryTake(out received, 15000));
                // The agent records the five arguments joined by '|'; all of them must arrive
                // unchanged.
                Assert.Equal(string.Join("|", id, "N3w-Pa55", key, domain, "PWSYNC\\administrator"), received);
                ((ICommunicationObject)contact).Abort();
            }
            finally
            {
                // The hub's host is aborted in finally, so a failed assertion still frees port
                // 8002.
                hub.Host.Abort();
            }
        }

        // the answer, and the notice that the monitoring hub passes on to its subscriber
        string Refusal(Func<IPWSyncFacade, string> job)
        {
            // A new monitoring hub for each call, disposed once the notice has been read.
            using (new MonitoringHub())
            {
                var subscriber = new MonitoringTests.Subscriber();
                var client = MonitoringTests.Connect(subscriber);
                client.Subscribe("watcher");
                string answer = job(facade);
                string notice = subscriber.Next(15000);
                client.Abort();
                // Keeps the notice up to its third '|', e.g. "fail|FAIL|text|rest" becomes
                // "fail|FAIL|text", and appends it to the answer after " / ".
                return answer + " / " + notice.Substring(0, notice.IndexOf('|', notice.IndexOf('|', notice.IndexOf('|') + 1) + 1));
            }
        }

        [Fact]
        public void DoWork_RefusesWithoutLicence_AndTellsMonitoring()
        {
            string request = "<ProvisioningSyncDescription>BI.CCU.Create<Attr name=\"Name\">displayName</Attr><displayName>K-0003</displayName></ProvisioningSyncDescription>";
            // The service process never sets the licence, so DoWork refuses even with an empty id
            // and key, and monitoring receives the same text.
            Assert.Equal("Fail to get the service licence status. / fail|FAIL|Fail to get the service licence status.",
                Refusal(f => f.DoWork("", "", Eh.Encrypt(request, "<DOMAIN_DECRYPTION_KEY>"), Eh.Encrypt(fx.Auth, "<AUTH_ID_DECRYPTION_KEY>"))));
        }

        [Fact]
        public void DoGroupWork_RefusesWithoutLicence()
        {
            // A Settings document holding only the direction is enough to reach the licence
            // refusal.
            string request = "<Settings><Migration><Direction>Group</Direction></Migration></Settings>";
            Assert.Equal("No License / General|UNSATISFIED|No License",
                Refusal(f => f.DoGroupWork("", "", Eh.Encrypt(request, "<domain-decryption-key>"), Eh.Encrypt(fx.Auth, "<authid-decryption-key>"))));
        }

        [Fact]
        public void GetTargetGroups_FaultsAtItsHiddenString()
        {
            // The call ends in a FaultException over the channel rather than an answer string.
            Assert.ThrowsAny<FaultException>(() => facade.GetTargetGroups("user1", "", "", fx.Auth));
        }

        [Fact]
        public void GetMappedUser_FindsTheUserByTheKeyAttribute()
        {
            Assert.Equal("user1;user1@" + fx.T + ".local;;0", Mapped(facade.GetMappedUser, "K-0001", AdRequest));
            Assert.Equal("user2;user2@" + fx.T + ".local;;0", Mapped(facade.GetMappedUser, "K-0002", AdRequest));
            // A NOAD target type gives an empty answer, even for an id that does not exist.
            Assert.Equal("", Mapped(facade.GetMappedUser, "K-9999", "<Target><Type>NOAD</Type></Target>"));
            // A plain domain name in place of Target XML gives just two fields.
            Assert.Equal("user1;user1@" + fx.T + ".local", Mapped(facade.GetMappedUser, "K-0001", "PWSYNC"));   // a plain domain name
        }

        [Fact]
        public void GetMappedGroup_FindsTheGroupByTheKeyAttribute()
        {
            Assert.Equal("grp1;grp1@" + fx.T + ".local;;0", Mapped(facade.GetMappedGroup, "G-0001", AdRequest));
            Assert.Equal("grp2;grp2@" + fx.T + ".local;;0", Mapped(facade.GetMappedGroup, "G-0002", AdRequest));
            // An unknown group answers ";0;0" rather than an empty string.
            Assert.Equal(";0;0", Mapped(facade.GetMappedGroup, "G-9999", AdRequest));
        }

        [Fact]
        public void GetTargetUsers_LeavesOutTheExcludedUsers()
        {
            string users = Mapped(facade.GetTargetUsers, "", AdRequest);

            Assert.Contains("user1@" + fx.T + ".local;user1;0", users);
            // user2 is named in notificationemail; DoesNotContain("user2") rules out its UPN and
            // its account name alike.
            Assert.DoesNotContain("user2", users);
        }

        [Fact]
        public void ACallerWithoutSettings_GetsNothing()
        {
            // A UPN that has no caller entry gets an empty answer.
            Assert.Equal("", Mapped(facade.GetMappedUser, "K-0001", AdRequest, "nobody@" + fx.T + ".local"));
        }
    }

    [Collection("Services")]
    public class FacadeProcessTests
    {
        [Fact]
        public void StartsWithMonoServiceAndStopsOnSigterm()
        {
            // In the same collection as FacadeTests, so it never runs while the fixture's process
            // holds port 8003.
            ServiceRun.StartAndStopWithMonoService(typeof(FacadeService).Assembly, 8003);
        }
    }
}
