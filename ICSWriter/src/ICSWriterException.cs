/*
 * Carries a writer error as a message plus a numeric code, built either from free text or by
 * mapping an ICSErrorCode value.
 */
using System;

namespace ICSWriter
{
    internal class ICSWriterException : Exception
    {
        private string f_Message;
        /// <summary>
        /// Read this rather than Message, since neither constructor passes text to the base
        /// Exception.
        /// </summary>
        public String WriterMessage { get { return f_Message; } }

        private int f_ErrorCode;
        public int ErrorCode { get { return f_ErrorCode; } }

        internal ICSWriterException(String p_Message)
        {
            f_Message = null;
            f_ErrorCode = 0;

            f_Message = p_Message;
        }
        internal ICSWriterException(ICSErrorCode p_objErrorCode)
        {
            f_Message = null;
            f_ErrorCode = 0;

            // PathNull, ObjectNull and FileNotSaved map to codes 1, 2 and 3; any other value
            // leaves the message null and the code zero.
            switch (p_objErrorCode)
            {
                case ICSErrorCode.PathNull:
                    f_Message = "Path is Null";
                    f_ErrorCode = 1;
                    break;

                case ICSErrorCode.ObjectNull:
                    f_Message = "Object is Null";
                    f_ErrorCode = 2;
                    break;

                case ICSErrorCode.FileNotSaved:
                    f_Message = "File Not Saved";
                    f_ErrorCode = 3;
                    break;

            }
        }

    }
}
