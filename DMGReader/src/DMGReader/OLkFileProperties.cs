/*
 * Plain data holder with three public fields and no methods.
 */
using System;

namespace DMGReader
{
    public class OLkFileProperties
    {
        public string m_MailBoxId = null;
        public Object m_IReaderObject ;
        /// <summary>
        /// Starts false; only outside code can change it.
        /// </summary>
        public bool isScaningDone=false;
    }
}
