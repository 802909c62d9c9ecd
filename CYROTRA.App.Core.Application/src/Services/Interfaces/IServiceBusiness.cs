/*
 * Lists service types, and validates and submits a service request for an account with a
 * description, a phone and an optional type. Phone validation comes from IPhoneBusiness.
 */
using CYROTRA.App.Core.DTOs.Transport;

namespace CYROTRA.App.Core.Application.Services.Interfaces;

public interface IServiceBusiness : IPhoneBusiness
{
    string? ValidateDescription(string field);

    bool isValidServiceRequest(string account, string description, string phone, long? serviceType);

    Task AddServiceRequest(string account, string description, string phone, long? serviceType);

    Task<List<ServiceTypeDto>> GetServiceTypes();
}
