/*
 * Reads and writes machine-wide environment variables as registry values under HKLM.
 */
using Microsoft.Win32;

namespace RalleNia
{
    /// <summary>
    /// 系统环境变量(注册表 HKLM)
    /// </summary>
    public class SysEnvironment
    {
        private const string strEnvironmentKey = @"SYSTEM\CurrentControlSet\Control\Session Manager\Environment";

        public static string GetSysEnvironmentByName(string name)
        {
            // CreateSubKey opens the key writable and creates it if absent, so even reading needs
            // write access to HKLM; an unset name gives the empty string.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(strEnvironmentKey))
            {
                return (string)key.GetValue(name, "");
            }
        }

        public static void SetSysEnvironment(string name, string value)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(strEnvironmentKey))
            {
                key.SetValue(name, value);
            }
        }
    }
}
