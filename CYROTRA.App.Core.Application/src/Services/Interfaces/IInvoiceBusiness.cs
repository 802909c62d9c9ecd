/*
 * Lists an account's invoices over a number of months, lists pending invoices as bindables, and
 * downloads a single invoice as bytes.
 */
using CYROTRA.App.Core.DTOs.Transport;
using CYROTRA.App.Core.Application.ViewBindables;

namespace CYROTRA.App.Core.Application.Services.Interfaces;

public interface IInvoiceBusiness
{
    Task<List<InvoiceDto>> GetInvoices(string account, int months);

    Task<List<PendingInvoiceBindable>> GetPendingInvoices();

    Task<byte[]> DownloadInvoice(string account, string number);
}
