// Hand run of the facade's Google, RDBMS and OpenLDAP jobs against the stand-ins (see handrun.sh).
// Setup: the caller's target entry in the AD stand-in, the three connector entries named like it,
// the table pwsync.facade_users in MariaDB; then GetMappedUser with each target type, and the code
// right behind DoWork's licence gate for Google and RDBMS MappedUser Create/Update/Delete.
using System.Collections;
using System.IO;
using System.Net;
using System.Xml;
using FenleRo.Utils;
using PWSyncEntity;
using PWSyncFacadeWindowsService;

string run = Environment.GetEnvironmentVariable("RUN");
string target = "runs" + run, upn = target + "@pwsync.local", domain = target + ".example";
string dn = string.Format("CN={0},CN=Users,dc=pwsync,dc=local", target);
string keys = Environment.GetEnvironmentVariable("KEYS"), sa = "facade@pwsync-runs.iam.gserviceaccount.com";
var eh = new EncryptHandle("runs");

// The caller's entry: its cn names the target; the registry's GroupStructure points at it.
// (`int added =` only keeps csharp from echoing what Add returns.)
ADSIHandle.CreateObject("user", target, new Hashtable { { "userPrincipalName", upn } }, "CN=Users,dc=pwsync,dc=local", null, null).Close();
var de = ADSIHandle.GetOneObject(dn); int added = de.Properties["objectClass"].Add("pwsyncTarget"); de.CommitChanges(); de.Close();
ADSIHandle.SetObject(dn, new Hashtable { { "objectGUID", Guid.NewGuid().ToString() }, { "sAMAccountName", "administrator" }, { "pwdLastSet", "0" },
    { "targetkey", "login" }, { "targetname", "uid" }, { "notificationemail", "admin@pwsync.local" }, { "excludedusers", "admin" }, { "userincludeatts", "mail" },
    { "usermappeddetailatts", "mail" }, { "passwordmonitor", "type=none" }, { "usermlateraldetailatts", "mail" }, { "attributedefines", "mail:mail" }, { "mapindex", "mail:0" } }).Close();
var reg = new RegHandle(); reg.SubKey = "SOFTWARE\\FenleRo\\PowerSync3"; reg.WriteEx("GroupStructure", dn); reg.WriteEx("TestMode", "0");

var r = new PWSyncRDBMS();
r.Name = target; r.TargetKeyAttribute = "login"; r.DatabaseType = ".ODBC"; r.Database = "localhost"; r.AdminID = "pwsync"; r.AdminPW = "pwsync";
r.Select = "login,mail"; r.From = "pwsync.facade_users"; r.Filter = "where active=1";
r.Update = "update pwsync.facade_users set mail={{mail}} ";
r.Insert = "insert into pwsync.facade_users (login,pw,mail) values ({{username}},{{password}},{{mail}})";
r.PWEncryptionType = PWSyncRDBMS.EncryptionType.MD5; r.ExcludedUsers = new string[] { "admin" };
r.UserCreate = true; r.UserUpdate = true; r.UserDelete = true;
PWSyncRDBMS enabled = new PWSyncRDBMSStore().enablePWSyncRDBMS(r);

using (var web = new WebClient())
    web.UploadString("http://127.0.0.1:8088/v1/projects/-/serviceAccounts/" + sa + "/keys:upload", "{\"publicKeyData\":\"" + Convert.ToBase64String(File.ReadAllBytes(keys + "/c.pem")) + "\"}");
ADSISystem.CreateServiceEntry("ServiceEntry", target, new Hashtable {
    { "type", target }, { "displayname", "Google " + domain }, { "targetkeyattr", "primaryEmail" }, { "subtree", "True" },
    { "mailchk", "False:False:False:True:False:False:True:True:True" },
    { "request4", string.Format("certificatepw=notasecret;keyfilepath={0}/sa.p12;serviceaccountemail={1};filter=;adminid=admin@{2};domainname={2};jwttoken=;pwencryptiontype=PLAIN", keys, sa, domain) },
    { "Key", string.Format("CN={0},CN=ServiceEntry,CN=Services,CN=Configuration,dc=pwsync,dc=local", target) },
    { "excludedUsers", "boss@" + domain }, { "userIncludeAtts", "mail;givenname;sn;department" },
    { "userMappedAtts", "primaryEmail:mail;orgUnitPath:department;@name@$givenName:givenname|@familyName:sn" } }).Close();

