/*
 * Describes a site by a required id, a name, a subdomain, a primary currency, a seller id and
 * several feature flags.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.Site.Models
{
    public class SiteModel
    {
        [Required]
        public long Id { get; set; }
        public string Name { get; set; }
        public string Subdomain { get; set; }
        public string Currency { get; set; }
        public long SellerId { get; set; }
        /// <summary>
        /// NonPrimaryCurrencies is a separate string list beside Currency and stays null unless it
        /// is assigned.
        /// </summary>
        public IEnumerable<string> NonPrimaryCurrencies { get; set; }
        public bool RelationshipInvoicingEnabled { get; set; }
        public bool CustomerHierarchyEnabled { get; set; }
        /// <summary>
        /// WhopaysEnabled is a flag, and WhopaysDefaultPayer is a free-form string set beside it.
        /// </summary>
        public bool WhopaysEnabled { get; set; }
        public string WhopaysDefaultPayer { get; set; }
    }
}
