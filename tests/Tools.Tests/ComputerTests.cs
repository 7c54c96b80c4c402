/*
 * Builds a fresh folder of sysfs-style files for each test, points WMI_SYS_ROOT at it and checks
 * what Computer reports. The variable is process-wide, so each LayOut call replaces the tree that
 * the next WMI lookup reads.
 */
using System;
using System.IO;
using Xunit;

namespace Tools.Tests
{
    /// <summary>
    /// Computer asks WMI, whose stand-in reads the machine's facts under WMI_SYS_ROOT.
    /// </summary>
    public class ComputerTests
    {
        /// <summary>
        /// Arguments come in path and contents pairs, so their count must be even. Each path is
        /// relative to a new GUID-named temp root, and its folders are created as needed.
        /// </summary>
        private static void LayOut(params string[] arFiles)
        {
            string strRoot = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            for (int i = 0; i < arFiles.Length; i += 2)
            {
                string strFile = Path.Combine(strRoot, arFiles[i]);
                Directory.CreateDirectory(Path.GetDirectoryName(strFile));
                File.WriteAllText(strFile, arFiles[i + 1]);
            }
            Environment.SetEnvironmentVariable("WMI_SYS_ROOT", strRoot);
        }

        [Fact]
        public void MacAddressIsTheFirstAdapterWithOne()
        {
            // lo's all-zero address is reported as none, so wlan0, the first adapter in ordinal
            // name order with an address, wins. Its lower-case letters come back upper-cased.
            LayOut("class/net/lo/address", "00:00:00:00:00:00\n", "class/net/wlan0/address", "52:54:00:ab:cd:ef\n", "class/net/wlan1/address", "52:54:00:00:00:02\n");
            Assert.Equal("52:54:00:AB:CD:EF", Computer.GetMacAddress());
        }

        [Fact]
        public void MacAddressIsEmptyWhenNoAdapterHasOne()
        {
            // Only loopback exists, and its zero address counts as none, so the result is an empty
            // string rather than null.
            LayOut("class/net/lo/address", "00:00:00:00:00:00\n");
            Assert.Equal(string.Empty, Computer.GetMacAddress());
        }

        [Fact]
        public void DiskSerialNumberIsTrimmed()
        {
            // loop0 is skipped as a loop device, and sda sorts before sdb. Its serial is read from
            // device/serial, and Computer must trim the spaces and newline that the file keeps.
            LayOut("block/loop0/serial", "LOOP\n", "block/sda/device/serial", "  WD-123  \n", "block/sdb/serial", "SECOND\n");
            Assert.Equal("WD-123", Computer.GetDiskSerialNumber());
        }
    }
}
