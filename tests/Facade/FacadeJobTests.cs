/*
 * Runs PWSyncFacade's DoWork and DoGroupWork in this process against a directory container that
 * each test instance creates under its own name, so tests never see each other's objects. The
 * constructor builds that container and a caller entry carrying the target settings, points the
 * GroupStructure setting at it, starts the facade and forces the private static isLicensed flag to
 * true. Dispose puts back the flag and the setting and then deletes the container. Work and
 * GroupWork build encrypted requests for the caller, Add creates users and groups to act on, and
 * Read fetches attributes so each test can check what the job wrote.
 */
using System;
using System.Collections;
using System.Reflection;
using FenleRo.Utils;
using PWSyncFacadeWindowsService;
using Xunit;

namespace Security.Tests
{
    // DoWork's and DoGroupWork's jobs behind the licence gate, in the test's own process: StartServer, then the static
    // isLicensed set as a passed check leaves it. Each test makes a container in the AD stand-in with the caller's entry
    // (its target settings; GroupStructure points at it) and the job's users and groups. Nothing listens at MonitoringURL
    // (net.tcp://localhost:8001): each job still answers with its result.
    [Collection("Services")]
    public class FacadeJobTests : IDisposable
    {
        /// <summary>
        /// The flag is static, so a value set here is seen by every PWSyncFacade in the process;
        /// that is why the constructor saves it and Dispose restores it.
        /// </summary>
        static readonly FieldInfo Licensed = typeof(PWSyncFacade).GetField("isLicensed", BindingFlags.Static | BindingFlags.NonPublic);
        static readonly EncryptHandle Eh = new EncryptHandle("tests");
        /// <summary>
        /// T is "fj" plus the first eight hex digits of a new GUID, e.g. "fj0123abcd", so the
        /// container name, the caller UPN and all derived account names are unique per test; Ou and
        /// Auth are assigned in the constructor from T.
        /// </summary>
        readonly string T = "fj" + Guid.NewGuid().ToString("N").Substring(0, 8), Ou, Auth;
        /// <summary>
        /// Each test gets its own facade instance; only the static licence flag is shared between
        /// them.
        /// </summary>
        readonly PWSyncFacade F = new PWSyncFacade();
        readonly IDisposable setting;
        readonly object licensed;

        public FacadeJobTests()
        {
            // Field initializers run before this body, so T is already set when Ou and Auth are
            // built from it.
            Ou = "CN=" + T + ",dc=pwsync,dc=local";
            Auth = T + "-admin@pwsync.local";
            // The container must exist before Add can create objects under Ou; Close releases the
            // handle that CreateObject returns.
            ADSIHandle.CreateObject("container", T, null, "dc=pwsync,dc=local", null, null).Close();
            // The caller entry is a user whose userPrincipalName equals Auth, the same value that
            // every request sends as its encrypted auth id.
            string cfg = Add("user", "cfg", "sAMAccountName", "administrator", "userPrincipalName", Auth);
            var de = ADSIHandle.GetOneObject(cfg);
            // The pwsyncTarget class is added and committed before the SetObject below writes the
            // target attributes on this entry.
            de.Properties["objectClass"].Add("pwsyncTarget");
            de.CommitChanges();
            // protected: the account prot<T>; modes: create A, delete/update ON; sources: x-hr; request element phone is telephoneNumber
            ADSIHandle.SetObject(cfg, new Hashtable { { "targetkey", Ou }, { "targetname", "displayName" }, { "pwdLastSet", "0" }, { "notificationemail", "prot" + T + ";admin@pwsync.local" },
                { "excludedusers", "-:-:-:-:-:-:A:ON:ON" }, { "userincludeatts", "phone" }, { "usermappeddetailatts", "none" }, { "usermlateraldetailatts", "none" }, { "mapindex", "none" },
                { "passwordmonitor", "keyattribute=mail;upnsuffix=" + T + ".local;sources=x-hr" }, { "attributedefines", "sAMAccountName:sAMAccountName;cn:cn;phone:telephoneNumber" } }).Close();
            // The disposable that Setting returns restores the previous GroupStructure value; the
            // setting is made before StartServer runs.
            setting = ServiceRun.Setting("SOFTWARE\\FenleRo\\PowerSync3", "GroupStructure", cfg);
            F.StartServer();
            // The value is captured only after StartServer has run, so Dispose restores whatever
            // startup left rather than an earlier state.
            licensed = Licensed.GetValue(null);
            Licensed.SetValue(null, true);
        }

