/*
 * Lists session source kinds from one, so a default zero matches no member.
 */
namespace CYROTRA.App.Core.Shared.Enums;
public enum IdentitySessionSource
{
    Oidc=1,
    ApiKey=2,
    Basic=3,
    AzureAD=4
}
