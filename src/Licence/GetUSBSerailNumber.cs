using System;
using System.Collections.Generic;
using System.Management;

namespace WindowsFormsApplication7
{
    /// <summary>
    /// Serial numbers of the USB drives attached to this machine, read from WMI.
    /// </summary>
    public class GetUSBSerailNumber
    {
        /// <summary>
        /// One serial per USB disk drive; none where WMI does not work (Mono).
        /// </summary>
        public string[] matchDriveLetterWithSerial()
        {
            List<string> serials = new List<string>();
            try
            {
                foreach (ManagementObject mo in new ManagementObjectSearcher("select SerialNumber from Win32_DiskDrive where InterfaceType='USB'").Get())
                {
                    if (mo["SerialNumber"] != null)
                    {
                        serials.Add(mo["SerialNumber"].ToString().Trim());
                    }
                }
            }
            catch (Exception)
            {
            }
            return serials.ToArray();
        }
    }
}
