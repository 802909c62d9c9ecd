/*
 * Files service requests for an account and lists the service types the user can choose from.
 * isValidServiceRequest checks the same inputs that AddServiceRequest posts, and AddServiceRequest
 * itself checks nothing before sending. Phone checking comes from BasePhoneBusiness.
 */
using CYROTRA.App.Core.Application.Utils;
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
    public class ServiceBusiness : BasePhoneBusiness, IServiceBusiness
    {

        public ServiceBusiness(IApiClient apiClient, IConfiguration configuration) : base(apiClient, configuration) { }

        public async Task AddServiceRequest(string account, string description, string phone,
            long? serviceType)
        {
            // serviceType is unwrapped by a cast to int, which throws InvalidOperationException
            // when it is null.
            var request = new AddServiceReq
            {
                Account = account,
                Phone = phone,
                Description = description,
                ServiceType = (int)serviceType!
            };
            await apiClient.Post<AddServiceReq, string>("/support/add-service", request);
        }

        public async Task<List<ServiceTypeDto>> GetServiceTypes()
        {
            var result = await apiClient.Get<ServiceTypeDto>($"/support/service-types", new Dictionary<string, string> { });

            return result.Data;
        }

        public bool isValidServiceRequest(string account, string description,
            string phone, long? serviceType)
        {
            // A null serviceType fails the > 0 check just as 0 does. The account must contain a
            // non-whitespace character, and the description and phone checks run first.
            return ValidateDescription(description) == null && ValidatePhone(phone) == null && !string.IsNullOrWhiteSpace(account) && serviceType > 0L;
        }

        /// <summary>
        /// Passes only for text longer than 9 characters. Shorter text gets an empty message, which
        /// is not null, so the check still fails.
        /// </summary>
        public string? ValidateDescription(string? field)
            => Validator.RequiredField(field) ?? Validator.ValidateMinLength(field, 9);
    }


}
