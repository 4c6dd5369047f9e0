using System;
using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace photo2kml
{
    /// <summary>
    /// Registration code of this machine: the tools compare it with the subkey names under their
    /// registry key on Load.
    /// </summary>
    public class SoftReg
    {
        /// <summary>
        /// The processor id and the first disk's serial as WMI gives them; where WMI does not work
        /// (Mono), the machine name.
        /// </summary>
        private string GetMachineId()
        {
            try
            {
                StringBuilder id = new StringBuilder();
                foreach (ManagementObject mo in new ManagementObjectSearcher("select ProcessorId from Win32_Processor").Get())
                {
                    id.Append(mo["ProcessorId"]);
                }
                foreach (ManagementObject mo in new ManagementObjectSearcher("select SerialNumber from Win32_DiskDrive").Get())
                {
                    id.Append(mo["SerialNumber"]);
                    break;
                }
                return id.ToString().Trim();
            }
            catch (Exception)
            {
                return Environment.MachineName;
            }
        }

        /// <summary>
        /// Registration code for this machine and s: 16 hexadecimal digits of the MD5 of the
        /// machine id joined with s.
        /// </summary>
        public string GetRNum1(string s)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(GetMachineId() + "|" + s));
                return BitConverter.ToString(hash, 0, 8).Replace("-", "");
            }
        }
    }
}
