/*
 * Runs the new-user registration form and the activation step that follows it. Each field setter
 * stores the value, asks IUserBusiness for that field's helper text and recomputes BtnIsEnabled
 * from all six fields. Register sends the form with the device id, then opens the activation popup
 * whether or not the call succeeded. It clears every field except Email, because ActivateCode
 * sends the entered code together with that Email. A successful activation closes the popup and
 * pops the page off the navigation stack.
 */
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.DTOs.Requests;
using CYROTRA.App.Maui.ViewModel.Base;
using CYROTRA.App.Maui.ViewModel.MauiInterfaces;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;

namespace CYROTRA.App.Maui.ViewModel.ViewModels
{
    public sealed class RegisterNewUserViewModel : BaseUserViewModel
    {
        private string _rePassword;
        private string _password;
        private string _email;
        private string _phone;
        private string _document;
        private string _name;
        private string _activationCode;
        private string _helperTextName;
        private string _helperTextEmail;
        private string _helperTextPhone;
        private string _helperTextDocument;
        private string _helperTextPassword;
        private string _helperTextRePassword;
        private string _helperTextActivationCode;
        private bool _btnActivationEnabled;
        private bool _activationPopup;
        /// <summary>
        /// Filled from IGetDeviceInfo at the start of each Register call and sent with the request.
        /// </summary>
        private string _tokenDevice;
        private readonly IUserBusiness _userBusiness = Ioc.Default.GetRequiredService<IUserBusiness>();
        private readonly IGetDeviceInfo _deviceInfo = Ioc.Default.GetRequiredService<IGetDeviceInfo>();

        public RegisterNewUserViewModel()
        {
            RegisterCommand = new AsyncRelayCommand(Register);
            ActivateCodeCommand = new AsyncRelayCommand(ActivateCode);
            // Closing only flips a flag, so a synchronous RelayCommand is enough here.
            CloseActivationPopupCommand = new RelayCommand(() =>
            {
                ActivationPopup = false;

            });
        }

        #region Properties

        public string HelperTextActivationCode { get => _helperTextActivationCode; set => SetProperty(ref _helperTextActivationCode, value); }
        public string HelperTextName
        {
            get => _helperTextName;
            set => SetProperty(ref _helperTextName, value);
        }
        public string HelperTextPhone
        {
            get => _helperTextPhone;
            set => SetProperty(ref _helperTextPhone, value);
        }
        public string HelperTextDocument
        {
            get => _helperTextDocument;
            set => SetProperty(ref _helperTextDocument, value);
        }
        public string HelperTextRePassword
        {
            get => _helperTextRePassword;
            set => SetProperty(ref _helperTextRePassword, value);
        }
        public string HelperTextPassword
        {
            get => _helperTextPassword;
            set => SetProperty(ref _helperTextPassword, value);
        }
        public string HelperTextEmail
        {
            get => _helperTextEmail;
            set => SetProperty(ref _helperTextEmail, value);
        }
        public string ActivationCode
        {
            get => _activationCode;
            set
            {
                SetProperty(ref _activationCode, value);
                // The activation code is validated apart from the registration form and drives
                // only BtnActivationEnabled.
                HelperTextActivationCode = _userBusiness.ValidateActivationCode(_activationCode);
                ValidateActivationEnabled();

            }
        }
        public string Name
        {
            get => _name;
            set
            {
                SetProperty(ref _name, value);
                HelperTextName = _userBusiness.ValidateName(_name);
                ValidateButtonEnabled();

            }
        }
        public string Document
        {
            get => _document;
            set
            {
                SetProperty(ref _document, value);
                HelperTextDocument = _userBusiness.ValidateDocument(_document);
                ValidateButtonEnabled();

            }
        }
        public string Phone
        {
            get => _phone;
            set
            {
                SetProperty(ref _phone, value);
                HelperTextPhone = _userBusiness.ValidatePhone(_phone!);
                ValidateButtonEnabled();

            }
        }
        public string Email
        {
            get => _email;
            set
            {
                SetProperty(ref _email, value);

                HelperTextEmail = _userBusiness.ValidateEmail(_email);
                ValidateButtonEnabled();
            }
        }

        public bool BtnActivationEnabled
        {
            get => _btnActivationEnabled;
            set => SetProperty(ref _btnActivationEnabled, value);
        }
        public bool ActivationPopup
        {
            get => _activationPopup;
            set => SetProperty(ref _activationPopup, value);
        }
        public string Password
        {
            get => _password;
            set
            {
                SetProperty(ref _password, value);
                HelperTextPassword = _userBusiness.ValidatePassword(_password);
                ValidateButtonEnabled();

            }
        }

