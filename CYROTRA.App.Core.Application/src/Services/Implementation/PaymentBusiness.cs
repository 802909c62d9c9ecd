/*
 * Lists an account's payments over a number of months and submits a card payment for one or more
 * accounts. The payment call returns the first confirmation the API sends back.
 */
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.DTOs.Common;
using CYROTRA.App.Core.DTOs.Requests;
using CYROTRA.App.Core.DTOs.Transport;
using CYROTRA.App.Core.Domain.DataInterfaces;
using CYROTRA.App.Core.Domain.Models;
using CYROTRA.App.Core.Shared;
using Microsoft.Extensions.Configuration;

namespace CYROTRA.App.Core.Application.Services.Implementation
{
    public class PaymentBusiness : BaseBusiness, IPaymentBusiness
    {

        public PaymentBusiness(IApiClient apiClient, IConfiguration configuration) : base(apiClient, configuration) { }

        public async Task<List<PaymentDto>> GetPayments(string account, int months)
        {
            var result = await apiClient.Get<PaymentDto>($"/payment/{account}/{months}", new Dictionary<string, string> { });

            return result.Data;
        }

        public async Task<PaymentDoneDto> AddPayment(string amount, string cardNumber,
            string ccv, string expirationDate, bool isAdvance, string[] accounts)
        {
            // DateTime.Parse follows the current culture and throws on text it cannot read; only
            // the month and year are kept.
            var expDate = DateTime.Parse(expirationDate);

            // Amounts holds exactly one value, parsed with decimal.Parse, however many entries
            // accounts has. Text that does not parse throws FormatException before anything is
            // sent.
            var request = new AddPaymentReq
            {
                Accounts = accounts,
                Amounts = [decimal.Parse(amount)],
                CardNumber = cardNumber,
                Cvv = ccv,
                IsAdvance = isAdvance,
                Month = (short)expDate.Month,
                Year = (short)expDate.Year,
            };
            var result = await apiClient.Post<AddPaymentReq, PaymentDoneDto>("/payment/add-payment", request);

            // First throws when the response carries no confirmation.
            return result.Data.First();
        }
    }
}
