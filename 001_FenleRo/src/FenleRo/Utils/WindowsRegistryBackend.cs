/*
 * Wraps the program's RegistryKey objects around Microsoft.Win32 registry keys and passes each
 * operation to the matching native call. Native resolves the native key for every method: a
 * RegistryHive handle picks one of the static root keys, and any other handle is cast to the
 * native key that CreateSubKey or OpenSubKey stored. Those two methods name the child by joining
 * the parent Name and the subkey with a backslash, so a key named A opened with "B\C" is named
 * A\B\C. FlushKey and CloseKey act only on stored native subkeys and leave the shared root keys
 * alone.
 */
using System;
using RegistryValueOptions = Microsoft.Win32.RegistryValueOptions;

namespace FenleRo.Utils
{
    /// <summary>
    /// Registry backend that hands every call on to Microsoft.Win32.Registry. A root key's Handle
    /// is its RegistryHive; a subkey's Handle is the Microsoft.Win32.RegistryKey opened for it.
    /// </summary>
    internal class WindowsRegistryBackend : IRegistryBackend
    {
        /// <summary>
        /// A hive value outside these six throws NotSupportedException carrying the key's Name. A
        /// null handle passes the type test, casts to null, and makes the caller's next native call
        /// throw NullReferenceException.
        /// </summary>
        private static Microsoft.Win32.RegistryKey Native(RegistryKey registryKey)
        {
            if (registryKey.Handle is RegistryHive)
            {
                switch ((RegistryHive)registryKey.Handle)
                {
                    case RegistryHive.ClassesRoot: return Microsoft.Win32.Registry.ClassesRoot;
                    case RegistryHive.CurrentConfig: return Microsoft.Win32.Registry.CurrentConfig;
                    case RegistryHive.CurrentUser: return Microsoft.Win32.Registry.CurrentUser;
                    case RegistryHive.PerformanceData: return Microsoft.Win32.Registry.PerformanceData;
                    case RegistryHive.Users: return Microsoft.Win32.Registry.Users;
                    case RegistryHive.LocalMachine: return Microsoft.Win32.Registry.LocalMachine;
                    default: throw new NotSupportedException(registryKey.Name);
                }
            }
            return (Microsoft.Win32.RegistryKey)registryKey.Handle;
        }

        public RegistryKey CreateSubKey(RegistryKey registryKey, string subkey)
        {
            Microsoft.Win32.RegistryKey key = Native(registryKey).CreateSubKey(subkey);
            // Microsoft.Win32 CreateSubKey opens the key if it already exists and opens it for
            // writing, so the wrapper is always marked writable.
            return new RegistryKey(key, registryKey.Name + "\\" + subkey, true);
        }

        public RegistryKey OpenSubKey(RegistryKey registryKey, string keyName, bool writtable)
        {
            Microsoft.Win32.RegistryKey key = Native(registryKey).OpenSubKey(keyName, writtable);
            // The native OpenSubKey returns null for a missing subkey; that null is passed on
            // rather than wrapped, so callers must test it, as ProfileForm's constructor does.
            if (key == null)
            {
                return null;
            }
            // The wrapper records the same writability flag that was passed to the native open.
            return new RegistryKey(key, registryKey.Name + "\\" + keyName, writtable);
        }

        public void FlushKey(RegistryKey registryKey)
        {
            // Root keys (a RegistryHive handle) are flushed by Microsoft.Win32 itself, also from
            // their finalizers at exit; a closed key (null handle) has nothing left to flush.
            if (registryKey.Handle is Microsoft.Win32.RegistryKey)
            {
                Native(registryKey).Flush();
            }
        }

        public void CloseKey(RegistryKey registryKey)
        {
            // Only handles stored by CreateSubKey or OpenSubKey are closed; a RegistryHive handle
            // stands for one of the shared static root keys.
            if (registryKey.Handle is Microsoft.Win32.RegistryKey)
            {
                Native(registryKey).Close();
            }
        }

        public object GetValue(RegistryKey registryKey, string name, object defaultValue, RegistryValueOptions options)
        {
            // options is passed through unchanged; for example, DoNotExpandEnvironmentNames
            // returns an expandable string with its %VAR% references left as written. defaultValue
            // is returned when the name is absent.
            return Native(registryKey).GetValue(name, defaultValue, options);
        }

        public void SetValue(RegistryKey registryKey, string name, object value)
        {
            // The value's CLR type chooses the registry kind: an int is stored as a DWORD and a
            // string as a plain string, which lets ProfileForm keep a number a number.
            Native(registryKey).SetValue(name, value);
        }

        public int CountSubKeys(RegistryKey registryKey)
        {
            return Native(registryKey).SubKeyCount;
        }

        public int CountValues(RegistryKey registryKey)
        {
            return Native(registryKey).ValueCount;
        }

        public void DeleteValue(RegistryKey registryKey, string value, bool shouldThrowWhenKeyMissing)
        {
            // When shouldThrowWhenKeyMissing is false, a missing value is ignored; when it is
            // true, a missing value raises ArgumentException.
            Native(registryKey).DeleteValue(value, shouldThrowWhenKeyMissing);
        }

        public void DeleteSubKey(RegistryKey registryKey, string subkey, bool throwOnMissingSubKey)
        {
            // A subkey that has child keys of its own raises InvalidOperationException whatever
            // throwOnMissingSubKey says; the flag only governs a missing subkey.
            Native(registryKey).DeleteSubKey(subkey, throwOnMissingSubKey);
        }

        public string[] GetSubKeyNames(RegistryKey registryKey)
        {
            return Native(registryKey).GetSubKeyNames();
        }

        public string[] GetValueNames(RegistryKey registryKey)
        {
            return Native(registryKey).GetValueNames();
        }

        public string DescribeKey(RegistryKey registryKey)
        {
            // Returns the Name stored on the wrapper and reads nothing from the registry.
            return registryKey.Name;
        }
    }
}
