using System;
using NLog;
using System.Runtime.CompilerServices;

namespace Tools
{
    /// <summary>
    /// A log event whose message "${message}" stands for the text in Parameters[1].
    /// </summary>
    public class NLogEventInfo : LogEventInfo
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NLogEventInfo(LogLevel llLevel, string strLoggerName, IFormatProvider ifpFormatProvider, string strMessage)
            : base(llLevel, strLoggerName, ifpFormatProvider, strMessage, null)
        {
            this.MessageFormatter = m => m.Message.Replace("${message}", Convert.ToString(m.Parameters[1]));
        }
    }
}
