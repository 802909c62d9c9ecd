/*
 * Validates a group name and creates, edits or deletes a named group, each call taking the supply
 * ids in the group.
 */
namespace CYROTRA.App.Core.Application.Services.Interfaces;

public interface IGroupBusiness
{
    bool IsValidGroup(string groupName);

    string? ValidateGroupName(string field);

    Task CreateGroup(List<string> supplyIds, string groupName);

    Task DeleteGroup(List<string> supplyIds, string groupName);

    Task EditGroup(List<string> supplyIds, string groupName);
}
