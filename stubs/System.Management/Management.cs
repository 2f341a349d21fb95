// Stand-in of System.Management's WMI classes, which have no WMI behind them under Mono: only the
// members that Common calls, answering Win32_DiskDrive and Win32_NetworkAdapterConfiguration from
// this machine. It is not Microsoft's assembly.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace System.Management
{
    /// <summary>
    /// A WMI class: its instances are read from this machine.
    /// </summary>
    public class ManagementClass
    {
        private readonly string className;

        public ManagementClass(string path)
        {
            className = path;
        }

        /// <summary>
        /// Win32_DiskDrive: a disk of /sys/block with a model. Win32_NetworkAdapterConfiguration: a network
        /// interface other than the loopback, IPEnabled where it has an IPv4 address.
        /// </summary>
        public ManagementObjectCollection GetInstances()
        {
            List<ManagementObject> objects = new List<ManagementObject>();
            // Any other class name gives an empty collection in this stub, unlike WMI, which
            // answers any class it has and throws for an unknown one.
            if (className == "Win32_DiskDrive" && Directory.Exists("/sys/block"))
            {
                foreach (string disk in Directory.GetDirectories("/sys/block").OrderBy(d => d))
                {
                    string model = Path.Combine(disk, "device", "model");
                    if (File.Exists(model))
                    {
                        objects.Add(new ManagementObject(new Dictionary<string, object> { { "Model", File.ReadAllText(model).Trim() } }));
                    }
                }
            }
            else if (className == "Win32_NetworkAdapterConfiguration")
            {
                foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces().Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback))
                {
                    byte[] mac = adapter.GetPhysicalAddress().GetAddressBytes();
                    objects.Add(new ManagementObject(new Dictionary<string, object>
                    {
                        { "MacAddress", mac.Length == 0 ? null : string.Join(":", mac.Select(b => b.ToString("X2"))) },
                        { "IPEnabled", adapter.GetIPProperties().UnicastAddresses.Any(a => a.Address.AddressFamily == AddressFamily.InterNetwork) }
                    }));
                }
            }
            return new ManagementObjectCollection(objects);
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementObject : IDisposable
    {
        internal ManagementObject(Dictionary<string, object> values)
        {
            Properties = new PropertyDataCollection(values);
        }

        public PropertyDataCollection Properties { get; private set; }

        public object this[string propertyName]
        {
            get { return Properties[propertyName].Value; }
        }

        /// <summary>
        /// Does nothing here, while System.Management's ManagementObject releases its WMI object on
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class PropertyDataCollection
    {
        private readonly Dictionary<string, object> values;

        internal PropertyDataCollection(Dictionary<string, object> values)
        {
            this.values = values;
        }

        public PropertyData this[string propertyName]
        {
            // A property name not set gives KeyNotFoundException here, where System.Management
            // throws ManagementException.
            get { return new PropertyData(values[propertyName]); }
        }
    }

    public class PropertyData
    {
        internal PropertyData(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }
}
