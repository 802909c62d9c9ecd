/*
 * Lets the user choose an account and a month, then opens a detail page for that pair. On
 * initialization, accounts are loaded once: first from GetLocalAccounts, and if that gives
 * nothing, from the account business, sorted by SupplyId. The month combo is enabled only after an
 * account is chosen. BtnIsEnabled is recomputed whenever the account or the month changes.
 * Navigation passes both selections in an AccountMonthDto. When the page disappears, the account
 * is cleared and the month is kept.
 */
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.DTOs.Common;
using CYROTRA.App.Maui.ViewModel.Base;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;


namespace CYROTRA.App.Maui.ViewModel.ViewModels;

public sealed class InvoicesQueryViewModel : BaseViewModel
{
    private readonly IAccountBusiness _accountBusiness = Ioc.Default.GetRequiredService<IAccountBusiness>();

    public InvoicesQueryViewModel()
    {
        NavigateToDetailCommand = new AsyncRelayCommand(NavigateToDetail);
        GetContractCommand = new AsyncRelayCommand(GetAccounts);
        // The twelve months are built once per instance and never reloaded.
        MonthList = new ObservableCollection<MonthIntervalComboDto>(GenerateMonthList());
    }

    private ObservableCollection<AccountComboDto>? _accountList;
    public ObservableCollection<AccountComboDto>? AccountList
    {
        get => _accountList;
        set => SetProperty(ref _accountList, value);
    }

    private MonthIntervalComboDto _selectedMonth;
    public MonthIntervalComboDto SelectedMonth
    {
        get => _selectedMonth;
        set
        {
            SetProperty(ref _selectedMonth, value);
            ValidateButtonEnabled();
        }
    }

    private bool _comboEnabled;
    private bool _comboMonthEnabled;
    private AccountComboDto? _account;

    public AccountComboDto? Account
    {
        get => _account;
        set
        {
            SetProperty(ref _account, value);
            // Clearing the account also disables the month combo.
            ComboMonthEnabled = (value is not null);
            ValidateButtonEnabled();
        }
    }
    public bool ComboEnabled
    {
        get => _comboEnabled;
        set => SetProperty(ref _comboEnabled, value);
    }

    public bool ComboMonthEnabled
    {
        get => _comboMonthEnabled;
        set => SetProperty(ref _comboMonthEnabled, value);
    }

    private ObservableCollection<MonthIntervalComboDto> _monthList;
    public ObservableCollection<MonthIntervalComboDto> MonthList
    {
        get => _monthList;
        set => SetProperty(ref _monthList, value);
    }

    /// <summary>
    /// Metodo para validar la activacion del boton, habilitar el boton
    /// </summary>
    private void ValidateButtonEnabled()
    {
        // True only when both are set: an account with no month, or a month with no account, gives
        // false.
        BtnIsEnabled = ((SelectedMonth is not null) && (Account is not null));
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
                // This branch runs only when the list is non-empty, so this sets the combo to
                // true.
                ComboEnabled = AccountList.Any();
                return;
            }
            // Each returned item is wrapped in an AccountComboDto and sorted ascending by
            // SupplyId, so supply ids 30, 10, 20 are listed as 10, 20, 30.
            var list = await _accountBusiness.GetAccounts();
            AccountList = new ObservableCollection<AccountComboDto>(
                list.Select(c => new AccountComboDto()
                {
                    Info = c
                }).OrderBy(x => x.Info.SupplyId));
            // An empty result leaves the account combo disabled.
            ComboEnabled = AccountList.Any();
        });
    }

    /// <summary>
    /// Navegacion al detalle emitidas
    /// </summary>
    private async Task NavigateToDetail()
    {
        // Captures the current selections; later changes to Account or SelectedMonth do not affect
        // this navigation.
        var accountMonth = new AccountMonthDto()
        {
            Account = Account,
            Month = SelectedMonth
        };
        await NavigationService.NavigateToAsync<InvoiceQueryDetailViewModel>(true, true, accountMonth);
    }


    /// <summary>
    /// Metodo para generar la lista de meses del anio
    /// </summary>
    private List<MonthIntervalComboDto> GenerateMonthList()
    {
        // Produces months 1 through 12 in order.
        return Enumerable.Range(1, 12).Select(month => new MonthIntervalComboDto(month)).ToList();
    }


    /// <summary>
    /// Carga los contratos del cliente si aun no se han cargado
    /// </summary>
    public override async Task OnInitializeAsync(object? parameter)
    {
        // A populated list skips the reload, so after the first success, accounts are not fetched
        // again for this instance.
        if (AccountList != null && AccountList.Any()) return;
        await GetAccounts();
    }

    public override void OnDisappearing()
    {
        // Going through the setter also disables the month combo and the button.
        Account = null;
        base.OnDisappearing();
    }


    public IAsyncRelayCommand GetContractCommand { get; }
    public IAsyncRelayCommand NavigateToDetailCommand { get; }

}
