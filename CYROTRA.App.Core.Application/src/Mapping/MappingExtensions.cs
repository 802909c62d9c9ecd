/*
 * Converts a pending-invoice transport DTO into its view bindable. A null DTO gives null, a null
 * account or type becomes an empty string, and every other field is copied as it is.
 */
using CYROTRA.App.Core.Application.ViewBindables;
using CYROTRA.App.Core.DTOs.Transport;

namespace CYROTRA.App.Core.Application.Mapping;

public static class MappingExtensions
{
    public static PendingInvoiceBindable? ToBindable(this PendingInvoiceDto dto)
    {
        if (dto == null)
            return null;

        return new PendingInvoiceBindable
        {
            Number = dto.Number,
            Date = dto.Date,
            DueDate = dto.DueDate,
            Amount = dto.Amount,
            Consumption = dto.Consumption,
            Pending = dto.Pending,
            Account = dto.Account ?? string.Empty,
            Type = dto.Type ?? string.Empty
        };
    }
}
