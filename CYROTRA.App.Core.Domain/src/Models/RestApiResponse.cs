/*
 * An API reply holding a success flag, items of type T, messages and a notification kind; both
 * lists start empty, though either may be set to null.
 */
using System.Collections.Generic;
using CYROTRA.App.Infrastructure.Shared.Enums;

namespace CYROTRA.App.Core.Domain.Models
{
    public class RestApiResponse<T> : IRestApiResponse<T>
    {
        public bool Result { get; set; }
        public List<T>? Data { get; set; } = new();
        public List<string>? Messages { get; set; } = new();
        public NotificationsEnum NotificationType { get; set; }
    }
}
