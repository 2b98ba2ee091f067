/*
 * Holds a search term and a page size, 10 by default, chosen from NumberPerPageList.
 */
using System.Collections.Generic;

namespace Adviser.NetStd.Library.Utilities
{
    public class FilterUtility
    {
        public string? SearchTerm { get; set; }
        public List<int> NumberPerPageList = new List<int> { 5, 10, 20, 50, 100 };
        public int NumberPerPage { get; set; } = 10;
    }
}
