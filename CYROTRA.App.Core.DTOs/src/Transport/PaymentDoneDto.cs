/*
 * Payment result holding response, order, transaction, authorization and reference codes as
 * strings, plus Approved, which reads false when absent.
 */
namespace CYROTRA.App.Core.DTOs.Transport;

public class PaymentDoneDto
{
    public string ResponseCode { get; set; }
    public string OrderId { get; set; }
    public string TransactionId { get; set; }
    public string Validate { get; set; }
    public bool Approved { get; set; }
    public string Receipt { get; set; }
    public string AuthorizationCode { get; set; }
    public string RetrivalReferenceNumber { get; set; }
}
