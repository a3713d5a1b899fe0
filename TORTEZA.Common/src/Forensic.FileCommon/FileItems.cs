namespace Forensic.FileCommon
{
    public class FileItems
    {
        /// <summary>
        /// One item as a row: its columns in order, each a name and a value.
        /// </summary>
        public class Record
        {
            public Column[] m_ColumnList;
        }

        public class Column
        {
            public string m_strColumnName;
            public string m_strColumnValue;
        }
    }
}
