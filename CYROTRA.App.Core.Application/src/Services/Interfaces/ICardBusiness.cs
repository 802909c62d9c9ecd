/*
 * Lists, deletes, adds and validates saved credit cards, with a code used for validation. Its
 * per-field validators return a nullable message, and its boolean checks cover a full new card,
 * date and CCV only, or a code alone.
 */
using CYROTRA.App.Core.DTOs.Transport;

namespace CYROTRA.App.Core.Application.Services.Interfaces;

public interface ICardBusiness
{
    Task<List<CreditCardDto>> GetCards();

    Task DeleteCard(string cardNumber);

    Task ValidateCard(string number, string validationCode);

    string? ValidateName(string field);

    string? ValidateNumber(string field);

    string? ValidateCreditCardNumber(string field);

    string? ValidateAlias(string field);

    string? ValidateDate(string field);

    string? ValidateCcv(string field);

    string? ValidateCode(string field);

    Task AddCard(string name, string number, string alias, string date, string ccv);
    bool IsValidNewCard(string name, string number, string alias, string date, string ccv);
    bool IsValidReciewCard(string date, string ccv);
    bool IsValidCode(string code);
}
