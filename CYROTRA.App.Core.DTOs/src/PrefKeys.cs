/*
 * String constants that name the current and the old FCM token preference entries.
 */
namespace CYROTRA.App.Core.DTOs
{
    public class PrefKeys
    {
        public const string FCM_OLD_TOKEN = "FCMOldToken";
        public const string FCM_TOKEN = "FCMToken";
    }
}
