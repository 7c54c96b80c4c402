using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Tools
{
    /// <summary>
    /// Shared constants.
    /// </summary>
    public static class Constant
    {
        #region Strings

        public const string Hyphen = "-";

        public const string ExtensionLog = ".log";

        /// <summary>
        /// The extension of unencrypted logs.
        /// </summary>
        public const string ExtensionLogTemp = ".tmp";

        public static string NewLine
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Environment.NewLine; }
        }

        #endregion

        #region Numbers

        public const int IntOne = 1;

        #endregion

        #region Program

        /// <summary>
        /// The running program's file name, from the entry assembly.
        /// </summary>
        public static string ExeFile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Path.GetFileName(Assembly.GetEntryAssembly().Location); }
        }

        /// <summary>
        /// The running program's file name without its extension.
        /// </summary>
        public static string ExeName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Path.GetFileNameWithoutExtension(Constant.ExeFile); }
        }

        #endregion
    }
}
