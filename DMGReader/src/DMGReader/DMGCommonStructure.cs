/*
 * Plain data holders for a disk image's partition map entries and its HFS Plus volume header; they
 * hold no logic, so the code that reads the image fills them and must create and size the arrays
 * itself.
 */
using System;

namespace DMGReader
{
    internal class DMGCommonStructure
    {
        /// <summary>
        /// A class, unlike the structs below, so an instance is shared by reference when passed
        /// around.
        /// </summary>
        internal class PartitionMapInfo
        {
            internal ushort m_intSig;
            internal ushort m_intReserved1;
            internal uint m_intNoOfPart;
            internal uint m_intStartSect;
            internal uint m_intSizeOfPart;
            internal string m_strName;
            internal string m_strType;
        }

        /// <summary>
        /// One extent: a run of m_intBlkCnt contiguous allocation blocks that begins at
        /// m_intStartBlk.
        /// </summary>
        internal struct BlkInfo
        {
            internal uint m_intStartBlk;
            internal uint m_intBlkCnt;
        }

        internal struct HFSPlusForkData
        {
            internal ulong m_lngLogicalSize;
            internal uint m_intClmpSize;
            internal uint m_intTotalBlk;
            /// <summary>
            /// Null until assigned; copying an HFSPlusForkData copies only this array reference, so
            /// the copies share one extent array.
            /// </summary>
            internal BlkInfo[] m_DataBlks;
        }

        internal struct HFSStruct
        {
            internal ushort m_intHFSSig;
            internal ushort m_intHFSVersion;
            internal uint m_intAttributes;
            internal uint m_intLastMountedVer;
            internal uint m_intJournalInfoBlk;
            internal DateTime m_dtCreated;
            internal DateTime m_dtModified;
            internal DateTime m_dtBackup;
            internal DateTime m_dtChecked;
            internal uint m_intFileCnt;
            internal uint m_intFoldrCnt;
            internal uint m_intBlkSize;
            internal uint m_intTotalBlk;
            internal uint m_intFreeBlks;
            internal uint m_intNextAlloc;
            internal uint m_intSrcClmpSize;
            internal uint m_intDataClmpSize;
            internal uint m_intNextCatID;
            internal uint m_intWriteCnt;
            internal ulong m_intEncdngBtMp;
            internal uint[] m_intFinderInfo;
            internal HFSPlusForkData[] m_BlkDataInfo;
        }
    }
}
