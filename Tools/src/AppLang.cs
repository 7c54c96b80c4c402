/*
 * Picks the UI language once, on first use of AppLang, and serves translated strings from it. The
 * static constructor takes the name from AppIni, or else from the current culture, and looks for a
 * matching JSON file. It falls back to en-US and then zh-CN, saves the chosen name back to AppIni
 * and loads that file into a LangHandle.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;

namespace Tools
{
    public class AppLang
    {
        private static string m_strLangName;
        /// <summary>
        /// 语言名称
        /// </summary>
        public static string LangName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_strLangName; }
            // Setting this only changes the stored name; the loaded strings stay those of the file
            // picked in the static constructor.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_strLangName = value; }
        }

        private static LangHandle m_lhLangHandle;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static AppLang()
        {
            m_strLangName = AppIni.GetString("LangName");

            if (String.IsNullOrEmpty(m_strLangName))
            {
                m_strLangName = System.Globalization.CultureInfo.CurrentCulture.Name;
            }

            string strLangFile = System.IO.Path.Combine(FileHandle.LangDirectory, m_strLangName + ".json");
            if (!System.IO.File.Exists(strLangFile))
            {
                m_strLangName = "en-US";
                strLangFile = System.IO.Path.Combine(FileHandle.LangDirectory, m_strLangName + ".json");

                if (!System.IO.File.Exists(strLangFile))
                {
                    // zh-CN is the last choice and is used without checking that its file exists.
                    m_strLangName = "zh-CN";
                    strLangFile = System.IO.Path.Combine(FileHandle.LangDirectory, m_strLangName + ".json");
                }
            }

            AppIni.SetString("LangName", m_strLangName);

            m_lhLangHandle = new LangHandle(strLangFile);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string strKey)
        {
            return m_lhLangHandle.GetString(strKey);
        }
    }
}
