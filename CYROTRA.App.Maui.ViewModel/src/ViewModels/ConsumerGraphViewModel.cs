/*
 * Shows the user's accounts and groups them into named groups built from each account's Group
 * value, with popups to rename an account alias and to create, rename, delete or inspect a group.
 * Data comes from IAccountBusiness through LoadDataAsync, which fills AccountList and then
 * rebuilds GroupList from it, so every change that touches the server ends with a reload.
 * IsEditGroup is shared state that decides whether CreateGroupCommand creates or renames a group,
 * and whether choosing a group opens its popup. IsGraphic lets the view skip one reload when it
 * initializes again after the detail page was opened.
 */
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.DTOs.Common;
using CYROTRA.App.Core.DTOs.Transport;
using CYROTRA.App.Maui.ViewModel.Base;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;

namespace CYROTRA.App.Maui.ViewModel.ViewModels;

public sealed class ConsumerGraphViewModel : BaseViewModel
{
    /// <summary>
    /// Both services come from Ioc.Default, so they must be registered before this view model is
    /// built, since GetRequiredService throws otherwise. InitVariables runs last and sets the
    /// starting popup state and texts.
    /// </summary>
    public ConsumerGraphViewModel()
    {
        _accountBusiness = Ioc.Default.GetRequiredService<IAccountBusiness>();
        _groupBusiness = Ioc.Default.GetRequiredService<IGroupBusiness>();

        OpenPopupContractCommand = new RelayCommand<AccountDto>(OpenContractPopup);
        ClosePopupContractCommand = new RelayCommand(() => PopupContractIsOpen = false);
        EditContractCommand = new AsyncRelayCommand(EditContract);
        OpenEditGroupCommand = new RelayCommand<GroupContractDto>(OpenEditGroup);
        OpenCreateGroupCommand = new RelayCommand(OpenCreateGroup);
        CreateGroupCommand = new AsyncRelayCommand(CreateGroup);
        DeleteGroupCommand = new AsyncRelayCommand<GroupContractDto>(DeleteGroup);
        CloseAddGroupCommand = new RelayCommand(CloseAddGroup);
        NavigateDetailCommand = new AsyncRelayCommand<AccountDto>(NavigateToDetail);
        OpenSelectedGroupCommand = new RelayCommand<GroupContractDto>(OpenSelectedGroup);
        CloseSelectedGroupCommand = new RelayCommand(() => PopupSelectedGroupIsOpen = false);
        InitVariables();
    }

    #region Variables

    private readonly IAccountBusiness _accountBusiness;
    private readonly IGroupBusiness _groupBusiness;

    /// <summary>
    /// Stays null until the first LoadDataAsync call finishes, which is why CreateGroup checks it
    /// first.
    /// </summary>
    private ObservableCollection<AccountDto> _accountList;
    public ObservableCollection<AccountDto> AccountList
    {
        get => _accountList;
        set => SetProperty(ref _accountList, value);
    }

    private ObservableCollection<GroupContractDto> _groupList;
    public ObservableCollection<GroupContractDto> GroupList
    {
        get => _groupList;
        set => SetProperty(ref _groupList, value);
    }
    private ObservableCollection<AccountDto> _selectedGroupAccounts;
    public ObservableCollection<AccountDto> SelectedGroupAccounts
    {
        get => _selectedGroupAccounts;
        set => SetProperty(ref _selectedGroupAccounts, value);
    }

    private bool _popupContractIsOpen;
    public bool PopupContractIsOpen
    {
        get => _popupContractIsOpen;
        set => SetProperty(ref _popupContractIsOpen, value);
    }

    private bool _addGroupIsOpen;
    public bool AddGroupIsOpen
    {
        get => _addGroupIsOpen;
        set => SetProperty(ref _addGroupIsOpen, value);
    }

    private string _textCreateEditGroup;
    public string TextCreateEditGroup
    {
        get => _textCreateEditGroup;
        set => SetProperty(ref _textCreateEditGroup, value);
    }

    private bool _isEditGroup;
    public bool IsEditGroup
    {
        get => _isEditGroup;
        set => SetProperty(ref _isEditGroup, value);
    }

    private string _groupName;
    public string GroupName
    {
        get => _groupName;
        // Every assignment updates both validation flags, including the resets to empty in
        // OpenCreateGroup, EditGroup and OnInitializeAsync. For example, "" gives
        // HasErrorGroupName true and BtnIsEnabled false, while "Casa" gives false and true.
        set
        {
            SetProperty(ref _groupName, value);
            HasErrorGroupName = string.IsNullOrEmpty(value);
            BtnIsEnabled = !string.IsNullOrEmpty(_groupName);
        }
    }

