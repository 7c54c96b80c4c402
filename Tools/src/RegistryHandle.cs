using System;
using Microsoft.Win32;
using System.Runtime.CompilerServices;

namespace Tools
{
    /// <summary>
    /// These methods write under HKEY_LOCAL_MACHINE and need admin rights. Otherwise they throw.
    /// </summary>
    public class RegistryHandle
    {
        #region Systems

        /// <summary>
        /// 检查算法是否符合联邦信息处理标准
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FipsAlgorithmPolicyEnabled()
        {
            //解决RSA加密字符串时，跳出：执行此加密操作需要提供备用算法实现。
            //检查算法是否符合联邦信息处理标准
            RegistryKey rkFips = Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\Control\Lsa\FipsAlgorithmPolicy", true);
            // The FIPS key is created if absent, so the check below can't hit a null key.
            if (rkFips == null)
            {
                rkFips = Registry.LocalMachine.CreateSubKey(@"System\CurrentControlSet\Control\Lsa\FipsAlgorithmPolicy");
            }
            // The boxed value is compared with the int 1, so only a DWORD 1 is changed: the policy
            // is turned off.
            if (rkFips.GetValue("Enabled", 0).Equals(Constant.IntOne))
            {
                rkFips.SetValue("Enabled", 0);
            }
            rkFips.Close();
        }

        #endregion

        #region AutoRun

        /// <summary>
        /// 增加开机自动启动值
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddAutoRun()
        {
            // The FIPS policy is turned off before the Run entry is written.
            RegistryHandle.FipsAlgorithmPolicyEnabled();

            string file = FileHandle.GetFile(Constant.ExeFile, false);

            // OpenSubKey returns null if the Run key is missing, and the next line would then
            // throw.
            RegistryKey reg = Registry.LocalMachine.OpenSubKey(
                @"Software\Microsoft\Windows\CurrentVersion\Run", true);
            reg.SetValue(Constant.ExeName, file);
            reg.Close();
        }

        /// <summary>
        /// 取消开机自动启动值
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RemoveAutoRun()
        {
            RegistryKey reg = Registry.LocalMachine.OpenSubKey(
                @"Software\Microsoft\Windows\CurrentVersion\Run", true);
            // The false argument means no error is raised when the value is already gone.
            reg.DeleteValue(Constant.ExeName, false);
            reg.Close();
        }

        #endregion
    }
}
