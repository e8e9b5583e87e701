/*
 * Lists the invoice timestamps a filter may use. CreatedAt and UpdatedAt hold the same positions,
 * 0 and 1, as in DateFieldEnum.
 */
namespace Bratalor.Chargify.Domain.Invoice.Models
{
    public enum InvoiceDateFieldEnum
    {
        CreatedAt,
        UpdatedAt,
        /// <summary>
        /// DueDate and IssueDate are not in DateFieldEnum, so converting them to that enum has no
        /// matching member.
        /// </summary>
        DueDate,
        IssueDate
    }
}
