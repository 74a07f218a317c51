using System;
using System.IO;
using System.Text;
using RegistryValueOptions = Microsoft.Win32.RegistryValueOptions;

namespace FenleRo.Utils
{
    /// <summary>
    /// To access the root keys, we created <see cref="Registry"/> to
    /// expose new <see cref="RegistryKey"/> instances for <see cref="RegistryHive"/>
    /// </summary>
    public sealed class Registry
    {
        /// <summary>
        /// Root keys come from the hive constructor, so they always report writable and Close never
        /// releases them.
        /// </summary>
        public static readonly RegistryKey ClassesRoot =
             new RegistryKey(RegistryHive.ClassesRoot, "HKEY_CLASSES_ROOT");
        public static readonly RegistryKey CurrentConfig =
             new RegistryKey(RegistryHive.CurrentConfig, "HKEY_CURRENT_CONFIG");
        public static readonly RegistryKey CurrentUser =
             new RegistryKey(RegistryHive.CurrentUser, "HKEY_CURRENT_USER");
        public static readonly RegistryKey DynData =
             new RegistryKey(RegistryHive.DynData, "HKEY_DYN_DATA");
        public static readonly RegistryKey LocalMachine =
             new RegistryKey(RegistryHive.LocalMachine, "HKEY_LOCAL_MACHINE");
        public static readonly RegistryKey PerformanceData =
             new RegistryKey(RegistryHive.PerformanceData, "HKEY_PERFORMANCE_DATA");
        public static readonly RegistryKey Users =
             new RegistryKey(RegistryHive.Users, "HKEY_USERS");
    }

    /// <summary>
    /// Manipulating the windows registry is something we must be careful of since performing
    /// an incorrect action can yield to a fatal error.<br />
    /// Registry class represent a windows registry key with its subkeys and values.
    /// </summary>
    public sealed class RegistryKey : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// For a root key this holds the RegistryHive value; for a subkey it holds whatever the
        /// backend returned. Null means the key is closed.
        /// </summary>
        internal object Handle;			// HKEY handle of the hive                  
        private readonly string name;		// this is the key's pathname                
        private readonly bool isRootKey;		// true if the key if a root key
        /// <summary>
        /// IsWritable returns this flag. Every write operation throws UnauthorizedAccessException
        /// when it is false.
        /// </summary>
        private readonly bool checkAccess;	// true if access rights must be checked    
        private static readonly IRegistryBackend helper;			// OS specific helper class

        /// <summary>
        /// The backend is chosen once per process from the path separator. A '\\' separator selects
        /// the Windows backend; any other selects the Posix backend.
        /// </summary>
        static RegistryKey()
        {
            if (Path.DirectorySeparatorChar == '\\')
            {
                helper = new WindowsRegistryBackend();
            }
            else
            {
                helper = new PosixRegistryBackend();
            }
        }

        internal RegistryKey(RegistryHive hive, string name)
        {
            Handle = hive;
            this.name = name;
            isRootKey = true;
            checkAccess = true;
        }

        internal RegistryKey(object hHive, string name, bool checkAccess)
        {
            Handle = hHive;
            this.name = name;
            isRootKey = false;
            this.checkAccess = checkAccess;
        }

        internal bool IsHive()
        {
            return isRootKey;
        }

        internal bool IsWritable()
        {
            return checkAccess;
        }

        /// <summary>
        /// The finalizer is suppressed first, so after Dispose it never runs Close a second time.
        /// </summary>
        void IDisposable.Dispose()
        {
            GC.SuppressFinalize(this);
            Close();
        }

