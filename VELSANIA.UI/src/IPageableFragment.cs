/*
 * Paging state for a fragment: position, loading flag, current-page flag.
 */
namespace VELSANIA.UI
{
    public interface IPageableFragment
    {
        int Position { get; set; }
        bool IsLoading { get; set; }
        bool IsCurrentPage { get; set; }
    }
}
