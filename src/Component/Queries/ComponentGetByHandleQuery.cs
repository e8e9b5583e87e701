/*
 * Looks up one component by Handle, which [Required] rejects when null, empty or whitespace.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.Component.Queries
{
    public class ComponentGetByHandleQuery
    {
        [Required]
        public string Handle { get; set; }
    }
}