        /// <summary>
        /// Close, and the flush inside it, can run on the finalizer thread when a key is never
        /// disposed.
        /// </summary>
        ~RegistryKey()
        {
            Close();
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public void Flush()
        {
            helper.FlushKey(this);
        }

        /// <summary>
        /// Flush runs even for root keys. Root keys keep their Handle and stay usable after Close.
        /// A subkey's Handle becomes null, so later calls through CheckState throw
        /// ObjectDisposedException.
        /// </summary>
        public void Close()
        {
            Flush();
            if (isRootKey)
            {
                return;
            }
            helper.CloseKey(this);
            Handle = null;
        }

        public int SubKeyCount
        {
            get
            {
                CheckState();
                // State is checked before the backend is reached, so a closed key fails with
                // ObjectDisposedException.
                return helper.CountSubKeys(this);
            }
        }

        public int ValueCount
        {
            get
            {
                CheckState();
                return helper.CountValues(this);
            }
        }

        /// <summary>
        /// Sets a the specified name/value pair on this key.
        /// </summary>
        /// <param name="name">name of value to store</param>
        /// <param name="value">value to store</param>
        /// <exception cref="System.ObjectDisposedException">RegistryKey is closed (closed keys cannot be accessed).</exception>
        /// <exception cref="System.UnauthorizedAccessException">RegistryKey is read-only and cannot be written to; for example, the key was not opened with write access.</exception>
        /// <exception cref="System.Security.SecurityException">The user does not have the permissions required to change the registry key.</exception>
        public void SetValue(string name, object value)
        {
            // The null check comes before the writable check, so a null value on a read-only key
            // raises ArgumentNullException.
            CheckState();
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (!IsWritable())
            {
                throw new UnauthorizedAccessException("Cannot write to key");
            }

            helper.SetValue(this, name, value);
        }

        /// <summary>
        /// Retrieves a read-only key.
        /// </summary>
        /// <param name="keyName">path of subkey to create or open; cannot be null</param>
        /// <returns>RegistryKey instance</returns>
        /// <exception cref="System.ObjectDisposedException">RegistryKey is closed (closed keys cannot be accessed).</exception>
        /// <exception cref="System.Security.SecurityException">The user does not have the permissions required to create or open the registry key.</exception>
        /// <exception cref="System.ArgumentNullException">keyName was null.</exception>
        /// <exception cref="System.ArgumentException">length of keyName exceeds the maximum limit. <br />-or- <br />RegistryKey does not represent a registry key that can contain subkeys; for example, it is a registry value</exception>
        /// <exception cref="System.IO.IOException">RegistryKey represents a key that has been marked for deletion. <br />-or- <br />A system error occurred; for example, the containing key has been marked for deletion.</exception>
        public RegistryKey OpenSubKey(string keyName)
        {
            return OpenSubKey(keyName, false);
        }

        /// <summary>
        /// Retrieves a key using name and write permission.
        /// </summary>
        /// <param name="keyName">path of subkey to create or open; cannot be null</param>
        /// <param name="writtable">true returns a writable subkey; false returns a subkey.</param>
        /// <returns>RegistryKey instance</returns>
        /// <exception cref="System.ObjectDisposedException">RegistryKey is closed (closed keys cannot be accessed).</exception>
        /// <exception cref="System.Security.SecurityException">The user does not have the permissions required to create or open the registry key.</exception>
        /// <exception cref="System.ArgumentNullException">keyName was null.</exception>
        /// <exception cref="System.ArgumentException">length of keyName exceeds the maximum limit. <br />-or- <br />RegistryKey does not represent a registry key that can contain subkeys; for example, it is a registry value</exception>
        /// <exception cref="System.IO.IOException">RegistryKey represents a key that has been marked for deletion. <br />-or- <br />A system error occurred; for example, the containing key has been marked for deletion.</exception>
        public RegistryKey OpenSubKey(string keyName, bool writtable)
        {
            // Callers in this class treat a null result as a missing subkey.
            CheckState();
            ValidKeyName(keyName);
            return helper.OpenSubKey(this, keyName, writtable);
        }

        /// <summary>
        /// Retrieves the value associated with the specified name.
        /// </summary>
        /// <param name="name">Name of value to retrieve</param>
        /// <returns>the data associated with name</returns>
        /// <exception cref="System.ObjectDisposedException">RegistryKey is closed (closed keys cannot be accessed).</exception>
        public object GetValue(string name)
        {
            return GetValue(name, null);
        }

        /// <summary>
        /// Retrieves the value associated with the specified name.
        /// </summary>
        /// <param name="name">Name of value to retrieve</param>
        /// <param name="defaultValue">the value associated with the name or the default value defined returned when name does not exist.</param>
        /// <returns>the data associated with name</returns>
        /// <exception cref="System.ObjectDisposedException">RegistryKey is closed (closed keys cannot be accessed).</exception>
        public object GetValue(string name, object defaultValue)
        {
            CheckState();
            return helper.GetValue(this, name, defaultValue,
                                       RegistryValueOptions.None);
        }

        /// <summary>
        /// Creates a new subkey or a opens an existing subkey for writing.
        /// <br />If the subkey does not exist, it is created as a result of this call.
        /// </summary>
        /// <param name="subkey">path of subkey to create or open; cannot be null</param>
        /// <returns>RegistryKey instance</returns>
        /// <exception cref="System.ObjectDisposedException">RegistryKey is closed (closed keys cannot be accessed).</exception>
        /// <exception cref="System.Security.SecurityException">The user does not have the permissions required to create or open the registry key.</exception>
        /// <exception cref="System.UnauthorizedAccessException">The users does not have the necessary rights.</exception>
        /// <exception cref="System.ArgumentException">path does not represent a valid registry key</exception>
        /// <exception cref="System.IO.IOException">RegistryKey represents a key that has been marked for deletion. <br />-or- <br />A system error occurred; for example, the containing key has been marked for deletion.</exception>        
        public RegistryKey CreateSubKey(string subkey)
        {
            CheckState();
            ValidKeyName(subkey);

            // Names over 255 characters are rejected. Null is caught first by ValidKeyName.
            if (subkey.Length > 255)
            {
                throw new ArgumentException("MaxKeyLength", subkey);
            }

            if (!IsWritable())
            {
                throw new UnauthorizedAccessException("Cannot write to key");
            }

            return helper.CreateSubKey(this, subkey);
        }

        /// <summary>
        /// Deletes the specified subkey.
        /// </summary>
        /// <param name="subkey">subkey to delete</param>
        /// <exception cref="System.InvalidOperationException">subkey has child subkeys.</exception>
        /// <exception cref="System.ArgumentException">subkey does not exist</exception>
        public void DeleteSubKey(string subkey)
        {
            DeleteSubKey(subkey, true);
        }

        /// <summary>
        /// Deletes the specified subkey.
        /// </summary>
        /// <param name="subkey">subkey to delete</param>
        /// <param name="throwOnMissingSubKey">indicates if exception shall be thrown if subkey does not exist</param>
        /// <exception cref="System.InvalidOperationException">subkey has child subkeys.</exception>
        /// <exception cref="System.ArgumentException">subkey does not exist and parameter throwOnMissingSubKey true</exception>
        public void DeleteSubKey(string subkey, bool throwOnMissingSubKey)
        {
            CheckState();
            ValidKeyName(subkey);

            if (!IsWritable())
            {
                throw new UnauthorizedAccessException("Cannot write to key");
            }

            // The subkey is opened read-only just to test that it exists and has no children. It
            // is closed before the backend deletes it.
            RegistryKey rkey = OpenSubKey(subkey);
            if (rkey == null)
            { // subkey does not exist
                if (throwOnMissingSubKey)
                {
                    throw new ArgumentException("Cannot delete subkey");
                }
                else
                {
                    return;
                }
            }
            // Only leaf keys are deleted here. Keys with children need DeleteSubKeyTree.
            if (rkey.SubKeyCount > 0)
            {
                rkey.Close();
                throw new InvalidOperationException("Cannot delete a subkey tree with DeleteSubKey");
            }
            rkey.Close();
            helper.DeleteSubKey(this, subkey, throwOnMissingSubKey);
        }

        /// <summary>
        /// Recursively deletes a subkey and any child subkeys.
        /// </summary>
        /// <param name="keyName">subkey to delete with any child subkeys.</param>
        /// <exception cref="System.ArgumentException">Subkey specified does not exist</exception>
        public void DeleteSubKeyTree(string keyName)
        {
            CheckState();
            ValidKeyName(keyName);

            // The subkey is opened writable because its children and values are deleted through
            // this handle.
            RegistryKey rkey = OpenSubKey(keyName, true);
            if (rkey == null)
            {
                throw new ArgumentException("Cannot delete subkey");
            }
            // Children are cleared before the key is closed. The final DeleteSubKey then finds no
            // subkeys and passes its leaf check.
            rkey.DeleteChildKeysAndValues();
            rkey.Close();
            DeleteSubKey(keyName, false);
        }

        /// <summary>
        /// Deletes the specified value from this key.
        /// </summary>
        /// <param name="value">name of value to delete</param>
        /// <exception cref="System.UnauthorizedAccessException">RegistryKey is not a writable key</exception>
        /// <exception cref="System.ArgumentException">value does not exist.</exception>
        public void DeleteValue(string value)
        {
            DeleteValue(value, true);
        }

        /// <summary>
        /// Deletes the specified value from this key.
        /// </summary>
        /// <param name="value">name of value to delete</param>
        /// <param name="shouldThrowWhenKeyMissing">indicates if exception shall be thrown if value does not exist</param>
        /// <exception cref="System.UnauthorizedAccessException">RegistryKey is not a writable key</exception>
        /// <exception cref="System.ArgumentException">value does not exist and parameter shouldThrowWhenKeyMissing is true.</exception>
        public void DeleteValue(string value, bool shouldThrowWhenKeyMissing)
        {
            CheckState();
            // Only a null name is rejected. An empty value name is passed on to the backend.
            ValidKeyName(value);

            if (!IsWritable())
            {
                throw new UnauthorizedAccessException("Cannot write to key");
            }

            helper.DeleteValue(this, value, shouldThrowWhenKeyMissing);
        }

        /// <summary>
        /// Retrieves an array of strings that contains all the subkey names.
        /// </summary>
        /// <returns>array of strings that contains all the subkey names.</returns>
        /// <exception cref="System.ObjectDisposedException">RegistryKey is closed (closed keys cannot be accessed).</exception>
        public string[] GetSubKeyNames()
        {
            CheckState();
            return helper.GetSubKeyNames(this);
        }

        /// <summary>
        /// Retrieves an array of strings that contains all the value names.
        /// </summary>
        /// <returns>array of strings that contains all the value names.</returns>
        /// <exception cref="System.ObjectDisposedException">RegistryKey is closed (closed keys cannot be accessed).</exception>
        public string[] GetValueNames()
        {
            CheckState();
            return helper.GetValueNames(this);
        }

        /// <summary>
        /// Returns RegistryKey without itscontents
        /// </summary>
        /// <returns>RegistryKey without itscontents</returns>
        public override string ToString()
        {
            return helper.DescribeKey(this);
        }

        private void CheckState()
        {
            // Handle becomes null only when Close runs on a non-root key.
            if (Handle == null)
            {
                throw new ObjectDisposedException("Cannot	access a closed registry key");
            }
        }

        /// <summary>
        /// Empty strings pass this check; only null is rejected.
        /// </summary>
        private void ValidKeyName(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException();
            }
        }