        public void Dispose()
        {
            // Dispose undoes the constructor: the flag first, then the registry setting, then the
            // container itself.
            Licensed.SetValue(null, licensed);
            setting.Dispose();
            ADSIHandle.DeleteObject(Ou);
        }

        // the create mode of the caller's settings (DoWork: OFF, DoGroupWork: -)
        void Modes(string create)
        {
            // Only excludedusers is rewritten; the seventh colon-separated field is the create
            // mode, so Modes("OFF") gives "-:-:-:-:-:-:OFF:ON:ON" and leaves delete and update ON.
            ADSIHandle.SetObject("CN=cfg," + Ou, new Hashtable { { "excludedusers", "-:-:-:-:-:-:" + create + ":ON:ON" } }).Close();
        }

        // a user or group in the container, with attributes given as name, value, ...; its DN
        string Add(string cls, string cn, params string[] atts)
        {
            var h = new Hashtable();
            // atts is read as name, value pairs, e.g. ("mail","id-u1","telephoneNumber","1")
            // becomes {mail=id-u1, telephoneNumber=1}; an odd count makes atts[i + 1] throw.
            for (int i = 0; i < atts.Length; i += 2)
                h[atts[i]] = atts[i + 1];
            (cls == "group" ? ADSIHandle.CreateGroup(cn, h, Ou) : ADSIHandle.CreateUser(cn, h, Ou, "Pw-12345")).Close();
            // The DN is built from cn and Ou rather than read back from the directory.
            return "CN=" + cn + "," + Ou;
        }

        // the object's values, joined with ';'; null when there is no such object
        static string Read(string dn, params string[] atts)
        {
            try
            {
                Hashtable h = ADSIHandle.GetOneObject(dn, atts);
                // A missing attribute casts to null, which string.Join writes as empty, so a user
                // without mail reads as "" and a protected group's description and mail read as
                // "old;".
                return string.Join(";", Array.ConvertAll(atts, a => (string)h[a]));
            }
            catch (Exception)
            {
                // Any failure, including a DN that no longer exists, maps to null; the tests rely
                // on this to prove that an object was deleted or never created.
                return null;
            }
        }

        // the request as a caller encrypts it; the name attribute is displayName
        string Work(string type, string id, string body)
        {
            // Each of the three encrypted arguments uses its own key name and the second argument
            // is always empty; the request type is placed as the first text of the root, e.g.
            // "<ProvisioningSyncDescription>BI.CCU.Create<Attr
            // name=\"Name\">displayName</Attr>...".
            return F.DoWork(Eh.Encrypt(id, "<ID_DECRYPTION_KEY>"), "", Eh.Encrypt("<ProvisioningSyncDescription>" + type + "<Attr name=\"Name\">displayName</Attr>" + body +
                "</ProvisioningSyncDescription>", "<DOMAIN_DECRYPTION_KEY>"), Eh.Encrypt(Auth, "<AUTH_ID_DECRYPTION_KEY>"));
        }

        // the peer attribute is displayName; the target domain hr
        string GroupWork(string direction, string id, string legacy, string atts)
        {
            // string.Format places direction, legacy and attribute XML into one Settings document;
            // legacy stays empty when the job finds its object by id or peer value, and carries
            // the objectGUID for Update and Delete.
            return F.DoGroupWork(Eh.Encrypt(id, "<id-decryption-key>"), "", Eh.Encrypt(string.Format("<Settings><Migration><Direction>{0}</Direction></Migration><GUID><Peer>displayName</Peer>" +
                "<Legacy>{1}</Legacy></GUID><Domain><Target>hr</Target></Domain><Attributes>{2}</Attributes></Settings>", direction, legacy, atts), "<domain-decryption-key>"), Eh.Encrypt(Auth, "<authid-decryption-key>"));
        }

