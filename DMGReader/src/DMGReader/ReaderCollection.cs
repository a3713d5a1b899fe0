/*
 * Three lists, all created empty in the constructor, for raised ids and for waiting folders with
 * their ids; nothing here keeps the two waiting lists aligned.
 */
using TORTEZA.FileSystemItems;
using System.Collections.Generic;

namespace DMGReader
{
    internal class ReaderCollection
    {
        internal List<long> m_lstRaisedIds;
        internal List<SysFolder> m_lstWaiting;
        internal List<long> m_lstWaitingIds;

        internal ReaderCollection()
        {
            m_lstRaisedIds = new List<long>();
            m_lstWaiting = new List<SysFolder>();
            m_lstWaitingIds = new List<long>();
        }
    }
}
