/*
 * Names one metafield in a remove request; a null, empty or whitespace Name fails validation.
 */
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Metafield.Commands.Requests
{
    public class MetafieldRemoveRequest : IMetafieldRequest, IAggregateRequest
    {
        [Required]
        public string Name { get; set; }
    }
}
