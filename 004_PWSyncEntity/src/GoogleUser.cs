/*
 * Holds one user account record as plain get/set properties and converts it between three shapes:
 * a flat string-keyed Hashtable, a hand-built JSON update body, and incoming nested Hashtables.
 * Attributes flattens scalars and list entries into dotted keys such as "emails.0.address", and
 * targetKeyValue looks one of those keys up by the name stored in targetKey. updateJsonString
 * writes JSON text member by member, passing every string value through EscapeJson and closing
 * with primaryEmail so every earlier member can end in a comma. setAttributeValue goes the other
 * way, reading one named value and replacing whole lists. The name property must be assigned
 * before Attributes, updateJsonString or the name case of setAttributeValue runs, since each reads
 * name's members directly.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PWSyncEntity
{
    /// <summary>
    /// Mutable record with only the default constructor. Every reference-typed member starts null
    /// and every bool starts false, so callers fill it through the setters or through
    /// setAttributeValue before reading Attributes or updateJsonString.
    /// </summary>
    public class GoogleUser
    {
        /// <summary>
        /// List fields such as this one start null. Attributes checks each for null and skips the
        /// whole group. updateJsonString also skips a group whose list is empty.
        /// </summary>
        private List<Address> addressesValue;

        private List<ExternalId> externalIdsValue;

        private List<Im> imsValue;

        private List<Organization> organizationsValue;

        private List<Phone> phonesValue;

        private List<Relation> relationsValue;

        /// <summary>
        /// Name of the hash algorithm sent alongside the password. updateJsonString writes it only
        /// when non-empty, and Attributes never includes it.
        /// </summary>
        private string hashFunctionValue;

        private string kindValue;

        private string idValue;

        private string etagValue;

        private string primaryEmailValue;

        /// <summary>
        /// No Name instance is created here, so this stays null until assigned. Attributes,
        /// updateJsonString and the name case of setAttributeValue all read its members directly
        /// and throw while it is null.
        /// </summary>
        private Name nameValue;

        /// <summary>
        /// Bool flags like this one have no unset state: they read false by default. Attributes and
        /// updateJsonString emit them on every call because bool.ToString() is never empty.
        /// </summary>
        private bool isAdminValue;

        private bool isDelegatedAdminValue;

        /// <summary>
        /// Login and creation times are kept as the strings they arrive as. No parsing or format
        /// check happens in this class.
        /// </summary>
        private string lastLoginTimeValue;

        private string creationTimeValue;

        private bool agreedToTermsValue;

        private bool suspendedValue;

        private bool changePasswordAtNextLoginValue;

        private bool ipWhitelistedValue;

        private List<Email> emailsValue;

        /// <summary>
        /// Alias strings appear in Attributes as nonEditableAliases.0, nonEditableAliases.1 and so
        /// on. updateJsonString never writes them.
        /// </summary>
        private List<string> nonEditableAliasesValue;

        private string customerIdValue;

        private string orgUnitPathValue;

        private bool isMailboxSetupValue;

        private bool includeInGlobalAddressListValue;

        /// <summary>
        /// Holds a key name into Attributes, not a value. It is exposed as targetKey and read back
        /// through targetKeyValue.
        /// </summary>
        private string targetKeyNameValue;

        /// <summary>
        /// Password text as given to the setter. updateJsonString writes it, escaped, only when
        /// non-empty, and it never enters Attributes.
        /// </summary>
        private string passwordValue;

        /// <summary>
        /// The setter stores the list reference as given, so later changes the caller makes to that
        /// same list show up in Attributes and updateJsonString. setAttributeValue always assigns a
        /// newly built list here.
        /// </summary>
        public List<Address> addresses
        {
            get
            {
                return this.addressesValue;
            }

            set
            {
                this.addressesValue = value;
            }
        }

        public List<ExternalId> externalIds
        {
            get
            {
                return this.externalIdsValue;
            }

            set
            {
                this.externalIdsValue = value;
            }
        }

        public List<Im> ims
        {
            get
            {
                return this.imsValue;
            }

            set
            {
                this.imsValue = value;
            }
        }

        public List<Organization> organizations
        {
            get
            {
                return this.organizationsValue;
            }

            set
            {
                this.organizationsValue = value;
            }
        }

        public List<Phone> phones
        {
            get
            {
                return this.phonesValue;
            }

            set
            {
                this.phonesValue = value;
            }
        }

        public List<Relation> relations
        {
            get
            {
                return this.relationsValue;
            }

            set
            {
                this.relationsValue = value;
            }
        }

        public string hashFunction
        {
            get
            {
                return this.hashFunctionValue;
            }

            set
            {
                this.hashFunctionValue = value;
            }
        }

        public string kind
        {
            get
            {
                return this.kindValue;
            }

            set
            {
                this.kindValue = value;
            }
        }

        /// <summary>
        /// id is added to Attributes under "id" when set, but updateJsonString never writes it.
        /// </summary>
        public string id
        {
            get
            {
                return this.idValue;
            }

            set
            {
                this.idValue = value;
            }
        }

        public string etag
        {
            get
            {
                return this.etagValue;
            }

            set
            {
                this.etagValue = value;
            }
        }

        /// <summary>
        /// Besides name, this is the only member updateJsonString writes on every call. A null
        /// value is sent as an empty string.
        /// </summary>
        public string primaryEmail
        {
            get
            {
                return this.primaryEmailValue;
            }

            set
            {
                this.primaryEmailValue = value;
            }
        }

        /// <summary>
        /// Assigning to members through this getter, as setAttributeValue does with
        /// name.familyName, edits the instance this user holds. That compiles only because Name is
        /// a reference type.
        /// </summary>
        public Name name
        {
            get
            {
                return this.nameValue;
            }

            set
            {
                this.nameValue = value;
            }
        }

        public bool isAdmin
        {
            get
            {
                return this.isAdminValue;
            }

            set
            {
                this.isAdminValue = value;
            }
        }

        public bool isDelegatedAdmin
        {
            get
            {
                return this.isDelegatedAdminValue;
            }

            set
            {
                this.isDelegatedAdminValue = value;
            }
        }

        public string lastLoginTime
        {
            get
            {
                return this.lastLoginTimeValue;
            }

            set
            {
                this.lastLoginTimeValue = value;
            }
        }

        public string creationTime
        {
            get
            {
                return this.creationTimeValue;
            }

            set
            {
                this.creationTimeValue = value;
            }
        }

        public bool agreedToTerms
        {
            get
            {
                return this.agreedToTermsValue;
            }

            set
            {
                this.agreedToTermsValue = value;
            }
        }

        public bool suspended
        {
            get
            {
                return this.suspendedValue;
            }

            set
            {
                this.suspendedValue = value;
            }
        }

        public bool changePasswordAtNextLogin
        {
            get
            {
                return this.changePasswordAtNextLoginValue;
            }

            set
            {
                this.changePasswordAtNextLoginValue = value;
            }
        }

        public bool ipWhitelisted
        {
            get
            {
                return this.ipWhitelistedValue;
            }

            set
            {
                this.ipWhitelistedValue = value;
            }
        }

        public List<Email> emails
        {
            get
            {
                return this.emailsValue;
            }

            set
            {
                this.emailsValue = value;
            }
        }

        public List<string> nonEditableAliases
        {
            get
            {
                return this.nonEditableAliasesValue;
            }

            set
            {
                this.nonEditableAliasesValue = value;
            }
        }

        public string customerId
        {
            get
            {
                return this.customerIdValue;
            }

            set
            {
                this.customerIdValue = value;
            }
        }

        public string orgUnitPath
        {
            get
            {
                return this.orgUnitPathValue;
            }

            set
            {
                this.orgUnitPathValue = value;
            }
        }

        public bool isMailboxSetup
        {
            get
            {
                return this.isMailboxSetupValue;
            }

            set
            {
                this.isMailboxSetupValue = value;
            }
        }

        public bool includeInGlobalAddressList
        {
            get
            {
                return this.includeInGlobalAddressListValue;
            }

            set
            {
                this.includeInGlobalAddressListValue = value;
            }
        }

        /// <summary>
        /// Sets which Attributes key targetKeyValue reads, such as "primaryEmail" or a flattened
        /// key like "emails.0.address".
        /// </summary>
        public string targetKey
        {
            get
            {
                return this.targetKeyNameValue;
            }

            set
            {
                this.targetKeyNameValue = value;
            }
        }

        /// <summary>
        /// Read-only. On each read it rebuilds the whole Attributes table and returns the entry
        /// under targetKey as text.
        /// </summary>
        public string targetKeyValue
        {
            get
            {
                // Attributes never stores an empty string, so an empty result here means either
                // the key was absent or the lookup failed.
                var Value = string.Empty;
                try
                {
                    // Several failures all land in the empty catch. A missing key yields null and
                    // ToString then throws; a null targetKey makes the Hashtable indexer throw; a
                    // null name makes Attributes itself throw. Example: targetKey
                    // "addresses.0.primary" with one address returns "True" or "False" from the
                    // boxed bool.
                    Value = Attributes[targetKey].ToString();
                }
                catch { }
                return Value;
            }
        }

        public string password
        {
            get
            {
                return this.passwordValue;
            }

            set
            {
                this.passwordValue = value;
            }
        }

        /// <summary>
        /// Flattens the user into a new Hashtable on every read. Nested values get dotted keys that
        /// carry the list position, such as "phones.2.value". Changes to the returned table do not
        /// flow back into the object. Hashtable.Add throws on a repeated key, so any new entry
        /// needs a key that no other branch produces.
        /// </summary>
        public System.Collections.Hashtable Attributes
        {
            get
            {
                // This local shadows the property's own name, so every Attributes reference in the
                // getter below means the table under construction, not a recursive call.
                System.Collections.Hashtable Attributes = new System.Collections.Hashtable();
                // String members are added only when non-null and non-empty, so an absent key
                // stands for empty data. targetKeyValue depends on that.
                if (!string.IsNullOrEmpty(kind))
                {
                    Attributes.Add("kind", kind);
                }
                if (!string.IsNullOrEmpty(id))
                {
                    Attributes.Add("id", id);
                }
                if (!string.IsNullOrEmpty(etag))
                {
                    Attributes.Add("etag", etag);
                }
                if (!string.IsNullOrEmpty(primaryEmail))
                {
                    Attributes.Add("primaryEmail", primaryEmail);
                }
                // name itself is not null-checked here. An unset name ends the getter with a
                // NullReferenceException before any list is added.
                if (!string.IsNullOrEmpty(name.givenName))
                {
                    Attributes.Add("name.givenName", name.givenName);
                }
                if (!string.IsNullOrEmpty(name.familyName))
                {
                    Attributes.Add("name.familyName", name.familyName);
                }
                if (!string.IsNullOrEmpty(name.fullName))
                {
                    Attributes.Add("name.fullName", name.fullName);
                }
                // bool.ToString() returns "True" or "False", never empty. So this test always
                // passes and the flag is always present as one of those two strings.
                if (!string.IsNullOrEmpty(isAdmin.ToString()))
                {
                    Attributes.Add("isAdmin", isAdmin.ToString());
                }
                if (!string.IsNullOrEmpty(isDelegatedAdmin.ToString()))
                {
                    Attributes.Add("isDelegatedAdmin", isDelegatedAdmin.ToString());
                }
                if (!string.IsNullOrEmpty(lastLoginTime))
                {
                    Attributes.Add("lastLoginTime", lastLoginTime);
                }
                if (!string.IsNullOrEmpty(creationTime))
                {
                    Attributes.Add("creationTime", creationTime);
                }
                if (!string.IsNullOrEmpty(agreedToTerms.ToString()))
                {
                    Attributes.Add("agreedToTerms", agreedToTerms.ToString());
                }
                if (!string.IsNullOrEmpty(suspended.ToString()))
                {
                    Attributes.Add("suspended", suspended.ToString());
                }
                if (!string.IsNullOrEmpty(changePasswordAtNextLogin.ToString()))
                {
                    Attributes.Add("changePasswordAtNextLogin", changePasswordAtNextLogin.ToString());
                }
                if (!string.IsNullOrEmpty(ipWhitelisted.ToString()))
                {
                    Attributes.Add("ipWhitelisted", ipWhitelisted.ToString());
                }

                // index counts list positions, not added entries: it advances for every element,
                // so an element with nothing to add leaves a gap. Example: emails [{address
                // "a@x"}, {type "work"}] gives emails.0.address, emails.0.primary,
                // emails.1.primary and emails.1.type.
                int index = 0;
                if (emails != null)
                {
                    foreach (var email in emails)
                    {
                        if (!string.IsNullOrEmpty(email.address))
                        {
                            Attributes.Add(string.Format("emails.{0}.address", index), email.address);
                        }
                        // Email primary is stored as the string "True" or "False". The primary
                        // flags of addresses, phones, ims and organizations further down go in as
                        // boxed bool values, so readers of this table see both forms.
                        if (!string.IsNullOrEmpty(email.primary.ToString()))
                        {
                            Attributes.Add(string.Format("emails.{0}.primary", index), email.primary.ToString());
                        }
                        if (!string.IsNullOrEmpty(email.customType))
                        {
                            Attributes.Add(string.Format("emails.{0}.customType", index), email.customType);
                        }
                        if (!string.IsNullOrEmpty(email.type))
                        {
                            Attributes.Add(string.Format("emails.{0}.type", index), email.type);
                        }
                        index++;
                    }
                }

                if (nonEditableAliases != null)
                {
                    // Each group resets index to 0, so positions restart per list. Keys from
                    // different lists cannot collide because their prefixes differ.
                    index = 0;
                    foreach (var item in nonEditableAliases)
                    {
                        if (!string.IsNullOrEmpty(item))
                        {
                            Attributes.Add(string.Format("nonEditableAliases.{0}", index), item);
                        }
                        index++;
                    }
                }
                // These scalars are added after the email and alias lists, but Hashtable keeps no
                // insertion order. The enumeration order of the result is unrelated to the order
                // of the code here.
                if (!string.IsNullOrEmpty(customerId))
                {
                    Attributes.Add("customerId", customerId);
                }
                if (!string.IsNullOrEmpty(orgUnitPath))
                {
                    Attributes.Add("orgUnitPath", orgUnitPath);
                }
                if (!string.IsNullOrEmpty(isMailboxSetup.ToString()))
                {
                    Attributes.Add("isMailboxSetup", isMailboxSetup.ToString());
                }
                if (!string.IsNullOrEmpty(includeInGlobalAddressList.ToString()))
                {
                    Attributes.Add("includeInGlobalAddressList", includeInGlobalAddressList.ToString());
                }
                //  address, externalId, ims, organization, phones, relations
                if (addresses != null)
                {
                    // Addresses use the same per-position keying as emails. Strings are skipped
                    // when empty, but primary and sourceIsStructured are added for every element.
                    index = 0;
                    foreach (var address in addresses)
                    {
                        if (!string.IsNullOrEmpty(address.country))
                        {
                            Attributes.Add(string.Format("addresses.{0}.country", index), address.country);
                        }
                        if (!string.IsNullOrEmpty(address.countryCode))
                        {
                            Attributes.Add(string.Format("addresses.{0}.countryCode", index), address.countryCode);
                        }
                        if (!string.IsNullOrEmpty(address.customType))
                        {
                            Attributes.Add(string.Format("addresses.{0}.customType", index), address.customType);
                        }
                        if (!string.IsNullOrEmpty(address.extendedAddress))
                        {
                            Attributes.Add(string.Format("addresses.{0}.extendedAddress", index), address.extendedAddress);
                        }
                        if (!string.IsNullOrEmpty(address.formatted))
                        {
                            Attributes.Add(string.Format("addresses.{0}.formatted", index), address.formatted);
                        }
                        if (!string.IsNullOrEmpty(address.locality))
                        {
                            Attributes.Add(string.Format("addresses.{0}.locality", index), address.locality);
                        }
                        if (!string.IsNullOrEmpty(address.poBox))
                        {
                            Attributes.Add(string.Format("addresses.{0}.poBox", index), address.poBox);
                        }
                        if (!string.IsNullOrEmpty(address.postalCode))
                        {
                            Attributes.Add(string.Format("addresses.{0}.postalCode", index), address.postalCode);
                        }
                        if (!string.IsNullOrEmpty(address.primary.ToString()))
                        {
                            // The value added here is address.primary itself, not its ToString(),
                            // so the table holds a boxed bool under this key.
                            Attributes.Add(string.Format("addresses.{0}.primary", index), address.primary);
                        }
                        if (!string.IsNullOrEmpty(address.region))
                        {
                            Attributes.Add(string.Format("addresses.{0}.region", index), address.region);
                        }
                        if (!string.IsNullOrEmpty(address.sourceIsStructured.ToString()))
                        {
                            Attributes.Add(string.Format("addresses.{0}.sourceIsStructured", index), address.sourceIsStructured);
                        }
                        if (!string.IsNullOrEmpty(address.type))
                        {
                            Attributes.Add(string.Format("addresses.{0}.type", index), address.type);
                        }
                        if (!string.IsNullOrEmpty(address.streetAddress))
                        {
                            Attributes.Add(string.Format("addresses.{0}.streetAddress", index), address.streetAddress);
                        }
                        index++;
                    }
                }

                if (phones != null)
                {
                    // Phones: primary is always added as a bool; the three strings are added only
                    // when present.
                    index = 0;
                    foreach (var phone in phones)
                    {
                        if (!string.IsNullOrEmpty(phone.primary.ToString()))
                        {
                            Attributes.Add(string.Format("phones.{0}.primary", index), phone.primary);
                        }
                        if (!string.IsNullOrEmpty(phone.customType))
                        {
                            Attributes.Add(string.Format("phones.{0}.customType", index), phone.customType);
                        }
                        if (!string.IsNullOrEmpty(phone.type))
                        {
                            Attributes.Add(string.Format("phones.{0}.type", index), phone.type);
                        }
                        if (!string.IsNullOrEmpty(phone.value))
                        {
                            Attributes.Add(string.Format("phones.{0}.value", index), phone.value);
                        }
                        index++;
                    }
                }

                if (externalIds != null)
                {
                    // External ids have only string members, so an element with all three empty
                    // adds no keys at all, though it still takes up its position.
                    index = 0;
                    foreach (var externalId in externalIds)
                    {
                        if (!string.IsNullOrEmpty(externalId.customType))
                        {
                            Attributes.Add(string.Format("externalIds.{0}.customType", index), externalId.customType);
                        }
                        if (!string.IsNullOrEmpty(externalId.type))
                        {
                            Attributes.Add(string.Format("externalIds.{0}.type", index), externalId.type);
                        }
                        if (!string.IsNullOrEmpty(externalId.value))
                        {
                            Attributes.Add(string.Format("externalIds.{0}.value", index), externalId.value);
                        }
                        index++;
                    }
                }

                if (ims != null)
                {
                    index = 0;
                    foreach (var im in ims)
                    {
                        // As with addresses, the im primary flag goes in as a boxed bool and is
                        // present for every element.
                        if (!string.IsNullOrEmpty(im.primary.ToString()))
                        {
                            Attributes.Add(string.Format("ims.{0}.primary", index), im.primary);
                        }
                        if (!string.IsNullOrEmpty(im.customType))
                        {
                            Attributes.Add(string.Format("ims.{0}.customType", index), im.customType);
                        }
                        if (!string.IsNullOrEmpty(im.type))
                        {
                            Attributes.Add(string.Format("ims.{0}.type", index), im.type);
                        }
                        if (!string.IsNullOrEmpty(im.customProtocol))
                        {
                            Attributes.Add(string.Format("ims.{0}.customProtocol", index), im.customProtocol);
                        }
                        if (!string.IsNullOrEmpty(im.protocol))
                        {
                            Attributes.Add(string.Format("ims.{0}.protocol", index), im.protocol);
                        }
                        if (!string.IsNullOrEmpty(im.im))
                        {
                            Attributes.Add(string.Format("ims.{0}.im", index), im.im);
                        }
                        index++;
                    }
                }

                if (organizations != null)
                {
                    // Organization entries cover ten members, each keyed by its position in the
                    // organizations list.
                    index = 0;
                    foreach (var organization in organizations)
                    {
                        if (!string.IsNullOrEmpty(organization.costCenter))
                        {
                            Attributes.Add(string.Format("organizations.{0}.costCenter", index), organization.costCenter);
                        }
                        if (!string.IsNullOrEmpty(organization.customType))
                        {
                            Attributes.Add(string.Format("organizations.{0}.customType", index), organization.customType);
                        }
                        if (!string.IsNullOrEmpty(organization.department))
                        {
                            Attributes.Add(string.Format("organizations.{0}.department", index), organization.department);
                        }
                        if (!string.IsNullOrEmpty(organization.description))
                        {
                            Attributes.Add(string.Format("organizations.{0}.description", index), organization.description);
                        }
                        if (!string.IsNullOrEmpty(organization.domain))
                        {
                            Attributes.Add(string.Format("organizations.{0}.domain", index), organization.domain);
                        }
                        if (!string.IsNullOrEmpty(organization.location))
                        {
                            Attributes.Add(string.Format("organizations.{0}.location", index), organization.location);
                        }
                        // primary again goes in as a boxed bool, matching addresses, phones and
                        // ims.
                        if (!string.IsNullOrEmpty(organization.primary.ToString()))
                        {
                            Attributes.Add(string.Format("organizations.{0}.primary", index), organization.primary);
                        }
                        if (!string.IsNullOrEmpty(organization.type))
                        {
                            Attributes.Add(string.Format("organizations.{0}.type", index), organization.type);
                        }
                        if (!string.IsNullOrEmpty(organization.symbol))
                        {
                            Attributes.Add(string.Format("organizations.{0}.symbol", index), organization.symbol);
                        }
                        if (!string.IsNullOrEmpty(organization.title))
                        {
                            Attributes.Add(string.Format("organizations.{0}.title", index), organization.title);
                        }
                        index++;
                    }
                }

                if (relations != null)
                {
                    // Relations follow the external id pattern: strings only, each skipped when
                    // empty.
                    index = 0;
                    foreach (var relation in relations)
                    {
                        if (!string.IsNullOrEmpty(relation.type))
                        {
                            Attributes.Add(string.Format("relations.{0}.type", index), relation.type);
                        }
                        if (!string.IsNullOrEmpty(relation.customType))
                        {
                            Attributes.Add(string.Format("relations.{0}.customType", index), relation.customType);
                        }
                        if (!string.IsNullOrEmpty(relation.value))
                        {
                            Attributes.Add(string.Format("relations.{0}.value", index), relation.value);
                        }
                        index++;
                    }
                }

                // The table is not cached. Each read of the property repeats all of this work and
                // allocates a new table.
                return Attributes;
            }
        }

        /// <summary>
        /// Returns a fixed two-level Hashtable, rebuilt on each read. Its outer keys name object
        /// types, and each inner table pairs attribute names with type names. Nothing in it depends
        /// on this instance's data.
        /// </summary>
        public System.Collections.Hashtable oTypes
        {
            get
            {
                System.Collections.Hashtable Attributes = new System.Collections.Hashtable();

                // Several inner tables repeat the same attribute names; attribute1 and attribute8,
                // for example, appear in more than one group. That is allowed because each inner
                // table is a separate Hashtable, and Add only rejects duplicates within one table.
                Attributes.Add("objectType1", new System.Collections.Hashtable
                {
                    {"attribute1", "attributeType1"},
                    {"attribute2", "attributeType2"},
                    {"attribute3", "attributeType3"},
                    {"attribute4", "attributeType4"},
                    {"attribute5", "attributeType5"}
                });

                Attributes.Add("objectType2", new System.Collections.Hashtable
                {
                    {"attribute1", "attributeType1"},
                    {"attribute6", "attributeType6"},
                    {"attribute7", "attributeType7"},
                    {"attribute8", "attributeType8"}
                });

                Attributes.Add("objectType3", new System.Collections.Hashtable
                {
                    {"attribute9", "attributeType9"},
                    {"attribute10", "attributeType10"},
                    {"attribute11", "attributeType11"},
                    {"attribute12", "attributeType12"},
                    {"attribute13", "attributeType13"},
                    {"attribute14", "attributeType14"},
                    {"attribute15", "attributeType15"},
                    {"attribute16", "attributeType16"},
                    {"attribute17", "attributeType17"},
                    {"attribute18", "attributeType18"}
                });

                Attributes.Add("objectType4", new System.Collections.Hashtable
                {
                    {"attribute1", "attributeType1"},
                    {"attribute6", "attributeType6"},
                    {"attribute7", "attributeType7"},
                    {"attribute8", "attributeType8"}
                });

                Attributes.Add("objectType5", new System.Collections.Hashtable
                {
                    {"attribute19", "attributeType19"},
                    {"attribute20", "attributeType20"},
                    {"attribute8", "attributeType8"},
                    {"attribute21", "attributeType21"}
                });

                Attributes.Add("objectType6", new System.Collections.Hashtable
                {
                    {"attribute1", "attributeType1"},
                    {"attribute6", "attributeType6"},
                    {"attribute7", "attributeType7"},
                    {"attribute8", "attributeType8"}
                });

                Attributes.Add("objectType7", new System.Collections.Hashtable
                {
                    {"attribute1", "attributeType1"},
                    {"attribute6", "attributeType6"},
                    {"attribute8", "attributeType8"},
                    {"attribute7", "attributeType7"},
                    {"attribute22", "attributeType22"},
                    {"attribute23", "attributeType23"},
                    {"attribute24", "attributeType24"},
                    {"attribute25", "attributeType25"},
                    {"attribute26", "attributeType26"},
                    {"attribute27", "attributeType27"},
                    {"attribute28", "attributeType28"},
                    {"attribute29", "attributeType29"},
                    {"attribute30", "attributeType30"},
                    {"attribute31", "attributeType31"},
                    {"attribute32", "attributeType32"},
                    {"attribute33", "attributeType33"},
                    {"attribute34", "attributeType34"},
                    {"attribute35", "attributeType35"},
                    {"attribute36", "attributeType36"},
                    {"attribute37", "attributeType37"}
                });

                Attributes.Add("objectType8", new System.Collections.Hashtable
                {
                    {"attribute1", "attributeType1"},
                    {"attribute38", "attributeType38"},
                    {"attribute39", "attributeType39"},
                    {"attribute40", "attributeType40"},
                    {"attribute41", "attributeType41"},
                    {"attribute42", "attributeType42"},
                    {"attribute43", "attributeType43"},
                    {"attribute44", "attributeType44"},
                    {"attribute45", "attributeType45"},
                    {"attribute46", "attributeType46"},
                    {"attribute47", "attributeType47"},
                    {"attribute48", "attributeType48"},
                    {"attribute28", "attributeType28"},
                    {"attribute49", "attributeType49"},
                    {"attribute50", "attributeType50"}
                });

                // Eight groups are present. Code iterating over them gets them in Hashtable order,
                // not objectType1 through objectType8.
                return Attributes;
            }
        }

        // Json Update object
        public System.Collections.Hashtable UpdateAttributes
        {
            // Maps property names to a value string. The scalar names map to themselves, while the
            // structured groups map to updateValueN strings. The table is rebuilt on each read and
            // does not look at instance data.
            get
            {
                System.Collections.Hashtable UpdateAttributes = new System.Collections.Hashtable();
                UpdateAttributes.Add("password", "password");
                UpdateAttributes.Add("suspended", "suspended");
                UpdateAttributes.Add("changePasswordAtNextLogin", "changePasswordAtNextLogin");
                UpdateAttributes.Add("ipWhitelisted", "ipWhitelisted");
                UpdateAttributes.Add("orgUnitPath", "orgUnitPath");
                UpdateAttributes.Add("includeInGlobalAddressList", "includeInGlobalAddressList");
                // Update updateable attributes
                UpdateAttributes.Add("primaryEmail", "primaryEmail"); // Switch Username
                // The structured names from here down are the same ones setAttributeValue handles
                // with a Hashtable-of-Hashtables value.
                UpdateAttributes.Add("name", "updateValue1");
                UpdateAttributes.Add("addresses", "updateValue2");
                UpdateAttributes.Add("phones", "updateValue3");
                UpdateAttributes.Add("externalIds", "updateValue4");
                UpdateAttributes.Add("ims", "updateValue5");
                UpdateAttributes.Add("organizations", "updateValue6");
                UpdateAttributes.Add("relations", "updateValue4");

                return UpdateAttributes;
            }
        }

        /// <summary>
        /// Hand-writes a JSON object for an update call, indented with tabs and using CRLF line
        /// ends. Every member except primaryEmail ends in a comma, so the object stays well formed
        /// however many optional members are skipped.
        /// </summary>
        public string updateJsonString
        {
            get
            {
                // StringBuilder for Json string (Skip if fields are not populated)
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append("{");
                // name is written unconditionally as the first member, so a null name throws a
                // NullReferenceException here. A null givenName, familyName or fullName becomes ""
                // through EscapeJson.
                stringBuilder.Append("\t\"name\": {\r\n");
                stringBuilder.Append(string.Format("\t\t\"givenName\": \"{0}\",\r\n", EscapeJson(name.givenName)));
                stringBuilder.Append(string.Format("\t\t\"familyName\": \"{0}\",\r\n", EscapeJson(name.familyName)));
                // fullName is the last key inside the name object and so carries no trailing
                // comma.
                stringBuilder.Append(string.Format("\t\t\"fullName\": \"{0}\"\r\n", EscapeJson(name.fullName)));
                // The name object closes with a comma because at least primaryEmail always
                // follows.
                stringBuilder.Append("\t},\r\n");

                // Password and hashFunction are emitted only when non-empty, so an update without
                // a password leaves both keys out of the body.
                if (!string.IsNullOrEmpty(password))
                {
                    stringBuilder.Append(string.Format("\t\"password\": \"{0}\",\r\n", EscapeJson(password)));
                }

                if (!string.IsNullOrEmpty(hashFunction))
                {
                    stringBuilder.Append(string.Format("\t\"hashFunction\": \"{0}\",\r\n", EscapeJson(hashFunction)));
                }

                // This check always passes for a bool, so suspended is sent on every update as the
                // bare JSON literal true or false. A default-constructed user therefore sends
                // false.
                if (!string.IsNullOrEmpty(suspended.ToString()))
                {
                    stringBuilder.Append(string.Format("\t\"suspended\": {0},\r\n", suspended ? "true" : "false"));
                }

                if (!string.IsNullOrEmpty(changePasswordAtNextLogin.ToString()))
                {
                    // changePasswordAtNextLogin is likewise always present and written as a bare
                    // true or false literal.
                    stringBuilder.Append(string.Format("\t\"changePasswordAtNextLogin\": {0},\r\n", changePasswordAtNextLogin ? "true" : "false"));
                }

                if (!string.IsNullOrEmpty(ipWhitelisted.ToString()))
                {
                    // ipWhitelisted is formatted straight from the bool, giving a quoted string
                    // such as "True" rather than a JSON boolean.
                    stringBuilder.Append(string.Format("\t\"ipWhitelisted\": \"{0}\",\r\n", ipWhitelisted));
                }

                if (!string.IsNullOrEmpty(orgUnitPath))
                {
                    stringBuilder.Append(string.Format("\t\"orgUnitPath\": \"{0}\",\r\n", EscapeJson(orgUnitPath)));
                }

                if (!string.IsNullOrEmpty(includeInGlobalAddressList.ToString()))
                {
                    // Always present as well, for the same bool.ToString() reason, and quoted in
                    // the same way as ipWhitelisted.
                    stringBuilder.Append(string.Format("\t\"includeInGlobalAddressList\": \"{0}\",\r\n", includeInGlobalAddressList));
                }

                // emails
                if (emails != null && emails.Count > 0)
                {
                    // The array opens as soon as the list has elements, before it is known whether
                    // any element qualifies. If none do, the output is an empty array, "emails": [
                    // followed by two line breaks and ].
                    stringBuilder.Append("\t\"emails\": ");
                    stringBuilder.Append("[\r\n");
                    // counter counts elements actually written and decides whether a separating
                    // comma is needed. List position plays no part here, unlike in Attributes.
                    int counter = 0;
                    foreach (var email in emails)
                    {
                        // Emails without an address are dropped entirely. address is the last key
                        // of each object, so it can close the object without a trailing comma.
                        if (!string.IsNullOrEmpty(email.address))
                        {
                            // A comma goes before every written element except the first, so
                            // skipped elements never leave a stray comma. Example: emails with
                            // addresses null, "a@x" and "b@x" write two objects with a single
                            // comma between them.
                            if (counter > 0)
                            {
                                stringBuilder.Append(",");
                            }
                            stringBuilder.Append("{");
                            if (!string.IsNullOrEmpty(email.primary.ToString()))
                            {
                                // primary is quoted, as in "primary": "True", because {0} formats
                                // the bool with its .NET text.
                                stringBuilder.Append(string.Format("\t\t\t\"primary\": \"{0}\",\r\n", email.primary));
                            }
                            if (!string.IsNullOrEmpty(email.customType))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"customType\": \"{0}\",\r\n", EscapeJson(email.customType)));
                            }
                            if (!string.IsNullOrEmpty(email.type))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"type\": \"{0}\",\r\n", EscapeJson(email.type)));
                            }
                            // Written last, with no comma, to close the object.
                            stringBuilder.Append(string.Format("\t\t\t\"address\": \"{0}\"\r\n", EscapeJson(email.address)));
                            stringBuilder.Append("}");
                            counter++;
                        }
                    }
                    // The array closes with a comma; that is valid because primaryEmail always
                    // follows.
                    stringBuilder.Append("\r\n\t],\r\n");
                }

                // addresses
                if (addresses != null && addresses.Count > 0)
                {
                    stringBuilder.Append("\t\"addresses\": ");
                    stringBuilder.Append("[\r\n");
                    int counter = 0;
                    foreach (var address in addresses)
                    {
                        // An address is written when any of these six location strings is present.
                        // customType, type, formatted, countryCode or extendedAddress alone do not
                        // qualify it.
                        if (!string.IsNullOrEmpty(address.streetAddress) || !string.IsNullOrEmpty(address.country) || !string.IsNullOrEmpty(address.region)
                            || !string.IsNullOrEmpty(address.locality) || !string.IsNullOrEmpty(address.poBox) || !string.IsNullOrEmpty(address.postalCode))
                        {
                            if (counter > 0)
                            {
                                // AppendLine puts Environment.NewLine after the comma, while the
                                // emails array adds only ",". Either way the JSON stays valid,
                                // since whitespace between elements is allowed.
                                stringBuilder.AppendLine(",");
                            }
                            stringBuilder.Append("{");
                            if (!string.IsNullOrEmpty(address.country))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"country\": \"{0}\",\r\n", EscapeJson(address.country)));
                            }
                            if (!string.IsNullOrEmpty(address.countryCode))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"countryCode\": \"{0}\",\r\n", EscapeJson(address.countryCode)));
                            }
                            if (!string.IsNullOrEmpty(address.customType))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"customType\": \"{0}\",\r\n", EscapeJson(address.customType)));
                            }
                            if (!string.IsNullOrEmpty(address.extendedAddress))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"extendedAddress\": \"{0}\",\r\n", EscapeJson(address.extendedAddress)));
                            }
                            if (!string.IsNullOrEmpty(address.formatted))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"formatted\": \"{0}\",\r\n", EscapeJson(address.formatted)));
                            }
                            if (!string.IsNullOrEmpty(address.locality))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"locality\": \"{0}\",\r\n", EscapeJson(address.locality)));
                            }
                            if (!string.IsNullOrEmpty(address.poBox))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"poBox\": \"{0}\",\r\n", EscapeJson(address.poBox)));
                            }
                            if (!string.IsNullOrEmpty(address.postalCode))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"postalCode\": \"{0}\",\r\n", EscapeJson(address.postalCode)));
                            }
                            if (!string.IsNullOrEmpty(address.primary.ToString()))
                            {
                                // primary and sourceIsStructured are written for every qualifying
                                // address, as quoted "True" or "False" strings.
                                stringBuilder.Append(string.Format("\t\t\t\"primary\": \"{0}\",\r\n", address.primary.ToString()));
                            }
                            if (!string.IsNullOrEmpty(address.region))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"region\": \"{0}\",\r\n", EscapeJson(address.region)));
                            }
                            if (!string.IsNullOrEmpty(address.sourceIsStructured.ToString()))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"sourceIsStructured\": \"{0}\",\r\n", address.sourceIsStructured.ToString()));
                            }
                            if (!string.IsNullOrEmpty(address.type))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"type\": \"{0}\",\r\n", EscapeJson(address.type)));
                            }
                            // streetAddress is always the closing key, even when the address
                            // qualified through another field, so a null street appears as "".
                            // Example: an address with only postalCode "12345" yields postalCode,
                            // primary "False", sourceIsStructured "False" and streetAddress "".
                            stringBuilder.Append(string.Format("\t\t\t\"streetAddress\": \"{0}\"\r\n", EscapeJson(address.streetAddress)));
                            stringBuilder.Append("}");
                            counter++;
                        }
                    }
                    stringBuilder.Append("\r\n\t],\r\n");
                }

                // Phones follow the same scheme as emails, with value as both the qualifying and
                // the closing key.
                if (phones != null && phones.Count > 0)
                {
                    stringBuilder.Append("\t\"phones\": ");
                    stringBuilder.Append("[\r\n");
                    int counter = 0;
                    foreach (var phone in phones)
                    {
                        if (!string.IsNullOrEmpty(phone.value))
                        {
                            if (counter > 0)
                            {
                                stringBuilder.AppendLine(",");
                            }
                            stringBuilder.Append("{");
                            if (!string.IsNullOrEmpty(phone.primary.ToString()))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"primary\": \"{0}\",\r\n", phone.primary));
                            }
                            if (!string.IsNullOrEmpty(phone.customType))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"customType\": \"{0}\",\r\n", EscapeJson(phone.customType)));
                            }
                            if (!string.IsNullOrEmpty(phone.type))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"type\": \"{0}\",\r\n", EscapeJson(phone.type)));
                            }
                            // value closes the phone object, which is why it carries no comma.
                            stringBuilder.Append(string.Format("\t\t\t\"value\": \"{0}\"\r\n", EscapeJson(phone.value)));
                            stringBuilder.Append("}");
                            counter++;
                        }
                    }
                    stringBuilder.Append("\r\n\t],\r\n");
                }

                if (externalIds != null && externalIds.Count > 0)
                {
                    stringBuilder.Append("\t\"externalIds\": ");
                    stringBuilder.Append("[\r\n");
                    int counter = 0;
                    foreach (var externalId in externalIds)
                    {
                        // External ids qualify on value, which also closes each object.
                        if (!string.IsNullOrEmpty(externalId.value))
                        {
                            if (counter > 0)
                            {
                                stringBuilder.AppendLine(",");
                            }
                            stringBuilder.Append("{");
                            if (!string.IsNullOrEmpty(externalId.customType))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"customType\": \"{0}\",\r\n", EscapeJson(externalId.customType)));
                            }
                            if (!string.IsNullOrEmpty(externalId.type))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"type\": \"{0}\",\r\n", EscapeJson(externalId.type)));
                            }
                            stringBuilder.Append(string.Format("\t\t\t\"value\": \"{0}\"\r\n", EscapeJson(externalId.value)));
                            stringBuilder.Append("}");
                            counter++;
                        }
                    }
                    stringBuilder.Append("\r\n\t],\r\n");
                }

                if (ims != null && ims.Count > 0)
                {
                    stringBuilder.Append("\t\"ims\": ");
                    stringBuilder.Append("[\r\n");
                    int counter = 0;
                    foreach (var im in ims)
                    {
                        // An im entry qualifies only when its im text is present. protocol or
                        // customProtocol alone is not enough.
                        if (!string.IsNullOrEmpty(im.im))
                        {
                            if (counter > 0)
                            {
                                stringBuilder.AppendLine(",");
                            }
                            stringBuilder.Append("{");
                            if (!string.IsNullOrEmpty(im.customProtocol))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"customProtocol\": \"{0}\",\r\n", EscapeJson(im.customProtocol)));
                            }
                            if (!string.IsNullOrEmpty(im.customType))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"customType\": \"{0}\",\r\n", EscapeJson(im.customType)));
                            }
                            if (!string.IsNullOrEmpty(im.primary.ToString()))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"primary\": \"{0}\",\r\n", im.primary));
                            }
                            if (!string.IsNullOrEmpty(im.type))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"type\": \"{0}\",\r\n", EscapeJson(im.type)));
                            }
                            if (!string.IsNullOrEmpty(im.protocol))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"protocol\": \"{0}\",\r\n", EscapeJson(im.protocol)));
                            }
                            // im closes the object; every optional member above it ends in a
                            // comma.
                            stringBuilder.Append(string.Format("\t\t\t\"im\": \"{0}\"\r\n", EscapeJson(im.im)));
                            stringBuilder.Append("}");
                            counter++;
                        }
                    }
                    stringBuilder.Append("\r\n\t],\r\n");
                }

                if (organizations != null && organizations.Count > 0)
                {
                    stringBuilder.Append("\t\"organizations\": ");
                    stringBuilder.Append("[\r\n");
                    int counter = 0;
                    foreach (var organization in organizations)
                    {
                        // Organizations are filtered on name, and name closes each object. An
                        // organization with a title or department but no name is left out of the
                        // update.
                        if (!string.IsNullOrEmpty(organization.name))
                        {
                            if (counter > 0)
                            {
                                stringBuilder.AppendLine(",");
                            }
                            stringBuilder.Append("{");
                            if (!string.IsNullOrEmpty(organization.costCenter))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"costCenter\": \"{0}\",\r\n", EscapeJson(organization.costCenter)));
                            }
                            if (!string.IsNullOrEmpty(organization.customType))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"customType\": \"{0}\",\r\n", EscapeJson(organization.customType)));
                            }
                            if (!string.IsNullOrEmpty(organization.department))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"department\": \"{0}\",\r\n", EscapeJson(organization.department)));
                            }
                            if (!string.IsNullOrEmpty(organization.description))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"description\": \"{0}\",\r\n", EscapeJson(organization.description)));
                            }
                            if (!string.IsNullOrEmpty(organization.domain))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"domain\": \"{0}\",\r\n", EscapeJson(organization.domain)));
                            }
                            if (!string.IsNullOrEmpty(organization.location))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"location\": \"{0}\",\r\n", EscapeJson(organization.location)));
                            }
                            if (!string.IsNullOrEmpty(organization.primary.ToString()))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"primary\": \"{0}\",\r\n", organization.primary));
                            }
                            if (!string.IsNullOrEmpty(organization.type))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"type\": \"{0}\",\r\n", EscapeJson(organization.type)));
                            }
                            if (!string.IsNullOrEmpty(organization.symbol))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"symbol\": \"{0}\",\r\n", EscapeJson(organization.symbol)));
                            }
                            if (!string.IsNullOrEmpty(organization.title))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"title\": \"{0}\",\r\n", EscapeJson(organization.title)));
                            }
                            stringBuilder.Append(string.Format("\t\t\t\"name\": \"{0}\"\r\n", EscapeJson(organization.name)));
                            stringBuilder.Append("}");
                            counter++;
                        }
                    }
                    stringBuilder.Append("\r\n\t],\r\n");
                }

                if (relations != null && relations.Count > 0)
                {
                    stringBuilder.Append("\t\"relations\": ");
                    stringBuilder.Append("[\r\n");
                    int counter = 0;
                    foreach (var relation in relations)
                    {
                        // Relations qualify on value, which is written last to close each object.
                        if (!string.IsNullOrEmpty(relation.value))
                        {
                            if (counter > 0)
                            {
                                stringBuilder.AppendLine(",");
                            }
                            stringBuilder.Append("{");
                            if (!string.IsNullOrEmpty(relation.customType))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"customType\": \"{0}\",\r\n", EscapeJson(relation.customType)));
                            }
                            if (!string.IsNullOrEmpty(relation.type))
                            {
                                stringBuilder.Append(string.Format("\t\t\t\"type\": \"{0}\",\r\n", EscapeJson(relation.type)));
                            }
                            stringBuilder.Append(string.Format("\t\t\t\"value\": \"{0}\"\r\n", EscapeJson(relation.value)));
                            stringBuilder.Append("}");
                            counter++;
                        }
                    }
                    stringBuilder.Append("\r\n\t],\r\n");
                }

                // primary email LAST ELEMENT
                stringBuilder.Append(string.Format("\t\"primaryEmail\": \"{0}\"\r\n", EscapeJson(primaryEmail)));
                // Closing brace of the body. The text is returned as built, with no parse or
                // validation pass.
                stringBuilder.Append("}");

                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Applies one incoming attribute by name. Scalar names take any object and use its
        /// ToString(). Structured names expect a Hashtable whose values are Hashtables of member
        /// name to value. Unknown names match no case and change nothing, and every exception is
        /// swallowed, so a failed call is silent.
        /// </summary>
        public void setAttributeValue(string Name, object Value)
        {
            // attributeGroup and attributeSubName are reused scratch slots for the current inner
            // table and member text. The Hashtable created here is replaced at the first group.
            System.Collections.Hashtable attributeGroup = new System.Collections.Hashtable();
            string attributeSubName = string.Empty;

            // Anything thrown below ends the call in the empty catch: a null Value, a group that
            // is not a Hashtable, a non-string key or a bad boolean. List cases assign their new
            // list only after the loop finishes, so a mid-way failure leaves the previous list in
            // place.
            try
            {
                switch (Name)
                {
                    case "hashFunction":
                        // Value.ToString() throws on a null Value. The catch absorbs it, and
                        // hashFunction keeps its old value.
                        hashFunction = Value.ToString();
                        break;
                    case "suspended":
                        // bool.Parse accepts "True" or "False" in any case, with surrounding white
                        // space. Anything else, such as "1" or "yes", throws FormatException and
                        // the old value stays.
                        suspended = bool.Parse(Value.ToString());
                        break;
                    case "changePasswordAtNextLogin":
                        changePasswordAtNextLogin = bool.Parse(Value.ToString());
                        break;
                    case "ipWhitelisted":
                        ipWhitelisted = bool.Parse(Value.ToString());
                        break;
                    case "orgUnitPath":
                        orgUnitPath = Value.ToString();
                        break;
                    case "includeInGlobalAddressList":
                        includeInGlobalAddressList = bool.Parse(Value.ToString());
                        break;
                    case "primaryEmail":
                        // Replaces primaryEmail, which updateJsonString writes as its closing
                        // member.
                        primaryEmail = Value.ToString();
                        break;
                    
                    case "name":
                        // The outer keys are ignored; only the inner groups matter, and their
                        // members are written one by one onto the existing name. With several
                        // groups, later ones in enumeration order overwrite earlier ones for the
                        // same member. A null name throws at the first match, and the caught
                        // exception leaves any members already set in place.
                        foreach (string attr in ((System.Collections.Hashtable)Value).Keys)
                        {
                            // A group value that is not a Hashtable throws InvalidCastException
                            // here. A null one throws at .Keys just below.
                            attributeGroup = (System.Collections.Hashtable)((System.Collections.Hashtable)Value)[attr];
                            foreach (string attr2 in attributeGroup.Keys)
                            {
                                // A null member value becomes the empty string rather than null.
                                // Later non-empty checks in Attributes and updateJsonString then
                                // treat it as absent.
                                attributeSubName = attributeGroup[attr2] == null ? string.Empty : attributeGroup[attr2].ToString();
                                switch (attr2)
                                {
                                    case "familyName":
                                        name.familyName = attributeSubName;
                                        break;
                                    case "fullName":
                                        name.fullName = attributeSubName;
                                        break;
                                    case "givenName":
                                        name.givenName = attributeSubName;
                                        // Member names with no case here are ignored without
                                        // error.
                                        break;
                                }
                            }
                        }
                        break;
                    case "emails":
                        // Builds a new list with one Email per outer key. The outer keys
                        // themselves are not used, and elements follow the Hashtable's enumeration
                        // order, so positions need not match any numbering carried in those keys.
                        var emailList = new List<Email>();
                        foreach (string attr in ((System.Collections.Hashtable)Value).Keys)
                        {
                            attributeGroup = (System.Collections.Hashtable)((System.Collections.Hashtable)Value)[attr];
                            var email = new Email();
                            foreach (string attr2 in attributeGroup.Keys)
                            {
                                attributeSubName = attributeGroup[attr2] == null ? string.Empty : attributeGroup[attr2].ToString();
                                switch (attr2)
                                {
                                    case "address":
                                        email.address = attributeSubName;
                                        break;
                                    case "customType":
                                        email.customType = attributeSubName;
                                        break;
                                    case "primary":
                                        // An absent or empty primary defaults to false. Any other
                                        // text must parse as a bool, or the whole emails update is
                                        // abandoned.
                                        email.primary = bool.Parse(string.IsNullOrEmpty(attributeSubName) ? "false" : attributeSubName);
                                        break;
                                    case "type":
                                        email.type = attributeSubName;
                                        break;
                                }
                            }
                            // Every group adds an element even when none of its members matched,
                            // so an empty group yields an Email with default members.
                            emailList.Add(email);
                        }
                        // Replacement, not merge: the earlier emails list is discarded even when
                        // the new one is shorter.
                        emails = emailList;
                        break;

                    case "addresses":
                        // Addresses repeat the emails pattern with thirteen members. primary and
                        // sourceIsStructured use the same rule that empty means false.
                        List<Address> addressList = new List<Address>();
                        foreach (string attr in ((System.Collections.Hashtable)Value).Keys)
                        {
                            attributeGroup = (System.Collections.Hashtable)((System.Collections.Hashtable)Value)[attr];
                            Address _address = new Address();
                            foreach (string attr2 in attributeGroup.Keys)
                            {
                                attributeSubName = attributeGroup[attr2] == null ? string.Empty : attributeGroup[attr2].ToString();
                                switch (attr2)
                                {
                                    case "country":
                                        _address.country = attributeSubName;
                                        break;
                                    case "countryCode":
                                        _address.countryCode = attributeSubName;
                                        break;
                                    case "customType":
                                        _address.customType = attributeSubName;
                                        break;
                                    case "extendedAddress":
                                        _address.extendedAddress = attributeSubName;
                                        break;
                                    case "formatted":
                                        _address.formatted = attributeSubName;
                                        break;
                                    case "locality":
                                        _address.locality = attributeSubName;
                                        break;
                                    case "poBox":
                                        _address.poBox = attributeSubName;
                                        break;
                                    case "postalCode":
                                        _address.postalCode = attributeSubName;
                                        break;
                                    case "primary":
                                        _address.primary = bool.Parse(string.IsNullOrEmpty(attributeSubName) ? "false" : attributeSubName);
                                        break;
                                    case "region":
                                        _address.region = attributeSubName;
                                        break;
                                    case "sourceIsStructured":
                                        _address.sourceIsStructured = bool.Parse(string.IsNullOrEmpty(attributeSubName) ? "false" : attributeSubName);
                                        break;
                                    case "type":
                                        _address.type = attributeSubName;
                                        break;
                                    case "streetAddress":
                                        _address.streetAddress = attributeSubName;
                                        break;
                                }
                            }
                            addressList.Add(_address);
                        }
                        // Assigned only after every group parsed, as in the emails case.
                        addresses = addressList;
                        break;

                    case "phones":
                        // Phones have four members; primary is parsed with the rule that empty
                        // means false.
                        List<Phone> phoneList = new List<Phone>();
                        foreach (string attr in ((System.Collections.Hashtable)Value).Keys)
                        {
                            attributeGroup = (System.Collections.Hashtable)((System.Collections.Hashtable)Value)[attr];
                            Phone _phone = new Phone();
                            foreach (string attr2 in attributeGroup.Keys)
                            {
                                attributeSubName = attributeGroup[attr2] == null ? string.Empty : attributeGroup[attr2].ToString();
                                switch (attr2)
                                {
                                    case "value":
                                        _phone.value = attributeSubName;
                                        break;
                                    case "customType":
                                        _phone.customType = attributeSubName;
                                        break;
                                    case "primary":
                                        _phone.primary = bool.Parse(string.IsNullOrEmpty(attributeSubName) ? "false" : attributeSubName);
                                        break;
                                    case "type":
                                        _phone.type = attributeSubName;
                                        break;
                                }
                            }
                            phoneList.Add(_phone);
                        }
                        phones = phoneList;
                        break;

                    case "externalIds":
                        // External ids carry only strings, so this case cannot fail on parsing,
                        // only on the shape of Value.
                        List<ExternalId> externalIdList = new List<ExternalId>();
                        foreach (string attr in ((System.Collections.Hashtable)Value).Keys)
                        {
                            attributeGroup = (System.Collections.Hashtable)((System.Collections.Hashtable)Value)[attr];
                            var _externalId = new ExternalId();
                            foreach (string attr2 in attributeGroup.Keys)
                            {
                                attributeSubName = attributeGroup[attr2] == null ? string.Empty : attributeGroup[attr2].ToString();
                                switch (attr2)
                                {
                                    case "value":
                                        _externalId.value = attributeSubName;
                                        break;
                                    case "customType":
                                        _externalId.customType = attributeSubName;
                                        break;
                                    case "type":
                                        _externalId.type = attributeSubName;
                                        break;
                                }
                            }
                            externalIdList.Add(_externalId);
                        }
                        externalIds = externalIdList;
                        break;

                    case "ims":
                        // Instant-message entries have six members, with primary again defaulting
                        // to false when empty.
                        List<Im> imsIdList = new List<Im>();
                        foreach (string attr in ((System.Collections.Hashtable)Value).Keys)
                        {
                            attributeGroup = (System.Collections.Hashtable)((System.Collections.Hashtable)Value)[attr];
                            var _ims = new Im();
                            foreach (string attr2 in attributeGroup.Keys)
                            {
                                attributeSubName = attributeGroup[attr2] == null ? string.Empty : attributeGroup[attr2].ToString();
                                switch (attr2)
                                {
                                    case "customProtocol":
                                        _ims.customProtocol = attributeSubName;
                                        break;
                                    case "im":
                                        _ims.im = attributeSubName;
                                        break;
                                    case "customType":
                                        _ims.customType = attributeSubName;
                                        break;
                                    case "primary":
                                        _ims.primary = bool.Parse(string.IsNullOrEmpty(attributeSubName) ? "false" : attributeSubName);
                                        break;
                                    case "protocol":
                                        _ims.protocol = attributeSubName;
                                        break;
                                    case "type":
                                        _ims.type = attributeSubName;
                                        break;
                                }
                            }
                            imsIdList.Add(_ims);
                        }
                        ims = imsIdList;
                        break;
                    case "organizations":
                        // Organizations accept eleven members, including name, which
                        // updateJsonString uses to decide whether the entry is sent.
                        List<Organization> organizationList = new List<Organization>();
                        foreach (string attr in ((System.Collections.Hashtable)Value).Keys)
                        {
                            attributeGroup = (System.Collections.Hashtable)((System.Collections.Hashtable)Value)[attr];
                            var _organization = new Organization();
                            foreach (string attr2 in attributeGroup.Keys)
                            {
                                attributeSubName = attributeGroup[attr2] == null ? string.Empty : attributeGroup[attr2].ToString();
                                switch (attr2)
                                {
                                    case "costCenter":
                                        _organization.costCenter = attributeSubName;
                                        break;
                                    case "department":
                                        _organization.department = attributeSubName;
                                        break;
                                    case "customType":
                                        _organization.customType = attributeSubName;
                                        break;
                                    case "primary":
                                        _organization.primary = bool.Parse(string.IsNullOrEmpty(attributeSubName) ? "false" : attributeSubName);
                                        break;
                                    case "description":
                                        _organization.description = attributeSubName;
                                        break;
                                    case "type":
                                        _organization.type = attributeSubName;
                                        break;
                                    case "domain":
                                        _organization.domain = attributeSubName;
                                        break;
                                    case "location":
                                        _organization.location = attributeSubName;
                                        break;
                                    case "name":
                                        _organization.name = attributeSubName;
                                        break;
                                    case "symbol":
                                        _organization.symbol = attributeSubName;
                                        break;
                                    case "title":
                                        _organization.title = attributeSubName;
                                        break;
                                }
                            }
                            organizationList.Add(_organization);
                        }
                        organizations = organizationList;
                        break;

                    case "relations":
                        // Relations mirror external ids: only the value, customType and type
                        // strings.
                        List<Relation> relationList = new List<Relation>();
                        foreach (string attr in ((System.Collections.Hashtable)Value).Keys)
                        {
                            attributeGroup = (System.Collections.Hashtable)((System.Collections.Hashtable)Value)[attr];
                            var _relation = new Relation();
                            foreach (string attr2 in attributeGroup.Keys)
                            {
                                attributeSubName = attributeGroup[attr2] == null ? string.Empty : attributeGroup[attr2].ToString();
                                switch (attr2)
                                {
                                    case "value":
                                        _relation.value = attributeSubName;
                                        break;
                                    case "customType":
                                        _relation.customType = attributeSubName;
                                        break;
                                    case "type":
                                        _relation.type = attributeSubName;
                                        break;
                                }
                            }
                            relationList.Add(_relation);
                        }
                        relations = relationList;
                        break;
                }
            }
            catch (System.Exception)
            {   // Wrong attributes within the object

            }
        }

        /// <summary>
        /// Escapes a string for use between double quotes in the JSON built by updateJsonString.
        /// Null returns the empty string, so callers can pass unset members without checking them
        /// first.
        /// </summary>
        private static string EscapeJson(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            // Capacity starts at the input length. Escapes only lengthen the output, and
            // StringBuilder grows as needed.
            StringBuilder escaped = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    // A quote or backslash left as is would end the string or start an escape in
                    // the output.
                    case '"': escaped.Append("\\\""); break;
                    case '\\': escaped.Append("\\\\"); break;
                    // The five control characters that have short JSON forms use them. Other
                    // control characters fall to the default branch.
                    case '\b': escaped.Append("\\b"); break;
                    case '\f': escaped.Append("\\f"); break;
                    case '\n': escaped.Append("\\n"); break;
                    case '\r': escaped.Append("\\r"); break;
                    case '\t': escaped.Append("\\t"); break;
                    default:
                        if (c < ' ' || c == '\u2028' || c == '\u2029')
                        {
                            escaped.AppendFormat("\\u{0:x4}", (int)c);
                        }
                        else
                        {
                            // Everything else, including non-ASCII letters and the forward slash,
                            // is copied unchanged.
                            escaped.Append(c);
                        }
                        break;
                }
            }
            return escaped.ToString();
        }
    }
}
