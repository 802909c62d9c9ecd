/*
 * A named group with the accounts that belong to it.
 */
using System.Collections.Generic;

namespace CYROTRA.App.Core.DTOs.Common;

public class GroupContractDto
{
    public string Group { get; set; }
    public List<AccountDto> Accounts { get; set; }
}
