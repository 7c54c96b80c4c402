/*
 * Wraps one LogHandle that writes program logs under FileHandle.LogsDirectory, and prunes old log
 * files when the class is first used. The static constructor sets the default model and turns
 * encoding on outside develop mode before anything is logged, because LogHandle builds its target
 * on the first write. The public methods only forward to that handle.
 */
using System;
using System.Linq;
using System.IO;
using NLog;
using System.Runtime.CompilerServices;

namespace Tools
{
    /// <summary>
    /// 程序日志
    /// </summary>
    public class AppLog
    {
        private static LogHandle m_lgHandle;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static AppLog()
        {
            //置对应专区的日志目录
            m_lgHandle = new LogHandle(FileHandle.LogsDirectory);
            m_lgHandle.DefaultModel = "Log";

            m_lgHandle.Encode = FileHandle.DevelopMode.Equals(false); //开发模式关闭加密

            Cleanup(FileHandle.LogsDirectory);
        }

        /// <summary>
        /// This recursively deletes files older than six months whose attributes are exactly
        /// Archive. It then removes subfolders left empty. Every error is ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Cleanup(string strFolder)
        {
            // The try encloses the whole loop, so one failing delete ends the pass over this
            // folder while the caller's level carries on.
            try
            {
                DirectoryInfo di = new DirectoryInfo(strFolder);
                FileInfo[] fis = di.GetFiles();
                // The cutoff is recomputed for each file. A file with any other attribute set
                // alongside Archive, such as ReadOnly, does not equal Archive and is kept.
                foreach (FileInfo fi in fis.Where(m => m.LastWriteTime < DateTime.Now.AddMonths(-6) && m.Attributes.Equals(FileAttributes.Archive)))
                {
                    fi.Delete();
                }
                DirectoryInfo[] dis = di.GetDirectories();
                foreach (DirectoryInfo di2 in dis)
                {
                    // Subfolders are cleaned first so that a folder emptied by the recursion can
                    // be removed in the same pass; the starting folder itself is never removed.
                    Cleanup(di2.FullName);
                    // A folder still holding files or subfolders is kept.
                    if (di2.GetFileSystemInfos().Length < 1)
                    {
                        di2.Delete();
                    }
                }
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Exception(string strModel, string strClassmethod, Exception ex)
        {
            m_lgHandle.Exception(strModel, strClassmethod, ex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Exception(string strModel, string strClassmethod, string strException)
        {
            m_lgHandle.Exception(strModel, strClassmethod, strException);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Log(string strModel, string strClassmethod, string text)
        {
            m_lgHandle.Log(strModel, strClassmethod, text);
        }
    }
}
