using Newtonsoft.Json;
using System.Collections.Generic;

namespace Bratalor.Chargify.Domain.Common.Models
{
    /// <summary>
    /// The Unprocessable Entity means that Chargify does not accept the current payment method and the data originating from it: 
    /// Three-D Secure (3DS) authentication failed or Strong Customer Authentication (SCA) authentication failed.
    /// </summary>
    public class UnprocessableErrorDataModel
    {
        /// <summary>
        /// The JSON names are given explicitly, because the payload uses snake_case and these
        /// properties use PascalCase.
        /// </summary>
        [JsonProperty("action_link")]
        public string? ActionLink { get; set; }
        [JsonProperty("gateway_payment_id")]
        public string? GatewayPaymentId { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; } = null!;
        /// <summary>
        /// Null when the service sends no error list.
        /// </summary>
        [JsonProperty("errors")]
        public List<string>? Errors { get; set; }
    }
}
