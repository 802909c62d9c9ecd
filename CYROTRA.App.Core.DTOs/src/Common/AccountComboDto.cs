/*
 * Account wrapper whose text form is Info.SupplyId; a null Info throws.
 */
namespace CYROTRA.App.Core.DTOs.Common;

public class AccountComboDto
{
    public AccountDto Info { get; set; }

    public override string ToString()
    {
        return Info.SupplyId;
    }
}
