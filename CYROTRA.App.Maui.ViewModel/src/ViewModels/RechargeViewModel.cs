/*
 * Drives the account recharge screen: on initialization it loads the user's accounts, preferring
 * the locally stored list and querying IAccountBusiness only when that list is empty. Choosing an
 * account recomputes which actions are enabled and mirrors the choice into SelectedAccountList.
 * One popup serves two modes, recharge and advance; OpenPopup records the mode in isAdvance and
 * resets the amount. NavigatePaymentMehod later reads that flag, so the popup must be opened
 * before the payment command runs. The use-advance command instead navigates with the selected
 * account's whole wallet balance.
 */
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.DTOs.Common;
using CYROTRA.App.Core.DTOs.Requests;
using CYROTRA.App.Maui.ViewModel.Base;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;

namespace CYROTRA.App.Maui.ViewModel.ViewModels
{
    public sealed class RechargeViewModel : BaseViewModel
    {
        public RechargeViewModel()
        {
            PaymentMethodCommand = new AsyncRelayCommand(NavigatePaymentMehod);
            NavigateUseAdvanceCommand = new AsyncRelayCommand(NavigateUseAdvance);

            // Both open commands share OpenPopup; the bool selects advance (true) or recharge
            // (false) mode and changes the popup label.
            OpenAdvanceValueCommand = new AsyncRelayCommand(() => OpenPopup(true));

            OpenRechargeValueCommand = new AsyncRelayCommand(() => OpenPopup(false));
            CloseRechargeValueCommand = new AsyncRelayCommand(() =>
            {
                IsPopupOpen = false;
                return Task.CompletedTask;
            });

            // The account combo stays disabled until GetAccounts finds at least one account.
            ComboEnabled = false;

            SelectedAccountList = [];
        }

        public string LabelPopup { get => _labelPopup; set => SetProperty(ref _labelPopup, value); }

        public string HelperTextRechargeValue
        {
            get => _helperTextRechargeValue;
            set => SetProperty(ref _helperTextRechargeValue, value);
        }

        /// <summary>
        /// Besides re-evaluating IsEnabled and UseAdvanceIsEnabled, the setter empties
        /// SelectedAccountList and adds the new account, so the list holds exactly the current
        /// selection.
        /// </summary>
        public AccountComboDto? Account { get => _account; set { SetProperty(ref _account, value); ValidateButtonEnabled(); 
                    if(SelectedAccountList.Count > 0)
                    {
                        SelectedAccountList.Clear();
                    }
                    SelectedAccountList.Add(_account!);
                } }

        public ObservableCollection<AccountComboDto>? AccountList { get => _accountList; set => SetProperty(ref _accountList, value); }

        public ObservableCollection<AccountComboDto> SelectedAccountList { get => _selectedAccountList; set => SetProperty(ref _selectedAccountList, value); }

        public bool IsPopupOpen { get => _isPopupOpen; set => SetProperty(ref _isPopupOpen, value); }

        /// <summary>
        /// Every assignment reruns the business checks: ValidateRechargeValue fills the helper text
        /// and IsValidRechargeValue sets BtnIsEnabled.
        /// </summary>
        public decimal RechargeValue
        {
            get => _rechargeValue;
            set
            {
                SetProperty(ref _rechargeValue, value);
                HelperTextRechargeValue = _businessLogic.ValidateRechargeValue(_rechargeValue);

                ValidateMountButtonEnabled();
            }
        }

        public bool ComboEnabled
        {
            get => _comboEnabled;
            set
            {
                SetProperty(ref _comboEnabled, value);
            }
        }

        public bool UseAdvanceIsEnabled
        {
            get => _useAdvanceIsEnabled;
            set
            {
                SetProperty(ref _useAdvanceIsEnabled, value);
            }
        }


        public IAsyncRelayCommand PaymentMethodCommand { get; }
        public IAsyncRelayCommand OpenRechargeValueCommand { get; }

