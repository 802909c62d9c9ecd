/*
 * Picks an account and a month and opens InvoicesDetailViewModel with them. Accounts are loaded
 * through GetContractCommand every time the page initializes. They come from GetLocalAccounts if
 * that has entries, and otherwise from the account business, sorted by SupplyId. The Account and
 * Month setters each recompute BtnIsEnabled from both values. OnDisappearing clears both
 * selections, which leaves the button disabled.
 */
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.DTOs.Common;
using CYROTRA.App.Maui.ViewModel.Base;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;


namespace CYROTRA.App.Maui.ViewModel.ViewModels;

public sealed class InvoicesViewModel : BaseViewModel
{
    private readonly IAccountBusiness _accountBusiness = Ioc.Default.GetRequiredService<IAccountBusiness>();

    public InvoicesViewModel()
    {
        GetContractCommand = new AsyncRelayCommand(GetAccounts);
        NavigateToDetailInvoicesCommand = new AsyncRelayCommand(NavigateToDetailInvoices);
        // The combo stays disabled until a load finds at least one account.
        ComboEnabled = false;
    }


    private ObservableCollection<AccountComboDto>? _accountList;
    public ObservableCollection<AccountComboDto>? AccountList
    {
        get => _accountList;
        set => SetProperty(ref _accountList, value);
    }

    private bool _comboEnabled;
    public bool ComboEnabled
    {
        get => _comboEnabled;
        set => SetProperty(ref _comboEnabled, value);
    }

    private AccountComboDto? _account;
    public AccountComboDto? Account
    {
        get => _account;
        set
        {
            SetProperty(ref _account, value);
            // The button needs both an account and a month.
            BtnIsEnabled = value is not null && Month is not null;
        }
    }

    private MonthIntervalComboDto? _month;
    public MonthIntervalComboDto? Month
    {
        get => _month;
        set
        {
            SetProperty(ref _month, value);
            // Mirrors the Account setter, so the order in which the two are chosen does not
            // matter.
            BtnIsEnabled = value is not null && Account is not null;
        }
    }


    /// <summary>
    /// Optiene los contratos del cliente
    /// </summary>
    private async Task GetAccounts()
    {
        await HandlingError(async () =>
        {
            // A null local result becomes an empty collection, so the check below falls through to
            // the remote load.
            AccountList = BaseViewModel.GetLocalAccounts() ?? new ObservableCollection<AccountComboDto>();
            if (AccountList != null && AccountList.Any())
            {
                ComboEnabled = AccountList.Any();
                return;
            }
            // Each returned item is wrapped in an AccountComboDto and sorted ascending by
            // SupplyId, so supply ids 7, 3, 5 are listed as 3, 5, 7.
            var list = await _accountBusiness.GetAccounts();
            AccountList = new ObservableCollection<AccountComboDto>(
                list.Select(c => new AccountComboDto()
                {
                    Info = c
                }).OrderBy(x => x.Info.SupplyId));
            ComboEnabled = AccountList.Any();
        });
    }
    /// <summary>
    /// Navega al detalle de las facturas
    /// </summary>
    private async Task NavigateToDetailInvoices()
    {
        // InvoicesDetailViewModel takes this DTO in its OnInitializeAsync and assigns the account
        // and month from it, which starts its invoice load.
        await NavigationService.NavigateToAsync<InvoicesDetailViewModel>(true, true, new AccountMonthDto()
        {
            Account = Account,
            Month = Month,
        });
    }


    public override async Task OnInitializeAsync(object? parameter)
    {
        // No check is made for an already-loaded list, so accounts are fetched again on every
        // initialization.
        await GetContractCommand.ExecuteAsync(null!);
    }

    public override void OnDisappearing()
    {
        // Clearing both selections sets BtnIsEnabled to false through the setters.
        Account = null;
        Month = null;
        base.OnDisappearing();
    }



    public IAsyncRelayCommand GetContractCommand { get; }
    public IAsyncRelayCommand NavigateToDetailInvoicesCommand { get; }
}
