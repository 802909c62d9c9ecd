/*
 * Lists failure types, and validates and submits a failure report for an account with a
 * description, a phone and an optional type. Phone validation comes from IPhoneBusiness.
 */
using CYROTRA.App.Core.DTOs.Transport;

namespace CYROTRA.App.Core.Application.Services.Interfaces;

public interface IFailureBusiness : IPhoneBusiness
{
    string? ValidateDescription(string field);

    bool isValidFailureRequest(string account, string description, string phone, long? failureType);

    Task AddFailureRequest(string account, string description, string phone, long? failureType);

    Task<List<FaultTypeDto>> GetFailureTypes();
}
