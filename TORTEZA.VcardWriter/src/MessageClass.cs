/*
 * Holds a log4net logger shared across the class, which the static constructor sets once.
 */
using TORTEZA.Writer;
namespace TORTEZA.VcardWriter
{
    class MessageClass
    {
        internal static log4net.ILog m_ObjLogger;
        public MessageClass()
        {
        }
        static MessageClass()
        {
            m_ObjLogger = log4net.LogManager.GetLogger("");
        }
    }
}
