/*
 * Holds paging figures: item and page totals, current page, page size and the first and last page
 * shown.
 */
namespace Adviser.NetStd.Library.Utilities
{
    public class PagerUtility
    {
        public int TotalItems { get; set; }
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
        public int TotalPages { get; set; }
        public int StartPage { get; set; }
        public int EndPage { get; set; }
        /// <summary>
        /// Defaults to "paginationButton" unless set.
        /// </summary>
        public string ButtonClass { get; set; } = "paginationButton";
    }
}
