/*
 * Declares a REST client contract. The write-only BaseUrl and BearerToken properties configure it,
 * and every verb method except the untyped Delete returns a RestApiResponse of the received type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using CYROTRA.App.Core.Domain.Models;

namespace CYROTRA.App.Core.Domain.DataInterfaces
{
    public interface IApiClient
    {
        string BaseUrl { set; }

        string? BearerToken { set; }

        Task<RestApiResponse<TReceive>> Post<TSend, TReceive>(string url, TSend dato, bool? isLogin = null);

        Task<RestApiResponse<TReceive>> Get<TReceive>(string url, IDictionary<string, string> parameters);

        Task<RestApiResponse<TReceive>> Put<TSend, TReceive>(string url, TSend dato);

        Task Delete(string url, IDictionary<string, string> parameters);

        /// <summary>
        /// This overload sends a typed body rather than a parameter dictionary.
        /// </summary>
        Task<RestApiResponse<TReceive>> Delete<TSend, TReceive>(string url, TSend data);
    }
}
