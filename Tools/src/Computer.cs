/*
 * Reads machine identifiers through WMI: the serial number of the first physical drive, and the
 * MAC address of the first network adapter configuration that reports one.
 */
using System;
using System.Management;
using System.Runtime.CompilerServices;

namespace Tools
{
    public static class Computer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDiskSerialNumber()
        {
            ManagementObject moDisk = new ManagementObject("Win32_PhysicalMedia='\\\\\\\\.\\\\physicaldrive0'");
            moDisk.Get();

            // A missing SerialNumber value makes ToString throw a NullReferenceException.
            return moDisk.Properties["SerialNumber"].Value.ToString().Trim();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetMacAddress()
        {
            ManagementClass mcAdapter = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection mocAdapters = mcAdapter.GetInstances();
            String strMac = String.Empty;
            foreach (ManagementObject moAdapter in mocAdapters)
            {
                if (moAdapter["MacAddress"] == null)
                {
                    continue;
                }
                //获得MAC
                strMac = moAdapter["MacAddress"].ToString();
                break;  //直接获取第一个网卡的MAC地址
            }

            // Empty when no adapter has a MAC address; adapters are taken in the order WMI returns
            // them.
            return strMac;
        }
    }
}
