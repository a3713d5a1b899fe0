/*
 * Holds one shared log4net logger, used by the factory and CSVManager.
 */
using log4net;

namespace CSVFileWriter
{
    class MessageClass
    {
        internal static ILog ObjLogger;

        static MessageClass()
        {
            ObjLogger = LogManager.GetLogger("");
        }
    }
}
