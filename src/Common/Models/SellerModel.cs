/*
 * Names the selling party, with an optional address and phone number.
 */
namespace Bratalor.Chargify.Domain.Common.Models
{
    public class SellerModel
    {
        public string Name { get; set; } = null!;
        public AddressModel? Address { get; set; }
        public string? Phone { get; set; }
    }
}
