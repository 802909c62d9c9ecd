/*
 * Loads the accounts for a combo box on first initialization, preferring accounts already held
 * locally and calling the account business service only when none exist. Picking an account
 * enables the navigation button. The command then opens the balance detail view for that account.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.DTOs.Common;
using CYROTRA.App.Maui.ViewModel.Base;
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;

namespace CYROTRA.App.Maui.ViewModel.ViewModels;

public sealed class BalanceViewModel : BaseViewModel
{
    private ObservableCollection<AccountComboDto> _accountList;
    private AccountComboDto? _account;
    private bool _comboBalanceEnabled;
    private readonly IAccountBusiness _accountBusiness = Ioc.Default.GetRequiredService<IAccountBusiness>();
    private bool _isHomePageVisible = true;

    public BalanceViewModel()
    {
        NavigateCommand = new AsyncRelayCommand(NavigateToDetailBalance);
    }

    public ObservableCollection<AccountComboDto> AccountList
    {
        get => _accountList;
        set => SetProperty(ref _accountList, value);
    }

    public AccountComboDto? Account
    {
        get => _account;
        set
        {
            SetProperty(ref _account, value);
            // Clearing the selection to null disables the button, so navigation never starts
            // without an account.
            BtnIsEnabled = _account is not null;
        }
    }

    public bool ComboBalanceEnabled
    {
        get => _comboBalanceEnabled;
        set => SetProperty(ref _comboBalanceEnabled, value);
    }

    private async Task GetAccounts() => await HandlingError(async () =>
    {
        // A null local result becomes an empty list, so the checks below never meet null.
        AccountList = GetLocalAccounts() ?? [];

        if (AccountList?.Any() == true)
        {
            // When local accounts exist, the service is never called.
            ComboBalanceEnabled = AccountList.Any();
            return;
        }

        var accounts = await _accountBusiness.GetAccounts();

        // Each service result is wrapped and sorted by SupplyId, so supplies 3 and 1 are listed as
        // 1, 3.
        AccountList = new ObservableCollection<AccountComboDto>(
            accounts.Select(c => new AccountComboDto { Info = c }).OrderBy(x => x.Info.SupplyId));

        ComboBalanceEnabled = AccountList.Any();
    });

    public override async Task OnInitializeAsync(object parameter)
    {
        // An already filled list is kept, so returning to this page does not reload accounts.
        if (AccountList?.Any() == true)
        {
            return;
        }

        await GetAccounts();
    }


    private async Task NavigateToDetailBalance()
    {
        IsBusy = true;
        // The selected account is the parameter handed to BalanceDetailViewModel.
        await NavigationService.NavigateToAsync<BalanceDetailViewModel>(true, true, Account);
        IsBusy = false;
    }

    public bool IsHomePageVisible
    {
        get => _isHomePageVisible;
        set => SetProperty(ref _isHomePageVisible, value);
    }
}
