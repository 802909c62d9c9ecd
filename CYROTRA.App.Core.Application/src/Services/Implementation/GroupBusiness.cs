/*
 * Creates, updates and deletes named groups of supply accounts through the customer API. Each call
 * sends the group name and a list of account ids in the request body. Only the name is checked
 * locally.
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
    public class GroupBusiness : BaseBusiness, IGroupBusiness
    {

        public GroupBusiness(IApiClient apiClient, IConfiguration configuration) : base(apiClient, configuration) { }

        /// <summary>
        /// supplyIds is sent as Accounts without filtering, so any null entries in the list go out
        /// unchanged.
        /// </summary>
        public async Task CreateGroup(List<string?> supplyIds, string groupName)
        {
            var request = new AddGroupReq
            {
                Accounts = supplyIds,
                Name = groupName
            };

            await apiClient.Post<AddGroupReq, string>("/customer/add-group", request);
        }

        public bool IsValidGroup(string groupName)
        {
            // Only the name is checked, so a group with an empty supplyIds list still counts as
            // valid.
            return ValidateGroupName(groupName) == null;
        }

        public string? ValidateGroupName(string? field)
        {
            return Validator.RequiredField(field);
        }
        public async Task DeleteGroup(List<string> supplyIds, string groupName)
        {
            var request = new DeleteGroupReq
            {
                Accounts = supplyIds,
                Name = groupName
            };

            // This Delete sends a request body, unlike the card deletion, which passes its key as
            // a query parameter.
            await apiClient.Delete<DeleteGroupReq, string>("/customer/delete-group", request);
        }
        public async Task EditGroup(List<string?> supplyIds, string groupName)
        {
            var request = new UpdateGroupReq
            {
                Accounts = supplyIds,
                Name = groupName
            };

            // The group name travels in the body together with the new account list, not in the
            // path.
            await apiClient.Put<UpdateGroupReq, string>("/customer/update-group", request);
        }
    }
}
