using System;
using System.Collections.Generic;

namespace TORTEZA.FileSystemItems
{
    /// <summary>A search: the folders to look in, a name part and an optional date range.</summary>
    public class SearchReaderParams
    {
        public List<object> FoldersToSearch;
        public FilterType FilterType;
        public DateTime From;
        public DateTime To;
        public string TextToSearch;
    }
}
