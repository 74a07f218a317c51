/*
 * Exercises the in-process facade against three kinds of target: an OpenLDAP directory, an ODBC
 * database table and a Google domain. The static constructor runs once and builds all shared
 * state: the caller entry with its settings, two registry values, an RDBMS connector and a table
 * with three rows, an OpenLDAP connector and a Google connector, all named T, and then starts one
 * shared facade. DNs recorded in Made and the settings in Settings are undone by the Cleanup
 * fixture after the class's last test. Google tests that need an empty domain create their own
 * connector under a suffixed name.
 */
using System;
using System.Collections;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using FenleRo.Utils;
using PWSyncEntity;
using PWSyncFacadeWindowsService;
using Xunit;

namespace Security.Tests
{
    // 005 facade: GetMappedUser with OpenLDAP, RDBMS and Google targets, and the Google/RDBMS MappedUser
    // jobs right behind DoWork's licence gate, against the stand-ins (bash stubs/start.sh; stubs/openldap).
    // The facade's settings and log settings are shared with the services' tests: in their collection.
    [Collection("Services")]
    public class FacadeTargetsTests : IClassFixture<FacadeTargetsTests.Cleanup>
    {
        /// <summary>
        /// CallerFilePath gives this file's compile-time path; two directories up from its folder
        /// is the repository root, so stubs/odbc is found whatever the working directory.
        /// </summary>
        static readonly string Repo = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Source()), "..", ".."));
        /// <summary>
        /// T is "ft" plus eight hex digits; Upn is the caller's UPN, sent as the encrypted auth id.
        /// </summary>
        static readonly string T = "ft" + Guid.NewGuid().ToString("N").Substring(0, 8), Upn = T + "@pwsync.local";
        static readonly EncryptHandle Eh = new EncryptHandle("tests");
        static readonly PWSyncFacade F;
        static readonly string Conn;
        /// <summary>
        /// DNs to delete in Cleanup, added in the order the entries are created.
        /// </summary>
        static readonly System.Collections.Generic.List<string> Made = new System.Collections.Generic.List<string>();
        /// <summary>
        /// The GroupStructure and TestMode settings, restored in Cleanup.
        /// </summary>
        static readonly IDisposable[] Settings = new IDisposable[2];

        // removes what the static constructor and the tests made
        public class Cleanup : IDisposable
        {
            public void Dispose()
            {
                // Cleanup runs once, after all tests, and relies on the static constructor having
                // filled Settings, Conn and Made.
                foreach (IDisposable setting in Settings)
                    setting.Dispose();
                Sql("drop table pwsync.facade_t");
                foreach (string dn in Made)
                    ADSIHandle.DeleteObject(dn);
            }
        }

        /// <summary>
        /// The compiler fills p with this source file's path; callers pass no argument.
        /// </summary>
        static string Source([CallerFilePath] string p = "") { return p; }

        // The caller's entry (cn = target name) with its target settings, the registry's GroupStructure
        // pointing at it, the three connectors named like it, the table and a Google service-account key.
        static FacadeTargetsTests()
        {
            // ODBCSYSINI must point at stubs/odbc before any ODBC connection opens, since the
            // driver manager reads its configuration from there.
            Environment.SetEnvironmentVariable("ODBCSYSINI", Path.Combine(Repo, "stubs", "odbc"));
            Environment.SetEnvironmentVariable("PWSYNC_GOOGLE_API", GoogleKey.Api);
            string dn = string.Format("CN={0},CN=Users,dc=pwsync,dc=local", T);
            ADSIHandle.CreateObject("user", T, new Hashtable { { "userPrincipalName", Upn } }, "CN=Users,dc=pwsync,dc=local", null, null).Close();
            Made.Add(dn);
            var de = ADSIHandle.GetOneObject(dn);
            de.Properties["objectClass"].Add("pwsyncTarget");
            // pwsyncTarget is committed before the SetObject below writes the target attributes.
            de.CommitChanges();
            // Both this entry's excludedusers and the RDBMS connector's ExcludedUsers name admin.
            ADSIHandle.SetObject(dn, new Hashtable { { "objectGUID", Guid.NewGuid().ToString() }, { "sAMAccountName", "administrator" }, { "pwdLastSet", "0" },
                { "targetkey", "login" }, { "targetname", "uid" }, { "notificationemail", "admin@pwsync.local" }, { "excludedusers", "admin" }, { "userincludeatts", "mail" },
                { "usermappeddetailatts", "mail" }, { "passwordmonitor", "type=none" }, { "usermlateraldetailatts", "mail" }, { "attributedefines", "mail:mail" }, { "mapindex", "mail:0" } }).Close();
            Settings[0] = ServiceRun.Setting("SOFTWARE\\FenleRo\\PowerSync3", "GroupStructure", dn);
            Settings[1] = ServiceRun.Setting("SOFTWARE\\FenleRo\\PowerSync3", "TestMode", "0");

            // Name equals T, the target name the mapped-user methods receive; Select, From and
            // Filter read login and mail of active rows, and the {{...}} fields are filled from
            // the request when updating and inserting.
            var r = new PWSyncRDBMS { Name = T, TargetKeyAttribute = "login", DatabaseType = ".ODBC", Database = "localhost", AdminID = "pwsync", AdminPW = "pwsync",
                Select = "login,mail", From = "pwsync.facade_t", Filter = "where active=1", Update = "update pwsync.facade_t set mail={{mail}} ",
                Insert = "insert into pwsync.facade_t (login,pw,mail) values ({{username}},{{password}},{{mail}})",
                PWEncryptionType = PWSyncRDBMS.EncryptionType.MD5, ExcludedUsers = new[] { "admin" }, UserCreate = true, UserUpdate = true, UserDelete = true };
            // The connector is stored under CN=pwsyncRDBMS, which is why that DN goes into Made.
            new PWSyncRDBMSStore().enablePWSyncRDBMS(r);
            Made.Add(string.Format("CN={0},CN=pwsyncRDBMS,CN=Services,CN=Configuration,dc=pwsync,dc=local", T));
            // The connection string comes from the connector, so Sql works on the same database as
            // the facade.
            Conn = r.getConnectionString(false);
            // The table is created if missing and then emptied, so every run starts from the same
            // three rows; active defaults to 1, so each row passes the where active=1 filter.
            Sql("create table if not exists pwsync.facade_t (login varchar(64) primary key, pw varchar(128), mail varchar(128), active int default 1)");
            Sql("delete from pwsync.facade_t");
            Sql("insert into pwsync.facade_t (login,pw,mail) values ('alice','x','alice@old'),('bob','y','bob@old'),('admin','z','admin@old')");

            // targettype packs the server path, bind DN, encrypted password and search filter into
            // one ';'-separated string.
            ADSISystem.CreateServiceEntry("OpenLDAP", T, new Hashtable { { "ipServiceName", T }, { "version", "3" }, { "schemaversion", "uid" }, { "aXTM1300003000intParticipationStatus", "mail" },
                { "targettype", "strOpenLDAPPath=LDAP://localhost:1389/ou=People,dc=target,dc=local;strOpenLDAPAuthID=cn=admin,dc=target,dc=local;strOpenLDAPPassword="
                    + Eh.Encrypt("secret", "OPENLDAP_PASSWORD_KEY_PLACEHOLDER") + ";strOpenLDAPBaseDN=(objectClass=inetOrgPerson)" } }).Close();
            Made.Add(string.Format("CN={0},CN=OpenLDAP,CN=Services,CN=Configuration,dc=pwsync,dc=local", T));

            // The Google connector named T serves the listing test and the DoWork test.
            Google(T);

            F = new PWSyncFacade();
            // The single shared facade starts only after all connectors and settings exist.
            F.StartServer();
        }

        static object Sql(string sql)
        {
            using (var c = new OdbcConnection(Conn))
            {
                c.Open();
                // A new connection for each statement; ExecuteScalar returns the first column of
                // the first row, or null when there is none, which the delete tests check.
                return new OdbcCommand(sql, c).ExecuteScalar();
            }
        }

        // A Google connector for the domain <name>.example; boss@ and chief@ are excluded.
        static PWSyncGoogle Google(string name)
        {
            string domain = name + ".example";
            // userMappedAtts maps the request's attributes onto Google fields, e.g. department
            // onto orgUnitPath and givenname and sn onto the name parts; the two excluded
            // addresses are in the connector's own domain.
            ADSISystem.CreateServiceEntry("ServiceEntry", name, new Hashtable {
                { "type", name }, { "targetkeyattr", "primaryEmail" }, { "subtree", "True" }, { "mailchk", "False:False:False:True:False:False:True:True:True" },
                { "request4", string.Format("certificatepw=notasecret;keyfilepath={0};serviceaccountemail={1};filter=;adminid=admin@{2};domainname={2};jwttoken=;pwencryptiontype=PLAIN", GoogleKey.P12, GoogleKey.ServiceAccount, domain) },
                { "Key", string.Format("CN={0},CN=ServiceEntry,CN=Services,CN=Configuration,dc=pwsync,dc=local", name) },
                { "excludedUsers", "boss@" + domain + ";chief@" + domain }, { "userIncludeAtts", "mail;givenname;sn;department" },
                { "userMappedAtts", "primaryEmail:mail;orgUnitPath:department;@name@$givenName:givenname|@familyName:sn" } }).Close();
            Made.Add(string.Format("CN={0},CN=ServiceEntry,CN=Services,CN=Configuration,dc=pwsync,dc=local", name));
            // The connector is returned as the store reads it back, for the tests that call
            // GoogleUserStore directly.
            return new PWSyncGoogleStore().getPWSyncGoogle(name);
        }

        static GoogleUser GoogleUserOf(string name, string email)
        {
            // Lists every user in the connector's domain and picks the one by primaryEmail; null
            // when no user matches.
            return GoogleUserStore.getGoogleUsers(new PWSyncGoogleStore().getPWSyncGoogle(name)).FirstOrDefault(u => u.primaryEmail == email);
        }

        static XmlDocument Req(string who, string dept)
        {
            var d = new XmlDocument();
            // A value without '@' gets "@new" appended, e.g. "x" becomes "x@new", which is why the
            // RDBMS tests expect <login>@new in the mail column.
            string mail = who.Contains("@") ? who : who + "@new";
            // The same values go under both Update and UserAttributes, and TargetKeyValue and
            // ObjectId both carry who.
            d.LoadXml(string.Format("<ProvisioningSyncDescription><RequestType>Create</RequestType><TargetKeyValue>{0}</TargetKeyValue><ObjectId>{0}</ObjectId><Update><mail>{1}</mail><givenname>Given</givenname><sn>Family</sn><department>{2}</department></Update><UserAttributes><mail>{1}</mail><givenname>Given</givenname><sn>Family</sn><department>{2}</department></UserAttributes></ProvisioningSyncDescription>", who, mail, dept));
            return d;
        }

        static string Mapped(string user, string type)
        {
            // The request names only a target type; uid is the source key attribute.
            return F.GetMappedUser(Eh.Encrypt(user, "USER_NAME_KEY_PLACEHOLDER"), Eh.Encrypt("uid", "SOURCE_KEY_ATTRIBUTE_KEY_PLACEHOLDER"),
                Eh.Encrypt("<Request><Target><Type>" + type + "</Type></Target></Request>", "DOMAIN_KEY_PLACEHOLDER"), Eh.Encrypt(Upn, "AUTH_ID_KEY_PLACEHOLDER"));
        }

        [Fact]
        public void GetMappedUserFindsTheOpenLdapUser()
        {
            Assert.Equal("alice;uid=alice,ou=People,dc=target,dc=local=uid;0", Mapped("alice", "openLDAPV3"));
            // A missing LDAP user gives a message followed by ";1;0" instead of an empty answer.
            Assert.Equal("Query returned no results. Could not find user from OpenLDAP.;1;0", Mapped("nobody", "openLDAPV3"));
        }

        [Fact]
        public void GetMappedUserFindsTheRdbmsRowAndHidesAnExcludedOne()
        {
            Assert.Equal("<loginList><login login=\"alice\" /></loginList>", Mapped("alice", "RDBMSV1"));
            // The excluded row answers a login element with no attribute rather than no element.
            Assert.Equal("<loginList><login /></loginList>", Mapped("admin", "RDBMSV1"));
        }

        [Fact]
        public void GetMappedUserListsTheGoogleDomain()
        {
            // A user is created first, so the domain list has at least one entry to check.
            F.createGoogleMappedUser("lister@" + T + ".example", T, Upn, Req("lister@" + T + ".example", "/Sales"));
            string list = Mapped("lister", "GoogleAppsV2");
            Assert.StartsWith("<primaryEmailList>", list);
            Assert.Contains("\"primaryEmail\":\"lister@" + T + ".example\"", list);
        }

        // The first user of an empty domain, then a second create of the same key is refused.
        [Fact]
        public void GoogleCreateFillsTheMappedUserAndRefusesAnExistingKey()
        {
            string name = T + "c", email = "carol@" + name + ".example";
            // The suffix "c" gives this test an empty domain of its own.
            Google(name);
            F.createGoogleMappedUser(email, name, Upn, Req(email, "/Sales"));
            GoogleUser u = GoogleUserOf(name, email);
            Assert.Equal("/Sales", u.orgUnitPath);
            Assert.Equal("Family", u.name.familyName);
            // A second create with the same email is refused with "not unique" in the message.
            Assert.Contains("not unique", Assert.ThrowsAny<Exception>(() => F.createGoogleMappedUser(email, name, Upn, Req(email, "/Other"))).Message);
        }

        [Fact]
        public void GoogleUpdateChangesTheUserButNotAnExcludedOne()
        {
            string name = T + "u", dave = "dave@" + name + ".example", boss = "boss@" + name + ".example";
            PWSyncGoogle google = Google(name);
            F.createGoogleMappedUser(dave, name, Upn, Req(dave, "/Sales"));
            // The excluded user is created through the store directly, since the facade's create
            // would refuse it.
            GoogleUserStore.createGoogleUser(google, EntityTests.NewUser(boss));   // the facade's create refuses boss
            F.updateGoogleMappedUser(dave, name, Upn, Req(dave, "/Support"));
            Assert.Equal("/Support", GoogleUserOf(name, dave).orgUnitPath);
            Assert.Contains("Excluded user", Assert.ThrowsAny<Exception>(() => F.updateGoogleMappedUser(boss, name, Upn, Req(boss, "/Support"))).Message);
            // The refused update leaves orgUnitPath at "/", the value that the store's create gave
            // it.
            Assert.Equal("/", GoogleUserOf(name, boss).orgUnitPath);
        }

        // The create refuses the two excluded users and an unknown connector; nobody is created.
        [Fact]
        public void GoogleCreateRefusesTheExcludedUsers()
        {
            string name = T + "x", domain = name + ".example";
            PWSyncGoogle google = Google(name);
            foreach (string who in new[] { "boss@" + domain, "chief@" + domain })
                Assert.Contains("Excluded user", Assert.ThrowsAny<Exception>(() => F.createGoogleMappedUser(who, name, Upn, Req(who, "/Sales"))).Message);
            // A connector name that does not exist is refused too.
            Assert.ThrowsAny<Exception>(() => F.createGoogleMappedUser("dora@" + domain, name + "unknown", Upn, Req("dora@" + domain, "/Sales")));
            // No create succeeded, so the domain is still empty.
            Assert.Empty(GoogleUserStore.getGoogleUsers(google));
        }

        [Fact]
        public void GoogleDeleteRemovesTheUserAndRefusesAnUnknownOne()
        {
            string name = T + "d", erin = "erin@" + name + ".example";
            Google(name);
            F.createGoogleMappedUser(erin, name, Upn, Req(erin, "/Sales"));
            // Deleting an address that does not exist throws, and the existing user is left in
            // place for the next step.
            Assert.ThrowsAny<Exception>(() => F.deleteGoogleMappedUser("nobody@" + name + ".example", name, Upn, Req(erin, "")));
            F.deleteGoogleMappedUser(erin, name, Upn, Req(erin, ""));
            Assert.Null(GoogleUserOf(name, erin));
        }

        // GetTargetUsers leaves out both addresses of the caller's notificationemail, the last one too; an unknown caller
        // gets nothing. The caller's entry points at a container of three users for this test.
        [Fact]
        public void GetTargetUsersLeavesOutTheNotifiedUsers()
        {
            // The caller entry is repointed at a new container of three users; the finally block
            // restores the values from the static constructor, so other tests see the original
            // entry.
            string dn = string.Format("CN={0},CN=Users,dc=pwsync,dc=local", T), ou = string.Format("CN={0}o,CN=Users,dc=pwsync,dc=local", T);
            ADSIHandle.CreateObject("container", T + "o", null, "CN=Users,dc=pwsync,dc=local", null, null).Close();
            Made.Add(ou);
            foreach (string u in new[] { "u1", "u2", "u3" })
                ADSIHandle.CreateObject("user", u, new Hashtable { { "userPrincipalName", u + "@" + T + ".local" }, { "sAMAccountName", u } }, ou, null, null).Close();
            ADSIHandle.SetObject(dn, new Hashtable { { "targetkey", ou }, { "notificationemail", "u1@" + T + ".local;u2@" + T + ".local" } }).Close();
            try
            {
                // u1 and u2 are both named in notificationemail, so only u3 is left, e.g.
                // "u3@<T>.local;u3;0".
                Assert.Equal("u3@" + T + ".local;u3;0", F.GetTargetUsers("", "", "", Eh.Encrypt(Upn, "AUTH_ID_KEY_PLACEHOLDER")));
                Assert.Equal("", F.GetTargetUsers("", "", "", Eh.Encrypt("nobody@pwsync.local", "AUTH_ID_KEY_PLACEHOLDER")));
            }
            finally
            {
                ADSIHandle.SetObject(dn, new Hashtable { { "targetkey", "login" }, { "notificationemail", "admin@pwsync.local" } }).Close();
            }
        }

        // DoWork's own dispatch behind its gates: the static state passed checks leave, set in this process and put back.
        // With the Google gate shut a Google job is refused; open, an RDBMS update and a Google create reach their methods.
        [Fact]
        public void DoWorkDispatchesTheRdbmsAndGoogleJobs()
        {
            // The three private static gates, read by reflection; their old values are saved and
            // written back in finally.
            var gates = Array.ConvertAll(new[] { "isLicensed", "isGoogleLicensed", "isRdbmsLicensed" }, n => typeof(PWSyncFacade).GetField(n, BindingFlags.Static | BindingFlags.NonPublic));
            object[] old = Array.ConvertAll(gates, g => g.GetValue(null));
            // The request type is placed as the first text of the root, the way DoWork expects it.
            Func<string, string, string> work = (type, who) => F.DoWork(Eh.Encrypt(who, "<ID_DECRYPTION_KEY>"), "",
                Eh.Encrypt(Req(who, "/Sales").OuterXml.Replace("<ProvisioningSyncDescription>", "<ProvisioningSyncDescription>" + type), "<DOMAIN_DECRYPTION_KEY>"), Eh.Encrypt(Upn, "<AUTH_ID_DECRYPTION_KEY>"));
            string gina = "gina@" + T + ".example";
            try
            {
                gates[0].SetValue(null, true);
                // With only isLicensed open, the Google job comes back with its own licence
                // description.
                Assert.Contains("<Description>Fail to get the service licence status for sync with Google Apps.</Description>", work("GoogleApps.MappedUser.Create", gina));
                gates[1].SetValue(null, true);
                gates[2].SetValue(null, true);
                // With all gates open, the RDBMS update answers a loginUser element with an empty
                // updateddt and writes "<login>@new" into mail.
                Assert.Equal("<loginUser login=\"alice\" updateddt=\"\" />", work("RDBMS.MappedUser.Update", "alice"));
                Assert.Equal("alice@new", Sql("select mail from pwsync.facade_t where login='alice'"));
                work("GoogleApps.MappedUser.Create", gina);
                Assert.Equal("/Sales", GoogleUserOf(T, gina).orgUnitPath);
            }
            finally
            {
                for (int i = 0; i < gates.Length; i++)
                    gates[i].SetValue(null, old[i]);
            }
        }

        // The password column gets the MD5 hash of the initial password (EncryptionType MD5).
        [Fact]
        public void RdbmsCreateInsertsTheRowAndRefusesAnExistingKey()
        {
            // The create inserts a row whose mail is "<login>@new" and whose pw column holds the
            // MD5 text of the initial password.
            F.createRDBMSMappedUser("carol", T, Upn, Req("carol", ""));
            Assert.Equal("carol@new", Sql("select mail from pwsync.facade_t where login='carol'"));
            Assert.Equal(new EncryptHandle("x").MD5EncryptBased16("INITIAL_PASSWORD_PLACEHOLDER"), Sql("select pw from pwsync.facade_t where login='carol'"));
            // Inserting an existing login violates the table's primary key, so the message
            // contains "duplicate".
            Assert.Contains("duplicate", Assert.ThrowsAny<Exception>(() => F.createRDBMSMappedUser("alice", T, Upn, Req("alice", ""))).Message);
        }

        [Fact]
        public void RdbmsUpdateSetsTheMappedColumnButNotAnExcludedOne()
        {
            Assert.Equal("<loginUser login=\"bob\" updateddt=\"\" />", F.updateRDBMSMappedUser("bob", T, Upn, Req("bob", "")));
            Assert.Equal("bob@new", Sql("select mail from pwsync.facade_t where login='bob'"));
            // The excluded login is refused and its mail stays "admin@old".
            Assert.Contains("Excluded user", Assert.ThrowsAny<Exception>(() => F.updateRDBMSMappedUser("admin", T, Upn, Req("admin", ""))).Message);
            Assert.Equal("admin@old", Sql("select mail from pwsync.facade_t where login='admin'"));
        }

        // The log of an update names a password attribute of the request but not its value.
        [Fact]
        public void RdbmsUpdateLogsNoPassword()
        {
            string dir = Path.Combine(Path.GetTempPath(), T + "log");
            XmlDocument req = Req("bob", "");
            // A password element is added under UserAttributes to see what the log records about
            // it.
            req.SelectSingleNode("//UserAttributes").AppendChild(req.CreateElement("password")).InnerText = "Pw-" + T;
            // Both log settings last only for the update inside the using blocks.
            using (ServiceRun.Setting("SOFTWARE\\FenleRo\\Log", "LogPath", dir))
            using (ServiceRun.Setting("SOFTWARE\\FenleRo\\Log", "LogType", "File"))
                F.updateRDBMSMappedUser("bob", T, Upn, req);
            string log = string.Concat(Directory.GetFiles(dir).Select(File.ReadAllText));
            // The log directory is deleted before the assertions, so a failed assertion does not
            // leave it behind.
            Directory.Delete(dir, true);
            Assert.Contains("NodeName: password", log);
            Assert.DoesNotContain("Pw-" + T, log);
        }

        [Fact]
        public void RdbmsDeleteRemovesTheRowButNotAnExcludedOne()
        {
            // The test inserts its own row so that the seeded rows stay for the other tests.
            Sql("insert into pwsync.facade_t (login,pw,mail) values ('frank','f','frank@old')");
            F.deleteRDBMSMappedUser("frank", T, Upn, Req("frank", ""));
            Assert.Null(Sql("select login from pwsync.facade_t where login='frank'"));
            Assert.Contains("Excluded user", Assert.ThrowsAny<Exception>(() => F.deleteRDBMSMappedUser("admin", T, Upn, Req("admin", ""))).Message);
            Assert.Equal("admin", Sql("select login from pwsync.facade_t where login='admin'"));
        }
    }
}
