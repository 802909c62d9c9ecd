/*
 * Phone validator shared by the user, failure and service contracts.
 */
namespace CYROTRA.App.Core.Application.Services.Interfaces;

public interface IPhoneBusiness
{
    string? ValidatePhone(string field);
}