        private void DeleteChildKeysAndValues()
        {
            // The contents of a hive are never cleared by this method.
            if (isRootKey)
            {
                return;
            }

            // Deletion is depth-first: each child's own subtree goes before the child, and subkeys
            // go before this key's values.
            String[] subKeys = GetSubKeyNames();
            RegistryKey key;
            for (int i = 0; i < subKeys.Length; i++)
            {
                key = OpenSubKey(subKeys[i], true);
                key.DeleteChildKeysAndValues();
                key.Close();
                DeleteSubKey(subKeys[i], false);
            }

            String[] values = GetValueNames();
            for (int i = 0; i < values.Length; i++)
            {
                DeleteValue(values[i], false);
            }
        }

        /// <summary>
        /// Registry strings are UTF-16LE, so the bytes are decoded with Encoding.Unicode. Only
        /// trailing NULs are trimmed. For example, "A\0B\0\0" becomes "A\0B", keeping the inner
        /// separator.
        /// </summary>
        internal static string DecodeRegistryString(byte[] value)
        {
            string s = Encoding.Unicode.GetString(value);
            int i = s.IndexOf('\0');
            if (i != -1)
            {
                s = s.TrimEnd(new char[1] { '\0' });
            }
            return s;
        }

        /// <summary>
        /// Despite the return type, this always throws and never returns.
        /// </summary>
        internal static IOException CreateIoException()
        {
            throw new IOException("Illegal operation attempted on a registry key that has been marked for deletion.");
        }
    }
}
