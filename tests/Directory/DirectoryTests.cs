/*
 * Exercises two directory helpers end to end against a live directory. ADSISystem service entries
 * are created, listed, read, updated and deleted under a service container made for the test.
 * ADSIHandle users and groups are created, joined, given new passwords, read and deleted. Each
 * test builds a fresh name from a GUID so runs never meet each other's entries, and each removes
 * what it made. The last test checks that reading or deleting an entry that does not exist throws
 * rather than giving an empty result.
 */
using System;
using System.Collections;
using System.DirectoryServices;
using FenleRo.Utils;
using Xunit;

namespace Security.Tests
{
    // Against the Active Directory stand-in (stubs/ldap/start.sh).
    public class DirectoryTests
    {
        [Fact]
        public void ADSISystem_ServiceEntry_CreateListReadUpdateDelete()
        {
            // "Test" plus 32 hex digits of a new GUID, so every run works in a container of its
            // own.
            string service = "Test" + Guid.NewGuid().ToString("N");
            // The second create finds the container the first one made.
            ADSISystem.CreateServiceEntry(service, "one", new Hashtable { { "ipServiceName", "One" }, { "description", "first" } }).Close();
            ADSISystem.CreateServiceEntry(service, "two", new Hashtable { { "ipServiceName", "Two" }, { "description", "second" } }).Close();

            // With false as the third argument the result is keyed by each entry's cn, so "one"
            // finds the first entry; each value is a Hashtable of the requested attributes.
            Hashtable all = ADSISystem.GetServiceEntries(service, new[] { "description" }, false);
            Assert.Equal(2, all.Count);
            Assert.Equal("first", ((Hashtable)all["one"])["description"]);
            // This overload takes an LDAP filter and keys its result by ipServiceName, so entry
            // "two" is found under "Two".
            Hashtable filtered = ADSISystem.GetServiceEntries(service, "cn=two", new[] { "ipServiceName", "description" });
            Assert.Equal("Two", ((Hashtable)filtered["Two"])["ipServiceName"]);

            ADSISystem.UpdateServiceEntry(service, "one", new Hashtable { { "description", "changed" } }).Close();
            Assert.Equal("changed", ADSISystem.GetServiceEntry(service, "one", new[] { "description" })["description"]);

            Assert.True(ADSISystem.DeleteServiceEntry("one", service));
            // The two-argument overload is keyed by ipServiceName as well, so after "one" is
            // deleted only "Two" remains.
            Assert.Equal(new[] { "Two" }, new ArrayList(ADSISystem.GetServiceEntries(service, new[] { "description" }).Keys).ToArray());
            Assert.True(ADSISystem.DeleteServiceDN(service));
        }

        [Fact]
        public void ADSIHandle_UserAndGroup_CreateJoinResetReadDelete()
        {
            // "u" plus the first 12 hex digits gives a 13-character name, within the 20-character
            // limit Active Directory sets on sAMAccountName.
            string name = "u" + Guid.NewGuid().ToString("N").Substring(0, 12);
            string users = "CN=Users," + ADSIHandle.GetDefaultNamingContext(null, null);
            DirectoryEntry user = ADSIHandle.CreateUser(name, new Hashtable { { "sn", "Doe" }, { "userPrincipalName", name + "@" + ADSIHandle.getUPNSuffix() } }, users, "First1pw");
            DirectoryEntry group = ADSIHandle.CreateGroup("g" + name, new Hashtable { { "description", "staff" } }, users);
            // The member is named by the string form of its objectSid and the group by its full
            // DN.
            ADSIHandle.AddUserToGroup(user.Properties["objectSid"].Value.ToString(), "CN=g" + name + "," + users).Close();

            string filter = "(sAMAccountName=" + name + ")";
            // An empty fourth argument excludes no account, so the reset goes through and answers
            // true.
            Assert.True(ADSIHandle.ResetPassword(filter, "Second2pw", users, "", ""));
            Assert.True(ADSIHandle.hasSamePassword(filter, "Second2pw", users));
            Assert.False(ADSIHandle.hasSamePassword(filter, "First1pw", users));

            Hashtable read = ADSIHandle.GetOneObject("CN=" + name + "," + users, new[] { "userPrincipalName", "memberOf" });
            Assert.Equal(name + "@pwsync.local", read["userPrincipalName"]);
            // The comparison ignores case, so the DN matches however the directory cases it.
            Assert.Equal(("CN=g" + name + "," + users).ToLower(), read["memberOf"].ToString().ToLower());

            Assert.True(ADSIHandle.DeleteObject(user.Path));
            Assert.True(ADSIHandle.DeleteObject(group.Path));
            // Once the user is deleted, the sAMAccountName search finds nothing.
            Assert.Empty(ADSIHandle.GetObjectProperties(filter, new[] { "cn" }, "cn", null, null, users, ""));
        }

        [Fact]
        public void ADSIHandle_ResetPassword_SkipsExcludedAccount()
        {
            string name = "u" + Guid.NewGuid().ToString("N").Substring(0, 12);
            string users = "CN=Users," + ADSIHandle.GetDefaultNamingContext(null, null);
            DirectoryEntry user = ADSIHandle.CreateUser(name, new Hashtable(), users, "First1pw");
            string filter = "(sAMAccountName=" + name + ")";
            // The semicolon-separated exclusion list holds this user's name, so the reset answers
            // false and, as the next line checks, the first password still holds.
            Assert.False(ADSIHandle.ResetPassword(filter, "Second2pw", users, "admin;" + name, ""));
            Assert.True(ADSIHandle.hasSamePassword(filter, "First1pw", users));
            ADSIHandle.DeleteObject(user.Path);
        }

        [Fact]
        public void MissingEntry_Throws()
        {
            string service = "Test" + Guid.NewGuid().ToString("N");
            Assert.ThrowsAny<Exception>(() => ADSISystem.GetServiceEntry(service, "none", new[] { "description" }));
            Assert.ThrowsAny<Exception>(() => ADSIHandle.DeleteObject("CN=none," + ADSIHandle.GetDefaultNamingContext(null, null)));
            ADSISystem.DeleteServiceDN(service);
        }
    }
}
