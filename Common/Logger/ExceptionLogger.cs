using System;
using log4net;

namespace Logger
{
    /// <summary>
    /// Error log of a class: writes through log4net to the log file the host's configuration names.
    /// </summary>
    public class ExceptionLogger
    {
        private ILog m_objLog;

        public ExceptionLogger(string p_strLoggerName)
        {
            m_objLog = LogManager.GetLogger(p_strLoggerName);
        }

        public void LogError(string p_strClassName, string p_strFunctionName, Exception p_objException)
        {
            m_objLog.Error(p_strClassName + "->" + p_strFunctionName + " :: " + p_objException.Message, p_objException);
        }

        public void LogError(string p_strClassName, string p_strFunctionName, string p_strMessage)
        {
            m_objLog.Error(p_strClassName + "->" + p_strFunctionName + " :: " + p_strMessage);
        }
    }
}