        [Fact]
        public void DoWorkCreate_MakesTwoUsersAndRefusesWhenCreatingIsOff()
        {
            // Two creates in a row show that the same facade handles the job repeatedly; the names
            // carry T, so the sAMAccountName values never clash across runs.
            foreach (string n in new[] { "c1" + T, "c2" + T })
            {
                Assert.Equal("API: Create user CN=" + n + "," + Ou + ".", Work("BI.CCU.Create", "id-" + n, "<sAMAccountName>" + n + "</sAMAccountName><cn>" + n + "</cn><displayName>K-" + n + "</displayName><phone>1</phone>"));
                string guid = Read("CN=" + n + "," + Ou, "objectGUID");
                // The expected UPN uses the upnsuffix from passwordmonitor, telephoneNumber comes
                // from the phone element through attributedefines, and mail receives the request
                // id because keyattribute=mail; Guid.Parse requires that objectGUID reads back as
                // a GUID in lowercase hyphenated form.
                Assert.Equal(n + "@" + T + ".local;K-" + n + ";1;id-" + n + ";" + Guid.Parse(guid), Read("CN=" + n + "," + Ou, "userPrincipalName", "displayName", "telephoneNumber", "mail", "objectGUID"));
            }
            // Once the create mode is OFF, the same request type is refused and no c3 object
            // exists afterwards.
            Modes("OFF");
            Assert.Equal("Creating users is disabled.", Work("BI.CCU.Create", "id-c3", "<sAMAccountName>c3" + T + "</sAMAccountName><cn>c3</cn><displayName>K-c3</displayName>"));
            Assert.Null(Read("CN=c3," + Ou, "cn"));
        }

        // a taken account name of 19 characters: its first 15 and 4 new characters, on create and on the automatic create of an update
        [Fact]
        public void DoWorkCreate_RenamesATakenAccountNameOf19Characters()
        {
            // One letter, the ten characters of T and eight z's make 19 characters, e.g.
            // "sfj0123abcdzzzzzzzz", which is longer than the 15-character prefix the job keeps.
            string name = "s" + T + "zzzzzzzz";
            // An existing user already holding this sAMAccountName forces the collision on both
            // jobs below.
            Add("user", "taken", "sAMAccountName", name);
            Assert.Equal("API: Create user CN=n1," + Ou + ".", Work("BI.CCU.Create", "id-n1", "<sAMAccountName>" + name + "</sAMAccountName><cn>n1</cn><displayName>K-n1</displayName>"));
            // The AUTO create mode, together with CCU-Mode AUTO in the request, lets the update
            // create the missing user; the answer in that case names no DN.
            Modes("AUTO");
            Assert.Equal("API: Create user.", Work("BI.CCU.Update", "id-n2", "<Source>hr</Source><CCU-Mode>AUTO</CCU-Mode><sAMAccountName>" + name + "</sAMAccountName><cn>n2</cn>"));
            // Both users must read back as the first 15 characters plus four lowercase hex digits,
            // e.g. "sfj0123abcdzzzz" followed by something like "3e9a".
            foreach (string n in new[] { "n1", "n2" })
                Assert.Matches("^" + name.Substring(0, 15) + "[0-9a-f]{4}$", Read("CN=" + n + "," + Ou, "sAMAccountName"));
        }

        [Fact]
        public void DoWorkLink_SetsTheIdOnTwoUsersAndRefusesAProtectedAccount()
        {
            foreach (string n in new[] { "l1", "l2" })
            {
                string dn = Add("user", n, "displayName", "K-" + n);
                // The link finds the user by displayName, the attribute the Attr element names,
                // and answers with that user's DN; ignoreCase allows a different letter case in
                // the DN.
                Assert.Equal("API: Link user " + dn + ".", Work("IdentityResolution.Update", "id-" + n, "<displayName>K-" + n + "</displayName>"), ignoreCase: true);
                Assert.Equal("id-" + n, Read(dn, "mail"));
            }
            // The sAMAccountName prot<T> matches the first entry of the caller's
            // notificationemail, which the constructor sets as the protected account.
            string p = Add("user", "lp", "sAMAccountName", "prot" + T, "displayName", "K-lp");
            Assert.Equal("This account is protected against linking.", Work("IdentityResolution.Update", "id-lp", "<displayName>K-lp</displayName>"));
            // The refused link writes nothing, so mail stays unset and reads as "".
            Assert.Equal("", Read(p, "mail"));
        }

