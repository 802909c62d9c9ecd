/*
 * Shapes an API reply as a success flag, optional lists of data and messages, and a notification
 * type.
 */
using System.Collections.Generic;
using CYROTRA.App.Infrastructure.Shared.Enums;

namespace CYROTRA.App.Core.Domain.Models
{
    public interface IRestApiResponse<T>
    {
        bool Result { get; set; }
        List<T>? Data { get; set; }
        List<string>? Messages { get; set; }
        NotificationsEnum NotificationType { get; set; }
    }

}
