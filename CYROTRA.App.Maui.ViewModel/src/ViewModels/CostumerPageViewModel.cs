/*
 * Drives a customer-service popup that holds the support phone number from the resources. When it
 * initializes, it asks for the phone-state permission if it is not already granted. The call
 * action then opens the phone app and closes the page when that succeeds.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using CYROTRA.App.Maui.ViewModel.Base;
using CYROTRA.App.Maui.ViewModel.MauiInterfaces;

namespace CYROTRA.App.Maui.ViewModel.ViewModels;

public sealed class CostumerPageViewModel : BaseViewModel
{
    public CostumerPageViewModel()
    {
        OpenPhoneCommand = new AsyncRelayCommand(OpenPhone);
        CloseCommand = new RelayCommand(Close);
        PhoneNumber = ResourcesVm.CostumerServicePhone;
    }

    #region Variables

    #region DependencyInjection
    /// <summary>
    /// Both services are resolved when the field initializers run, so they must be registered in
    /// Ioc.Default first.
    /// </summary>
    private readonly IPhoneService _phoneService = Ioc.Default.GetRequiredService<IPhoneService>();
    private readonly IPermissionService _permissionService = Ioc.Default.GetRequiredService<IPermissionService>();
    #endregion

    private string _phoneNumber;
    public string PhoneNumber
    {
        get => _phoneNumber;
        set => SetProperty(ref _phoneNumber, value);
    }

    private bool _popUpVisible;
    public bool PopUpVisible
    {
        get => _popUpVisible;
        set => SetProperty(ref _popUpVisible, value);
    }

    #endregion

    #region Methods

    /// <summary>
    /// A request is made only when the check returns false. The result of the request is not used.
    /// </summary>
    private async Task ValidatePermission()
    {
        if (!await _permissionService.CheckReadPhonestatePermission())
        {
            await _permissionService.RequestReadPhonestatePermission();
        }
    }

    /// <summary>
    /// If the phone service returns false, an error message is shown and the page stays open. If it
    /// returns true, the page is closed.
    /// </summary>
    private async Task OpenPhone()
    {
        await HandlingError(async () =>
        {
            var response = await _phoneService.OpenPhone(PhoneNumber);
            if (!response)
            {
                await MessageService.ShowMessage(ResourcesVm.TittleAtention, ResourcesVm.MsjAppPhoneError, ResourcesVm.ButtonOk);
                return;
            }

            Close();
        });
    }

    /// <summary>
    /// Waits 100 ms before setting PopUpVisible.
    /// </summary>
    public async Task ShowPopup()
    {
        await Task.Delay(100);
        PopUpVisible = true;
    }

    /// <summary>
    /// Hides the popup first, then removes this page from navigation.
    /// </summary>
    private void Close()
    {
        PopUpVisible = false;
        NavigationService.RemovePage<CostumerPageViewModel>();
    }

    public override async Task OnInitializeAsync(object parameter)
    {
        await ValidatePermission();
    }

    #endregion

    #region Commands

    public IAsyncRelayCommand OpenPhoneCommand { get; }
    public IRelayCommand CloseCommand { get; }

    #endregion
}