ADSISystem.CreateServiceEntry("OpenLDAP", target, new Hashtable {
    { "ipServiceName", target }, { "version", "3" }, { "schemaversion", "uid" }, { "aXTM1300003000intParticipationStatus", "mail" },
    { "targettype", "strOpenLDAPPath=LDAP://localhost:1389/ou=People,dc=target,dc=local;strOpenLDAPAuthID=cn=admin,dc=target,dc=local;strOpenLDAPPassword="
        + eh.Encrypt("secret", "OPENLDAP_PASSWORD_KEY_PLACEHOLDER") + ";strOpenLDAPBaseDN=(objectClass=inetOrgPerson)" } }).Close();

var f = new PWSyncFacade();
Func<string, string, string> Mapped = (user, type) => f.GetMappedUser(eh.Encrypt(user, "USER_NAME_KEY_PLACEHOLDER"), eh.Encrypt("uid", "SOURCE_KEY_ATTRIBUTE_KEY_PLACEHOLDER"),
    eh.Encrypt("<Request><Target><Type>" + type + "</Type></Target></Request>", "DOMAIN_KEY_PLACEHOLDER"), eh.Encrypt(upn, "AUTH_ID_KEY_PLACEHOLDER"));
Func<string, string, string, XmlDocument> Req = (who, given, dept) => { var d = new XmlDocument(); d.LoadXml(string.Format("<ProvisioningSyncDescription><RequestType>Create</RequestType><TargetKeyValue>{0}</TargetKeyValue><ObjectId>{0}</ObjectId><Update><mail>{1}</mail><givenname>{2}</givenname><sn>Runs</sn><department>{3}</department></Update><UserAttributes><mail>{1}</mail><givenname>{2}</givenname><sn>Runs</sn><department>{3}</department></UserAttributes></ProvisioningSyncDescription>", who, who.Contains("@") ? who : who + "@new.example", given, dept)); return d; };
Action<string, Func<string>> Show = (what, job) => { string o; try { o = job(); } catch (Exception e) { o = "EXCEPTION " + e.Message; } Console.WriteLine("{0}\n  -> {1}", what, o.Length > 300 ? o.Substring(0, 300) + "..." : o); };

foreach (string u in new[] { "alice", "bob", "carol" })
    Show("GetMappedUser " + u + " openLDAPV3", () => Mapped(u, "openLDAPV3"));
foreach (string u in new[] { "alice", "bob", "admin" })
    Show("GetMappedUser " + u + " RDBMSV1", () => Mapped(u, "RDBMSV1"));
foreach (string u in new[] { "carol", "dave", "admin" })
    Show("RDBMS.MappedUser.Create " + u, () => f.createRDBMSMappedUser(u, target, upn, Req(u, u, "")));
foreach (string u in new[] { "alice", "bob", "admin" })
    Show("RDBMS.MappedUser.Update " + u, () => f.updateRDBMSMappedUser(u, target, upn, Req(u, u, "")));
Show("table after Create/Update", () => { var c = new System.Data.Odbc.OdbcConnection(enabled.getConnectionString(false)); c.Open();
    var rd = new System.Data.Odbc.OdbcCommand("select login, pw, mail from pwsync.facade_users order by login", c).ExecuteReader(); string t = "";
    while (rd.Read()) t += string.Format("{0}|{1}|{2}  ", rd[0], rd[1], rd[2]); c.Close(); return t; });
foreach (string u in new[] { "alice", "bob", "admin" })
    Show("RDBMS.MappedUser.Delete " + u, () => f.deleteRDBMSMappedUser(u, target, upn, Req(u, u, "")));
foreach (string u in new[] { "alice", "bob", "boss", "alice" })
    Show("GoogleApps.MappedUser.Create " + u, () => f.createGoogleMappedUser(u + "@" + domain, target, upn, Req(u + "@" + domain, u, "/Sales")));
foreach (string u in new[] { "alice", "bob", "boss" })
    Show("GoogleApps.MappedUser.Update " + u, () => f.updateGoogleMappedUser(u + "@" + domain, target, upn, Req(u + "@" + domain, u, "/Support")));
Show("GetMappedUser GoogleAppsV2", () => Mapped("alice", "GoogleAppsV2"));
foreach (string u in new[] { "alice", "bob", "boss", "nobody" })
    Show("GoogleApps.MappedUser.Delete " + u, () => f.deleteGoogleMappedUser(u + "@" + domain, target, upn, Req(u + "@" + domain, u, "/Support")));
Show("GetMappedUser GoogleAppsV2", () => Mapped("alice", "GoogleAppsV2"));
