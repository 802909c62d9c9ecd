using System.Collections.ObjectModel;
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.DTOs.Common;
using CYROTRA.App.Core.DTOs.Transport;
using CYROTRA.App.Maui.ViewModel.Base;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;

namespace CYROTRA.App.Maui.ViewModel.ViewModels
{
    /// <summary>
    ///     Represents the view model for the payment history detail page.
    /// </summary>
    /// <remarks>
    ///     This view model is responsible for controlling the logic and presentation of the payment history detail page
    ///     in the MAUI application. It encapsulates all the data and commands necessary for the UI to interact with
    ///     the payment history detail functionality.
    /// </remarks>
    public sealed class PaymentHistoryDetailViewModel : BaseViewModel
    {
        /// <summary>
        ///     Represents the <see cref="MonthIntervalComboDto" /> that stores the month range
        ///     used as input for the <see cref="PaymentHistoryDetailViewModel" />.
        /// </summary>
        private MonthIntervalComboDto _selectedMonth;

        private readonly IPaymentBusiness _paymentBusiness = Ioc.Default.GetRequiredService<IPaymentBusiness>();
        private bool _layoutListPaymentVisible;

        private string _accountDetails;

        private decimal _formattedAmount;

        public PaymentHistoryDetailViewModel()
        {
            GetCommand = new AsyncRelayCommand(GePayments);
            NavigateBackCommand = new AsyncRelayCommand(NavigateBack);
        }

        public decimal FormattedAmount
        {
            get => _formattedAmount;
            set => SetProperty(ref _formattedAmount, value);
        }

        public string AccountDetails
        {
            get => _accountDetails;
            set => SetProperty(ref _accountDetails, value);
        }

        /// <summary>
        /// Holds the <see cref="SupplyId"/> which is include on the <see cref="AccountComboDto"/> that stores the supply identifier
        ///     used as input in the <see cref="PaymentHistoryDetailViewModel"/>.
        /// </summary>
        private string _supplyId { get; set; }

        /// <summary>
        /// Holds the <see cref="Balance"/> which is include on the <see cref="AccountComboDto"/> that stores the balance
        ///     used as input in the <see cref="PaymentHistoryDetailViewModel"/>.
        /// </summary>
        private decimal _amount { get; set; }

        private ObservableCollection<PaymentDto> _paymentsList = new();

        /// <summary>
        ///     Gets the <see cref="ObservableCollection{PaymentDto}"/> stored in this instance.
        /// </summary>
        public ObservableCollection<PaymentDto> PaymentsList
        {
            get => _paymentsList;
            set => SetProperty(ref _paymentsList, value);
        }

        public bool LayoutListPaymentVisible
        {
            get => _layoutListPaymentVisible;
            set => SetProperty(ref _layoutListPaymentVisible, value);
        }

        private async Task GePayments()
        {
            await HandlingError(async () =>
            {
                // Assumes OnInitializeAsync has already stored the supply and month; if it got a
                // parameter that was not an AccountMonthDto, _selectedMonth is still null and this
                // line throws inside HandlingError.
                var payments = await _paymentBusiness.GetPayments(_supplyId, _selectedMonth.Month);
                // The list is replaced with a new collection rather than filled in place, so the
                // page rebinds once through the PaymentsList change notice.
                PaymentsList = new ObservableCollection<PaymentDto>(payments);
                // The amount shown is the account balance taken at navigation time, not a sum of
                // the payments just loaded.
                FormattedAmount = _amount;
            });
        }

        private async Task NavigateBack()
        {
            await NavigationService.NavigatePopModalAsync();
        }

        /// <summary>
        /// A null parameter returns before any load; any other object still triggers a load with
        /// whatever fields were set earlier.
        /// </summary>
        public override async Task OnInitializeAsync(object parameter)
        {
            if (parameter == null)
            {
                return;
            }

            if (parameter is AccountMonthDto accountMonthDto)
            {
                // The header reads as name, supply id and type joined by " - ", for example "Home
                // - 12345 - Water".
                AccountDetails = $"{accountMonthDto.Account.Info.Name} - {accountMonthDto.Account.Info.SupplyId} - {accountMonthDto.Account.Info.Type}";

                // A missing balance is shown as 0 rather than left empty.
                _amount = accountMonthDto.Account.Info.Balance ?? 0.0m;
                _supplyId = accountMonthDto.Account.Info.SupplyId;
                _selectedMonth = accountMonthDto.Month;
            }

            // Loading runs only after the fields above are set, because GePayments reads them.
            await GePayments();
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        public IAsyncRelayCommand NavigateBackCommand { get; }
    }
}
