// Stand-in for ZettaVision CloudCore's PageParametersModel (no registry serves that package): only the members used here.
namespace ZettaVision.CloudCore.Domain.Models
{
    /// <summary>
    /// Which page to read, counted from 1, and how many items a page holds.
    /// </summary>
    public class PageParametersModel
    {
        public int Page { get; set; }
        public int PageSize { get; set; }
    }
}
