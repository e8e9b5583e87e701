/*
 * Query for transactions of one kind between SinceDate and UntilDate, with optional paging; Kind
 * and both dates are required.
 */
using System;
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Models;
using Bratalor.Chargify.Domain.Transaction.Models;

namespace Bratalor.Chargify.Domain.Transaction.Queries;

public class TransactionGetAllQuery
{
    public PageParametersModel? PageParameters { get; set; }

    [Required]
    public TransactionKindEnum Kind { get; set; }

    [Required]
    public DateTime SinceDate { get; set; }

    [Required]
    public DateTime UntilDate { get; set; }
}
