/*
 * An empty product family request type with no fields of its own.
 */
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.ProductFamily.Commands.Requests
{
    public class ProductFamilyRemoveRequest : IProductFamilyRequest, IAggregateRequest
    {
    }
}
