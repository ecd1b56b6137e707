/*
 * Returns the data of every value under the registry's serial-port device map as a list of
 * strings, or an empty list when that key does not exist.
 */
using System;
using System.IO.Ports;
using Microsoft.Win32;
using System.Collections.Generic;

namespace GeneralSources.Com
{
    public class ComPortLister
    {
        public static List<string> ListComPorts()
        {
            List<string> ret = new List<string>();

            RegistryKey rkey = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM");

            if (rkey == null)
                return ret;

            String[] comNames = rkey.GetValueNames();

            for (int i = 0; i < comNames.Length; i++)
            {
                // Only the value data, the port name, is kept; the registry value names are
                // dropped.
                ret.Add(rkey.GetValue(comNames[i]).ToString());
            }
            rkey.Close();

            return ret;
        }
    }
}