        public IAsyncRelayCommand OpenAdvanceValueCommand { get; }
        public IAsyncRelayCommand CloseRechargeValueCommand { get; }
        public IAsyncRelayCommand NavigateUseAdvanceCommand { get; }

        private readonly IAccountBusiness _businessLogic = Ioc.Default.GetRequiredService<IAccountBusiness>();
        private decimal _rechargeValue;
        private AccountComboDto _account;
        private string _helperTextRechargeValue;
        private string _labelPopup;
        private bool _useAdvanceIsEnabled;
        private bool _comboEnabled;
        private bool _isPopupOpen;
        /// <summary>
        /// Mode flag written by OpenPopup and read when NavigatePaymentMehod builds the payment
        /// request.
        /// </summary>
        bool isAdvance;
        private Task OpenPopup(bool isAdanvce)
        {
            isAdvance = isAdanvce;
            // Goes through the property setter, so the helper text and BtnIsEnabled are recomputed
            // for a zero amount each time the popup opens.
            RechargeValue = decimal.Zero;
            LabelPopup = isAdanvce ? "Ingrese el monto del Anticipo RD$" : "Ingrese el monto a Recargar RD$";

            IsPopupOpen = true;

            return Task.CompletedTask;
        }

        private ObservableCollection<AccountComboDto>? _accountList;
        private ObservableCollection<AccountComboDto> _selectedAccountList;

        private void ValidateMountButtonEnabled() => BtnIsEnabled = _businessLogic.IsValidRechargeValue(RechargeValue);
        private void ValidateButtonEnabled()
        {

            // The main action needs a selected account whose SupplyId is not blank.
            IsEnabled = Account is not null && !String.IsNullOrWhiteSpace(Account.Info.SupplyId);

            // Wallet is nullable; a null Wallet makes the lifted comparison false, so using an
            // advance stays disabled.
            UseAdvanceIsEnabled = Account is not null && Account.Info.Wallet > decimal.Zero;
        }
        #region Methods


        private async Task GetAccounts()
        {
            await HandlingError(async () =>
            {
                // A null local list becomes an empty collection, so the checks below never see
                // null.
                AccountList = GetLocalAccounts() ?? new ObservableCollection<AccountComboDto>();
                if (AccountList is not null && AccountList.Any())
                {
                    // Local accounts win: returning here skips the remote fetch entirely.
                    ComboEnabled = AccountList.Any();
                    return;
                }

                var accounts = await _businessLogic.GetAccounts();

                // Each fetched item is wrapped in an AccountComboDto and the list is ordered by
                // SupplyId.
                AccountList = new ObservableCollection<AccountComboDto>(accounts.Select(c => new AccountComboDto() { Info = c }).OrderBy(x => x.Info.SupplyId));

                ComboEnabled = AccountList.Any();
            });
        }

        private async Task NavigatePaymentMehod()
        {

            IsBusy = true;
            // The popup is closed before navigating, and IsBusy is cleared only after
            // NavigateToAsync completes.
            IsPopupOpen = false;
            // One account and one amount are sent as single-element arrays, with the mode from the
            // last OpenPopup call.
            var req = new AddPaymentReq
            {
                Accounts = new[] { Account.Info.SupplyId },
                Amounts = new[] { RechargeValue },
                IsAdvance = isAdvance,

            };
            await NavigationService.NavigateToAsync<PaymentMethodViewModel>(true, true, req);
            IsBusy = false;
        }

        private async Task NavigateUseAdvance()
        {
            // The amount is the account's full wallet balance, taken from Wallet.Value.
            var useAdvanceReq = new UseAdvanceReq
            {
                Account = Account.Info.SupplyId,
                Amount = Account.Info.Wallet.Value

            };

            await NavigationService.NavigateToAsync<UseAdvanceViewModel>(true, true, useAdvanceReq);

        }
        #endregion

        /// <summary>
        /// The parameter is not used; accounts are reloaded on each initialization.
        /// </summary>
        public override async Task OnInitializeAsync(object parameter)
        {
            await GetAccounts();

        }
    }
}
