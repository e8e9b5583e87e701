using System;
using Newtonsoft.Json;

namespace Bratalor.Chargify.Domain.Customer.Models
{
    /// <summary>
    /// Customer as returned by the billing service. Id is the service's own numeric id; Reference
    /// is the caller's.
    /// </summary>
    public class CustomerModel
    {
        public long Id { get; set; }
        public string FirstName { get; set; } = null!;
        public string LastName { get; set; } = null!;
        public string Email { get; set; } = null!;
        public string? CcEmails { get; set; }
        public string? Organization { get; set; }
        public string? Reference { get; set; }
        public string? Address { get; set; }
        /// <summary>
        /// The service names it address_2, which snake_case alone would write as address2.
        /// </summary>
        [JsonProperty("address_2")]
        public string? Address2 { get; set; }
        public string? City { get; set; }
        public string? State { get; set; }
        public string? Zip { get; set; }
        public string? Country { get; set; }
        public string? Phone { get; set; }
        public string? Locale { get; set; }
        public string? VatNumber { get; set; }
        public bool? TaxExempt { get; set; }
        public long? ParentId { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
    }
}
