/*
 * Drives a two-step selection of an account and a month before opening the payment detail page.
 * Accounts come from GetLocalAccounts when that yields items, otherwise from IAccountBusiness, and
 * are wrapped in AccountComboDto items sorted by SupplyId. The Account and SelectedMonth setters
 * keep ComboMonthEnabled and BtnIsEnabled in step with the choices, so the month combo opens only
 * after an account is picked and the button needs both. NavigateToDetailPaymentHistory hands both
 * choices to PaymentHistoryDetailViewModel as one AccountMonthDto.
 */
using System.Collections.ObjectModel;
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.DTOs.Common;
using CYROTRA.App.Maui.ViewModel.Base;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;

namespace CYROTRA.App.Maui.ViewModel.ViewModels
{
    /// <summary>
    ///     Represents the view model for the payment history page.
    /// </summary>
    /// <remarks>
    ///     This view model is responsible for controlling the logic and presentation of the payment history page
    ///     in the MAUI application. It encapsulates all the data and commands necessary for the UI to interact with
    ///     the payment history functionality.
    /// </remarks>
    public sealed class PaymentHistoryViewModel : BaseViewModel
    {
        private readonly IAccountBusiness _accountBusiness = Ioc.Default.GetRequiredService<IAccountBusiness>();
        private ObservableCollection<AccountComboDto> _accountList;

        private bool _comboEnabled;

        private AccountComboDto _account;

        private ObservableCollection<MonthIntervalComboDto> _monthList;

        private MonthIntervalComboDto _selectedMonth;

        private bool _comboMonthEnabled;

        public PaymentHistoryViewModel()
        {
            GetContractCommand = new AsyncRelayCommand(GetAccounts);
            NavigateToDetailPaymentHistoryCommand = new AsyncRelayCommand(NavigateToDetailPaymentHistory);
            // The month list is fixed at construction as twelve entries built from the values 1 to
            // 12, and nothing here reloads it.
            MonthList = new ObservableCollection<MonthIntervalComboDto>(GenerateMonthList());
        }

        /// <summary>
        ///     Gets the <see cref="ObservableCollection{AccountComboDto}" /> stored in this instance.
        /// </summary>
        public ObservableCollection<AccountComboDto> AccountList
        {
            get => _accountList;
            set => SetProperty(ref _accountList, value);
        }

        public MonthIntervalComboDto SelectedMonth
        {
            get => _selectedMonth;
            set
            {
                SetProperty(ref _selectedMonth, value);
                // Runs after the field is stored, so BtnIsEnabled is computed from the new month.
                ValidateButtonEnabled();
            }
        }

        public AccountComboDto Account
        {
            get => _account;
            set
            {
                SetProperty(ref _account, value);
                // Clearing the account, as OnDisappearing does, disables the month combo, while a
                // month chosen earlier stays in SelectedMonth.
                ComboMonthEnabled = value != null;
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

        /// <summary>
        /// Gets the <see cref="ObservableCollection{MonthIntervalComboDto}"/> stored in the month interval combo box.
        /// </summary>
        public ObservableCollection<MonthIntervalComboDto> MonthList
        {
            get => _monthList;
            set => SetProperty(ref _monthList, value);
        }

        private async Task GetAccounts()
        {
            await HandlingError(async () =>
            {
                // A non-empty local list short-circuits the remote call. A null result becomes an
                // empty collection, so the Count check below and the bindings never see null.
                AccountList = GetLocalAccounts() ?? [];

                if (AccountList is { Count: > 0 })
                {
                    ComboEnabled = AccountList.Count != 0;
                    return;
                }
                var accounts = await _accountBusiness.GetAccounts();

                // Each fetched account becomes the Info of a new combo item. Ordering by SupplyId
                // fixes the combo order, so supply ids B2 and A1 are listed as A1, B2.
                AccountList = new ObservableCollection<AccountComboDto>(accounts.Select(c => new AccountComboDto
                {
                    Info = c
                }).OrderBy(x => x.Info.SupplyId));
                ComboEnabled = AccountList.Count != 0;
            });
        }

        private async Task NavigateToDetailPaymentHistory()
        {
            // PaymentHistoryDetailViewModel.OnInitializeAsync reads this pair, taking the name,
            // supply id, type and balance from Account.Info and the month from Month.
            var accountMonth = new AccountMonthDto {
                Account = Account,
                Month = SelectedMonth
            };
            await NavigationService.NavigateToAsync<PaymentHistoryDetailViewModel>(true, true, accountMonth);
        }

        private List<MonthIntervalComboDto> GenerateMonthList()
        {
            return Enumerable.Range(1, 12).Select(month => new MonthIntervalComboDto(month)).ToList();
        }

        private void ValidateButtonEnabled()
        {
            // The button needs both choices, so an account with no month, or a month with no
            // account, leaves it disabled.
            BtnIsEnabled = SelectedMonth != null && Account != null;
        }

        public override async Task OnInitializeAsync(object parameter)
        {
            // Accounts load once per instance, and returning to the page with a filled list skips
            // the reload.
            if (AccountList is { Count: > 0 })
            {
                return;
            }

            await GetAccounts();
        }

        public override void OnDisappearing()
        {
            // Resetting the account on leave forces a fresh choice on return and, through the
            // setter, disables the month combo and the button.
            Account = null;
            base.OnDisappearing();
        }

        public IAsyncRelayCommand GetContractCommand { get; }
        public IAsyncRelayCommand NavigateToDetailPaymentHistoryCommand { get; }
    }
}
