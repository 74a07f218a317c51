/*
 * Keeps a sync client's settings as strings in one Hashtable keyed by setting name, with typed
 * properties that convert on every read and write. Text settings pass through unchanged and flags
 * are stored as "1" or "0". The server password is kept encrypted and the key is kept decrypted.
 * Eleven flags share one colon-separated Permission string: ten permissions and ControlClient.
 * Every property works directly on the table, so GetSettings and SetSettings expose or replace the
 * whole state at once.
 */
using FenleRo.Utils;
using System;
using System.Collections;
namespace PWSyncEntity
{
	public class PWSyncClientConfig
	{
		/// <summary>
		/// Backing store for every property; values are strings or null, and this same instance is
		/// what GetSettings hands out and SetSettings replaces.
		/// </summary>
		private Hashtable settings;
		public PWSyncClientConfig()
		{
			// Seeds each key a getter reads without a null check, except Name and Key, so a new
			// object's text properties read as empty and its flag properties as false, since an
			// empty string is not "1".
			this.settings = new Hashtable();
			this.settings.Add("ServerEndPoint", string.Empty);
			this.settings.Add("ServerID", string.Empty);
			this.settings.Add("ServerPW", string.Empty);
			this.settings.Add("SyncScope", string.Empty);
			this.settings.Add("SourceKeyAttribute", string.Empty);
			this.settings.Add("HostedDomain", string.Empty);
			this.settings.Add("UsersOU", string.Empty);
			this.settings.Add("MappingAttribute", string.Empty);
			this.settings.Add("CreateUser", string.Empty);
			this.settings.Add("SubTree", string.Empty);
			// Activate starts as "0", which reads false just like the empty seeds of SubTree and
			// CreateUser.
			this.settings.Add("Activate", "0");
			// Eleven fields, all "1": the first ten permission getters test for "0", so each reads
			// false, while ControlClient tests the last field for "1" and reads true.
			this.settings.Add("Permission", "1:1:1:1:1:1:1:1:1:1:1");
			// Only the SiteLicenseKey property uses this entry; it is not among the names getKeys
			// returns.
			this.settings.Add("SiteLicenseKey", "00000000-0000-0000-0000-000000000000");
		}
		/// <summary>
		/// Virtual, so a derived class can return its own list; this version builds a new array on
		/// each call by splitting a fixed string at every semicolon, and Split keeps empty
		/// segments, so the count is the semicolon count plus one.
		/// </summary>
		internal virtual string[] GetServerIDArray()
		{
			char[] separator = new char[]
			{
				';'
			};
			string text = "PW99999999-201035-WebSync;PW99999999-201035-WebSync;PW99999999-201035-WebSync;PW99999999-201035-WebSync;PW99999999-201035-WebSync;PW99999999-201035-WebSync;PW99999999-201035-WebSync;PW99999999-201035-WebSync;PW99999";
			return text.Split(separator);
		}
		public string SiteLicenseKey
		{
			get
			{
				return this.settings["SiteLicenseKey"].ToString();
			}
			set
			{
				this.settings["SiteLicenseKey"] = value;
			}
		}
		/// <summary>
		/// "Name" is not seeded by the constructor. Reading it before it is set, or before
		/// SetSettings supplies it, calls ToString on null and throws.
		/// </summary>
		public string Name
		{
			get
			{
				return this.settings["Name"].ToString();
			}
			set
			{
				this.settings["Name"] = value;
			}
		}
		/// <summary>
		/// Plain pass-through like the other text properties: setting null stores null, and the
		/// next read then throws when it calls ToString.
		/// </summary>
		public string ServerEndPoint
		{
			get
			{
				return this.settings["ServerEndPoint"].ToString();
			}
			set
			{
				this.settings["ServerEndPoint"] = value;
			}
		}
		public string ServerID
		{
			get
			{
				return this.settings["ServerID"].ToString();
			}
			set
			{
				this.settings["ServerID"] = value;
			}
		}
		public string ServerPW
		{
			get
			{
				EncryptHandle encryptHandle = new EncryptHandle("");
				// The null check lets this getter cope with a table from SetSettings that has no
				// ServerPW entry, returning empty instead of throwing.
				string password = (this.settings["ServerPW"] == null) ? string.Empty : this.settings["ServerPW"].ToString();
				if (!string.IsNullOrEmpty(password))
				{
					try
					{
						// The stored text is what the setter encrypted; if decryption throws, the
						// exception is swallowed and the stored text is returned as is, so a plain
						// value put straight into the table still reads back.
						password = encryptHandle.Decrypt(password, "1");
					}
					catch
					{
					}
				}
				return password;
			}
			set
			{
				EncryptHandle encryptHandle = new EncryptHandle("");
				// Only the encrypted form is stored, so GetSettings exposes ciphertext; nothing
				// here catches, so an exception from Encrypt reaches the caller.
				this.settings["ServerPW"] = encryptHandle.Encrypt(value, "1");
			}
		}
		public string SyncScope
		{
			get
			{
				return this.settings["SyncScope"].ToString();
			}
			set
			{
				this.settings["SyncScope"] = value;
			}
		}
		public string SourceKeyAttribute
		{
			get
			{
				return this.settings["SourceKeyAttribute"].ToString();
			}
			set
			{
				this.settings["SourceKeyAttribute"] = value;
			}
		}
		public string MappingAttribute
		{
			get
			{
				return this.settings["MappingAttribute"].ToString();
			}
			set
			{
				this.settings["MappingAttribute"] = value;
			}
		}
		public string HostedDomain
		{
			get
			{
				return this.settings["HostedDomain"].ToString();
			}
			set
			{
				this.settings["HostedDomain"] = value;
			}
		}
		public string UsersOU
		{
			get
			{
				return this.settings["UsersOU"].ToString();
			}
			set
			{
				this.settings["UsersOU"] = value;
			}
		}
		public bool SubTree
		{
			get
			{
				// Compares with "1", so the empty seed or any value other than "1" reads false;
				// the setter writes only "1" or "0". CreateUser and Activate work the same way.
				return this.settings["SubTree"].ToString() == "1";
			}
			set
			{
				this.settings["SubTree"] = (value ? "1" : "0");
			}
		}
		public bool CreateUser
		{
			get
			{
				return this.settings["CreateUser"].ToString() == "1";
			}
			set
			{
				this.settings["CreateUser"] = (value ? "1" : "0");
			}
		}
		public bool Activate
		{
			get
			{
				return this.settings["Activate"].ToString() == "1";
			}
			set
			{
				this.settings["Activate"] = (value ? "1" : "0");
			}
		}
		public bool ServerEndPointPermission
		{
			get
			{
				// The first ten Permission fields are inverted: "0" means true and "1" means
				// false. Each getter splits on ':' and indexes its own field.
				return this.settings["Permission"].ToString().Split(new char[]
				{
					':'
				})[0] == "0";
			}
			set
			{
				// Every permission setter rebuilds the whole string by re-reading the other ten
				// flags through their getters and putting the new value at its own position. The
				// field order here must therefore match the getters' indexes. Because every setter
				// reads all eleven fields, a Permission string with fewer fields makes any setter
				// throw IndexOutOfRangeException.
				this.settings["Permission"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}:{9}:{10}", new object[]
				{
					value ? "0" : "1",
					this.ServerIDPermission ? "0" : "1",
					this.ServerPWPermission ? "0" : "1",
					this.ScopePermission ? "0" : "1",
					this.SourceKeyAttributePermission ? "0" : "1",
					this.HostedDomainPermission ? "0" : "1",
					this.UsersOUPermission ? "0" : "1",
					this.CreateUserPermission ? "0" : "1",
					this.ActivatePermission ? "0" : "1",
					this.SyncAttsPermission ? "0" : "1",
					this.ControlClient ? "1" : "0"
				});
			}
		}
		public bool ServerIDPermission
		{
			get
			{
				return this.settings["Permission"].ToString().Split(new char[]
				{
					':'
				})[1] == "0";
			}
			set
			{
				// Example: from the default "1:1:1:1:1:1:1:1:1:1:1", setting ServerIDPermission to
				// true writes "0" at index 1. The result is "1:0:1:1:1:1:1:1:1:1:1", and only
				// ServerIDPermission changes.
				this.settings["Permission"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}:{9}:{10}", new object[]
				{
					this.ServerEndPointPermission ? "0" : "1",
					value ? "0" : "1",
					this.ServerPWPermission ? "0" : "1",
					this.ScopePermission ? "0" : "1",
					this.SourceKeyAttributePermission ? "0" : "1",
					this.HostedDomainPermission ? "0" : "1",
					this.UsersOUPermission ? "0" : "1",
					this.CreateUserPermission ? "0" : "1",
					this.ActivatePermission ? "0" : "1",
					this.SyncAttsPermission ? "0" : "1",
					this.ControlClient ? "1" : "0"
				});
			}
		}
		public bool ServerPWPermission
		{
			get
			{
				return this.settings["Permission"].ToString().Split(new char[]
				{
					':'
				})[2] == "0";
			}
			set
			{
				// The rebuild writes exactly eleven fields, so a stored string with more fields
				// loses everything past the eleventh.
				this.settings["Permission"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}:{9}:{10}", new object[]
				{
					this.ServerEndPointPermission ? "0" : "1",
					this.ServerIDPermission ? "0" : "1",
					value ? "0" : "1",
					this.ScopePermission ? "0" : "1",
					this.SourceKeyAttributePermission ? "0" : "1",
					this.HostedDomainPermission ? "0" : "1",
					this.UsersOUPermission ? "0" : "1",
					this.CreateUserPermission ? "0" : "1",
					this.ActivatePermission ? "0" : "1",
					this.SyncAttsPermission ? "0" : "1",
					this.ControlClient ? "1" : "0"
				});
			}
		}
		public bool ScopePermission
		{
			get
			{
				return this.settings["Permission"].ToString().Split(new char[]
				{
					':'
				})[3] == "0";
			}
			set
			{
				this.settings["Permission"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}:{9}:{10}", new object[]
				{
					this.ServerEndPointPermission ? "0" : "1",
					this.ServerIDPermission ? "0" : "1",
					this.ServerPWPermission ? "0" : "1",
					value ? "0" : "1",
					this.SourceKeyAttributePermission ? "0" : "1",
					this.HostedDomainPermission ? "0" : "1",
					this.UsersOUPermission ? "0" : "1",
					this.CreateUserPermission ? "0" : "1",
					this.ActivatePermission ? "0" : "1",
					this.SyncAttsPermission ? "0" : "1",
					this.ControlClient ? "1" : "0"
				});
			}
		}
		public bool SourceKeyAttributePermission
		{
			get
			{
				return this.settings["Permission"].ToString().Split(new char[]
				{
					':'
				})[4] == "0";
			}
			set
			{
				this.settings["Permission"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}:{9}:{10}", new object[]
				{
					this.ServerEndPointPermission ? "0" : "1",
					this.ServerIDPermission ? "0" : "1",
					this.ServerPWPermission ? "0" : "1",
					this.ScopePermission ? "0" : "1",
					value ? "0" : "1",
					this.HostedDomainPermission ? "0" : "1",
					this.UsersOUPermission ? "0" : "1",
					this.CreateUserPermission ? "0" : "1",
					this.ActivatePermission ? "0" : "1",
					this.SyncAttsPermission ? "0" : "1",
					this.ControlClient ? "1" : "0"
				});
			}
		}
		public bool HostedDomainPermission
		{
			get
			{
				return this.settings["Permission"].ToString().Split(new char[]
				{
					':'
				})[5] == "0";
			}
			set
			{
				this.settings["Permission"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}:{9}:{10}", new object[]
				{
					this.ServerEndPointPermission ? "0" : "1",
					this.ServerIDPermission ? "0" : "1",
					this.ServerPWPermission ? "0" : "1",
					this.ScopePermission ? "0" : "1",
					this.SourceKeyAttributePermission ? "0" : "1",
					value ? "0" : "1",
					this.UsersOUPermission ? "0" : "1",
					this.CreateUserPermission ? "0" : "1",
					this.ActivatePermission ? "0" : "1",
					this.SyncAttsPermission ? "0" : "1",
					this.ControlClient ? "1" : "0"
				});
			}
		}
		public bool UsersOUPermission
		{
			get
			{
				return this.settings["Permission"].ToString().Split(new char[]
				{
					':'
				})[6] == "0";
			}
			set
			{
				this.settings["Permission"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}:{9}:{10}", new object[]
				{
					this.ServerEndPointPermission ? "0" : "1",
					this.ServerIDPermission ? "0" : "1",
					this.ServerPWPermission ? "0" : "1",
					this.ScopePermission ? "0" : "1",
					this.SourceKeyAttributePermission ? "0" : "1",
					this.HostedDomainPermission ? "0" : "1",
					value ? "0" : "1",
					this.CreateUserPermission ? "0" : "1",
					this.ActivatePermission ? "0" : "1",
					this.SyncAttsPermission ? "0" : "1",
					this.ControlClient ? "1" : "0"
				});
			}
		}
		public bool CreateUserPermission
		{
			get
			{
				return this.settings["Permission"].ToString().Split(new char[]
				{
					':'
				})[7] == "0";
			}
			set
			{
				this.settings["Permission"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}:{9}:{10}", new object[]
				{
					this.ServerEndPointPermission ? "0" : "1",
					this.ServerIDPermission ? "0" : "1",
					this.ServerPWPermission ? "0" : "1",
					this.ScopePermission ? "0" : "1",
					this.SourceKeyAttributePermission ? "0" : "1",
					this.HostedDomainPermission ? "0" : "1",
					this.UsersOUPermission ? "0" : "1",
					value ? "0" : "1",
					this.ActivatePermission ? "0" : "1",
					this.SyncAttsPermission ? "0" : "1",
					this.ControlClient ? "1" : "0"
				});
			}
		}
		public bool ActivatePermission
		{
			get
			{
				return this.settings["Permission"].ToString().Split(new char[]
				{
					':'
				})[8] == "0";
			}
			set
			{
				this.settings["Permission"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}:{9}:{10}", new object[]
				{
					this.ServerEndPointPermission ? "0" : "1",
					this.ServerIDPermission ? "0" : "1",
					this.ServerPWPermission ? "0" : "1",
					this.ScopePermission ? "0" : "1",
					this.SourceKeyAttributePermission ? "0" : "1",
					this.HostedDomainPermission ? "0" : "1",
					this.UsersOUPermission ? "0" : "1",
					this.CreateUserPermission ? "0" : "1",
					value ? "0" : "1",
					this.SyncAttsPermission ? "0" : "1",
					this.ControlClient ? "1" : "0"
				});
			}
		}
		public bool SyncAttsPermission
		{
			get
			{
				return this.settings["Permission"].ToString().Split(new char[]
				{
					':'
				})[9] == "0";
			}
			set
			{
				this.settings["Permission"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}:{9}:{10}", new object[]
				{
					this.ServerEndPointPermission ? "0" : "1",
					this.ServerIDPermission ? "0" : "1",
					this.ServerPWPermission ? "0" : "1",
					this.ScopePermission ? "0" : "1",
					this.SourceKeyAttributePermission ? "0" : "1",
					this.HostedDomainPermission ? "0" : "1",
					this.UsersOUPermission ? "0" : "1",
					this.CreateUserPermission ? "0" : "1",
					this.ActivatePermission ? "0" : "1",
					value ? "0" : "1",
					this.ControlClient ? "1" : "0"
				});
			}
		}
		public bool ControlClient
		{
			get
			{
				// Unlike the ten permissions, this last field is not inverted: "1" means true, so
				// the default string makes ControlClient true.
				return this.settings["Permission"].ToString().Split(new char[]
				{
					':'
				})[10] == "1";
			}
			set
			{
				// Writes "1" for true here, the reverse of the mapping used for the ten fields
				// before it.
				this.settings["Permission"] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}:{9}:{10}", new object[]
				{
					this.ServerEndPointPermission ? "0" : "1",
					this.ServerIDPermission ? "0" : "1",
					this.ServerPWPermission ? "0" : "1",
					this.ScopePermission ? "0" : "1",
					this.SourceKeyAttributePermission ? "0" : "1",
					this.HostedDomainPermission ? "0" : "1",
					this.UsersOUPermission ? "0" : "1",
					this.CreateUserPermission ? "0" : "1",
					this.ActivatePermission ? "0" : "1",
					this.SyncAttsPermission ? "0" : "1",
					value ? "1" : "0"
				});
			}
		}
		/// <summary>
		/// Key works the other way round from ServerPW: the table holds the decrypted text and the
		/// getter hands out an encrypted form.
		/// </summary>
		public string Key
		{
			get
			{
				string result;
				try
				{
					EncryptHandle encryptHandle = new EncryptHandle("");
					// The constructor does not seed Key, so before it is set this ToString call on
					// null throws; the catch turns that, and any Encrypt failure, into an empty
					// result.
					result = encryptHandle.Encrypt(this.settings["Key"].ToString(), "5KeyCount");
				}
				catch
				{
					result = string.Empty;
				}
				return result;
			}
			set
			{
				// The raw value is written first, so the entry is set even if creating the handle
				// or decrypting throws.
				this.settings["Key"] = value;
				try
				{
					EncryptHandle encryptHandle = new EncryptHandle("");
					// A value that decrypts is stored in plain form; one that does not is kept as
					// given by the catch below, so both encrypted and plain input are accepted.
					this.settings["Key"] = encryptHandle.Decrypt(value, "5KeyCount");
				}
				catch
				{
					this.settings["Key"] = value;
				}
			}
		}
		/// <summary>
		/// Names of the settings read from and written to the directory entry.
		/// </summary>
		internal string[] getKeys()
		{
			// Includes Name and Key, which the constructor does not seed, plus Timer and idle,
			// which no property here reads.
			return "Name;ServerEndPoint;ServerID;ServerPW;SyncScope;SourceKeyAttribute;HostedDomain;UsersOU;MappingAttribute;CreateUser;Activate;Permission;SubTree;Key;Timer;idle".Split(new char[]
			{
				';'
			});
		}
		/// <summary>
		/// Returns the live table, not a copy, so changes a caller makes to it change this object's
		/// properties; ServerPW comes back encrypted and Key decrypted.
		/// </summary>
		internal Hashtable GetSettings()
		{
			return this.settings;
		}
		/// <summary>
		/// Replaces the table reference without copying or checking it. Keys the constructor seeded
		/// are gone unless the new table has them, and a missing entry makes most getters throw on
		/// ToString.
		/// </summary>
		internal void SetSettings(Hashtable settings)
		{
			this.settings = settings;
		}
	}
}
