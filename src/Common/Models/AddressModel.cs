/*
 * Holds a postal address as six optional text parts, so any part, or the whole address, may be
 * missing.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.Common.Models
{
    public class AddressModel
    {
        public string? Street { get; set; }
        public string? Line2 { get; set; }
        public string? City { get; set; }
        public string? State { get; set; }
        public string? Zip { get; set; }
        public string? Country { get; set; }
    }
}
