/*
 * Named group whose accounts sit in an ObservableCollection, which raises change notifications.
 */
using System.Collections.ObjectModel;
using CYROTRA.App.Core.DTOs.Common;

namespace CYROTRA.App.Core.DTOs.Transport;

public class GroupInfo
{
    public string Name { get; set; }
    public ObservableCollection<AccountDto> AccountList { get; set; }
}
