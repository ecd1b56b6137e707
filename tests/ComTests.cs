/*
 * Checks that ComPortLister takes its port names from the values of the SERIALCOMM key in
 * HKEY_LOCAL_MACHINE: it lists none while the key is absent, and both names once two values are
 * written.
 */
using System.Linq;
using GeneralSources.Com;
using Microsoft.Win32;
using Xunit;

namespace GeneralSources.Tests
{
    public class ComTests
    {
        const string SerialComm = @"HARDWARE\DEVICEMAP\SERIALCOMM";

        [Fact]
        public void PortNamesComeFromTheSerialCommKey()
        {
            // The test needs a machine without this key, so that the two values written below are
            // the only ones listed.
            Assert.Null(Registry.LocalMachine.OpenSubKey(SerialComm));
            Assert.Empty(ComPortLister.ListComPorts());
            try
            {
                // Values as the serial driver writes them: device name -> port name. Mono keeps no
                // order among values.
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SerialComm))
                {
                    key.SetValue(@"\Device\Serial0", "COM1");
                    key.SetValue(@"\Device\Serial1", "COM4");
                }
                // Sorted before comparing, because the order in which values come back is not
                // kept.
                Assert.Equal(new[] { "COM1", "COM4" }, ComPortLister.ListComPorts().OrderBy(name => name));
            }
            finally
            {
                // false: no exception if the key is already gone.
                Registry.LocalMachine.DeleteSubKeyTree(SerialComm, false);
            }
        }
    }
}
