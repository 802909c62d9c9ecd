/*
 * Keeps the account list and token in process-wide static properties, which start as empty values
 * instead of null.
 */
using CYROTRA.App.Core.DTOs.Common;
namespace CYROTRA.App.Core.Shared.SesionManager;
public sealed class SessionInfo
{
    public static IReadOnlyList<AccountDto> AccountInfo { get; set; } = Array.Empty<AccountDto>();
    public static string Token { get; set; } = string.Empty;
}
