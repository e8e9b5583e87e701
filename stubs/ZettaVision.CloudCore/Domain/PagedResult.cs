// Stand-in for ZettaVision CloudCore's PagedResult<T> (no registry serves that package): only the members used here.
namespace ZettaVision.CloudCore.Domain
{
    /// <summary>
    /// One page of a list, with the page number and page size that produced it.
    /// </summary>
    public class PagedResult<T>
    {
        public IEnumerable<T> Items { get; set; } = Array.Empty<T>();
        public int Page { get; set; }
        public int PageSize { get; set; }
    }
}
