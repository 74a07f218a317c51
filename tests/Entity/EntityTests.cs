/*
 * Drives the PWSyncEntity stores against a live directory and a local Google API. Connector
 * entries for Google, RDBMS and OpenLDAP targets, client configurations, server users and Active
 * Directory connectors are written, read back, updated and removed. Tests record the DNs they
 * write in made, and Dispose deletes them after each test, so an entry a test deletes itself is
 * left out of that list. Google tests first write a connector entry with WriteGoogleEntry and load
 * it through PWSyncGoogleStore. They then hand the loaded settings to GoogleUserStore, which keeps
 * the access token and page token on that object. GoogleKey makes the service-account key once per
 * process and uploads its certificate to the API on first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using FenleRo.Utils;
using PWSyncEntity;
using Xunit;

namespace Security.Tests
{
    // 004 PWSyncEntity against the stand-ins (bash stubs/start.sh): slapd (AD) and the Google API.
    [Collection("Services")]
    public class EntityTests : IDisposable
    {
        /// <summary>
        /// The naming context that every DN here ends in; the Users container and each
        /// configuration DN are built from it.
        /// </summary>
        const string NC = "dc=pwsync,dc=local";

        /// <summary>
        /// A static constructor runs once, before the class is first used, so PWSYNC_GOOGLE_API
        /// points at the local API address before any test of the class runs.
        /// </summary>
        static EntityTests()
        {
            Environment.SetEnvironmentVariable("PWSYNC_GOOGLE_API", GoogleKey.Api);
        }

        // the entries a test made, removed after it
        readonly System.Collections.Generic.List<string> made = new System.Collections.Generic.List<string>();

        /// <summary>
        /// xUnit makes a new instance for each test and calls Dispose after it, so each test's
        /// entries are removed in the order they were recorded. DeleteObject throws for an entry
        /// that is already gone, so only entries still present at the end of a test may be
        /// recorded.
        /// </summary>
        public void Dispose()
        {
            foreach (string dn in made)
                ADSIHandle.DeleteObject(dn);
        }

        /// <summary>
        /// Prefix plus 8 hex digits of a new GUID; for example "grp" becomes an 11-character name.
        /// </summary>
        static string Unique(string prefix) { return prefix + Guid.NewGuid().ToString("N").Substring(0, 8); }

        // A Google connector entry as the configuration writes it: ipService under CN=ServiceEntry.
        string WriteGoogleEntry(string domain)
        {
            // The connector's name serves as its type and as the CN of its entry under
            // CN=ServiceEntry.
            string name = Unique("google");
            // request4 packs the service-account settings as semicolon-separated key=value pairs.
            // Reading GoogleKey.P12 here makes the key file on first use, and domainname and the
            // admin ID both take the given domain.
            var attrs = new Hashtable {
                { "type", name }, { "displayname", "Google " + domain }, { "targetkeyattr", "primaryEmail" }, { "subtree", "True" },
                { "mailchk", "False:False:False:True:False:False:False:False:True" },
                { "request4", string.Format("certificatepw=notasecret;keyfilepath={0};serviceaccountemail={1};filter=;adminid=admin@{2};domainname={2};jwttoken=;pwencryptiontype=PLAIN", GoogleKey.P12, GoogleKey.ServiceAccount, domain) },
                { "Key", string.Format("CN={0},CN=ServiceEntry,CN=Services,CN=Configuration,{1}", name, NC) } };
            // The create finds or makes the ServiceEntry container, as in the directory tests; the
            // returned entry is closed at once.
            ADSISystem.CreateServiceEntry("ServiceEntry", name, attrs).Close();
            // The Key attribute is the entry's full DN, which is what Dispose deletes.
            made.Add((string)attrs["Key"]);
            return name;
        }

        /// <summary>
        /// targetKey is set to primaryEmail, the same attribute named as targetkeyattr in the
        /// connector entry.
        /// </summary>
        internal static GoogleUser NewUser(string email)
        {
            return new GoogleUser { primaryEmail = email, password = "Pa55word!", targetKey = "primaryEmail",
                name = new Name { givenName = "Given", familyName = "Family", fullName = "Given Family" } };
        }

        [Fact]
        public void GoogleConnectorEntryIsReadBack()
        {
            string name = WriteGoogleEntry("read.example");
            // getPWSyncGoogle loads the entry by name and fills its fields from request4, so
            // DomainName comes back as the domain passed in.
            PWSyncGoogle google = new PWSyncGoogleStore().getPWSyncGoogle(name);
            Assert.Equal("read.example", google.DomainName);
            Assert.Equal(GoogleKey.ServiceAccount, google.ServiceAccountEmail);
            Assert.Equal("primaryEmail", google.TargetKeyAttribute);
            Assert.True(google.Error && google.UserUpdate && !google.SSL);
        }

        [Fact]
        public void GoogleConnectorEntryUpdateAnswersTrue()
        {
            var store = new PWSyncGoogleStore();
            PWSyncGoogle google = store.getPWSyncGoogle(WriteGoogleEntry("update.example"));
            google.DisplayName = "Renamed";
            // The update answers true, and the new display name is read back from the directory,
            // not from the object in hand.
            Assert.True(store.updatePWSyncGoogle(google));
            Assert.Equal("Renamed", store.getPWSyncGoogle(google.Name).DisplayName);
            // Enabling a connector whose entry already exists throws; the next line shows the
            // stored entry is left as the update wrote it.
            Assert.ThrowsAny<Exception>(() => store.enablePWSyncGoogle(google));
            Assert.Equal("Renamed", store.getPWSyncGoogle(google.Name).DisplayName);
        }

        [Fact]
        public void GoogleUsersAreCreatedListedUpdatedAndDeleted()
        {
            // A fresh domain keeps this test's user list apart from users that other tests made.
            string domain = Unique("crud") + ".example";
            PWSyncGoogle google = new PWSyncGoogleStore().getPWSyncGoogle(WriteGoogleEntry(domain));

            // The address carries a non-ASCII letter, which the create and the listing must carry
            // through unchanged.
            GoogleUser created = GoogleUserStore.createGoogleUser(google, NewUser("jürgen@" + domain));
            Assert.False(string.IsNullOrEmpty(created.id));
            // Creating the user fetches an access token and stores it, with its Bearer prefix, on
            // the settings object.
            Assert.StartsWith("Bearer ", google.JWTToken);

            // Single holds because the domain is new, so the one created user is the only one
            // listed.
            GoogleUser listed = GoogleUserStore.getGoogleUsers(google).Single();
            Assert.Equal("jürgen@" + domain, listed.primaryEmail);

            listed.targetKey = "primaryEmail";
            listed.suspended = true;
            listed.name.familyName = "Renamed";
            // The update returns the user as the API answers, so suspended and the new family name
            // are checked on that answer.
            GoogleUser updated = GoogleUserStore.updateGoogleUser(google, listed);
            Assert.True(updated.suspended);
            Assert.Equal("Renamed", updated.name.familyName);

            updated.targetKey = "primaryEmail";
            Assert.True(GoogleUserStore.deleteGoogleUser(google, updated));
            // The page token on the settings is cleared, so this listing starts from the first
            // page.
            google.nextPageToken = string.Empty;
            Assert.Empty(GoogleUserStore.getGoogleUsers(google));
        }

        // An entry of a list left out for want of its value leaves no comma behind in the body.
        [Fact]
        public void GoogleUserWithEmptyListEntriesIsCreated()
        {
            string domain = Unique("lists") + ".example";
            PWSyncGoogle google = new PWSyncGoogleStore().getPWSyncGoogle(WriteGoogleEntry(domain));
            GoogleUser user = NewUser("erna@" + domain);
            // Each list mixes filled entries with empty ones, and the empty ones are left out of
            // the body. So three emails come back as two, and two relations as one.
            user.emails = new List<Email> { new Email { address = "erna@other.example" }, new Email(), new Email { address = "erna@third.example" } };
            user.addresses = new List<Address> { new Address { locality = "Bonn" }, new Address() };
            user.phones = new List<Phone> { new Phone { value = "+49 228 1" }, new Phone() };
            user.externalIds = new List<ExternalId> { new ExternalId { value = "E1" }, new ExternalId() };
            user.ims = new List<Im> { new Im { im = "erna" }, new Im() };
            user.organizations = new List<Organization> { new Organization { name = "Org" }, new Organization() };
            user.relations = new List<Relation> { new Relation { value = "Otto" }, new Relation() };
            GoogleUser created = GoogleUserStore.createGoogleUser(google, user);
            Assert.Equal(2, created.emails.Count);
            Assert.Single(created.relations);
        }

        // The listing asks for 500 users a page and follows nextPageToken.
        [Fact]
        public void GoogleUsersAreListedAcrossPages()
        {
            string domain = Unique("pages") + ".example";
            PWSyncGoogle google = new PWSyncGoogleStore().getPWSyncGoogle(WriteGoogleEntry(domain));
            // 502 users make two pages at 500 a page: 500 on the first page and 2 on the second.
            for (int i = 0; i < 502; i++)
                GoogleUserStore.createGoogleUser(google, NewUser(string.Format("u{0:000}@{1}", i, domain)));
            var users = GoogleUserStore.getGoogleUsers(google);
            // Distinct over primaryEmail shows that no user was listed twice when the second page
            // was followed.
            Assert.Equal(502, users.Select(u => u.primaryEmail).Distinct().Count());
            // A second listing on the same settings starts from the first page; a loaded page keeps its next-page token.
            Assert.Equal(502, GoogleUserStore.getGoogleUsers(google).Count);
            // Loading one raw page shows the page size, and that the page object keeps its
            // next-page token.
            var page = new GoogleUsers();
            page.load(GoogleUserStore.getGoogleUsersRaw(google));
            // 500 of the 502 users land on the first page, and nextPageToken points to the rest.
            Assert.Equal(500, page.users.Count);
            Assert.False(string.IsNullOrEmpty(page.nextPageToken));
        }

        // A refused token is replaced by a new one, which is stored in the connector entry.
        [Fact]
        public void RefusedTokenIsRenewedAndStored()
        {
            string name = WriteGoogleEntry(Unique("renew") + ".example");
            PWSyncGoogleStore store = new PWSyncGoogleStore();
            PWSyncGoogle google = store.getPWSyncGoogle(name);
            // A token the API refuses; the raw listing must get a new one instead of failing.
            google.JWTToken = "Bearer ya29.refused";
            GoogleUserStore.getGoogleUsersRaw(google);
            Assert.NotEqual("Bearer ya29.refused", google.JWTToken);
            // A new lookup returns the renewed token, so the token was written to the connector
            // entry and not only to the object.
            Assert.Equal(google.JWTToken, store.getPWSyncGoogle(name).JWTToken);
        }

        [Fact]
        public void MissingConnectorEntryThrows()
        {
            // No entry was written under this fresh name, so the lookup throws.
            Assert.ThrowsAny<Exception>(() => new PWSyncGoogleStore().getPWSyncGoogle(Unique("missing")));
        }

        // Each store lists the two entries it made; an unknown name is refused.
        [Fact]
        public void StoresListTheEntriesTheyMade()
        {
            var google = new PWSyncGoogleStore();
            var rdbms = new PWSyncRDBMSStore();
            var openLdap = new PWSyncOpenLdapStore();
            // Two fresh names, each enabled in all three stores, so six entries are made and
            // recorded.
            string[] names = { Unique("list"), Unique("list") };
            foreach (string name in names)
            {
                google.enablePWSyncGoogle(new PWSyncGoogle { Name = name });
                rdbms.enablePWSyncRDBMS(new PWSyncRDBMS { Name = name });
                openLdap.enablePWSyncOpenLdap(new PWSyncOpenLdap { Name = name });
                // ServiceEntry holds the Google entries, pwsyncRDBMS the RDBMS ones and the third
                // container the OpenLDAP ones, as the DNs built elsewhere in this class show.
                foreach (string service in new[] { "ServiceEntry", "pwsyncRDBMS", "SharePoint Data Store Connector" })
                    made.Add(string.Format("CN={0},CN={1},CN=Services,CN=Configuration,{2}", name, service, NC));
            }
            // Other tests' entries may be listed too, so only those with one of the two names are
            // counted.
            Assert.Equal(2, google.getPWSyncGoogles().Count(g => names.Contains(g.Name)));
            Assert.Equal(2, rdbms.getPWSyncRDBMSs().Count(r => names.Contains(r.Name)));
            Assert.Equal(2, openLdap.getPWSyncOpenLdaps().Count(o => names.Contains(o.Name)));
            Assert.ThrowsAny<Exception>(() => rdbms.getPWSyncRDBMS(Unique("unknown")));
        }

        [Fact]
        public void RDBMSEntryGivesConnectionStringAndSql()
        {
            string name = Unique("rdbms");
            var rdbms = new PWSyncRDBMS();
            rdbms.Name = name;
            rdbms.TargetKeyAttribute = "login";
            // .ODBC selects the ODBC provider and driver seen in the expected connection string.
            rdbms.DatabaseType = ".ODBC";
            rdbms.Database = "oracle.pwsync.local:1521";   // the ODBC server; its "l:" must not be read as the From field
            rdbms.AdminID = "pwsync";
            rdbms.AdminPW = "pwsync";
            rdbms.Select = "login,pw";
            rdbms.From = "pwsync.users";
            rdbms.Filter = "where active=1";
            rdbms.Update = "update pwsync.users set pw=? ";
            var store = new PWSyncRDBMSStore();
            store.enablePWSyncRDBMS(rdbms);
            made.Add("CN=" + name + ",CN=pwsyncRDBMS,CN=Services,CN=Configuration," + NC);

            PWSyncRDBMS read = store.getPWSyncRDBMS(name);
            // With false, the stored admin password goes into Pwd; the next test shows that true
            // leaves Pwd empty.
            Assert.Equal("Provider=MSDASQL;Driver={Microsoft ODBC for Oracle};Server=oracle.pwsync.local:1521;Uid=pwsync;Pwd=pwsync;", read.getConnectionString(false));
            // Built as "select " + Select + " from " + From + " " + Filter + " and " +
            // TargetKeyAttribute + "={{username}}". With login,pw, pwsync.users and "where
            // active=1", this gives the string shown.
            Assert.Equal("select login,pw from pwsync.users where active=1 and login={{username}}", read.getSelectFullString());
            // The update keeps the Update text, which ends in a space, and appends the Filter and
            // the same key condition.
            Assert.Equal("update pwsync.users set pw=? where active=1 and login={{username}}", read.getUpdateFullString());
        }

        // Without a Filter each statement still gets its "where"; the string to show holds no password.
        [Fact]
        public void RDBMSEntryWithoutFilterGivesWhereAndShowsNoPassword()
        {
            var rdbms = new PWSyncRDBMS { TargetKeyAttribute = "login", DatabaseType = ".ODBC", Database = "localhost", AdminID = "pwsync", AdminPW = "pwsync",
                Select = "login,pw", From = "pwsync.users", Update = "update pwsync.users set mail={{mail}} ", PasswordColumn = "pw" };
            // true gives the connection string for display: the same fields, but with an empty
            // Pwd.
            Assert.Equal("Provider=MSDASQL;Driver={Microsoft ODBC for Oracle};Server=localhost;Uid=pwsync;Pwd=;", rdbms.getConnectionString(true));
            // With no Filter, the key condition opens the where clause itself instead of following
            // an "and".
            Assert.Equal("select login,pw from pwsync.users where login={{username}}", rdbms.getSelectFullString());
            Assert.Equal("update pwsync.users set mail={{mail}} where login={{username}}", rdbms.getUpdateFullString());
            // The password update is built from PasswordColumn, not from the Update text, with ?
            // placeholders in order for the new password and then the key.
            Assert.Equal("UPDATE pwsync.users set pw=? where login=?", rdbms.getUpdatePasswordFullString());
            // The delete takes From and the key condition and needs no text of its own.
            Assert.Equal("delete from pwsync.users where login={{username}}", rdbms.getDeleteFullString());
        }

        [Fact]
        public void RDBMSEntryIsUpdated()
        {
            string name = Unique("rdbms");
            string dn = string.Format("CN={0},CN=pwsyncRDBMS,CN=Services,CN=Configuration,{1}", name, NC);
            var store = new PWSyncRDBMSStore();
            // The entry is enabled with its Key already set to the DN it will have, so the same DN
            // can be recorded for Dispose.
            store.enablePWSyncRDBMS(new PWSyncRDBMS { Name = name, Key = dn, From = "pwsync.users" });
            made.Add(dn);

            PWSyncRDBMS read = store.getPWSyncRDBMS(name);
            read.Filter = "where active=1";
            Assert.True(store.updatePWSyncRDBMS(read));
            Assert.Equal("where active=1", store.getPWSyncRDBMS(name).Filter);
            // Enabling a name that already has an entry throws and, as the next line checks,
            // leaves the updated Filter in place.
            Assert.ThrowsAny<Exception>(() => store.enablePWSyncRDBMS(read));
            Assert.Equal("where active=1", store.getPWSyncRDBMS(name).Filter);
        }

        /// <summary>
        /// The users container shared by the group, server user and connector tests.
        /// </summary>
        const string Users = "CN=Users," + NC;

        /// <summary>
        /// Makes a fresh empty group in Users, records it for Dispose, and returns its DN.
        /// </summary>
        string Group()
        {
            string name = Unique("grp");
            ADSIHandle.CreateGroup(name, new Hashtable(), Users).Close();
            made.Add("CN=" + name + "," + Users);
            return "CN=" + name + "," + Users;
        }

        // Create, read and delete; the update's ignore list is a hidden string (l.an), left undecoded.
        [Fact]
        public void OpenLdapConnectorEntryIsCreatedReadAndDeleted()
        {
            string name = Unique("openldap");
            var store = new PWSyncOpenLdapStore();
            var ol = new PWSyncOpenLdap();
            ol.Name = name;
            ol.Key = string.Format("CN={0},CN=SharePoint Data Store Connector,CN=Services,CN=Configuration,{1}", name, NC);
            ol.ServerPath = "LDAP://localhost:389/ou=people,dc=hr,dc=local";
            // SSHA with a salt size of 8, which the read-back below checks.
            ol.PWEncryptionType = PWSyncOpenLdap.EncryptionType.SSHA;
            ol.SSHAsaltSize = 8;
            ol.Error = true;
            ol.SSL = true;
            ol.ServerPW = "Target!pw";
            store.enablePWSyncOpenLdap(ol);

            PWSyncOpenLdap read = store.getPWSyncOpenLdap(name);
            Assert.Equal("LDAP://localhost:389/ou=people,dc=hr,dc=local", read.ServerPath);
            Assert.Equal(8, read.SSHAsaltSize);
            // Success was never set, so it reads back false, while Error and SSL stay true.
            Assert.True(read.Error && read.SSL && !read.Success);
            // the server password stays when another server setting changes; enabling again fails and leaves the entry
            read.ServerPath = "LDAP://localhost:1389/dc=target,dc=local";
            // Changing ServerPath on the object does not clear ServerPW, which still holds the
            // password read from the entry.
            Assert.Equal("Target!pw", read.ServerPW);
            Assert.ThrowsAny<Exception>(() => store.enablePWSyncOpenLdap(ol));
            Assert.Equal(name, store.getPWSyncOpenLdap(name).Name);
            Assert.ThrowsAny<Exception>(() => store.updatePWSyncOpenLdap(read));
            // The entry is removed by its Key and is never recorded in made, since Dispose would
            // fail on a missing entry.
            Assert.True(store.disablePWSyncOpenLdap(read.Key));
            Assert.ThrowsAny<Exception>(() => store.getPWSyncOpenLdap(name));
        }

        // The server's container (made here) with a client config for each name, as createPWSyncClientConfig makes them.
        void CreateClientConfigs(string server, params string[] names)
        {
            // Makes sure the PWSync service container exists; the returned entry is only closed.
            ADSISystem.CheckServiceDN("PWSync").Close();
            // The server's own container under PWSync holds the client configs; only this
            // container is recorded for Dispose.
            ADSIHandle.CreateObject("container", server, null, "CN=PWSync,CN=Services,CN=Configuration," + NC, null, null).Close();
            made.Add("CN=" + server + ",CN=PWSync,CN=Services,CN=Configuration," + NC);
            foreach (string name in names)
            {
                var cc = new PWSyncClientConfig();
                cc.Name = name;
                cc.ServerID = server;
                cc.ServerEndPoint = "net.tcp://localhost:8002/PWSyncContact";
                cc.Key = string.Format("CN=CN={0},CN={1},CN=PWSync,CN=Services,CN=Configuration,{2}", name, server, NC);
                // Each config is written through the store, so it has the form the store itself
                // writes.
                new PWSyncClientConfigStore().createPWSyncClientConfig(cc);
            }
        }

        [Fact]
        public void ClientConfigIsCreatedReadUpdatedAndDeleted()
        {
            string server = Unique("srv"), name = Unique("client");
            var store = new PWSyncClientConfigStore();
            CreateClientConfigs(server, name);

            PWSyncClientConfig read = store.getPWSyncClientConfig(server, name);
            Assert.Equal("net.tcp://localhost:8002/PWSyncContact", read.ServerEndPoint);
            // A new config starts with Activate false.
            Assert.False(read.Activate);
            read.Activate = true;
            store.updatePWSyncClientConfig(read);
            Assert.True(store.getPWSyncClientConfig(server, name).Activate);
            // Deleting by Key answers true, and the following lookup throws because the config is
            // gone.
            Assert.True(store.deletePWSyncClientConfig(read.Key));
            Assert.ThrowsAny<Exception>(() => store.getPWSyncClientConfig(server, name));
        }

        // A config whose name has a '-' is updated through the Key it was read with, and the update answers
        // true; creating the config again fails and leaves the stored one.
        [Fact]
        public void ClientConfigUpdateAnswersTrueAndASecondCreateKeepsTheFirst()
        {
            // The name holds '-' characters inside, for example "web-client-" followed by 8 hex
            // digits.
            string server = Unique("srv"), name = Unique("web-client-");
            var store = new PWSyncClientConfigStore();
            CreateClientConfigs(server, name);
            Assert.False(new PWSyncClientConfig().SubTree);

            PWSyncClientConfig read = store.getPWSyncClientConfig(server, name);
            // The config read back keeps the Key it was read with, and the update through that Key
            // answers true.
            Assert.True(store.updatePWSyncClientConfig(read));
            // A second create throws; the next line shows the stored endpoint is unchanged.
            Assert.ThrowsAny<Exception>(() => store.createPWSyncClientConfig(read));
            Assert.Equal("net.tcp://localhost:8002/PWSyncContact", store.getPWSyncClientConfig(server, name).ServerEndPoint);
        }

        [Fact]
        public void ServerUserIsCreatedReadUpdatedAndDeleted()
        {
            string group = Group();
            var store = new PWSyncServerStore();
            var user = new PWSyncServerUser();
            user.Name = Unique("srvuser");
            user.Notes = "first";
            // The create makes the user in Users with the password and adds it to the group, as
            // the single member listed next shows. It returns the user with its Key filled in.
            // This test deletes the user itself, so the user is not recorded.
            user = store.createPWSyncServerUser(user, "S3cret!pw", Users, group);
            Assert.Single(store.getPWSyncServerUsers(group));

            PWSyncServerUser read = store.getPWSyncServerUser(user.Key);
            // UserPrincipalName is the name followed by the directory's suffix, pwsync.local.
            Assert.Equal(user.Name + "@pwsync.local", read.UserPrincipalName);
            read.Notes = "changed";
            store.updatePWSyncServerUser(read);
            Assert.Equal("changed", store.getPWSyncServerUser(user.Key).Notes);
            Assert.True(store.deletePWSyncServerUser(user.Key));
            Assert.ThrowsAny<Exception>(() => store.getPWSyncServerUser(user.Key));
        }

        // A server user read back gives the target OU it was given, Purpose General when none was set,
        // and true for its update.
        [Fact]
        public void ServerUserGivesTargetOUPurposeAndUpdateResult()
        {
            string group = Group();
            var store = new PWSyncServerStore();
            var user = new PWSyncServerUser();
            user.Name = Unique("srvuser");
            user.TargetOU = "OU=Sales," + NC;
            user = store.createPWSyncServerUser(user, "S3cret!pw", Users, group);
            made.Add("CN=" + user.Name + "," + Users);

            PWSyncServerUser read = store.getPWSyncServerUser(user.Key);
            // The target OU comes back in lower case: "OU=Sales,dc=pwsync,dc=local" reads as
            // "ou=sales,dc=pwsync,dc=local".
            Assert.Equal("ou=sales," + NC, read.TargetOU);
            // No Purpose was set, so the read gives General.
            Assert.Equal(PWSyncServerUser.UserPurpose.General, read.Purpose);
            Assert.True(store.updatePWSyncServerUser(read));
        }

        // A server user's two client configs are listed, as PWSyncServerStore reads them; an unknown server has none.
        [Fact]
        public void ClientConfigsAreListedForTheirServer()
        {
            string group = Group();
            var servers = new PWSyncServerStore();
            var user = new PWSyncServerUser();
            user.Name = Unique("srvuser");
            user = servers.createPWSyncServerUser(user, "S3cret!pw", Users, group);
            made.Add("CN=" + user.Name + "," + Users);
            // The server container is named after the user's UserPrincipalName, which is how the
            // configs are tied to that server user.
            CreateClientConfigs(user.UserPrincipalName, "one", "two");

            // The group holds only this user, so Single holds; its ClientConfigurations come from
            // the container made above.
            var configs = servers.getPWSyncServerUsers(group).Single().ClientConfigurations;
            Assert.Equal(new[] { "one", "two" }, configs.Select(c => c.Name).OrderBy(n => n));
            // A server with no container gives an empty list rather than throwing.
            Assert.Empty(new PWSyncClientConfigStore().getPWSyncClientConfigs(Unique("unknown")));
        }

        [Fact]
        public void ActiveDirectoryConnectorIsCreatedReadUpdatedAndDeleted()
        {
            string group = Group();
            var store = new PWSyncActiveDirectoryStore();
            var ad = new PWSyncActiveDirectory();
            ad.Name = Unique("adconn");
            ad.SMTPPort = 2525;
            ad.Error = true;
            ad.TwoWay = true;
            // The connector is created as an account in Users with the password and group given,
            // and is returned with its Key.
            ad = store.createPWSyncActiveDirectory(ad, "S3cret!pw", Users, group);
            Assert.Single(store.getPWSyncActiveDirectories(group));

            PWSyncActiveDirectory read = store.getPWSyncActiveDirectory(ad.Key);
            // Error and TwoWay were set and SSL was not, and all three come back as set.
            Assert.True(read.Error && read.TwoWay && !read.SSL);
            read.UserCreate = true;
            read.SMTPPort = 587;
            store.updatePWSyncActiveDirectory(read);
            PWSyncActiveDirectory updated = store.getPWSyncActiveDirectory(ad.Key);
            // The update adds UserCreate and the new port and keeps Error, which was set at
            // creation.
            Assert.True(updated.UserCreate && updated.Error);
            Assert.Equal(587, updated.SMTPPort);
            Assert.True(store.deletePWSyncActiveDirectory(ad.Key));
            Assert.ThrowsAny<Exception>(() => store.getPWSyncActiveDirectory(ad.Key));
        }

        // Deleting a connector deletes its client configs too; its update answers true.
        [Fact]
        public void ActiveDirectoryConnectorIsDeletedWithItsClientConfigs()
        {
            var store = new PWSyncActiveDirectoryStore();
            var ad = new PWSyncActiveDirectory();
            ad.Name = Unique("adconn");
            ad = store.createPWSyncActiveDirectory(ad, "S3cret!pw", Users, Group());
            CreateClientConfigs(ad.UserPrincipalName, "one");

            Assert.True(store.updatePWSyncActiveDirectory(store.getPWSyncActiveDirectory(ad.Key)));
            Assert.True(store.deletePWSyncActiveDirectory(ad.Key));
            // Deleting the connector also removed the client configs under its UserPrincipalName,
            // so none are listed.
            Assert.Empty(new PWSyncClientConfigStore().getPWSyncClientConfigs(ad.UserPrincipalName));
        }
    }

    // The Google service-account key for the run (openssl), made once for EntityTests and FacadeTargetsTests;
    // its certificate goes to the stand-in. Its folder is removed when the test process ends.
    static class GoogleKey
    {
        public const string Api = "http://127.0.0.1:8088";
        public const string ServiceAccount = "sa@pwsync-tests.iam.gserviceaccount.com";
        /// <summary>
        /// Lazy runs Make once, on first use of P12, and by default lets only one thread run it.
        /// </summary>
        static readonly Lazy<string> p12 = new Lazy<string>(Make);

        public static string P12 { get { return p12.Value; } }

        static string Make()
        {
            // A new temp folder per process; the ProcessExit handler removes it, with everything
            // in it, when the process ends.
            string dir = Path.Combine(Path.GetTempPath(), "pwsync-key-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.ProcessExit += delegate { if (Directory.Exists(dir)) Directory.Delete(dir, true); };
            // Writes a self-signed certificate and an unencrypted key, valid for one day, as c.pem
            // and k.pem. The relative names land in dir, from which c.pem and sa.p12 are taken
            // later.
            ServiceRun.Run("openssl", "req -x509 -newkey rsa:2048 -nodes -days 1 -subj /CN=pwsync-tests -keyout k.pem -out c.pem", dir);
            // Packs key and certificate into sa.p12 under the passphrase that certificatepw gives
            // in WriteGoogleEntry's request4. It uses SHA1 with 3DES for the key and certificate,
            // and a SHA1 MAC.
            ServiceRun.Run("openssl", "pkcs12 -export -inkey k.pem -in c.pem -out sa.p12 -passout pass:notasecret -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1", dir);
            // Uploads the whole PEM certificate file, Base64-encoded, as the service account's
            // publicKeyData.
            using (var web = new WebClient())
                web.UploadString(Api + "/v1/projects/-/serviceAccounts/" + ServiceAccount + "/keys:upload",
                    "{\"publicKeyData\":\"" + Convert.ToBase64String(File.ReadAllBytes(Path.Combine(dir, "c.pem"))) + "\"}");
            // The .p12 path, which WriteGoogleEntry passes as keyfilepath.
            return Path.Combine(dir, "sa.p12");
        }
    }
}
