/*
 * Runs the card list screen: it loads cards from the card business service, shows either an add
 * prompt or the list depending on whether any cards exist, and handles deleting and validating
 * cards. Validation takes two steps: OpenValidateCommand stores the tapped card in Card and opens
 * the popup, the user types a code that is checked as it changes, and ValidateCommand sends Card's
 * number with that code. Each delete or validation that succeeds reloads the whole list through
 * GetListCards. The first load starts from OnInitializeAsync.
 */
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.DTOs;
using CYROTRA.App.Core.DTOs.Transport;
using CYROTRA.App.Maui.ViewModel.Base;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;

namespace CYROTRA.App.Maui.ViewModel.ViewModels;
public class CardManagerViewModel : BaseViewModel
{
    #region PrivateProperties
    private bool _layoutAddVisible;
    private bool _layoutListCardVisible;

    private string _validateCardText1;
    private string _validateCardText2;
    private string _validateCardText3;
    private string _helperTextValidationCode;
    private bool _isSelectedCardOpen;
    /// <summary>
    /// Assigned directly here, which bypasses the CardsList setter, so both layout flags stay false
    /// until the first load replaces the list.
    /// </summary>
    private ObservableCollection<CreditCardDto> _cardsList = new ObservableCollection<CreditCardDto>();
    /// <summary>
    /// Resolved from the default container when the object is built; creation fails if no
    /// ICardBusiness is registered.
    /// </summary>
    private readonly ICardBusiness _cardBusiness = Ioc.Default.GetRequiredService<ICardBusiness>();
    private CreditCardDto _card;
    private string _validationCode;
    private bool _isValidationOpen;
    #endregion
    public CardManagerViewModel()
    {

        NavigateAddCardCommand = new AsyncRelayCommand(NavigateToAddCard);
        DeleteCommand = new AsyncRelayCommand<CreditCardDto>(DeleteCard);
        ValidateCommand = new AsyncRelayCommand<CreditCardDto>(ValidateCard);
        OpenValidateCommand = new RelayCommand<CreditCardDto>(ActionPopUp);
        // Closing only clears the flag; Card and ValidationCode keep their values for the next
        // opening.
        CloseValidateCommand = new RelayCommand(() => IsValidationOpen = false);
        GetCardsCommand = new AsyncRelayCommand(GetListCards);
        InitProperties();

    }
    #region ViewModelProperties
    public CreditCardDto Card
    {
        get
        {
            return _card;
        }
        set
        {
            SetProperty(ref _card, value);
        }
    }
    public string HelperTextValidationCode
    {
        get
        {
            return _helperTextValidationCode;
        }
        set
        {
            SetProperty(ref _helperTextValidationCode, value);
        }
    }
    public string ValidationCode
    {
        get
        {
            return _validationCode;
        }
        set
        {
            SetProperty(ref _validationCode, value);
            // The helper text and button state are recomputed on every change, after the new code
            // is stored.
            HelperTextValidationCode = _cardBusiness.ValidateCode(_validationCode);
            ValidateButtonEnabled();
        }
    }
    public bool IsValidationOpen
    {
        get { return _isValidationOpen; }
        set
        {
            SetProperty(ref _isValidationOpen, value);
        }
    }
    public ObservableCollection<CreditCardDto> CardsList
    {
        get
        {
            return _cardsList
                ;
        }
        set
        {
            SetProperty(ref _cardsList, value);
            // The two layouts are always opposite: an empty list shows the add layout, and one or
            // more cards show the list.
            bool listNoEmpty = CardsList.Any();
            LayoutAddVisible = !listNoEmpty;
            LayoutListCardVisible = listNoEmpty;
        }
    }
    public bool LayoutAddVisible
    {
        get { return _layoutAddVisible; }
        set
        {
            SetProperty(ref _layoutAddVisible, value);
        }
    }
    public bool LayoutListCardVisible
    {
        get { return _layoutListCardVisible; }
        set
        {
            SetProperty(ref _layoutListCardVisible, value);
        }
    }

