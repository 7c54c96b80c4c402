// Stand-in for System.Management (WMI), a Windows host service that Mono lacks. It holds only the
// members that Tools.Computer calls and answers them from the Linux machine's own facts under
// /sys, or under the folder that the WMI_SYS_ROOT environment variable names.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace System.Management
{
    public class PropertyData
    {
        private object m_objValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal PropertyData(object objValue)
        {
            m_objValue = objValue;
        }

        public object Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_objValue; }
        }
    }

    public class PropertyDataCollection
    {
        private Dictionary<string, object> m_dyValues = new Dictionary<string, object>();

        public PropertyData this[string strName]
        {
            // An unknown name throws KeyNotFoundException from the dictionary here, where
            // System.Management throws ManagementException.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new PropertyData(m_dyValues[strName]); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Set(string strName, object objValue)
        {
            m_dyValues[strName] = objValue;
        }
    }

    public class ManagementObject
    {
        private string m_strPath;
        private PropertyDataCollection m_pdcProperties = new PropertyDataCollection();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ManagementObject(string strPath)
        {
            m_strPath = strPath;
        }

        public PropertyDataCollection Properties
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_pdcProperties; }
        }

        public object this[string strName]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_pdcProperties[strName].Value; }
        }

        /// <summary>
        /// Reads the object's properties. Win32_PhysicalMedia is answered from the first disk.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Get()
        {
            // Only Win32_PhysicalMedia paths are answered; other paths throw
            // NotSupportedException, unlike the real Get. Whatever follows the '=' is ignored: the
            // first disk that is not loop, ram or zram answers, with its serial untrimmed, while
            // WMI picks the drive that the path's key names.
            if (!m_strPath.StartsWith("Win32_PhysicalMedia="))
            {
                throw new NotSupportedException(m_strPath);
            }

            string strDisk = SysFolder.Folders("block").FirstOrDefault(m => !new[] { "loop", "ram", "zram" }.Any(Path.GetFileName(m).StartsWith));
            string strSerial = null;
            if (strDisk != null)
            {
                string strFile = new[] { Path.Combine(strDisk, "device", "serial"), Path.Combine(strDisk, "serial") }.FirstOrDefault(File.Exists);
                strSerial = strFile != null ? File.ReadAllText(strFile) : null;
            }
            m_pdcProperties.Set("SerialNumber", strSerial);
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private List<ManagementObject> m_lsObjects;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ManagementObjectCollection(List<ManagementObject> lsObjects)
        {
            m_lsObjects = lsObjects;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerator GetEnumerator()
        {
            return m_lsObjects.GetEnumerator();
        }
    }

    public class ManagementClass
    {
        private string m_strClassName;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ManagementClass(string strClassName)
        {
            m_strClassName = strClassName;
        }

        /// <summary>
        /// Win32_NetworkAdapterConfiguration: an instance per network interface, in name order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ManagementObjectCollection GetInstances()
        {
            // Any other class name throws NotSupportedException, unlike System.Management, which
            // queries WMI for it.
            if (m_strClassName != "Win32_NetworkAdapterConfiguration")
            {
                throw new NotSupportedException(m_strClassName);
            }

            List<ManagementObject> lsObjects = new List<ManagementObject>();
            foreach (string strAdapter in SysFolder.Folders(Path.Combine("class", "net")))
            {
                string strFile = Path.Combine(strAdapter, "address");
                string strAddress = File.Exists(strFile) ? File.ReadAllText(strFile).Trim().ToUpperInvariant() : null;
                ManagementObject moAdapter = new ManagementObject(m_strClassName);
                moAdapter.Properties.Set("MacAddress", strAddress == "00:00:00:00:00:00" ? null : strAddress);
                lsObjects.Add(moAdapter);
            }
            return new ManagementObjectCollection(lsObjects);
        }
    }

    internal static class SysFolder
    {
        /// <summary>
        /// The subfolders of a folder under the root, in name order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static IEnumerable<string> Folders(string strFolder)
        {
            string strPath = Path.Combine(Environment.GetEnvironmentVariable("WMI_SYS_ROOT") ?? "/sys", strFolder);
            return Directory.Exists(strPath) ? Directory.GetDirectories(strPath).OrderBy(m => m, StringComparer.Ordinal) : Enumerable.Empty<string>();
        }
    }
}
