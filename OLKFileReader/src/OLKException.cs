/*
 * Exception carrying a message and UInt16 error code, both kept in private fields set only by its
 * constructor.
 */
using System;

namespace OLKFileReader
{
    class OLKException : Exception
    {
        private String m_exceptionMessage = null;
        private UInt16 m_ErrorCode;

        public OLKException(string p_strExceptionMsg,UInt16 p_ErrorCode)
        {
            this.m_exceptionMessage = p_strExceptionMsg;
            this.m_ErrorCode = p_ErrorCode;
        }
    }
}
