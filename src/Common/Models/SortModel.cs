/*
 * Defines two enums: which timestamp to filter on, and ascending or descending order.
 */
namespace Bratalor.Chargify.Domain.Common.Models
{
    public enum DateFieldEnum
    {
        CreatedAt,
        UpdatedAt
    }

    public enum SortEnum
    {
        Asc,
        Desc
    }
}
