// Stand-in for WMI's System.Management (Mono's own throws NotImplementedException): just the members
// that AdapterInfo calls. Win32_NetworkAdapter is read from /sys/class/net: every interface with a
// MAC address, loopback and all-zero addresses left out, in the order of its interface index.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private const string NetPath = "/sys/class/net";

        /// <summary>
        /// The query string is ignored here, unlike System.Management, which runs it as a WQL query
        /// against WMI.
        /// </summary>
        public ManagementObjectSearcher(string queryString)
        {
        }

        public ManagementObjectCollection Get()
        {
            List<ManagementObject> adapters = new List<ManagementObject>();
            if (Directory.Exists(NetPath))
            {
                foreach (string dir in Directory.GetDirectories(NetPath))
                {
                    string name = Path.GetFileName(dir);
                    string mac = Read(dir, "address");
                    if (name == "lo" || mac == null || mac.Replace(":", "").Trim('0') == "")
                        continue;
                    ManagementObject obj = new ManagementObject();
                    obj.Properties["AdapterType"] = "Ethernet 802.3";
                    obj.Properties["Index"] = Convert.ToInt32(Read(dir, "ifindex"));
                    obj.Properties["MacAddress"] = mac.ToUpper();
                    obj.Properties["Name"] = name;
                    obj.Properties["PNPDeviceID"] = dir;
                    obj.Properties["NetConnectionID"] = name;
                    adapters.Add(obj);
                }
            }
            adapters.Sort((a, b) => ((int)a["Index"]).CompareTo((int)b["Index"]));
            return new ManagementObjectCollection(adapters);
        }

        public void Dispose()
        {
        }

        private static string Read(string dir, string file)
        {
            try
            {
                return File.ReadAllText(Path.Combine(dir, file)).Trim();
            }
            catch (IOException)
            {
                return null;
            }
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private List<ManagementObject> items;

        internal ManagementObjectCollection(List<ManagementObject> items)
        {
            this.items = items;
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObject
    {
        internal Dictionary<string, object> Properties = new Dictionary<string, object>();

        public object this[string propertyName]
        {
            // A property that was never set throws KeyNotFoundException here, unlike
            // System.Management, which throws ManagementException for an unknown property.
            get { return Properties[propertyName]; }
        }
    }
}