    public string ValidateCardText1
    {
        get
        {
            return _validateCardText1;
        }
        set
        {
            SetProperty(ref _validateCardText1, value);
        }
    }
    public string ValidateCardText2
    {
        get { return _validateCardText2; }
        set
        {
            SetProperty(ref _validateCardText2, value);
        }
    }
    public string ValidateCardText3
    {
        get { return _validateCardText3; }
        set
        {
            SetProperty(ref _validateCardText3, value);
        }
    }
    #endregion

    #region Methods
    private void InitProperties()
    {
        ValidateCardText1 = ResourcesVm.ValidateCardText1;
        ValidateCardText2 = ResourcesVm.ValidateCardText2;
        ValidateCardText3 = ResourcesVm.ValidateCardText3;
    }
    private async Task NavigateToAddCard()
    {
        await NavigationService.NavigateToAsync<CardAddViewModel>(true, true);
    }
    private async Task GetListCards()
    {
        await HandlingError(async () =>
        {
            var response = await _cardBusiness.GetCards();
            // OrderBy is stable, so cards with the same Validated value keep the order GetCards
            // returned. Building a new collection goes through the setter, which updates the
            // layouts.
            CardsList = new ObservableCollection<CreditCardDto>(response.OrderBy(x => x.Validated));
        });
    }
    private async Task DeleteCard(CreditCardDto parameter)
    {
        await HandlingError(async () =>
        {
            const string deleteCardMessage = "¿Seguro que desea eliminar la tarjeta {0}?";
            // The card number is inserted at {0} in the confirmation text; cancelling returns
            // before anything is deleted or IsBusy is set.
            bool isConfirmed = await MessageService.ShowConfirmation(ResourcesVm.TittleAtention, string.Format(deleteCardMessage, parameter.CardNumber), ResourcesVm.ButtonCancel, ResourcesVm.ButtonAccept);
            if (!isConfirmed)
            {
                return;
            }
            IsBusy = true;
            await _cardBusiness.DeleteCard(parameter.CardNumber);
            // The list is reloaded from the service rather than removing the item locally, so the
            // view matches the stored cards.
            await GetListCards();
        });

    }
    private async Task ValidateCard(CreditCardDto parameter)
    {
        await HandlingError(async () =>
        {
            // The card number comes from Card, set when the popup was opened, not from the command
            // parameter.
            await _cardBusiness.ValidateCard(Card.CardNumber, ValidationCode);
            // The popup closes and the message shows only after the service call completes; if it
            // throws, the popup stays open.
            IsValidationOpen = false;
            await MessageService.ShowMessage(ResourcesVm.TittleMessage, ResourcesVm.MsgValidateCard, ResourcesVm.ButtonOk);
            await GetListCards();
        });

    }
    private void ActionPopUp(CreditCardDto parameter)
    {
        // The flag is toggled rather than set, so calling this while the popup is open closes it,
        // yet Card is still replaced with the given card.
        IsValidationOpen = !IsValidationOpen;
        Card = parameter;
    }
    private void ValidateButtonEnabled()
    {
        // On this screen the button depends only on whether the typed validation code is valid.
        BtnIsEnabled = _cardBusiness.IsValidCode(ValidationCode);
    }
    #endregion
    #region ViewModel Commands
    public IAsyncRelayCommand NavigateAddCardCommand { get; }
    public IAsyncRelayCommand ValidateCommand { get; }

    public IRelayCommand OpenValidateCommand { get; }
    public IRelayCommand CloseValidateCommand { get; }
    public IAsyncRelayCommand GetCardsCommand { get; }
    #endregion

    public override async Task OnInitializeAsync(object parameter)
    {
        // The list is loaded here when the page is initialized, which is also the first time the
        // layout flags are set.
        await GetListCards();
    }
}