        [Fact]
        public void DoWorkDelete_RemovesTwoUsersAndRefusesAnUnknownDn()
        {
            foreach (string n in new[] { "d1", "d2" })
            {
                string dn = Add("user", n, "displayName", "K-" + n);
                // The delete request carries the DN of the user; afterwards Read returns null for
                // it.
                Assert.Equal("API: Delete user.", Work("BI.CCU.Delete", "id-" + n, "<DN>" + dn + "</DN><displayName>K-" + n + "</displayName>"));
                Assert.Null(Read(dn, "cn"));
            }
            // A DN under Ou that was never created gives the not-found answer instead of an error.
            Assert.Equal("Did not find the object in Active Directory.", Work("BI.CCU.Delete", "id-d3", "<DN>CN=d3," + Ou + "</DN><displayName>K-d3</displayName>"));
        }

        [Fact]
        public void DoWorkRemediation_UpdatesTwoUsersByDnAndRefusesAProtectedAccount()
        {
            foreach (string n in new[] { "r1", "r2" })
            {
                string dn = Add("user", n, "displayName", "K-" + n, "telephoneNumber", "1");
                Assert.Equal("API: Update user.", Work("RemediationAction.Update", "id-" + n, "<DN>" + dn + "</DN><displayName>K-x</displayName><phone>2-" + n + "</phone>"));
                // Remediation sets telephoneNumber from phone and mail from the id, but
                // displayName keeps K-<n> although the request sends K-x.
                Assert.Equal("2-" + n + ";id-" + n + ";K-" + n, Read(dn, "telephoneNumber", "mail", "displayName"));
            }
            string p = Add("user", "rp", "sAMAccountName", "prot" + T, "telephoneNumber", "1");
            Assert.Equal("This account is protected against changes.", Work("RemediationAction.Update", "id-rp", "<DN>" + p + "</DN><phone>2</phone>"));
            // After the refusal, telephoneNumber still holds the value that Add gave it.
            Assert.Equal("1", Read(p, "telephoneNumber"));
        }

        [Fact]
        public void DoWorkUpdate_UpdatesTwoUsersFoundByIdAndRefusesASourceNotAllowed()
        {
            foreach (string n in new[] { "u1", "u2" })
            {
                // The user is found by mail holding the request id; Source hr is accepted under
                // the caller's sources entry, while crm below is refused.
                string dn = Add("user", n, "mail", "id-" + n, "telephoneNumber", "1");
                Assert.Equal("API: Update user.", Work("BI.CCU.Update", "id-" + n, "<Source>hr</Source><phone>3-" + n + "</phone>"));
                Assert.Equal("3-" + n, Read(dn, "telephoneNumber"));
            }
            Assert.Equal("Source crm is not allowed to sync.", Work("BI.CCU.Update", "id-u1", "<Source>crm</Source><phone>4</phone>"));
            // u1 still holds the value set by the loop, so the refused request changed nothing.
            Assert.Equal("3-u1", Read("CN=u1," + Ou, "telephoneNumber"));
        }

        [Fact]
        public void DoGroupWorkGroup_MakesTwoGroupsAnswersTheirGuidAndRefusesWhenCreatingIsOff()
        {
            foreach (string n in new[] { "1", "2" })
            {
                // GroupWork answers with the new group's objectGUID; the group's cn comes from
                // Description, e.g. CN=g1, and AccountStatus carries T so that it is unique.
                string guid = GroupWork("Group", "id-g" + n, "", "<AccountStatus>gs" + n + T + "</AccountStatus><Description>g" + n + "</Description><displayName>G-" + n + "</displayName>");
                Assert.Equal(Guid.Parse(guid) + ";gs" + n + T + ";G-" + n + ";id-g" + n, Read("CN=g" + n + "," + Ou, "objectGUID", "AccountStatus", "displayName", "mail"));
            }
            // With "-" as the create mode, group creation is refused, whereas the "A" set by the
            // constructor allowed it; the answer text is the facade's exact string.
            Modes("-");
            Assert.Equal("This method can not be handled because of disallowd", GroupWork("Group", "id-g3", "", "<AccountStatus>gs3" + T + "</AccountStatus><Description>g3</Description>"));
            Assert.Null(Read("CN=g3," + Ou, "cn"));
        }

