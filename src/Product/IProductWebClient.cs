/*
 * Declares the client operations for products, chosen by argument type. Products can be found by
 * id or handle, or listed in pages. Their price points are listed in pages through a separate
 * query. The create, change and archive commands each return the resulting product model, and no
 * remove command is declared.
 */
using Bratalor.Chargify.Domain.Product.Commands;
using Bratalor.Chargify.Domain.Product.Commands.Requests;
using Bratalor.Chargify.Domain.Product.Models;
using Bratalor.Chargify.Domain.Product.Queries;
using ZettaVision.CloudCore.Domain;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.Product
{
    public interface IProductWebClient
    {
        Task<ProductModel> HandleAsync(ProductGetByIdQuery query, CancellationToken cancellationToken = default);
        Task<ProductModel> HandleAsync(ProductGetByHandleQuery query, CancellationToken cancellationToken = default);
        Task<PagedResult<ProductModel>> HandleAsync(ProductGetAllQuery query, CancellationToken cancellationToken = default);
        /// <summary>
        /// Price points come back as ProductPricePointModel pages, not as product models.
        /// </summary>
        Task<PagedResult<ProductPricePointModel>> HandleAsync(ProductGetAllPricePointsQuery query, CancellationToken cancellationToken = default);
        Task<ProductModel> HandleAsync(ProductCommand<ProductCreateRequest> command, CancellationToken cancellationToken = default);
        Task<ProductModel> HandleAsync(ProductCommand<ProductChangeRequest> command, CancellationToken cancellationToken = default);
        Task<ProductModel> HandleAsync(ProductCommand<ProductArchiveRequest> command, CancellationToken cancellationToken = default);
    }
}
