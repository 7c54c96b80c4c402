using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;
using System.Runtime.CompilerServices;

namespace Tools
{
    /// <summary>
    /// Writes a line per event (time, level, formatted message) to the file that FileName renders.
    /// Plain files are appended to. An encoded file is written anew on every event, so it always
    /// holds one encrypted stream of what it held before and all that this target wrote to it.
    /// </summary>
    public class NLogTarget : TargetWithLayout
    {
        #region Private Member Variables

        private Layout m_lyFileName;
        private bool m_blnEncode;
        private string m_strEncodeHelperUp;
        private string m_strEncodeHelperDown;

        private MethodInfo m_miEncode;
        private Dictionary<string, StringBuilder> m_dyWritten = new Dictionary<string, StringBuilder>();

        #endregion

        #region Public Members

        public Layout FileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_lyFileName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_lyFileName = value; }
        }

        public bool Encode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_blnEncode; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_blnEncode = value; }
        }

        public string EncodeHelperUp
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_strEncodeHelperUp; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_strEncodeHelperUp = value; }
        }

        /// <summary>
        /// "assembly;type;method" of the public static method that encrypts the file's bytes.
        /// </summary>
        public string EncodeHelperDown
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_strEncodeHelperDown; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_strEncodeHelperDown = value; }
        }

        #endregion

        #region Construction and Destruction

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NLogTarget()
        {
            this.Layout = "${longdate} ${level} ${message}";
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the target to NLog's configuration with a rule sending logger strName to it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Logger AddLog(string strName, NLogTarget ntTarget)
        {
            if (LogManager.Configuration == null)
            {
                LogManager.Configuration = new LoggingConfiguration();
            }
            LogManager.Configuration.AddRuleForAllLevels(ntTarget, strName);
            LogManager.ReconfigExistingLoggers();

            return LogManager.GetLogger(strName);
        }

        #endregion

        #region Protected Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void InitializeTarget()
        {
            base.InitializeTarget();

            if (m_blnEncode)
            {
                string[] arHelper = m_strEncodeHelperDown.Split(';');
                m_miEncode = Assembly.Load(arHelper[0]).GetType(arHelper[1], true).GetMethod(arHelper[2]);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Write(LogEventInfo logEvent)
        {
            // The layout may use '\' as the folder separator.
            string strFile = Path.GetFullPath(m_lyFileName.Render(logEvent).Replace('\\', Path.DirectorySeparatorChar));
            string strLine = this.Layout.Render(logEvent) + System.Environment.NewLine;
            Directory.CreateDirectory(Path.GetDirectoryName(strFile));

            if (m_blnEncode.Equals(false))
            {
                File.AppendAllText(strFile, strLine);
                return;
            }

            StringBuilder sbWritten;
            if (!m_dyWritten.TryGetValue(strFile, out sbWritten))
            {
                sbWritten = m_dyWritten[strFile] = new StringBuilder();
                // A file that an earlier run left for the same date is read back, so its lines stay.
                if (File.Exists(strFile))
                {
                    using (CryptoStream csDecode = LogDecode.OpenDecode(File.OpenRead(strFile)))
                    {
                        sbWritten.Append(new StreamReader(csDecode, Encoding.UTF8).ReadToEnd());
                    }
                }
            }
            sbWritten.Append(strLine);
            File.WriteAllBytes(strFile, (byte[])m_miEncode.Invoke(null, new object[] { Encoding.UTF8.GetBytes(sbWritten.ToString()) }));
        }

        #endregion
    }
}
