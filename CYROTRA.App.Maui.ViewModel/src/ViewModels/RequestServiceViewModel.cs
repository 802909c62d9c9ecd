/*
 * Drives a service request form where the user picks an account and a service type from two combos
 * and types a phone and a description. Every change to those four inputs re-evaluates whether the
 * save button is enabled. OnInitializeAsync fills the two combo lists once, and enables each combo
 * only when its list ends up non-empty. Saving sends the account's SupplyId, the description, the
 * phone and the service type Id to the service business, shows a confirmation and removes this
 * page. Accounts come from local storage first, and from the account business only when nothing is
 * stored locally.
 */
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.DTOs.Common;
using CYROTRA.App.Core.DTOs.Transport;
using CYROTRA.App.Maui.ViewModel.Base;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using static CYROTRA.App.Maui.ViewModel.Base.BaseViewModel;

namespace CYROTRA.App.Maui.ViewModel.ViewModels
{
    public sealed class RequestServiceViewModel : BaseViewModel
    {
        private string _phone;
        private string _helperTextPhone;
        private string _description;
        private string _helperTextDescription;
        private AccountComboDto _account;
        private ObservableCollection<AccountComboDto> _accountList;
        private ServiceTypeDto _serviceType;
        private ObservableCollection<ServiceTypeDto> _serviceTypeList;
        private bool _comboServiceEnabled;
        private bool _comboContractEnabled;
        private bool _hasDescriptionError;

        private readonly IAccountBusiness _accountBusiness =
            Ioc.Default.GetRequiredService<IAccountBusiness>();
        private readonly IServiceBusiness _serviceBusiness = 
            Ioc.Default.GetRequiredService<IServiceBusiness>();

        public RequestServiceViewModel()
        {
            SaveCommand = new AsyncRelayCommand(SaveMehod);
            // Both lists start empty rather than null, so OnInitializeAsync can read Count before
            // anything is loaded.
            ServiceTypeList = [];
            AccountList = [];
            HelperTextDescription = ResourcesVm.TextHelperDescription;
        }

        public AccountComboDto Account
        {
            get => _account;
            set
            {
                SetProperty(ref _account, value);
                ValidateButtonEnabled();
            }
        }

        public ObservableCollection<AccountComboDto> AccountList
        {
            get => _accountList;
            set => SetProperty(ref _accountList, value);
        }
        public ServiceTypeDto ServiceType
        {
            get => _serviceType;
            set
            {
                SetProperty(ref _serviceType, value);
                ValidateButtonEnabled();
            }
        }
        public ObservableCollection<ServiceTypeDto> ServiceTypeList
        {
            get => _serviceTypeList;
            set => SetProperty(ref _serviceTypeList, value);
        }

        public string HelperTextPhone
        {
            get => _helperTextPhone;
            set => SetProperty(ref _helperTextPhone, value);
        }

        public string HelperTextDescription
        {
            get => _helperTextDescription;
            set => SetProperty(ref _helperTextDescription, value);
        }

        public string Phone
        {
            get => _phone;
            set
            {
                SetProperty(ref _phone, value);
                // The phone helper text is whatever ValidatePhone returns for the new value,
                // recomputed on every change before the button state is refreshed.
                HelperTextPhone = _serviceBusiness.ValidatePhone(_phone);
                ValidateButtonEnabled();
            }
        }
        public string Description
        {
            get => _description;
            set
            {
                SetProperty(ref _description, value);
                // An empty description clears the error flag, so clearing the field does not show
                // the length error.
                HasDescriptionError = !string.IsNullOrEmpty(_description) && _description.Length < 10;
                ValidateButtonEnabled();
            }
        }

        public bool ComboContractEnabled 
        { 
            get => _comboContractEnabled; 
            set => SetProperty(ref _comboContractEnabled, value); 
        }

