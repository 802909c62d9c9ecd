/*
 * Holds one process-wide static flag that any code may read or set.
 */
namespace CYROTRA.App.Core.Shared.Helpers;
public sealed class GlobalVariables
{
	public static bool IsAndroid13 { get; set; }
}
