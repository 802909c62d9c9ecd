/*
 * Lets the user pick a saved card to pay a set of pending invoices and passes the resulting
 * AddPaymentReq to the validation page. OnInitializeAsync receives either an existing request,
 * which is kept as is, or the selected invoices, whose count and total fill the summary. Cards are
 * requested from ICardBusiness as soon as the instance is built. NavigateToValidateData builds the
 * request from the invoices if none was received, stamps the chosen card's number on it, leaves
 * the current page and opens ValidateDataViewModel with it.
 */
using System.Collections.ObjectModel;
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.Application.ViewBindables;
using CYROTRA.App.Core.DTOs.Requests;
using CYROTRA.App.Core.DTOs.Transport;
using CYROTRA.App.Maui.ViewModel.Base;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;

namespace CYROTRA.App.Maui.ViewModel.ViewModels
{
    /// <summary>
    ///     Represents the view model for the payment method page.
    /// </summary>
    /// <remarks>
    ///     This view model is responsible for controlling the logic and presentation of the payment method page
    ///     in the MAUI application. It encapsulates all the data and commands necessary for the UI to interact with
    ///     the payment method functionality.
    /// </remarks>
    public sealed class PaymentMethodViewModel : BaseViewModel
    {
        private bool _isSelectedCardOpen;
        private CreditCardDto _card;
        private readonly ICardBusiness _cardBusiness = Ioc.Default.GetRequiredService<ICardBusiness>();
        private AddPaymentReq _paymentInfo;
        private ObservableCollection<CreditCardDto> _cardsList = [];
        private ObservableCollection<PendingInvoiceBindable> _selectedtInvoices;
        private decimal _totalInvoices;
        private bool _totalLayoutVisible;

        public PaymentMethodViewModel()
        {
            NavigateToValidateDataCommand = new AsyncRelayCommand(NavigateToValidateData);
            TotalLayoutVisible = false;
            // The load starts but is not awaited, so the constructor returns first and CardsList
            // is replaced, with change notification, when the cards arrive.
            GetListCards().ConfigureAwait(false);
        }

        public CreditCardDto Card
        {
            get => _card;
            set
            {
                SetProperty(ref _card, value);
                // Every assignment, null included, opens the selected-card panel, and nothing in
                // this class closes it again.
                IsSelectedCardOpen = true;
            }
        }

        public bool IsSelectedCardOpen
        {
            get => _isSelectedCardOpen;
            set => SetProperty(ref _isSelectedCardOpen, value);
        }

        /// <summary>
        /// Gets the <see cref="ObservableCollection{CreditCardDto}"/> stored in this instance.
        /// </summary>
        public ObservableCollection<CreditCardDto> CardsList
        {
            get => _cardsList;
            set => SetProperty(ref _cardsList, value);
        }

        public ObservableCollection<PendingInvoiceBindable> SelectedInvoiceList
        {
            get => _selectedtInvoices;
            set => SetProperty(ref _selectedtInvoices, value);
        }

        public decimal TotalInvoices
        {
            get => _totalInvoices;
            set => SetProperty(ref _totalInvoices, value);
        }

        public bool TotalLayoutVisible
        {
            get => _totalLayoutVisible;
            set => SetProperty(ref _totalLayoutVisible, value);
        }

        private async Task GetListCards()
        {
            await HandlingError(async () =>
            {
                var cards = await _cardBusiness.GetCards();
                CardsList = new ObservableCollection<CreditCardDto>(cards);
            });
        }

        private async Task NavigateToValidateData()
        {
            // A request received through OnInitializeAsync is reused untouched here. Otherwise
            // Accounts and Amounts are filled from the same invoices in the same order, so index i
            // of each array refers to one invoice, and every invoice needs a non-null Amount.
            if (_paymentInfo == null && SelectedInvoiceList.Any())
            {
                _paymentInfo = new AddPaymentReq
                {
                    Accounts = SelectedInvoiceList.Select(x => x.Account).ToArray(),
                    CardNumber = Card?.CardNumber,
                    Amounts = SelectedInvoiceList.Select(x => x.Amount!.Value).ToArray()
                };
            }
            await HandlingError(async () =>
            {
                // The card number is set again inside the handler so that the card selected now
                // wins, even for a reused request.
                _paymentInfo.CardNumber = Card.CardNumber;
                await NavigationService.NavigatePopAsync();
                IsBusy = true;
                await NavigationService.NavigateToAsync<ValidateDataViewModel>(true, true, _paymentInfo);
            });
        }

        public override Task OnInitializeAsync(object parameter)
        {
            if (parameter == null)
            {
                return Task.CompletedTask;
            }

            // The as operator yields null for any other type, which lets the invoice collection
            // check below run.
            _paymentInfo = parameter as AddPaymentReq;

            if (_paymentInfo != null)
            {
                return Task.CompletedTask;
            }

            if (parameter is ObservableCollection<PendingInvoiceBindable>)
            {
                // Copying into a new collection keeps later changes to the caller's collection out
                // of this list.
                SelectedInvoiceList = new ObservableCollection<PendingInvoiceBindable>(parameter as ObservableCollection<PendingInvoiceBindable>);
                TotalLayoutVisible = SelectedInvoiceList.Count > 0;
                // Sum over nullable amounts skips nulls and gives 0 for an empty list, so Value
                // always has a result. For amounts 10.50 and 4.25 the total is 14.75.
                TotalInvoices = SelectedInvoiceList.Sum(x => x.Amount).Value;
            }

            return Task.CompletedTask;
        }

        public IAsyncRelayCommand NavigateToValidateDataCommand { get; }
    }
}
