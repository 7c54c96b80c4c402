/*
 * Writes log entries through NLog into per-day folders under a logs directory. Log and the
 * Exception overloads format one line as kind$classmethod$text and hand it to WriteLog. WriteLog
 * builds the NLog target on its first call and reuses it afterwards, so Encode has to be set
 * before anything is logged.
 */
using System;
using System.IO;
using NLog;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Tools
{
    public class LogHandle
    {
        #region Private Member Variables

        private Logger m_lgNlog; //操作日志

        private string m_strLogsDirectory;
        private string m_strDefaultModel;
        private bool m_blnEncode;

        #endregion

        #region Public Member Variables

        /// <summary>
        /// 日志目录
        /// </summary>
        public string LogsDirectory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_strLogsDirectory; }
        }

        /// <summary>
        /// Used only by the two-argument Exception overload.
        /// </summary>
        public string DefaultModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_strDefaultModel; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_strDefaultModel = value; }
        }

        /// <summary>
        /// Also picks the file extension: ExtensionLog when true, ExtensionLogTemp when false.
        /// </summary>
        public bool Encode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_blnEncode; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_blnEncode = value; }
        }

        #endregion

        #region Construction and Destruction

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LogHandle(string strLogsDirectory)
        {
            this.m_strLogsDirectory = strLogsDirectory;
        }

        #endregion

        #region Public Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Exception(string strClassmethod, Exception ex)
        {
            this.Exception(this.m_strDefaultModel, strClassmethod, ex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Exception(string strModel, string strClassmethod, Exception ex)
        {
            this.Exception(strModel, strClassmethod, ex.ToString());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Exception(string strModel, string strClassmethod, string strException)
        {
            // strClassmethod "A.B" with text "x" produces "Exception$A.B$x" at Error level; Log
            // builds the same shape with the "Info" prefix at Info level.
            this.WriteLog(strModel, LogLevel.Error, string.Format("{0}${1}${2}", "Exception", strClassmethod, strException));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Log(string strModel, string strClassmethod, string text)
        {
            this.WriteLog(strModel, LogLevel.Info, string.Format("{0}${1}${2}", "Info", strClassmethod, text));
        }

        #endregion

        #region Private Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteLog(string strModel, LogLevel llLevel, string strText)
        {
            // A null or empty model is written as "All".
            string strLogFile = (!string.IsNullOrEmpty(strModel) ? strModel : "All") + Constant.ExtensionLog;
            if (m_blnEncode.Equals(false))
            {
                strLogFile = Path.ChangeExtension(strLogFile, Constant.ExtensionLogTemp);
            }

            // The logger is created once. Its file name comes from the model and Encode of this
            // first call, so later calls with another model still write to the same file.
            if (m_lgNlog == null)
            {
                NLogTarget nt = new NLogTarget();
                // ${shortdate} is an NLog layout that puts each day's entries in a folder named
                // after the date.
                nt.FileName = Path.Combine(m_strLogsDirectory, @"${shortdate}\", strLogFile);
                if (m_blnEncode.Equals(true))
                {
                    nt.Encode = true;
                    nt.EncodeHelperUp = typeof(DateTime).ToString() + ";" + "#0";
                    nt.EncodeHelperDown = typeof(WebConfig).Assembly.FullName + ";" + typeof(EncodeProvider).FullName + ";" + EncodeProvider.DefaultMethod;
                }
                // The logger is registered under the file name without its extension, for example
                // "Log" for the default model.
                m_lgNlog = NLogTarget.AddLog(Path.GetFileNameWithoutExtension(strLogFile), nt);
            }

            NLogEventInfo nlei = new NLogEventInfo(llLevel, m_lgNlog.Name, null, "${message}");
            nlei.Parameters = new object[] { null, strText };
            m_lgNlog.Log(nlei);
        }

        #endregion
    }
}
