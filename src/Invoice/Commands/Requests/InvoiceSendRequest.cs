/*
 * Lists who an invoice goes to, split into direct, copy and blind copy recipients. Newtonsoft.Json
 * reads and writes the blind copy list under the name in its JsonProperty attribute whatever the
 * C# property is called; the other two lists have no such override.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Invoice.Commands.Requests
{
    public class InvoiceSendRequest : IInvoiceRequest
    {
        public IEnumerable<string> RecipientEmails { get; set; }

        public IEnumerable<string> CcRecipientEmails { get; set; }

        /// <summary>
        /// The service names it bcc_recipient_emails.
        /// </summary>
        [JsonProperty("bcc_recipient_emails")]
        public IEnumerable<string> BccReceipientEmails { get; set; }
    }
}