        public string RePassword
        {
            get => _rePassword;
            set
            {
                SetProperty(ref _rePassword, value);
                // The check compares against Password as it is right now; the Password setter
                // reruns only its own helper text, although ValidateButtonEnabled receives both
                // values on every change.
                HelperTextRePassword = _userBusiness.ValidateRePassword(Password, _rePassword);
                ValidateButtonEnabled();

            }
        }

        /// <summary>
        /// Starts true through its field initializer and is set true again after a successful
        /// activation.
        /// </summary>
        public bool ActivateAccount
        {
            get => _activateAccount;
            set => SetProperty(ref _activateAccount, value);
        }

        public string TokenDevice
        {
            get => _tokenDevice;
            set => SetProperty(ref _tokenDevice, value);
        }
        #endregion


        #region Commands
        public IAsyncRelayCommand RegisterCommand { get; }
        public IAsyncRelayCommand ActivateCodeCommand { get; }
        public IRelayCommand CloseActivationPopupCommand { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Called from every form field setter, so the button reflects all six values after each
        /// keystroke.
        /// </summary>
        private void ValidateButtonEnabled() => BtnIsEnabled = _userBusiness.IsValidRegister(Name, Password, Email, Document, RePassword, Phone!);

        /// <summary>
        /// Enables the activation button only when IsValidActivation accepts the current code.
        /// </summary>
        private void ValidateActivationEnabled() => BtnActivationEnabled = _userBusiness.IsValidActivation(ActivationCode);
        private async Task Register()
        {

            try
            {
                // The device id is read again on every attempt instead of being cached.
                TokenDevice = _deviceInfo.GetDeviceId();
                var req = new RegisterUserRequest( Name,  Email,  Password,  RePassword,  Document,  Phone,  TokenDevice );
                await _userBusiness.Register(req);

                await MessageService.ShowMessage(ResourcesVm.TittleAtention, ResourcesVm.MsjSaveSucess, ResourcesVm.ButtonOk);
                // The activation popup opens only after the success message has been dismissed.
                ActivationPopup = true;
                // Email stays set because ActivateCode needs it. The other fields are cleared
                // through their setters, so helper texts and BtnIsEnabled are recomputed for empty
                // strings.
                ClearFields();

            }
            catch (Exception e)
            {
                // On failure the activation popup still opens, so a user whose account already
                // exists can enter a code they received earlier.
                IsBusy = false;
                ActivationPopup = true;
                // The existing-client case is recognized by a case-sensitive substring of the
                // exception message; any other error shows its own message text.
                if (e.Message.Contains("Cliente ya existe."))
                {

                    await MessageService.ShowMessage(ResourcesVm.TittleAtention, "El cliente ya existe, si tiene un código de activación úselo.", ResourcesVm.ButtonOk);
                }
                else
                {
                    await MessageService.ShowMessage(ResourcesVm.TittleAtention, e.Message, ResourcesVm.ButtonOk);
                }
            }
        }
        private void ClearFields()
        {
            Name = string.Empty;
            Document = string.Empty;
            Phone = string.Empty;
            Password = string.Empty;
            RePassword = string.Empty;
        }

        private async Task ActivateCode()
        {
            try
            {
                // The code is paired with the Email left over from the registration form, because
                // ClearFields does not reset it.
                await _userBusiness.ActivateCode(ActivationCode, Email);
                ActivateAccount = true;
                IsBusy = false;

                await MessageService.ShowMessage(ResourcesVm.TittleAtention, ResourcesVm.MsjsAccountCreate, ResourcesVm.ButtonOk);
                ActivationPopup = false;

                // The popup is closed before the page is popped, after the user has acknowledged
                // the message.
                await NavigationService.NavigatePopAsync(true);

            }
            catch (Exception ex)
            {
                IsBusy = false;
                // Failures are sent to CrashService before the message is shown.
                CrashService.CrashReport(ex);
                await MessageService.ShowMessage(ResourcesVm.TittleAtention, ex.Message, ResourcesVm.ButtonOk);
            }
            finally
            {
                // Clears IsBusy on every path, including after a successful navigation.
                IsBusy = false;
            }

        }
        #endregion

        private bool _activateAccount = true;
    }
}