        public bool ComboServiceEnabled 
        { 
            get => _comboServiceEnabled; 
            set => SetProperty(ref _comboServiceEnabled, value); 
        }

        public bool HasDescriptionError
        {
            get => _hasDescriptionError;
            set => SetProperty(ref _hasDescriptionError, value);
        }

        void ValidateButtonEnabled()
        {
            // Enabling needs both the business check and a description of at least 10 characters.
            // For example, a 9-character description keeps the button off even when
            // isValidServiceRequest returns true. Null-conditional access passes null ids while no
            // account or service type is selected.
            BtnIsEnabled = _serviceBusiness.isValidServiceRequest(Account?.Info?.SupplyId, Description, Phone, ServiceType?.Id) && Description.Length >= 10;
        }

        private async Task SaveMehod()
        {
            await HandlingError(async () =>
            {
                await _serviceBusiness.AddServiceRequest(
                Account.Info.SupplyId, Description, Phone, ServiceType.Id
                );
                // Busy is cleared before the confirmation message is awaited, and the page is
                // removed only after that call completes.
                IsBusy = false;
                await MessageService.ShowMessage(ResourcesVm.TittleMessage, ResourcesVm.MsjSaveService, ResourcesVm.ButtonOk);
                NavigationService.RemovePage<RequestServiceViewModel>();
            });
        }

        private async Task GetAccounts()
        {
            await HandlingError(async () =>
            {
                // A non-empty local list returns early without calling the account business. A
                // null local result becomes an empty list, so the Any check and later Count reads
                // work.
                AccountList = GetLocalAccounts() ?? [];
                if (AccountList?.Any() == true)
                    return;
                var accounts = await _accountBusiness.GetAccounts();

                // Remote accounts are wrapped in AccountComboDto and ordered by SupplyId before
                // they replace the list.
                AccountList = [.. accounts.Select(c => new AccountComboDto { Info = c })
                        .OrderBy(x => x.Info.SupplyId)];
            });
        }

        private async Task GetServiceTypes()
        {
            IsBusy = true;
            // Unlike GetAccounts, errors are caught directly here so that one specific message can
            // trigger a logout.
            try
            {
                List<ServiceTypeDto> serviceTypes = await _serviceBusiness.GetServiceTypes();
                // An empty result leaves ServiceTypeList as it was, and the finally block still
                // clears busy.
                if (!serviceTypes.Any())
                    return;
                ServiceTypeList = [.. serviceTypes];
            }
            catch (Exception ex)
            {
                IsBusy = false;
                // An exception whose message equals this fixed text shows the message and then
                // runs LogoutCommand. Any other exception only shows its message.
                if(ex.Message.Equals("La sesión ha finalizado"))
                {
                    await MessageService.ShowMessage(ResourcesVm.TittleAtention, ex.Message, ResourcesVm.ButtonOk);
                    LogoutCommand.Execute(null);
                }
                else
                {
                    await MessageService.ShowMessage(ResourcesVm.TittleAtention, ex.Message, ResourcesVm.ButtonOk);
                }
                
            }
            finally
            {
                IsBusy = false;
            }
        }

        public override async Task OnInitializeAsync(object parameter)
        {
            // Returning to the page with both lists already filled skips all loading and leaves
            // the combos in their current state.
            if (AccountList.Count > 0 && ServiceTypeList.Count > 0)
                return;

            IsBusy = true;
            // Both combos stay disabled for the whole load.
            ComboContractEnabled = false;
            ComboServiceEnabled = false;
            try
            {
                if (AccountList.Count == 0)
                    await GetAccounts();
                if (ServiceTypeList.Count == 0)
                    await GetServiceTypes();
            }
            finally 
            {
                // This runs even if a loader threw, so each combo is enabled only when its list
                // has at least one item, and busy is always cleared.
                ComboContractEnabled = AccountList.Any();
                ComboServiceEnabled = ServiceTypeList.Any();
                IsBusy = false;
            }
        }
    }
}
