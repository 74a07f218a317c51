using System;

using FenleRo.Utils;
using RegistryValueOptions = Microsoft.Win32.RegistryValueOptions;

namespace FenleRo.Utils
{
    /// <summary>
    /// Represets a windows registry hive
    /// </summary>
    [Serializable]
    public enum RegistryHive
    {
        /// <summary>
        /// HKEY_CLASSES_ROOT registry hive
        /// </summary>
          ClassesRoot = unchecked((int)0x80000000),
        /// <summary>
        /// HKEY_CURRENT_CONFIG registry hive
        /// </summary>
          CurrentConfig = unchecked((int)0x80000005),
        /// <summary>
        /// HKEY_CURRENT_USER registry hive
        /// </summary>
          CurrentUser = unchecked((int)0x80000001),
        /// <summary>
        /// HKEY_DYN_DATA registry hive
        /// </summary>
          DynData = unchecked((int)0x80000006),
        /// <summary>
        /// HKEY_LOCAL_MACHINE registry hive
        /// </summary>
          LocalMachine = unchecked((int)0x80000002),
        /// <summary>
        /// HKEY_PERFORMANCE_DATA registry hive
        /// </summary>
          PerformanceData = unchecked((int)0x80000004),
        /// <summary>
        /// HKEY_USERS registry hive
        /// </summary>
          Users = unchecked((int)0x80000003),
    }
}

/// <summary>
/// OS specific registry backend
/// </summary>
interface IRegistryBackend
{
    /// <summary>
    /// RegistryKey checks for a closed key, a null name and write access before calling these, so
    /// backends receive open keys.
    /// </summary>
    RegistryKey CreateSubKey(RegistryKey registryKey, string subkey);
    /// <summary>
    /// This must return null for a missing subkey; the deletion logic relies on that.
    /// </summary>
    RegistryKey OpenSubKey(RegistryKey registryKey, string keyName, bool writtable);
    void FlushKey(RegistryKey registryKey);
    void CloseKey(RegistryKey registryKey);
    /// <summary>
    /// defaultValue is returned when name is absent. RegistryKey always passes
    /// RegistryValueOptions.None.
    /// </summary>
    object GetValue(RegistryKey registryKey, string name, object defaultValue, RegistryValueOptions options);
    void SetValue(RegistryKey registryKey, string name, Object value);
    int CountSubKeys(RegistryKey registryKey);
    int CountValues(RegistryKey registryKey);
    void DeleteValue(RegistryKey registryKey, string value, bool shouldThrowWhenKeyMissing);
    /// <summary>
    /// This is called only after RegistryKey has confirmed the subkey exists and has no children,
    /// and has closed its own handle to it.
    /// </summary>
    void DeleteSubKey(RegistryKey registryKey, string subkey, bool throwOnMissingSubKey);
    string[] GetSubKeyNames(RegistryKey registryKey);
    string[] GetValueNames(RegistryKey registryKey);
    string DescribeKey(RegistryKey registryKey);

}
