/*
 * Lists an account's payments over a number of months and submits a card payment, possibly as an
 * advance, across several accounts.
 */
using CYROTRA.App.Core.DTOs.Transport;

namespace CYROTRA.App.Core.Application.Services.Interfaces;

public interface IPaymentBusiness
{
    Task<List<PaymentDto>> GetPayments(string account, int months);

    Task<PaymentDoneDto> AddPayment(string amount, string cardNumber, string ccv, string expirationDate, bool isAdvance, string[] accounts);
}
