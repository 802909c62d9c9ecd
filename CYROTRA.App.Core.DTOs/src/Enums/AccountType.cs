/*
 * No member has value 0, so default(AccountType) is an unnamed value.
 */
namespace CYROTRA.App.Core.DTOs.Enums
{
    public enum AccountType
    {
        Prepago = 1,
        Postpago = 2
    }
}
