/*
 * Collects a service failure report: an account, a failure type, a phone number and a description.
 * Each of these setters recomputes BtnIsEnabled from the business check plus a minimum description
 * length of ten characters. The account list and the failure-type list are loaded in parallel both
 * on initialization and each time the page appears. Both loads are skipped once both lists hold
 * items. Saving submits the report, confirms it to the user, resets the form and removes this page
 * from navigation.
 */
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.DTOs.Common;
using CYROTRA.App.Core.DTOs.Transport;
using CYROTRA.App.Maui.ViewModel.Base;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;

namespace CYROTRA.App.Maui.ViewModel.ViewModels
{
    public sealed class ReportFailureViewModel : BaseViewModel
    {
        public ReportFailureViewModel()
        {
            SaveCommand = new AsyncRelayCommand(SaveMehod);
            // The description helper text is fixed when the page is built; a too-short description
            // is signalled through HasDescriptionError instead.
            HelperTextDescription = ResourcesVm.TextHelperDescription;
        }

        /// <summary>
        /// Changing the account re-runs ValidateButtonEnabled, so the save button tracks the
        /// selection.
        /// </summary>
        public AccountComboDto Account { get => _account; set { SetProperty(ref _account, value); ValidateButtonEnabled(); } }

        public ObservableCollection<AccountComboDto> AccountList { get => _accountList; set => SetProperty(ref _accountList, value); }

        public FaultTypeDto FailureType { get => _failureType; set { SetProperty(ref _failureType, value); ValidateButtonEnabled(); } }

        public ObservableCollection<FaultTypeDto> FailureTypeList { get => _failureTypeList; set => SetProperty(ref _failureTypeList, value); }

        public string HelperTextPhone { get => _helperTextPhone; set => SetProperty(ref _helperTextPhone, value); }
        public string HelperTextDescription { get => _helperTextDescription; set => SetProperty(ref _helperTextDescription, value); }
        public string Phone
        {
            get => _phone;
            set
            {
                SetProperty(ref _phone, value);
                HelperTextPhone = _failureBusiness.ValidatePhone(_phone!);
                ValidateButtonEnabled();
            }
        }
        /// <summary>
        /// The length error shows only for non-empty text, so clearing the field clears it.
        /// </summary>
        public string Description
        {
            get => _description;
            set
            {
                SetProperty(ref _description, value);

                // Example: a 9-character text sets the error, a 10-character text clears it, and
                // an empty string shows no error.
                HasDescriptionError = !string.IsNullOrEmpty(_description) && _description.Length < 10;

                ValidateButtonEnabled();

            }
        }

        public bool ComboContractEnabled
        {
            get => _comboContractEnabled;
            set { SetProperty(ref _comboContractEnabled, value); }
        }

        public bool ComboFailureEnabled
        {
            get => _comboFailureEnabled;
            set { SetProperty(ref _comboFailureEnabled, value); }
        }


        public bool HasDescriptionError { get => _hasDescriptionError; set => SetProperty(ref _hasDescriptionError, value); }

        private readonly IAccountBusiness _accountBusiness = Ioc.Default.GetRequiredService<IAccountBusiness>();
        private readonly IFailureBusiness _failureBusiness = Ioc.Default.GetRequiredService<IFailureBusiness>();


        #region Methods
        /// <summary>
        /// Null-conditionals pass null ids when no account or failure type is chosen. The extra
        /// length test blocks saving below ten characters even if the business check passes.
        /// </summary>
        private void ValidateButtonEnabled() => BtnIsEnabled = _failureBusiness!.isValidFailureRequest(Account?.Info?.SupplyId, Description, Phone!, FailureType?.Id) && !(Description.Length < 10);
        private async Task SaveMehod()
        {
            await HandlingError(async () =>
            {
                // Sends the selected account's SupplyId and the failure type's Id, along with the
                // phone and description.
                await _failureBusiness!.AddFailureRequest(Account.Info.SupplyId, Description, Phone!, FailureType.Id);
                IsBusy = false;

                await MessageService.ShowMessage(ResourcesVm.TittleMessage, ResourcesVm.MsjSaveFailure, ResourcesVm.ButtonOk);
                // Clearing goes through the setters, so validation and the button state reset
                // before the page is removed.
                ClearFields();
                NavigationService.RemovePage<ReportFailureViewModel>();
            });
        }


        private async Task GetAccounts()
        {
            await HandlingError(async () =>
            {

                // A null local list becomes an empty collection; only an empty one falls through
                // to the remote fetch.
                AccountList = GetLocalAccounts() ?? new ObservableCollection<AccountComboDto>();

                if (AccountList is not null && AccountList.Any())
                {
                    ComboContractEnabled = AccountList.Any();
                    return;
                }

                var accounts = await _accountBusiness.GetAccounts();



                // Remote accounts are wrapped in AccountComboDto and ordered by SupplyId, as in
                // the recharge screen.
                AccountList = new ObservableCollection<AccountComboDto>(accounts.Select(c => new AccountComboDto() { Info = c }).OrderBy(x => x.Info.SupplyId));

                ComboContractEnabled = AccountList.Any();
            });

        }

        private async Task GetFailureTypes()
        {
            await HandlingError(async () =>
            {
                // Failure types have no local source and are fetched from the service on every
                // load.
                var faulTypes = await _failureBusiness!.GetFailureTypes();

                FailureTypeList = new ObservableCollection<FaultTypeDto>(faulTypes);

                // The failure combo is enabled only when at least one type came back.
                ComboFailureEnabled = FailureTypeList.Any();
            });

        }

        private void ClearFields()
        {
            Phone = string.Empty;
            Description = string.Empty;
            // Setting Account and FailureType to null also runs ValidateButtonEnabled, which turns
            // the save button off.
            Account = null;
            FailureType = null;
        }
        #endregion



        private string _phone;
        private string _helperTextPhone;
        private string _description;
        private string _helperTextDescription;
        private AccountComboDto _account;
        private bool _comboContractEnabled;
        private bool _comboFailureEnabled;
        private bool _hasDescriptionError;
        private ObservableCollection<AccountComboDto>? _accountList;
        private FaultTypeDto _failureType;
        private ObservableCollection<FaultTypeDto>? _failureTypeList;

        public override async void OnAppearing()
        {

            // Skips loading only when both lists already hold items; if either is missing or
            // empty, both are loaded again.
            if (AccountList is not null && AccountList.Any() && FailureTypeList is not null && FailureTypeList.Any()) { return; };

            // Both loads run at the same time, each inside its own HandlingError wrapper.
            await Task.WhenAll(
                 GetAccounts(),
                 GetFailureTypes()
                      );
            // Reached only when the loads ran; the early return above skips the base call.
            base.OnAppearing();
        }

        public override async Task OnInitializeAsync(object parameter)
        {
            if (AccountList is not null && AccountList.Any() && FailureTypeList is not null && FailureTypeList.Any()) { return; };

            await Task.WhenAll(
                GetAccounts(),
                GetFailureTypes()
                     );

            // Re-sets both combo flags from the loaded lists once the parallel loads have
            // finished.
            ComboFailureEnabled = FailureTypeList!.Any();
            ComboContractEnabled = AccountList!.Any();
        }

    }
}
