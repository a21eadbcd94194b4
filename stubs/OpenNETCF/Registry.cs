// Stand-in for OpenNETCF.Win32.Registry, RegistryKey and RegistryValueKind (the OpenNETCF library's
// Windows CE registry access). Each call is handed on to Microsoft.Win32.Registry, which Mono
// provides (kept in Mono's own registry files).
using System;

namespace OpenNETCF.Win32
{
    public enum RegistryValueKind
    {
        Unknown = 0,
        String = 1,
        ExpandString = 2,
        Binary = 3,
        DWord = 4,
        MultiString = 7,
        QWord = 11
    }

    public static class Registry
    {
        public static readonly RegistryKey CurrentUser = new RegistryKey(Microsoft.Win32.Registry.CurrentUser);
        public static readonly RegistryKey LocalMachine = new RegistryKey(Microsoft.Win32.Registry.LocalMachine);
    }

    public class RegistryKey : IDisposable
    {
        private Microsoft.Win32.RegistryKey key;

        internal RegistryKey(Microsoft.Win32.RegistryKey key)
        {
            this.key = key;
        }

        /// <summary>Returns null when the key does not exist, as on the device.</summary>
        public RegistryKey OpenSubKey(string name, bool writable)
        {
            Microsoft.Win32.RegistryKey sub = key.OpenSubKey(name, writable);
            return sub == null ? null : new RegistryKey(sub);
        }

        public void SetValue(string name, object value)
        {
            key.SetValue(name, value);
        }

        public void SetValue(string name, object value, RegistryValueKind valueKind)
        {
            key.SetValue(name, value, (Microsoft.Win32.RegistryValueKind)valueKind);
        }

        public void Close()
        {
            key.Close();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
