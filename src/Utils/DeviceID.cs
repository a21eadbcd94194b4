using System;
using System.IO;

namespace bravaNia.Utils
{
    /// <summary>
    /// The id of this machine, sent to the sync server and the local server. It is read from the system's
    /// machine id (/etc/machine-id or /var/lib/dbus/machine-id); without one GetDeviceID throws and the
    /// callers fall back to their own value.
    /// </summary>
    public class DeviceID
    {
        public static string GetDeviceID()
        {
            foreach (string path in new string[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
            {
                if (File.Exists(path))
                {
                    string id = File.ReadAllText(path).Trim();
                    if (id.Length > 0)
                    {
                        return id;
                    }
                }
            }
            throw new InvalidOperationException("This machine has no machine id.");
        }
    }
}
