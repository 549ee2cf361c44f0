/*
 * Traces method entry and exit through the log4net logger named "PrinoVex" at debug level. Entry
 * and exit calls must pair up on one thread, because each exit logs the latest entered name still
 * open on that thread.
 */
using System.Collections.Generic;
using log4net;

namespace PrinoVex.ErrorHandling2
{
    /// <summary>
    /// Method trace of the PrinoVex plug-ins: entry and exit at debug level.
    /// </summary>
    public static class LogManager
    {
        private static readonly ILog m_objLog = log4net.LogManager.GetLogger("PrinoVex");
        /// <summary>
        /// With ThreadStatic, each thread has its own stack. An initializer would run for only one
        /// thread, so the stack is created on a thread's first entry instead.
        /// </summary>
        [System.ThreadStatic]
        private static Stack<string> m_objMethods;

        public static void MethodEntry(string p_strMethodName)
        {
            if (m_objMethods == null)
                m_objMethods = new Stack<string>();
            m_objMethods.Push(p_strMethodName);
            m_objLog.Debug("Entry :: " + p_strMethodName);
        }

        public static void MethodExit()
        {
            // An exit with no open entry on this thread logs nothing.
            if (m_objMethods != null && m_objMethods.Count > 0)
                m_objLog.Debug("Exit :: " + m_objMethods.Pop());
        }
    }
}