    private GroupContractDto _selectedGroup;
    public GroupContractDto SelectedGroup
    {
        get => _selectedGroup;
        // The value must not be null because its Accounts are read. The selected-group popup opens
        // only when not in edit mode, and SelectedGroupAccounts gets a new collection built from
        // the group's accounts.
        set
        {
            SetProperty(ref _selectedGroup, value);
            PopupSelectedGroupIsOpen = !IsEditGroup;
            SelectedGroupAccounts = new ObservableCollection<AccountDto>(_selectedGroup.Accounts);
        }
    }

    /// <summary>
    /// Set to true just before navigating to the detail page. OnInitializeAsync then skips one
    /// reload and clears it again.
    /// </summary>
    private bool _isGraphic;
    public bool IsGraphic
    {
        get => _isGraphic;
        set => SetProperty(ref _isGraphic, value);
    }

    private bool _popupSelectedGroupIsOpen;
    public bool PopupSelectedGroupIsOpen
    {
        get => _popupSelectedGroupIsOpen;
        set => SetProperty(ref _popupSelectedGroupIsOpen, value);
    }

    private AccountDto _selectedAccount;
    public AccountDto SelectedAccount
    {
        get => _selectedAccount;
        set => SetProperty(ref _selectedAccount, value);
    }

    private string _contractAlias;
    public string ContractAlias
    {
        get => _contractAlias;
        set => SetProperty(ref _contractAlias, value);
    }

    /// <summary>
    /// Holds the alias as it was when the popup opened, so EditContract can skip the server call
    /// when nothing changed.
    /// </summary>
    private string _oldAliasContract;
    public string OldAliasContract
    {
        get => _oldAliasContract;
        set => SetProperty(ref _oldAliasContract, value);
    }

    private string _groupPopupPrompt;
    public string GroupPopupPrompt
    {
        get => _groupPopupPrompt;
        set => SetProperty(ref _groupPopupPrompt, value);
    }

    private string _groupPopupTitle;
    public string GroupPopupTitle
    {
        get => _groupPopupTitle;
        set => SetProperty(ref _groupPopupTitle, value);
    }

    private bool _hasErrorGroupName;
    public bool HasErrorGroupName
    {
        get => _hasErrorGroupName;
        set
        {
            SetProperty(ref _hasErrorGroupName, value);
        }
    }

    private string _errorGroupName;
    public string ErrorGroupName
    {
        get => _errorGroupName;
        set => SetProperty(ref _errorGroupName, value);
    }

    #endregion

    #region Methods

    private void InitVariables()
    {
        PopupContractIsOpen = false;
        AddGroupIsOpen = false;
        TextCreateEditGroup = "Crear";
        ErrorGroupName = "Requerido *";
    }

