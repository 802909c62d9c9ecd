/*
 * Runs the password-change page. Each of the three password fields asks IUserBusiness for its
 * helper text and then recomputes the save button from all three. The account e-mail comes from
 * the navigation parameter in OnInitializeAsync, and ChangePassword sends it with the old and new
 * passwords, then shows success and leaves the page, or shows an error and stays.
 */
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Maui.ViewModel.Base;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Threading.Tasks;
using ResourcesVm = CYROTRA.App.Maui.ViewModel.Resource.Resource;

namespace CYROTRA.App.Maui.ViewModel.ViewModels
{
    public sealed class PassChangeViewModel : BaseUserViewModel
    {
        private string _oldPassword;
        private string _newPassword;
        private string _confirmPassword;
        private string _helperTextOldPassword;
        private string _helperTextNewPassword;
        private string _helperTextConfirmPassword;
        private readonly IUserBusiness _userBusiness = Ioc.Default.GetRequiredService<IUserBusiness>();
        /// <summary>
        /// Null when the navigation parameter is not a string.
        /// </summary>
        private string _email { get; set; }

        public PassChangeViewModel()
        {
            SaveCommand = new AsyncRelayCommand(ChangePassword);
        }

        public string HelperTextOldPassword
        {
            get => _helperTextOldPassword;
            set => SetProperty(ref _helperTextOldPassword, value);
        }

        public string OldPassword
        {
            get => _oldPassword;
            set
            {
                SetProperty(ref _oldPassword, value);
                HelperTextOldPassword = _userBusiness.ValidatePassword(_oldPassword);
                ValidateButtonEnabled();
            }
        }

        public string HelperTextNewPassword
        {
            get => _helperTextNewPassword;
            set => SetProperty(ref _helperTextNewPassword, value);
        }

        public string NewPassword
        {
            get => _newPassword;
            set
            {
                SetProperty(ref _newPassword, value);
                HelperTextNewPassword = _userBusiness.ValidatePassword(_newPassword);
                ValidateButtonEnabled();
            }
        }

        public string HelperTextConfirmPassword
        {
            get => _helperTextConfirmPassword;
            set => SetProperty(ref _helperTextConfirmPassword, value);
        }

        public string ConfirmPassword
        {
            get => _confirmPassword;
            set
            {
                SetProperty(ref _confirmPassword, value);
                // The confirmation is checked against NewPassword as it is when this setter runs.
                HelperTextConfirmPassword = _userBusiness.ValidateRePassword(NewPassword, _confirmPassword);
                ValidateButtonEnabled();
            }
        }

        private void ValidateButtonEnabled()
        {
            // BtnIsEnabled comes from the base class and is recomputed after any of the three
            // fields changes.
            BtnIsEnabled = _userBusiness.IsValidChangePassword(OldPassword, NewPassword, ConfirmPassword);
        }


        public override Task OnInitializeAsync(object parameter)
        {
            _email = parameter as string;
            return base.OnInitializeAsync(parameter);
        }

        /// <summary>
        /// Busy is cleared before each dialog so the indicator hides while the user reads it, and
        /// again in finally for any path.
        /// </summary>
        private async Task ChangePassword()
        {
            IsBusy = true;
            try
            {
                await _userBusiness.ChangePassword(OldPassword, NewPassword, _email);
                IsBusy = false;
                await MessageService.ShowMessage(ResourcesVm.TittleAtention, "Contraseña actualizada con éxito.", ResourcesVm.ButtonOk);
                // Leaves this page only after the success message is closed.
                await NavigationService.NavigatePopAsync(true);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                // An error whose message contains "Bussiness Errors" shows the resource's
                // invalid-change text; any other error shows its own message.
                if (ex.Message.Contains("Bussiness Errors"))
                {
                    await MessageService.ShowMessage(ResourcesVm.TittleAtention, ResourcesVm.InvalidChangePass, ResourcesVm.ButtonOk);
                    return;
                }

                await MessageService.ShowMessage(ResourcesVm.TittleAtention, ex.Message, ResourcesVm.ButtonOk);

            }
            finally
            {
                IsBusy = false;
            }
        }

    }
}
