/*
 * Holds one shared log4net logger, which the static constructor creates before the class is first
 * used.
 */
using System.Data.SqlClient;
using log4net;
using log4net.Config;
using System.Timers;

namespace TORTEZA.VcardWriter
{
    class MessageClass
    {
        internal static ILog m_ObjLogger;
        static MessageClass()
        {
            m_ObjLogger = LogManager.GetLogger("");
        }
    }
}
