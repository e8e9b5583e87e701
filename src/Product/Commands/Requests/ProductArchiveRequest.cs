/*
 * An empty product request type that carries no fields of its own.
 */
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Product.Commands.Requests
{
    public class ProductArchiveRequest : IProductRequest, IAggregateRequest
    {
    }
}
