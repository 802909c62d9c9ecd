/*
 * Files fault reports for an account and lists the fault types the user can choose from.
 * isValidFailureRequest checks the same four inputs that AddFailureRequest sends.
 * AddFailureRequest posts them without checking anything itself.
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
    public class FailureBusiness : BasePhoneBusiness, IFailureBusiness
    {
        public FailureBusiness(IApiClient apiClient, IConfiguration configuration) : base(apiClient, configuration) { }

        public async Task AddFailureRequest(string account, string description, string phone,
            long? failureType)
        {
            // A null failureType makes the cast throw InvalidOperationException, because the
            // null-forgiving operator only silences the compiler. Non-null values are narrowed to
            // short.
            var request = new AddFaultReq
            {
                Account = account,
                Phone = phone,
                Description = description,
                FaultType = (short)failureType!
            };
            await apiClient.Post<AddFaultReq, string>("/support/add-fault", request);
        }

        public async Task<List<FaultTypeDto>> GetFailureTypes()
        {
            var result = await apiClient.Get<FaultTypeDto>("/support/fault-types", new Dictionary<string, string> { });

            return result.Data;
        }

        public bool isValidFailureRequest(string account, string description,
           string phone, long? failureType)
        {
            // A null failureType fails the > 0 check just as 0 does. The description must be
            // longer than 9 characters, the phone must be ten digits and the account must contain
            // a non-whitespace character.
            return ValidateDescription(description) == null && ValidatePhone(phone) == null && !string.IsNullOrWhiteSpace(account) && failureType > 0L;
        }

        /// <summary>
        /// The length must exceed 9, so a 9-character text fails and a 10-character one passes.
        /// </summary>
        public string? ValidateDescription(string? field)
                 => Validator.RequiredField(field) ?? Validator.ValidateMinLength(field, 9);
    }


}
