using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Tools
{
    /// <summary>
    /// Program settings, kept as key=value lines in one file in the program folder.
    /// </summary>
    public static class AppIni
    {
        #region Private Member Variables

        private const string m_strIniFile = "App.ini";

        #endregion

        #region Public Methods

        /// <summary>
        /// The saved value, or "" when there is none.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string strKey)
        {
            string strValue;
            return AppIni.Read().TryGetValue(strKey, out strValue) ? strValue : string.Empty;
        }

        /// <summary>
        /// Saves the value and keeps the other keys.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetString(string strKey, string strValue)
        {
            Dictionary<string, string> dyValues = AppIni.Read();
            dyValues[strKey] = strValue;
            File.WriteAllLines(FileHandle.GetFile(m_strIniFile, true), dyValues.Select(m => m.Key + "=" + m.Value));
        }

        #endregion

        #region Private Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Dictionary<string, string> Read()
        {
            Dictionary<string, string> dyValues = new Dictionary<string, string>();
            foreach (string strLine in File.ReadAllLines(FileHandle.GetFile(m_strIniFile, true)))
            {
                int inEqual = strLine.IndexOf('=');
                if (inEqual > 0)
                {
                    dyValues[strLine.Substring(0, inEqual)] = strLine.Substring(inEqual + 1);
                }
            }
            return dyValues;
        }

        #endregion
    }
}
