using Newtonsoft.Json;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Customer.Commands.Requests
{
    /// <summary>
    /// The fields sent to create a customer. The service itself rejects a customer without first
    /// name, last name or email.
    /// </summary>
    public class CustomerCreateRequest : ICustomerRequest, IAggregateRequest
    {
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        public string? Email { get; set; }
        public string? CcEmails { get; set; }
        public string? Organization { get; set; }
        public string? Reference { get; set; }
        public string? Address { get; set; }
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
    }
}
