/*
 * Holds four independent yes-or-no flags, and each one starts false when the object is created.
 */
namespace Bratalor.Chargify.Domain.Metafield.Models
{
    public class MetafieldScopeModel
    {
        public bool Csv { get; set; }
        public bool Invoices { get; set; }
        public bool Statements { get; set; }
        public bool Portal { get; set; }
    }
}
