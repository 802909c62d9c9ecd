/*
 * Shows and edits the user profile returned by IUserBusiness and lets the user delete it.
 * OnInitializeAsync fetches the data into User, whose setter spreads it into the editable
 * properties. The Name and Phone setters ask IUserBusiness to validate each new value for its
 * helper text and to decide BtnIsEnabled. Update sends the changed name, surname, phone and
 * address after a confirmation. Delete removes the account after its own confirmation and then
 * runs LogoutCommand.
 */
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.DTOs.Responses;
using CYROTRA.App.Maui.ViewModel.Base;
using CYROTRA.App.Maui.ViewModel.MauiInterfaces;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;

namespace CYROTRA.App.Maui.ViewModel.ViewModels
{
    /// <summary>
    ///     Represents the view model for the profile page.
    /// </summary>
    /// <remarks>
    ///     This view model is responsible for controlling the logic and presentation of the profile page
    ///     in the MAUI application. It encapsulates all the data and commands necessary for the UI to interact with
    ///     the profile functionality.
    /// </remarks>
    public sealed class ProfileViewModel : BaseViewModel
    {
        private readonly IUserBusiness _business = Ioc.Default.GetRequiredService<IUserBusiness>();
        private readonly IGetVersionApp _getVersionApp = Ioc.Default.GetRequiredService<IGetVersionApp>();

        private string _helperTextName;
        private string _helperTextPhone;

        private string _email;

        private string _phone;

        private string _name;

        private string _surName;

        private string _address;
        private UserInfoResponse _user;

        public ProfileViewModel()
        {
            UpdateCommand = new AsyncRelayCommand(Update);
            DeleteCommand = new AsyncRelayCommand(Delete);
            // Version is read once here. It is a plain auto-property, so later changes to it raise
            // no change notification.
            Version = _getVersionApp.GetVersion();
        }

        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        public string Name
        {
            get => _name;
            set
            {
                SetProperty(ref _name, value);
                // Whatever ValidateName returns is shown as the name helper text, and the button
                // state is then recomputed from both Name and Phone.
                HelperTextName = _business.ValidateName(_name);
                ValidateButtonEnabled();
            }
        }

        public string SurName
        {
            get => _surName;
            set => SetProperty(ref _surName, value);
        }

        public string Address
        {
            get => _address;
            set => SetProperty(ref _address, value);
        }

        public string Phone
        {
            get => _phone;
            set
            {
                SetProperty(ref _phone, value);
                // Same pattern as Name: the phone helper text takes the ValidatePhone result
                // before the button is re-evaluated.
                HelperTextPhone = _business.ValidatePhone(_phone);
                ValidateButtonEnabled();
            }
        }

        public string HelperTextPhone
        {
            get => _helperTextPhone;
            set => SetProperty(ref _helperTextPhone, value);
        }

        public string HelperTextName
        {
            get => _helperTextName;
            set => SetProperty(ref _helperTextName, value);
        }

        public UserInfoResponse User
        {
            get => _user;
            set
            {
                SetProperty(ref _user, value);

                // A null user is stored, but the edit fields keep their previous values.
                if (value == null)
                {
                    return;
                }

                // Null or empty source values become empty strings, so the Equals calls in Update
                // always have a non-null receiver. Setting Phone and Name here also runs their
                // validation, so the helper texts and the button reflect the loaded data.
                Email = !string.IsNullOrEmpty(value.Email) ? value.Email : string.Empty;
                Phone = !string.IsNullOrEmpty(value.MobileNumber) ? value.MobileNumber : string.Empty;
                Name = !string.IsNullOrEmpty(value.FirstName) ? value.FirstName : string.Empty;
                SurName = !string.IsNullOrEmpty(value.SurName) ? value.SurName : string.Empty;
                Address = !string.IsNullOrEmpty(value.Address) ? value.Address : string.Empty;
            }
        }

        public string Version { get; set; }

        private async Task GetUserInfo()
        {
            await HandlingError(async () =>
            {
                User = await _business.GetUserInfo();
            });
        }

        private void ValidateButtonEnabled()
        {
            // Only Name and Phone take part in this check, so Email, SurName and Address do not
            // affect the button.
            BtnIsEnabled = _business.IsValidProfile(Name, Phone);
        }

        private async Task Update()
        {
            await HandlingError(async () =>
            {

                // All five fields are compared with the values loaded into User. The no-change
                // message is shown, and nothing is sent, only when none of them differs.
                if (Email.Equals(User.Email, StringComparison.Ordinal) && Phone.Equals(User.MobileNumber) && Name.Equals(User.FirstName) && SurName.Equals(User.SurName) && Address.Equals(User.Address))
                {
                    await MessageService.ShowMessage(ResourcesVm.TittleMessage, "No ha cambiado ningún dato para actualizar.", ResourcesVm.ButtonOk);
                    return;
                }

                var answer = await MessageService.ShowConfirmation(ResourcesVm.TittleAtention, ResourcesVm.TittleMsjUpdate, ResourcesVm.ButtonCancel, ResourcesVm.ButtonAccept);

                if (!answer)
                {
                    return;
                }

                // Email is compared above but is not part of the request.
                var req = new UserInfoUpdateReq
                {
                    FirstName = Name,
                    SurName = SurName,
                    MobileNumber = Phone,
                    Address = Address
                };
                
                await _business.UpdateUserInfo(req);
                await MessageService.ShowMessage(ResourcesVm.TittleMessage, ResourcesVm.MsjUpdateSuccess, ResourcesVm.ButtonOk);
                // The page is removed only after the update call and the success message both
                // complete, because an exception inside the lambda stops it before this line.
                NavigationService.RemovePage<ProfileViewModel>();
            });
        }

        private async Task Delete()
        {
            await HandlingError(async () =>
            {
                var answer = await MessageService.ShowConfirmation(ResourcesVm.TittleDeleteProfile, ResourcesVm.MsjDeleteProfile, ResourcesVm.ButtonCancel, ResourcesVm.ButtonAccept);

                if (!answer)
                {
                    return;
                }

                await _business.DeleteUser();
                await MessageService.ShowMessage(ResourcesVm.TittleMessage, ResourcesVm.MsjDeleteProfileSuccess, ResourcesVm.ButtonOk);

                // Runs with a null parameter, and only after DeleteUser and the success message
                // have completed.
                LogoutCommand.Execute(null);
            });
        }

        public override async Task OnInitializeAsync(object parameter)
        {
            // Each initialization fetches the user again. When a user is returned, the User setter
            // replaces any unsaved edits.
            await GetUserInfo();
        }
    }
}
