/*
 * Lets the user spend part of an available advance on an account. OnInitializeAsync reads the
 * available amount and the account id from a UseAdvanceReq parameter. Every change to AdvanceValue
 * checks it against that amount to set the error flag, the error text and the button state.
 * ConfirmCommand opens the confirmation and calls the account business with the amount and account
 * id, and CloseConfirmCommand closes it and pops the page.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using CYROTRA.App.Core.DTOs.Requests;
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.DTOs.Responses;
using CYROTRA.App.Maui.ViewModel.Base;
using static CYROTRA.App.Maui.ViewModel.Base.BaseViewModel;

namespace CYROTRA.App.Maui.ViewModel.ViewModels
{
    public sealed class UseAdvanceViewModel : BaseViewModel
    {

        private bool _confirmIsOpen;
        private decimal _advanceValue;
        /// <summary>
        /// This is the available advance amount. It stays 0 until OnInitializeAsync runs, so before
        /// then any amount of 1 or more fails the upper bound.
        /// </summary>
        private decimal wallet { get; set; }
        private string accountId { get; set; }
        private string _helperTextAdvanceValue;
        private bool _hasErrorAdvance;
        private string _errorAdvanceText;

        private readonly IAccountBusiness _accountBusiness =
            Ioc.Default.GetRequiredService<IAccountBusiness>();

        public UseAdvanceViewModel()
        {
            ConfirmCommand = new AsyncRelayCommand(Confirm);
            ErrorAdvanceText = string.Empty;
            CloseConfirmCommand = new AsyncRelayCommand(CloseConfirm);
        }
        public string HelperTextAdvanceValue
        {
            get => _helperTextAdvanceValue;
            set => SetProperty(ref _helperTextAdvanceValue, value);
        }
        public decimal AdvanceValue 
        {
            get => _advanceValue;
            set
            {
                SetProperty(ref _advanceValue, value);
                // With a wallet of 100, a value of 0.5 falls below 1 and fails, and 150 exceeds
                // the wallet and fails. Values from 1 up to 100 pass and enable the button. Any
                // value between 0 and 1 also gets the zero message.
                if(_advanceValue < 1)
                {
                    HasErrorAdvance = true;
                    BtnIsEnabled = false;
                    ErrorAdvanceText = "El monto no puede ser 0";
                }
                else if(_advanceValue > wallet)
                {
                    HasErrorAdvance = true;
                    BtnIsEnabled = false;
                    ErrorAdvanceText = "El monto a utilizar debe ser menor o igual al anticipo disponible";
                }
                else
                {
                    HasErrorAdvance = false;
                    BtnIsEnabled = true;
                    ErrorAdvanceText = string.Empty;
                }
            }
        }
        public bool ConfirmIsOpen
        {
            get => _confirmIsOpen;
            set => SetProperty(ref _confirmIsOpen, value);
        }

        public bool HasErrorAdvance
        {
            get => _hasErrorAdvance;
            set => SetProperty(ref _hasErrorAdvance, value);
        }

        public string ErrorAdvanceText
        {
            get => _errorAdvanceText;
            set => SetProperty(ref _errorAdvanceText, value);
        }

        private async Task Confirm()
        {
            await HandlingError(async () =>
            {
                // The confirmation is opened before the business call, so it is already open if
                // UseAdvance throws.
                ConfirmIsOpen = true;
                await _accountBusiness.UseAdvance(AdvanceValue, accountId);
            });
        }
        private async Task CloseConfirm()
        {
            ConfirmIsOpen = false;
            await NavigationService.NavigatePopAsync(true);
        }

        public override Task OnInitializeAsync(object parameter)
        {
            // The parameter must be a non-null UseAdvanceReq, because the direct cast throws on
            // any other type.
            UseAdvanceReq useAdvanceReq = (UseAdvanceReq)parameter;
            wallet = useAdvanceReq.Amount;
            accountId = useAdvanceReq.Account;
            return base.OnInitializeAsync(parameter);
        }

        public IAsyncRelayCommand ConfirmCommand { get; }
        public IRelayCommand CloseConfirmCommand { get; }
    }
}
