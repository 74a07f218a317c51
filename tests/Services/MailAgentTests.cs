/*
 * Checks the mail agent service in three ways. Run as a separate process, it subscribes to an
 * in-process monitoring hub, and its in-process start fails when no hub listens at the configured
 * address. Monitoring events it receives are mailed using settings read from a directory object.
 * The mail tests create one directory user per settings object, holding recipient, sender, server,
 * flags and templates, and push events through a monitoring client naming that object as the
 * agent. Delivered messages are read as .eml files from a drop folder, matched by envelope
 * recipient. Dispose stops the agent, then the hub, then deletes the created objects and this
 * test's mails.
 */
extern alias Monitoring;
extern alias MailAgent;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using FenleRo.Utils;
using Xunit;

namespace Security.Tests
{
    [Collection("Services")]
    public class MailAgentTests
    {
        [Fact]
        public void StartsWithMonoServiceSubscribedAndStopsOnSigterm()
        {
            using (new MonitoringHub())
            {
                // The count is taken after the hub starts, so the wait is met only once the
                // separately run agent adds its own subscription.
                int before = MonitoringHub.SubscriberCount();
                ServiceRun.StartAndStopWithMonoService(typeof(MailAgent::ContactService).Assembly, () => MonitoringHub.SubscriberCount() > before);
            }
        }

        // OnStart rethrows when it cannot subscribe: the service does not start
        [Fact]
        public void StartFailsWithoutTheMonitoringHub()
        {
            // Points the agent at a port where no hub was started here.
            using (ServiceRun.Setting(MonitoringTests.SubKey, "ServerURL", "net.tcp://localhost:18009"))
                Assert.ThrowsAny<Exception>(() => ServiceRun.Start(new MailAgent::ContactService()));
        }
    }

    // The agent's mail settings object in the AD stand-in (stubs/ldap), mails to the SMTP stand-in (stubs/smtp).
    [Collection("Services")]
    public class MailAgentMailTests : IDisposable
    {
        /// <summary>
        /// The drop folder comes from an environment variable, with the default used when it is
        /// unset.
        /// </summary>
        static readonly string SmtpFolder = Environment.GetEnvironmentVariable("PWSYNC_SMTP_DIR") ?? "/tmp/pwsync-smtp";

        readonly MonitoringHub hub = new MonitoringHub();
        readonly MailAgent::ContactService agent = new MailAgent::ContactService();
        readonly string users = "CN=Users," + ADSIHandle.GetDefaultNamingContext(null, null);
        /// <summary>
        /// created holds directory paths to delete in Dispose; recipients holds the addresses whose
        /// mails are cleaned up.
        /// </summary>
        readonly ArrayList created = new ArrayList(), recipients = new ArrayList();

        public MailAgentMailTests()
        {
            ServiceRun.Start(agent);
        }

        public void Dispose()
        {
            ServiceRun.Stop(agent);
            hub.Dispose();
            foreach (string path in created)
                ADSIHandle.DeleteObject(path);
            // Only mails addressed to this test's recipients are deleted, so other tests' mails in
            // the shared folder stay.
            foreach (string file in Directory.GetFiles(SmtpFolder, "*.eml"))
                if (recipients.Cast<string>().Any(to => File.ReadAllText(file).Contains("X-Envelope-To: <" + to + ">")))
                    File.Delete(file);
        }

        // AuthType flags, ':'-separated: [0] SSL, [1] anonymous, [2] mail SATISFIED, [3] mail UNSATISFIED, [5] add the user's own address
        string SettingsObject(string flags, string to)
        {
            // A short random name keeps settings objects from different tests apart; the same name
            // is later sent as the agent part of the notification.
            string name = "agent" + Guid.NewGuid().ToString("N").Substring(0, 10);
            Hashtable attributes = new Hashtable
            {
                { "pwc", name }, { "To", to }, { "mail", "admin@pwsync.local" }, { "From", "pwsync-monitor@pwsync.local" },
                { "Address", "127.0.0.1" }, { "Port", "2525" }, { "AuthType", flags },
                { "subject", "[{Status}] password of {NewValue}" },
                { "Body", "Status={STATUS} Category={BasePath} User={NewValue} Message={OldValue} Key={PropertyType} Domain={ClassName} Agent={Name}" },
            };
            // Path of the created object is kept so Dispose can delete it even when the test
            // fails.
            created.Add(ADSIHandle.CreateObject("user", name, attributes, users, null, null).Path);
            recipients.Add(to);
            return name;
        }

        static void Notify(string status, string message, string agentName)
        {
            var client = MonitoringTests.Connect(new MonitoringTests.Subscriber());
            // The last argument is a domain prefix, a backslash and the settings object's name;
            // the mail tests expect the agent to use it to pick the settings object.
            client.NotifyToMonitoring("Sync", status, message, "jdoe", "key-1", "CORP", @"CORP\" + agentName);
            client.Abort();
        }

        static string[] Mails(string to)
        {
            return Directory.GetFiles(SmtpFolder, "*.eml").Select(File.ReadAllText).Where(m => m.Contains("X-Envelope-To: <" + to + ">")).ToArray();
        }

        [Fact]
        public void SatisfiedEvent_IsMailedWithItsPlaceholdersFilled()
        {
            string to = Guid.NewGuid().ToString("N") + "@pwsync.local";
            // Flags turn on anonymous sending and mail for SATISFIED only.
            string name = SettingsObject("0:1:1:0:0:0", to);

            Notify("SATISFIED", "password applied", name);

            // Delivery is asynchronous, so the test polls until exactly one mail for the recipient
            // exists.
            Assert.True(ServiceRun.Until(() => Mails(to).Length == 1), "no mail");
            string mail = Mails(to)[0];
            Assert.Contains("Subject: [SATISFIED] password of jdoe", mail);
            // The tokens map as the body shows: Status to status, BasePath to category, NewValue
            // to user, OldValue to message, PropertyType to key, ClassName to domain and Name to
            // the agent string. Both the {Status} and {STATUS} spellings are filled.
            Assert.Contains(@"Status=SATISFIED Category=Sync User=jdoe Message=password applied Key=key-1 Domain=CORP Agent=CORP\" + name, mail);
        }

        // flag [2] mails SATISFIED, flag [3] mails UNSATISFIED; each event is handled in turn, so when the
        // later mail is there the earlier event has been let go
        [Fact]
        public void OnlyTheStatusWhoseFlagIsOn_IsMailed()
        {
            string toSatisfied = Guid.NewGuid().ToString("N") + "@pwsync.local", toUnsatisfied = Guid.NewGuid().ToString("N") + "@pwsync.local";
            string satisfiedOnly = SettingsObject("0:1:1:0:0:0", toSatisfied), unsatisfiedOnly = SettingsObject("0:1:0:1:0:0", toUnsatisfied);

            // Each settings object first gets the status its flags ignore, then the one they mail,
            // so a single mail holding "second" shows the first event was dropped.
            Notify("UNSATISFIED", "first", satisfiedOnly);
            Notify("SATISFIED", "first", unsatisfiedOnly);
            Notify("SATISFIED", "second", satisfiedOnly);
            Notify("UNSATISFIED", "second", unsatisfiedOnly);

            Assert.True(ServiceRun.Until(() => Mails(toSatisfied).Length > 0 && Mails(toUnsatisfied).Length > 0), "no mail");
            Assert.Contains("Message=second", Assert.Single(Mails(toSatisfied)));
            Assert.Contains("Message=second", Assert.Single(Mails(toUnsatisfied)));
        }
    }
}
