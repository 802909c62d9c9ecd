/*
 * Collects the fields of a new card, checks each one as it is typed, and saves the card. Every
 * setter stores the value, asks the card business service for that field's helper message, then
 * recomputes BtnIsEnabled from all five fields, so the button state follows the latest input.
 * SaveCardCommand joins month and year, converts them to a date, adds the card through the service
 * and pops the page once that succeeds.
 */
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.DTOs.Transport;
using CYROTRA.App.Maui.ViewModel.Base;
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using System.Threading.Tasks;

namespace CYROTRA.App.Maui.ViewModel.ViewModels
{
    public sealed class CardAddViewModel : BaseViewModel
    {
        #region PrivateProperties
        private string _cardName;
        private string _cardNumber;
        private string _alias;
        private string _expirationDateMonth;
        private string _expirationDateYear;
        private string _ccv;

        private string _helperTextName;
        private string _helperTextNumber;
        private string _helperTextAlias;
        private string _helperTextExpiration;
        private string _helperTextCcv;
        /// <summary>
        /// Resolved from the default container when the object is built; GetRequiredService throws
        /// if no ICardBusiness is registered, so this view model cannot be created without it.
        /// </summary>
        private readonly ICardBusiness _cardBusiness = Ioc.Default.GetRequiredService<ICardBusiness>();
        #endregion

        public CardAddViewModel()
        {
            // The command is created before the year and month lists are built, so it exists as
            // soon as the view binds.
            SaveCardCommand = new AsyncRelayCommand(SaveCard);
            GenerateYears();
            GenerateMonths();
        }
        #region ViewModelProperty
        public string CardName
        {
            get
            {
                return _cardName;
            }
            set
            {
                // The field is stored first so the validation and EnabledButton calls below read
                // the new value, not the previous one.
                SetProperty(ref _cardName, value);
                HelperTextName = _cardBusiness.ValidateName(_cardName);
                EnabledButton();
            }
        }
        public string HelperTextName
        {
            get
            {
                return _helperTextName;
            }
            set
            {
                SetProperty(ref _helperTextName, value);
            }
        }
        public string HelperTextAlias
        {
            get
            {
                return _helperTextAlias;
            }
            set
            {
                SetProperty(ref _helperTextAlias, value);
            }
        }
        public string HelperTextNumber
        {
            get
            {
                return _helperTextNumber;
            }
            set
            {
                SetProperty(ref _helperTextNumber, value);
            }
        }
        public string HelperTextExpiration
        {
            get
            {
                return _helperTextExpiration;
            }
            set
            {
                SetProperty(ref _helperTextExpiration, value);
            }
        }
        public string HelperTextCcv
        {
            get
            {
                return _helperTextCcv
                    ;
            }
            set
            {
                SetProperty(ref _helperTextCcv, value);
            }
        }

        public string CardNumber
        {
            get
            {
                return _cardNumber;
            }
            set
            {
                SetProperty(ref _cardNumber, value);
                HelperTextNumber = _cardBusiness.ValidateCreditCardNumber(_cardNumber);
                EnabledButton();
            }
        }
        public string Alias
        {
            get
            {
                return _alias;
            }
            set
            {
                SetProperty(ref _alias, value);
                HelperTextAlias = _cardBusiness.ValidateAlias(_alias);
                EnabledButton();
            }
        }
        public string ExpirationDateMonth
        {
            get
            {
                return _expirationDateMonth;
            }
            set
            {
                SetProperty(ref _expirationDateMonth, value);
                // Month and year both write the same HelperTextExpiration, so whichever of the two
                // changed last decides the message shown.
                HelperTextExpiration = _cardBusiness.ValidateNumber(_expirationDateMonth);
                EnabledButton();
            }
        }
        public string ExpirationDateYear
        {
            get
            {
                return _expirationDateYear;
            }
            set
            {
                SetProperty(ref _expirationDateYear, value);
                HelperTextExpiration = _cardBusiness.ValidateNumber(_expirationDateYear);
                EnabledButton();
            }
        }
        public string Ccv
        {
            get
            {
                return _ccv;
            }
            set
            {
                SetProperty(ref _ccv, value);
                // The security code goes through the same general numeric check as the two
                // expiration parts.
                HelperTextCcv = _cardBusiness.ValidateNumber(_ccv);
                EnabledButton();
            }
        }
        #endregion
        #region Methods

        private void EnabledButton()
        {
            // Month and year are joined with no separator: month "05" and year "26" give "0526". A
            // part that is still null adds nothing, so the service sees only the other part.
            string date = ExpirationDateMonth + ExpirationDateYear;
            // All five values are checked together on every change, so the button turns off as
            // soon as any one field becomes invalid.
            BtnIsEnabled = _cardBusiness.IsValidNewCard(CardName, CardNumber, Alias, date, Ccv);
        }
        /// <summary>
        /// Bound to SaveCardCommand; saves the card and then pops back.
        /// </summary>
        private async Task SaveCard()
        {
            string date = ExpirationDateMonth + ExpirationDateYear;
            // ConvertToDateTime runs before the HandlingError wrapper, so anything it throws does
            // not pass through that wrapper.
            DateTime expirationDate = ConvertToDateTime(date);
            await HandlingError(async () =>
            {
                // The date is sent as text from DateTime.ToString(), which formats it with the
                // current culture.
                await _cardBusiness.AddCard(CardName, CardNumber, Alias, expirationDate.ToString(), Ccv);
                // Navigation back happens only after AddCard completes; if AddCard throws, the
                // page stays open with the entered values.
                await NavigationService.NavigatePopAsync(true);
            });


        }

        #endregion
        #region  ViewModelCommand
        public IAsyncRelayCommand SaveCardCommand { get; }
        #endregion
    }
}
