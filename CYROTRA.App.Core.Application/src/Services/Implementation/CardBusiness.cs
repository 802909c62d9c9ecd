/*
 * Manages the customer's saved cards: it checks the card form fields, and adds, lists, deletes and
 * confirms cards through the card API. The Validate methods return a message or null for one field
 * each. The IsValid methods combine them, so a whole form can be checked before AddCard or
 * ValidateCard is called. Neither AddCard nor ValidateCard runs these checks itself.
 */
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.Application.Utils;
using CYROTRA.App.Core.DTOs.Common;
using CYROTRA.App.Core.DTOs.Requests;
using CYROTRA.App.Core.DTOs.Transport;
using CYROTRA.App.Core.Domain.DataInterfaces;
using CYROTRA.App.Core.Domain.Models;
using CYROTRA.App.Core.Shared;
using Microsoft.Extensions.Configuration;

namespace CYROTRA.App.Core.Application.Services.Implementation
{
    public class CardBusiness : BaseBusiness, ICardBusiness
    {
        public CardBusiness(IApiClient apiClient, IConfiguration configuration) : base(apiClient, configuration) { }

        public string? ValidateName(string? field)
        {
            return Validator.RequiredField(field);
        }
        public string? ValidateNumber(string? field)
        {
            return Validator.RequiredField(field);
        }
        public string? ValidateCreditCardNumber(string? field)
        {
            // Presence is checked before the card pattern, so an empty field gets the required
            // message, not the invalid-card one.
            return Validator.RequiredField(field) ?? Validator.ValidateCreditCardNumber(field);
        }
        public string? ValidateAlias(string? field)
        {
            return Validator.RequiredField(field);
        }
        public string? ValidateDate(string? field)
        {
            return Validator.RequiredField(field);
        }
        public string? ValidateCcv(string? field)
        {
            // ValidateMinLength passes only when the length is greater than 2, so "12" fails and
            // "123" passes.
            return Validator.RequiredField(field) ?? Validator.ValidateMinLength(field, 2);
        }
        public bool IsValidNewCard(string name, string number, string alias, string date, string ccv)
        {
            // Uses ValidateCreditCardNumber, not ValidateNumber, so the number must also match the
            // card pattern. The && chain stops at the first field that fails.
            return ValidateName(name) == null &&
                ValidateCreditCardNumber(number) == null &&
                ValidateAlias(alias) == null &&
                ValidateDate(date) == null &&
                ValidateCcv(ccv) == null;
        }
        public async Task DeleteCard(string cardNumber)
        {
            var queryParameters = new Dictionary<string, string>
            {
                { "cardNumber", cardNumber }
            };

            // The card number is sent as a query parameter of the delete request.
            await apiClient.Delete("/card/delete-card", queryParameters);
        }

        public async Task AddCard(string name, string number, string alias, string date, string ccv)
        {
            // DateTime.Parse uses the current culture and throws FormatException on text it cannot
            // read. Only the month and year of the result are sent, so the day is dropped.
            var dateTime = DateTime.Parse(date);

            var request = new AddCreditCardReq
            {
                NameOnCard = name,
                Number = number,
                Alias = alias,
                Cvv = ccv,
                Month = (short)dateTime.Month,
                Year = (short)dateTime.Year,
            };

            await apiClient.Post<AddCreditCardReq, string>("/card/add-card", request);
        }

        public async Task<List<CreditCardDto>> GetCards()
        {
            var result = await apiClient.Get<CreditCardDto>("/card", new Dictionary<string, string> { });

            return result.Data;
        }

        public async Task ValidateCard(string number, string validationCode)
        {
            var request = new ValidateCardReq
            {
                Number = number,
                ValidationCode = validationCode
            };

            await apiClient.Put<ValidateCardReq, string>($"/card/validate-card", request);
        }
        public string? ValidateCode(string? field)
        {
            return Validator.RequiredField(field);
        }

        public bool IsValidCode(string code)
        {
            return ValidateCode(code) == null;
        }

        /// <summary>
        /// Checks only the expiry date and the ccv, not the name, number or alias that
        /// IsValidNewCard also checks.
        /// </summary>
        public bool IsValidReciewCard(string date, string ccv)
        {
            return ValidateDate(date) == null &&
                ValidateCcv(ccv) == null;
        }
    }
}
