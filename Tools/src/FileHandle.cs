using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Tools
{
    /// <summary>
    /// The program folder and the folders and files in it.
    /// </summary>
    public static class FileHandle
    {
        #region Private Member Variables

        private static bool m_blnDevelopMode;

        #endregion

        #region Public Members

        /// <summary>
        /// 语言目录
        /// </summary>
        public static string LangDirectory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lang"); }
        }

        /// <summary>
        /// 日志目录
        /// </summary>
        public static string LogsDirectory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs"); }
        }

        /// <summary>
        /// 开发模式, set by the calling program; false until it does.
        /// </summary>
        public static bool DevelopMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_blnDevelopMode; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_blnDevelopMode = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The file's full path in the program folder. A missing file is created when blnCreate is true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFile(string strFile, bool blnCreate)
        {
            string strPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strFile);
            if (blnCreate && !File.Exists(strPath))
            {
                File.Create(strPath).Close();
            }
            return strPath;
        }

        #endregion
    }
}
