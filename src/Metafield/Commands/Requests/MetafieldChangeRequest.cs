/*
 * Describes an edit to one metafield: name, scope and input type are required, and Enum is an
 * optional list of strings.
 */
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;
using Bratalor.Chargify.Domain.Metafield.Models;

namespace Bratalor.Chargify.Domain.Metafield.Commands.Requests
{
    public class MetafieldChangeRequest : IMetafieldRequest, IAggregateRequest
    {
        /// <summary>
        /// CurrentName and Name are separate required strings, so one request can carry a name that
        /// differs from the current one.
        /// </summary>
        [Required]
        public string CurrentName { get; set; }
        [Required]
        public string Name { get; set; }
        [Required]
        public MetafieldScopeModel Scope { get; set; }
        [Required]
        public string InputType { get; set; }
        public IEnumerable<string> Enum { get; set; }
    }
}
