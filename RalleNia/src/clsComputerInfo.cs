/*
 * Collects identifying facts about the local machine, mostly through WMI queries and partly
 * through Environment, and offers DES string encryption helpers. The constructor fills the static
 * fields by calling every getter. Each getter returns "unknow" when its query throws.
 * GetCustomerInfo turns the processor id into the short key that clsApp.CheckRegsiterStatus looks
 * up. Encrypt and Decrypt are inverse operations only when both sides use the same key string and
 * the same system default text encoding.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using System.Management;
using System.Security.Cryptography;
using System.Web.Security;

namespace RalleNia
{
    /// <summary>
    /// Mixes static and instance getters; creating an instance is what populates all static fields
    /// at once, and a later instance overwrites them.
    /// </summary>
    public class clsComputerInfo
    {
        //CPU序列号 
        public static string CpuID;
        public static string MacAddress;
        public static string DiskID;
        public static string IpAddress;
        public static string LoginUserName;
        public static string ComputerName;
        public static string SystemType;
        public static string TotalPhysicalMemory;

        //构造函数 
        public clsComputerInfo()
        {
            CpuID = GetCpuID();
            MacAddress = GetMacAddress();
            DiskID = GetDiskID();
            IpAddress = GetIPAddress();
            LoginUserName = GetUserName();
            SystemType = GetSystemType();
            TotalPhysicalMemory = GetTotalPhysicalMemory();
            ComputerName = GetComputerName();
        }
        
        /// <summary>
        /// Picks characters at positions Length-1, Length-3, Length-5 and 0 of the processor id.
        /// For "ABCDEFGH" that gives indices 7, 5, 3 and 0, so "HFDA". The fallback "unknow"
        /// becomes "wnnu". An id shorter than five characters, including the empty string returned
        /// when no processor is listed, makes Substring throw here, uncaught.
        /// </summary>
        public static string GetCustomerInfo()
        {
            string originStr = GetCpuID();

            string finalStr = "";

            finalStr = originStr.Substring(originStr.Length - 1, 1) + originStr.Substring(originStr.Length - 3, 1) + originStr.Substring(originStr.Length - 5, 1) + originStr.Substring(0, 1);

            return finalStr;
        }
        
        //获取CPU序列号
        public static string GetCpuID()
        {
            try
            {
                string cpuInfo = "";
                ManagementClass mcCpu = new ManagementClass("Win32_Processor");
                ManagementObjectCollection mocCpu = mcCpu.GetInstances();
                // With several processors the loop keeps the last one's ProcessorId; a null value
                // throws inside ToString and yields "unknow".
                foreach (ManagementObject m in mocCpu)
                {
                    cpuInfo = m.Properties["ProcessorId"].Value.ToString();
                }
                mocCpu = null;
                mcCpu = null;
                return cpuInfo;
            }
            catch
            {
                return "unknow";
            }
        }
        //获取网卡硬件地址 
        public string GetMacAddress()
        {
            try
            {
                string mac = "";
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // Only the first IP-enabled adapter counts. With none, the method returns an
                    // empty string rather than "unknow".
                    if ((bool)mo["IPEnabled"])
                    {
                        mac = mo["MacAddress"].ToString();
                        break;
                    }
                }
                moc.Dispose();
                mc.Dispose();
                return mac;
            }
            catch
            {
                return "unknow";
            }
        }

        //获取硬盘ID 
        public static string GetDiskID()
        {
            try
            {
                string HDid = "";

                // Queries logical disk C: only and returns its volume serial number, trimmed.
                ManagementObject disk = new ManagementObject("win32_logicaldisk.deviceid=\"c:\"");

                HDid = disk.Properties["VolumeSerialNumber"].Value.ToString();
                disk.Dispose();
                return HDid.Trim();
            }
            catch
            {
                return "unknow";
            }
        }
        //获取IP地址 
        public string GetIPAddress()
        {
            try
            {
                string st = "";
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    if ((bool)mo["IPEnabled"])
                    {
                        Array ar;
                        ar = (Array)(mo.Properties["IpAddress"].Value);
                        // Takes element 0 of the first IP-enabled adapter's IpAddress array; other
                        // addresses on that adapter are ignored.
                        st = ar.GetValue(0).ToString();
                        break;
                    }
                }
                moc.Dispose();
                mc.Dispose();
                return st;
            }
            catch
            {
                return "unknow";
            }
        }
        //操作系统的登录用户名 
        public string GetUserName()
        {
            try
            {

                return Environment.UserName;
            }
            catch
            {
                return "unknow";
            }
        }
        //PC类型 
        public string GetSystemType()
        {
            try
            {
                string st = "";
                ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // Win32_ComputerSystem normally has one instance; if several appear, the last
                    // one wins.
                    st = mo["SystemType"].ToString();
                }
                moc.Dispose();
                mc.Dispose();
                return st;
            }
            catch
            {
                return "unknow";
            }
        }

        public string GetComputerName()
        {
            try
            {
                return Environment.MachineName;
            }
            catch
            {
                return "unknow";
            }
        }
        //物理内存 
        public string GetTotalPhysicalMemory()
        {
            try
            {
                string st = "";
                ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // WMI reports this as a byte count, returned here as its decimal string.
                    st = mo["TotalPhysicalMemory"].ToString();
                }
                moc.Dispose();
                mc.Dispose();
                return st;
            }
            catch
            {
                return "unknow";
            }

        }

        //加密
        public static string Encrypt(string Text, string sKey)
        {
            try
            {
                DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
                Byte[] inputByteArray;
                // Encoding.Default depends on the system code page, so text encrypted on one
                // machine may decode differently on another.
                inputByteArray = System.Text.Encoding.Default.GetBytes(Text);
                DES.Key = ASCIIEncoding.ASCII.GetBytes(System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0, 8));
                DES.IV = ASCIIEncoding.ASCII.GetBytes(System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0, 8));
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                CryptoStream cs = new CryptoStream(ms, DES.CreateEncryptor(), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock();
                StringBuilder ret = new StringBuilder();
                foreach (byte item in ms.ToArray())
                {
                    ret.AppendFormat("{0:X2}", item);
                }
                return ret.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        //解密
        public static string Decrypt(string Text, string sKey)
        {
            try
            {
                DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
                int len;
                len = Text.Length / 2;
                Byte[] inputByteArray = new Byte[len];
                int x, i;
                for (x = 0; x < len; x++)
                {
                    i = Convert.ToInt32(Text.Substring(x * 2, 2), 16);
                    inputByteArray[x] = (Byte)i;
                }
                DES.Key = ASCIIEncoding.ASCII.GetBytes(System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0, 8));
                DES.IV = ASCIIEncoding.ASCII.GetBytes(System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0, 8));
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                CryptoStream cs = new CryptoStream(ms, DES.CreateDecryptor(), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock();
                return System.Text.Encoding.Default.GetString(ms.ToArray());
            }
            catch
            {
                return "";
            }
        }

    }
}
