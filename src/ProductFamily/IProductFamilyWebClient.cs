/*
 * Declares the client operations for product families: lookups by id or handle, a paged listing,
 * and create and remove commands. Unlike the other remove commands here, this one returns a
 * ProductFamilyModel, not a plain Task.
 */
using Bratalor.Chargify.Domain.ProductFamily.Commands;
using Bratalor.Chargify.Domain.ProductFamily.Commands.Requests;
using Bratalor.Chargify.Domain.ProductFamily.Models;
using Bratalor.Chargify.Domain.ProductFamily.Queries;
using ZettaVision.CloudCore.Domain;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.ProductFamily
{
    public interface IProductFamilyWebClient
    {
        Task<ProductFamilyModel> HandleAsync(ProductFamilyGetByIdQuery query, CancellationToken cancellationToken = default);
        Task<ProductFamilyModel> HandleAsync(ProductFamilyGetByHandleQuery query, CancellationToken cancellationToken = default);
        Task<PagedResult<ProductFamilyModel>> HandleAsync(ProductFamilyGetAllQuery query, CancellationToken cancellationToken = default);
        Task<ProductFamilyModel> HandleAsync(
            ProductFamilyCommand<ProductFamilyCreateRequest> command,
            CancellationToken cancellationToken = default);
        /// <summary>
        /// The remove command hands back the product family model.
        /// </summary>
        Task<ProductFamilyModel> HandleAsync(
            ProductFamilyCommand<ProductFamilyRemoveRequest> command,
            CancellationToken cancellationToken = default);
    }
}
