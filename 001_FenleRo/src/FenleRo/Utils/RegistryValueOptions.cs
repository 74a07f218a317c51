using System;

namespace FenleRo.Utils
{
    /// <summary>
    /// Options for reading a registry value, with the values of Microsoft.Win32.RegistryValueOptions.
    /// </summary>
    [Flags]
    public enum RegistryValueOptions
    {
        None = 0
    }
}
