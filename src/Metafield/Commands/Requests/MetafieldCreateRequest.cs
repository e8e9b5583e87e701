/*
 * Describes a new metafield by name, scope and input type, all required, so a null Scope or a
 * blank Name or InputType fails validation; Enum is an optional list of strings.
 */
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;
using Bratalor.Chargify.Domain.Metafield.Models;

namespace Bratalor.Chargify.Domain.Metafield.Commands.Requests
{
    public class MetafieldCreateRequest : IMetafieldRequest, IAggregateRequest
    {
        [Required]
        public string Name { get; set; }
        [Required]
        public MetafieldScopeModel Scope { get; set; }
        [Required]
        public string InputType { get; set; }
        public IEnumerable<string> Enum { get; set; }
    }
}
