/*
 * Defines four short-backed notification kinds numbered from 1, so the default value 0 matches
 * none of them.
 */
namespace CYROTRA.App.Infrastructure.Shared.Enums;

public enum NotificationsEnum : short
{
	Error = 1,
	Warning = 2,
	Success = 3,
	Information = 4,
}
