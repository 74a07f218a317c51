using System;

namespace FenleRo.Utils
{
    /// <summary>
    /// Reads and writes the values of one key under HKEY_LOCAL_MACHINE.
    /// </summary>
    public class RegHandle
    {
        private string _subKey = string.Empty;
        private bool _showError = false;

        /// <summary>
        /// Path of the key under HKEY_LOCAL_MACHINE, e.g. "SOFTWARE\\FenleRo\\PowerSync3".
        /// </summary>
        public string SubKey
        {
            set { _subKey = value; }
        }

        /// <summary>
        /// When true, a registry error is thrown to the caller; when false, Read gives "" instead.
        /// </summary>
        public bool ShowError
        {
            set { _showError = value; }
        }

        /// <summary>
        /// Gives the value as a string, or "" when the key or the value is missing.
        /// </summary>
        public string Read(string name)
        {
            object value = ReadValue(name);
            if (value == null)
            {
                return string.Empty;
            }
            if (value is string[])
            {
                return string.Join("\n", (string[])value);
            }
            return value.ToString();
        }

        /// <summary>
        /// Gives the lines of a multi-string value; an empty array when it is missing.
        /// </summary>
        public string[] ReadMultiSz(string name)
        {
            object value = ReadValue(name);
            if (value == null)
            {
                return new string[0];
            }
            if (value is string[])
            {
                return (string[])value;
            }
            return new string[] { value.ToString() };
        }

        /// <summary>
        /// Writes the value, creating the key when it does not exist.
        /// </summary>
        public void WriteEx(string name, object value)
        {
            RegistryKey key = Registry.LocalMachine.CreateSubKey(_subKey);
            try
            {
                key.SetValue(name, value);
            }
            finally
            {
                key.Close();
            }
        }

        private object ReadValue(string name)
        {
            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(_subKey);
                if (key == null)
                {
                    return null;
                }
                try
                {
                    return key.GetValue(name);
                }
                finally
                {
                    key.Close();
                }
            }
            catch
            {
                if (_showError)
                {
                    throw;
                }
                return null;
            }
        }
    }
}
