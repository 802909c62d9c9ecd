/*
 * Adds phone validation, on top of the gateway setup from BaseBusiness, for the business classes
 * that take a contact phone.
 */
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.Application.Utils;
using CYROTRA.App.Core.DTOs.Transport;
using CYROTRA.App.Core.Domain.DataInterfaces;
using CYROTRA.App.Core.Shared;
using Microsoft.Extensions.Configuration;

namespace CYROTRA.App.Core.Application.Services.Implementation
{
    public abstract class BasePhoneBusiness : BaseBusiness, IPhoneBusiness
    {
        static string PHONE_REGEX = "^[0-9]{10}$";
        static string INVALID_PHONE = "Teléfono es incorrecto.";

        protected BasePhoneBusiness(IApiClient apiClient, IConfiguration configuration) : base(apiClient, configuration)
        {
        }
        public string? ValidatePhone(string? field) {
            // The required check runs first, so an empty phone gets the required message.
            // Otherwise the value must be exactly ten digits: 5512345678 passes and 55-1234-5678
            // gets INVALID_PHONE.
            return Validator.RequiredField(field) ?? Validator.ValidateRegex(field, PHONE_REGEX, INVALID_PHONE);
        }
    }
}
