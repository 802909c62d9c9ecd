/*
 * Collects a card's expiration month, year and CCV for a payment whose amount, card number,
 * accounts and advance flag arrive as an AddPaymentReq in OnInitializeAsync. Each input change
 * sets its helper text from the card business and recomputes the save button state. SaveCommand
 * joins month and year into a date and sends the payment through the payment business. On success
 * it stores the returned order id and shows the confirmation, and NavigateCommand hides it and
 * pops the page.
 */
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.DTOs.Requests;
using CYROTRA.App.Maui.ViewModel.Base;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using static CYROTRA.App.Maui.ViewModel.Base.BaseViewModel;

namespace CYROTRA.App.Maui.ViewModel.ViewModels
{
    public sealed class ValidateDataViewModel : BaseViewModel
    {
        private decimal _amount;
        private string _cardNumber;
        private string _expirationDateMonth;
        private string _expirationDateYear;
        private string _orderId;
        private string _ccv;
        private string _helperTextExpiration;
        private string _helperTextCcv;
        private string[] _accounts {  get; set; }
        private bool _isAdvance {  get; set; }

        private readonly ICardBusiness _cardBusiness = Ioc.Default.GetRequiredService<ICardBusiness>();
        private readonly IPaymentBusiness _paymentBusiness = Ioc.Default.GetRequiredService<IPaymentBusiness>();

        public ValidateDataViewModel()
        {
            SaveCommand = new AsyncRelayCommand(AddPayment);
            NavigateCommand = new AsyncRelayCommand(NavigateHome);
            GenerateMonths();
            GenerateYears();
        }

        public string OrderId
        {
            get => _orderId;
            set => SetProperty(ref _orderId, value);
        }
        /// <summary>
        /// The value is computed on each read, so it always reflects the current day.
        /// </summary>
        public DateTime MinDate
        {
            get => DateTime.Today;
        }
        public string CardNumber 
        { 
            get => _cardNumber;
            set => SetProperty(ref _cardNumber, value);
        }

        public decimal Amount
        {
            get => _amount;
            set => SetProperty(ref _amount, value);
        }

        public string HelperTextExpiration
        {
            get => _helperTextExpiration;
            set => SetProperty(ref _helperTextExpiration, value);
        }

        public string HelperTextCcv
        {
            get => _helperTextCcv;
            set => SetProperty(ref _helperTextCcv, value);
        }

        public string ExpirationDateMonth
        { 
            get => _expirationDateMonth;
            set
            {
                SetProperty(ref _expirationDateMonth, value);
                // Month is validated on its own, so the shared expiration helper text shows the
                // result for whichever of month or year changed last.
                HelperTextExpiration = _cardBusiness.ValidateDate(_expirationDateMonth);
                EnabledButton();
            }
        }

        public string ExpirationDateYear
        {
            get => _expirationDateYear;
            set
            {
                SetProperty(ref _expirationDateYear, value);
                // Year goes through the same ValidateDate call, and its result overwrites the
                // helper text set by a month change.
                HelperTextExpiration = _cardBusiness.ValidateDate(_expirationDateYear);
                EnabledButton();
            }
        }

        public string Ccv
        {
            get => _ccv;
            set
            {
                SetProperty(ref _ccv, value);
                HelperTextCcv = _cardBusiness.ValidateCcv(_ccv);
                EnabledButton();
            }
        }

        private void EnabledButton()
        {
            // The button state depends only on the month and CCV values passed to
            // IsValidReciewCard.
            BtnIsEnabled = _cardBusiness.IsValidReciewCard(ExpirationDateMonth, Ccv);
        }

        private async Task AddPayment()
        {
            // Month and year are concatenated as they stand, so "05" and "27" give "0527". This
            // conversion runs before and outside HandlingError.
            string expirationText = ExpirationDateMonth + ExpirationDateYear;
            DateTime expirationDate = ConvertToDateTime(expirationText);
            await HandlingError(async () =>
            {
                // Amount and the expiration date are sent as strings from their default ToString
                // formatting.
                var response = await _paymentBusiness.AddPayment(Amount.ToString(), CardNumber, Ccv, expirationDate.ToString(), _isAdvance, _accounts);
                OrderId = response.OrderId;
                // The confirmation opens only when the payment call succeeded; Regresar leaves.
                IsVisible = true;
            });
        }
        private async Task NavigateHome()
        {
            // Busy is set around the pop, and the confirmation is hidden before leaving.
            IsBusy = true;
            IsVisible = false;
            await NavigationService.NavigatePopAsync(true);
            IsBusy = false;
        }
        public override async Task OnInitializeAsync(object parameter)
        {
            // Without a parameter there is no payment data, so navigation goes straight back to
            // the root page.
            if (parameter == null)
            {
                await NavigationService.NavigatePopToRootAsync(true);
                return;
            }
            // The parameter must be an AddPaymentReq, because `as` yields null for any other type.
            var model = parameter as AddPaymentReq;
            _accounts = model.Accounts;
            _isAdvance = model.IsAdvance;
            // Amount is the total of all requested amounts, so 10 and 25.5 give 35.5.
            Amount = model.Amounts.Sum();
            CardNumber = model.CardNumber;
            await Task.CompletedTask;
        }
    }

}