    /// <summary>
    /// Replaces AccountList with a new collection and then rebuilds GroupList from it. If the
    /// exception message equals the session-ended text exactly, the message is shown and the user
    /// is logged out. Any other exception only shows its message. IsBusy is cleared in finally on
    /// every path.
    /// </summary>
    private async Task LoadDataAsync()
    {
        IsBusy = true;
        try
        {
            var accountList = await _accountBusiness.GetAccounts();
            AccountList = new ObservableCollection<AccountDto>(accountList);

            if (AccountList == null)
            {
                await MessageService.ShowMessage(ResourcesVm.TittleAtention, "No hay contratos asociados.", ResourcesVm.ButtonOk);
                return;
            }

            CreateListGroups();
        }
        catch (Exception ex)
        {
            IsBusy = false;
            if (ex.Message.Equals("La sesión ha finalizado"))
            {
                await MessageService.ShowMessage(ResourcesVm.TittleAtention, ex.Message, ResourcesVm.ButtonOk);
                LogoutCommand.Execute(null);
                return;
            }

            await MessageService.ShowMessage(ResourcesVm.TittleAtention, ex.Message, ResourcesVm.ButtonOk);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Accounts with a null or empty Group are left out. The rest are grouped by exact Group value
    /// and sorted by name. For example, accounts A and B in "Casa" and C with no group give one
    /// entry, "Casa", holding A and B.
    /// </summary>
    private void CreateListGroups()
    {
        var groups = AccountList
            .Where(a => !string.IsNullOrEmpty(a.Group))
            .GroupBy(a => a.Group)
            .Select(g => new GroupContractDto
            {
                Group = g.Key,
                Accounts = g.ToList()
            })
            .OrderBy(g => g.Group);

        GroupList = new ObservableCollection<GroupContractDto>(groups);
    }

    /// <summary>
    /// Does nothing beyond a message when the accounts are not loaded, and returns silently when
    /// the name is empty. In edit mode the work goes to EditGroup. Otherwise the name and the
    /// ungrouped accounts go to SelectContractViewModel, and after that navigation completes
    /// GroupList is rebuilt from AccountList as it stands.
    /// </summary>
    private async Task CreateGroup()
    {
        if (AccountList == null)
        {
            IsBusy = false;
            await MessageService.ShowMessage(ResourcesVm.TittleAtention, "No hay contratos asociados.", ResourcesVm.ButtonOk);
            return;
        }

        if (string.IsNullOrEmpty(GroupName))
        {
            return;
        }

        IsBusy = true;
        try
        {
            if (IsEditGroup)
            {
                await EditGroup();
                return;
            }

            AddGroupIsOpen = false;
            // Only accounts that have no group yet are offered for the new group.
            var accounts = AccountList.Where(x => string.IsNullOrEmpty(x.Group)).ToList();
            var groupInfo = new GroupInfo
            {
                Name = GroupName,
                AccountList = new ObservableCollection<AccountDto>(accounts)
            };

            await NavigationService.NavigateToAsync<SelectContractViewModel>(true, true, groupInfo);
            CreateListGroups();
        }
        catch (Exception ex)
        {
            if (ex.Message.Equals("La sesión ha finalizado"))
            {
                await MessageService.ShowMessage(ResourcesVm.TittleAtention, ex.Message, ResourcesVm.ButtonOk);
                LogoutCommand.Execute(null);
                return;
            }

            await MessageService.ShowMessage(ResourcesVm.TittleAtention, ex.Message, ResourcesVm.ButtonOk);
        }
        finally
        {
            // Runs on the edit path too, so the name popup is closed after EditGroup returns.
            AddGroupIsOpen = false;
            IsBusy = false;
        }
    }

    /// <summary>
    /// A rename is done as a delete of the old group followed by a create under the new name, both
    /// using the same SupplyIds. If the create throws, the delete has already been sent and the
    /// catch shows the message.
    /// </summary>
    private async Task EditGroup()
    {
        if (SelectedGroup == null)
            return;

        IsBusy = true;

        try
        {
            if (SelectedGroup == null)
            {
                return;
            }

            // The ids are taken before the group's name is changed, so the delete and the create
            // cover the same accounts.
            var ids = SelectedGroup.Accounts.Select(a => a.SupplyId).ToList();

            //Delete the group before edit
            await _groupBusiness.DeleteGroup(ids, SelectedGroup.Group);
            // The new name is written after the delete, so the old group is removed and the new
            // one created.
            SelectedGroup.Group = GroupName;
            await _groupBusiness.CreateGroup(ids, SelectedGroup.Group);

            //Load this account another time and create list groups
            await LoadDataAsync();

            // IsBusy is set to false before the success message is awaited.
            IsBusy = false;
            await MessageService.ShowMessage(ResourcesVm.TittleAtention, "Grupo actualizado con éxito.", ResourcesVm.ButtonOk);
            AddGroupIsOpen = false;
            // Setting the name to empty also sets HasErrorGroupName to true and disables the
            // button through the GroupName setter.
            GroupName = string.Empty;
            IsEditGroup = false;
        }
        catch (Exception ex)
        {
            IsBusy = false;
            if (ex.Message.Equals("La sesión ha finalizado"))
            {
                await MessageService.ShowMessage(ResourcesVm.TittleAtention, ex.Message, ResourcesVm.ButtonOk);
                LogoutCommand.Execute(null);
                return;
            }

            await MessageService.ShowMessage(ResourcesVm.TittleAtention, ex.Message, ResourcesVm.ButtonOk);
        }
        finally
        {
            IsBusy = false;
            // Always closes the selected-group popup, whether the rename worked or not.
            PopupSelectedGroupIsOpen = false;
        }
    }

    /// <summary>
    /// Both alias fields start out equal, so confirming without typing anything counts as no
    /// change.
    /// </summary>
    private void OpenContractPopup(AccountDto parameter)
    {
        SelectedAccount = parameter;
        OldAliasContract = parameter.Alias;
        ContractAlias = parameter.Alias;
        PopupContractIsOpen = true;
    }

    /// <summary>
    /// Runs inside the base HandlingError. For example, with the old alias "Casa", confirming
    /// "Casa" only closes the popup, while "Oficina" calls UpdateAccountAlias with the account's
    /// SupplyId, closes the popup and reloads.
    /// </summary>
    private async Task EditContract()
    {
        await HandlingError(async () =>
        {
            if (ContractAlias.Equals(OldAliasContract))
            {
                PopupContractIsOpen = false;
                return;
            }

            await _accountBusiness.UpdateAccountAlias(SelectedAccount.SupplyId, ContractAlias);
            PopupContractIsOpen = false;
            await LoadDataAsync();
        });
    }

    /// <summary>
    /// Closes the group popup and sets IsGraphic, so the next OnInitializeAsync does not reload the
    /// data.
    /// </summary>
    private async Task NavigateToDetail(AccountDto parameter)
    {
        PopupSelectedGroupIsOpen = false;
        IsBusy = true;
        IsGraphic = true;
        await NavigationService.NavigateToAsync<ConsumerGraphDetailViewModel>(true, true, parameter);
        IsBusy = false;
    }

    /// <summary>
    /// IsEditGroup is set before SelectedGroup, so the setter keeps the selected-group popup
    /// closed. The current name is filled in, which enables the button, and CreateGroup will then
    /// send the confirm to EditGroup.
    /// </summary>
    private void OpenEditGroup(GroupContractDto parameter)
    {
        IsEditGroup = true;
        PopupSelectedGroupIsOpen = false;
        SelectedGroup = parameter;
        TextCreateEditGroup = "Confirmar";
        GroupPopupTitle = "EDITAR GRUPO";
        GroupPopupPrompt = "Digíte el nombre del grupo";
        GroupName = parameter.Group;
        AddGroupIsOpen = true;
    }

    private void OpenCreateGroup()
    {
        IsEditGroup = false;
        GroupName = string.Empty;
        BtnIsEnabled = !string.IsNullOrEmpty(GroupName);
        TextCreateEditGroup = "Crear";
        GroupPopupTitle = "CREAR NUEVO GRUPO";
        GroupPopupPrompt = "Digíte el nombre del nuevo grupo";
        AddGroupIsOpen = true;
    }

    /// <summary>
    /// Nothing happens if the user cancels. Otherwise the group is deleted by its accounts'
    /// SupplyIds and name, and the data is reloaded.
    /// </summary>
    private async Task DeleteGroup(GroupContractDto parameter)
    {
        if (!await MessageService.ShowConfirmation(ResourcesVm.TittleAtention, $"¿Seguro que desea eliminar el grupo: {parameter.Group}?", ResourcesVm.ButtonCancel, ResourcesVm.ButtonAccept))
        {
            return;
        }

        await HandlingError(async () =>
        {
            var ids = parameter.Accounts.Select(a => a.SupplyId).ToList();
            await _groupBusiness.DeleteGroup(ids, parameter.Group);
            //Load this account another time and create list groups
            await LoadDataAsync();
        });
    }

    /// <summary>
    /// The popup opens only when no edit is in progress. The SelectedGroup setter sets the same
    /// flag again.
    /// </summary>
    private void OpenSelectedGroup(GroupContractDto parameter)
    {
        PopupSelectedGroupIsOpen = !IsEditGroup;
        SelectedGroup = parameter;
    }

    /// <summary>
    /// Clears edit mode, so a later group choice opens its popup and CreateGroup creates again.
    /// </summary>
    private void CloseAddGroup()
    {
        IsEditGroup = false;
        AddGroupIsOpen = false;
    }

    /// <summary>
    /// The name field is cleared each time. The data is reloaded unless IsGraphic is set, and the
    /// flag is then cleared, so only one reload is skipped.
    /// </summary>
    public override async Task OnInitializeAsync(object parameter)
    {
        GroupName = string.Empty;

        if (!IsGraphic)
        {
            await LoadDataAsync();
        }

        IsGraphic = false;
    }

    public override void OnDisappearing()
    {
        // Calls the view model's Dispose before the base handler runs.
        Dispose();
        base.OnDisappearing();
    }

    #endregion

    #region Commands

    public IRelayCommand OpenCreateGroupCommand { get; }
    public IRelayCommand CloseAddGroupCommand { get; }
    public IAsyncRelayCommand CreateGroupCommand { get; }
    public IRelayCommand OpenEditGroupCommand { get; }
    public IAsyncRelayCommand EditContractCommand { get; }
    public IAsyncRelayCommand DeleteGroupCommand { get; }
    public IAsyncRelayCommand NavigateDetailCommand { get; }
    public IRelayCommand OpenPopupContractCommand { get; }
    public IRelayCommand ClosePopupContractCommand { get; }
    public IRelayCommand OpenSelectedGroupCommand { get; }
    public IRelayCommand CloseSelectedGroupCommand { get; }

    #endregion
}
