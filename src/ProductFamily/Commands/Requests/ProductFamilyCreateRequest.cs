/*
 * Describes a new product family; a null, empty or whitespace Name fails validation, while Handle
 * and Description are optional.
 */
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.ProductFamily.Commands.Requests
{
    public class ProductFamilyCreateRequest : IProductFamilyRequest, IAggregateRequest
    {
        [Required]
        public string Name { get; set; }
        public string Handle { get; set; }
        public string Description { get; set; }
    }
}
