/*
 * Reads a customer's invoices: the history of one account over a number of months, the pending
 * invoices shaped for the view, and the file of a single invoice.
 */
using CYROTRA.App.Core.Application.Mapping;
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.Application.ViewBindables;
using CYROTRA.App.Core.DTOs.Common;
using CYROTRA.App.Core.DTOs.Requests;
using CYROTRA.App.Core.DTOs.Transport;
using CYROTRA.App.Core.Domain.DataInterfaces;
using CYROTRA.App.Core.Domain.Models;
using CYROTRA.App.Core.Shared;
using Microsoft.Extensions.Configuration;

namespace CYROTRA.App.Core.Application.Services.Implementation
{
    public class InvoiceBusiness : BaseBusiness, IInvoiceBusiness
    {

        public InvoiceBusiness(IApiClient apiClient, IConfiguration configuration) : base(apiClient, configuration) { }

        public async Task<List<InvoiceDto>> GetInvoices(string account, int months)
        {
            // account and months go into the path; the query dictionary is empty.
            var result = await apiClient.Get<InvoiceDto>($"/invoice/{account}/{months}", new Dictionary<string, string> { });

            return result.Data;
        }

        public async Task<List<PendingInvoiceBindable>> GetPendingInvoices()
        {
            var result = await apiClient.Get<PendingInvoiceDto>($"/invoice/pending", new Dictionary<string, string> { });

            // Each pending DTO is converted with ToBindable, so the view gets objects with a
            // selection state and a days-to-pay text.
            return result.Data.Select(dto => dto.ToBindable()).ToList();
        }

        public async Task<byte[]> DownloadInvoice(string account, string number)
        {
            var queryParameters = new Dictionary<string, string>
            {
                { "account",  account! },
                { "number",  number! }
            };

            var result = await apiClient.Get<byte[]>($"/invoice/download", queryParameters);

            // The file is the first element of the response data; an empty list makes the indexer
            // throw ArgumentOutOfRangeException.
            return result.Data[0];
        }
    }
}