        // a taken AccountStatus of 19 characters: its first 15 and 4 new characters
        [Fact]
        public void DoGroupWorkGroup_RenamesATakenIdOf19Characters()
        {
            string id = "s" + T + "zzzzzzzz";
            Add("group", "taken", "AccountStatus", id);
            // The answer is ignored here; only the stored AccountStatus is checked, by the same
            // 15-plus-4 rule as user account names.
            GroupWork("Group", "id-gn", "", "<AccountStatus>" + id + "</AccountStatus><Description>gn</Description>");
            Assert.Matches("^" + id.Substring(0, 15) + "[0-9a-f]{4}$", Read("CN=gn," + Ou, "AccountStatus"));
        }

        [Fact]
        public void DoGroupWorkLink_SetsTheIdOnTwoGroupsFoundByPeerAndRefusesAProtectedOne()
        {
            foreach (string n in new[] { "l1", "l2" })
            {
                string dn = Add("group", n, "displayName", "G-" + n, "AccountStatus", n);
                // The link finds the group by the peer attribute displayName and answers with its
                // objectGUID.
                Assert.Equal(Read(dn, "objectGUID"), GroupWork("Link", "id-" + n, "", "<displayName>G-" + n + "</displayName>"));
                Assert.Equal("id-" + n, Read(dn, "mail"));
            }
            // An AccountStatus of prot<T> is what marks this group as excluded.
            string p = Add("group", "lp", "displayName", "G-lp", "AccountStatus", "prot" + T);
            Assert.Equal("This object is excluded from synchronization", GroupWork("Link", "id-lp", "", "<displayName>G-lp</displayName>"));
            Assert.Equal("", Read(p, "mail"));
        }

        [Fact]
        public void DoGroupWorkUpdate_UpdatesTwoGroupsByGuidAndRefusesAProtectedOne()
        {
            // Two ordinary groups and one protected group ("up") pass through the same steps; the
            // legacy argument carries the objectGUID read back from each group.
            foreach (string n in new[] { "u1", "u2", "up" })
            {
                string dn = Add("group", n, "description", "old", "AccountStatus", n == "up" ? "prot" + T : n);
                Assert.Equal(n == "up" ? "This object is excluded from synchronization" : "Updated", GroupWork("Update", "id-" + n, Read(dn, "objectGUID"), "<Description>new</Description>"));
                // The protected group keeps "old" and gets no mail, which reads as "old;".
                Assert.Equal(n == "up" ? "old;" : "new;id-" + n, Read(dn, "description", "mail"));
            }
        }

        [Fact]
        public void DoGroupWorkDelete_RemovesTwoGroupsByGuidAndRefusesAProtectedOne()
        {
            foreach (string n in new[] { "d1", "d2", "dp" })
            {
                string dn = Add("group", n, "displayName", "G-" + n, "AccountStatus", n == "dp" ? "prot" + T : n);
                // Deleted groups read as null afterwards, while the protected one keeps its cn
                // "dp".
                Assert.Equal(n == "dp" ? "This object is excluded from synchronization" : "Deleted", GroupWork("Delete", "id-" + n, Read(dn, "objectGUID"), "<displayName>G-" + n + "</displayName>"));
                Assert.Equal(n == "dp" ? "dp" : null, Read(dn, "cn"));
            }
        }

        [Fact]
        public void DoGroupWorkUser_UpdatesTwoUsersFoundByIdAndRefusesAProtectedOne()
        {
            foreach (string n in new[] { "u1", "u2", "up" })
            {
                // The User direction finds the user by mail equal to the id and changes only
                // description; the user whose AccountStatus is prot<T> is refused.
                string dn = Add("user", n, "mail", "id-" + n, "description", "old", "AccountStatus", n == "up" ? "prot" + T : n);
                Assert.Equal(n == "up" ? "This object is excluded from synchronization" : "Updated", GroupWork("User", "id-" + n, "", "<Description>new</Description>"));
                Assert.Equal(n == "up" ? "old" : "new", Read(dn, "description"));
            }
        }

        // notificationemail is set and no group is configured: an object without an AccountStatus is not protected
        [Fact]
        public void DoGroupWorkUser_UpdatesAUserWithoutAccountStatus()
        {
            string dn = Add("user", "un", "mail", "id-un", "description", "old");
            Assert.Equal("Updated", GroupWork("User", "id-un", "", "<Description>new</Description>"));
            Assert.Equal("new", Read(dn, "description"));
        }
    }
}
