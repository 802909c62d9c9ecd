/*
 * Runs the login page: credential entry with live validation, a first login that either starts a
 * session or asks for a one-time code, a forgot-password request with a resend countdown, and the
 * notice shown when a session ends. Each input setter asks IUserBusiness for a helper text and
 * recomputes its button, so the view only binds properties and commands. Login keeps its response
 * in _loginResponse, and TwoFactor later starts the session from it, so the code check depends on
 * an earlier Login on the same instance. The countdown timer is created stopped, started by
 * CallForgotPass, stopped by its own callback at zero and replaced when the page disappears.
 */
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.DTOs.Common;
using CYROTRA.App.Core.DTOs.Responses;
using CYROTRA.App.Core.Shared.SesionManager;
using CYROTRA.App.Maui.ViewModel.Base;
using CYROTRA.App.Maui.ViewModel.MauiInterfaces;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using System.Collections.Generic;
using System.Security.Authentication;
using System.Threading;
using System.Threading.Tasks;
using PrefKeys = CYROTRA.App.Core.DTOs.PrefKeys;
using ResourcesVm = CYROTRA.App.Maui.ViewModel.Resource.Resource;

namespace CYROTRA.App.Maui.ViewModel.ViewModels
{
    public sealed class LoginViewModel : BaseViewModel
    {
        /// <summary>
        /// System.Threading.Timer runs TimerCallback on a thread-pool thread, so the countdown
        /// properties are written off the UI thread.
        /// </summary>
        private Timer _timer;

        private bool _is2FAOpen;
        private string _oTPCode;
        private string _helperTextOTPCode;
        private bool _btnTwoFactorIsEnabled;
        /// <summary>
        /// Start of the first countdown; a page that has finished one countdown starts the next at
        /// this value plus _timeIncrementInSeconds, for example 20 + 10 = 30.
        /// </summary>
        private readonly int _defaultTimeInSeconds = 20;
        private readonly int _timeIncrementInSeconds = 10;
        private int _currentTimeInSeconds;
        private string _countdownText;
        private bool _countDownTextVisible;
        private string _user;
        private string _password;
        private string _helperTextUser;
        private string _helperTextPassword;
        private readonly IUserBusiness _loginBusiness = Ioc.Default.GetRequiredService<IUserBusiness>();
        private readonly IGetDeviceInfo _deviceInfo = Ioc.Default.GetRequiredService<IGetDeviceInfo>();
        private readonly ISessionManager _sessionManager = Ioc.Default.GetRequiredService<ISessionManager>();
        private string _helperTextForgotPass;
        private string _forgotPass;
        private string _deviceId;
        /// <summary>
        /// Set in OnInitializeAsync and passed to Login and UpdateToken; stays null until then.
        /// </summary>
        private string deviceType { get; set; }
        private bool _btnForgotEnabled;
        private bool _popUpForgotPassIsOpen;
        private string _forgotTitle;
        private bool _emailTextEnabled;
        private bool _resendEmailVisible;
        private bool _is2FAEnabled;
        private string _dispositivoId;
        /// <summary>
        /// True while the one-time-code popup waits for a code; while set, Login skips its whole
        /// body.
        /// </summary>
        private bool _isOtpValidation;
        /// <summary>
        /// Kept from Login so TwoFactor can start the session with the same response after the code
        /// is accepted.
        /// </summary>
        private LoginResponse _loginResponse;
        /// <summary>
        /// Static, so a new instance can unsubscribe the exact delegate that an earlier instance
        /// registered.
        /// </summary>
        private static System.Action _sessionExpired;

        /// <summary>
        /// The services are resolved in field initializers before this body runs, and
        /// InitProperties then rebinds the session handlers to this instance.
        /// </summary>
        public LoginViewModel()
        {
            LoginCommand = new AsyncRelayCommand(Login);
            TwoFactorCommand = new AsyncRelayCommand(TwoFactor);
            ForgotPassCommand = new AsyncRelayCommand(CallForgotPass);
            OpenForgotPassCommand = new RelayCommand(OpenForgotPass);
            CloseForgotPassCommand = new RelayCommand(CloseForgotPass);
            NavigateToChangePassCommand = new AsyncRelayCommand(NavigateChangePass);
            ResendEmailOTPCommand = new AsyncRelayCommand(ResendEmailOTP);
            Close2FAPopupCommand = new RelayCommand(Close2FA);
            InitProperties();
        }

        public bool BtnTwoFactorIsEnabled
        {
            get => _btnTwoFactorIsEnabled;
            set { SetProperty(ref _btnTwoFactorIsEnabled, value); }
        }
        public bool Is2FAOpen
        {
            get => _is2FAOpen;
            set => SetProperty(ref _is2FAOpen, value);
        }
        /// <summary>
        /// Each change revalidates the code's helper text and recomputes whether the code button is
        /// enabled.
        /// </summary>
        public string OTPCode
        {
            get => _oTPCode;
            set
            {
                SetProperty(ref _oTPCode, value);
                HelperTextOTPCode = _loginBusiness.ValidateOTP(_oTPCode);
                Validate2FAButtonEnabled();
            }
        }

        public string HelperTextOTPCode
        {
            get => _helperTextOTPCode;
            set => SetProperty(ref _helperTextOTPCode, value);
        }

        /// <summary>
        /// Each change sets the password helper text and recomputes the login button through
        /// ValidateButtonEnabled.
        /// </summary>
        public string Password
        {
            get => _password;
            set
            {
                SetProperty(ref _password, value);
                HelperTextPassword = _loginBusiness.ValidatePassword(_password);
                ValidateButtonEnabled();
            }
        }

        public string User
        {
            get => _user;
            set
            {
                SetProperty(ref _user, value);
                HelperTextUser = _loginBusiness.ValidateEmail(_user);
                ValidateButtonEnabled();
            }
        }

        public string HelperTextUser
        {
            get => _helperTextUser;
            set => SetProperty(ref _helperTextUser, value);
        }

        /// <summary>
        /// Holds the e-mail for password recovery; the same value is later passed to the
        /// change-password page.
        /// </summary>
        public string ForgotPass
        {
            get => _forgotPass;
            set
            {
                SetProperty(ref _forgotPass, value);
                HelperTextForgotPass = _loginBusiness.ValidateEmail(_forgotPass);
                // Going through BtnForgotIsEnabled also raises CanExecuteChanged on
                // ForgotPassCommand.
                BtnForgotIsEnabled = _loginBusiness.IsValidForgotPassword(ForgotPass);
            }
        }

        public bool PopUpForgotPassIsOpen
        {
            get => _popUpForgotPassIsOpen;
            set
            {
                // Opening the popup enables the e-mail field and closing it disables it, since
                // EmailTextEnabled follows this value.
                SetProperty(ref _popUpForgotPassIsOpen, value);
                EmailTextEnabled = value;
            }
        }

        public bool BtnForgotIsEnabled
        {
            get => _btnForgotEnabled;
            set
            {
                SetProperty(ref _btnForgotEnabled, value);
                ForgotPassCommand.NotifyCanExecuteChanged();
            }
        }

        public string HelperTextForgotPass
        {
            get => _helperTextForgotPass;
            set => SetProperty(ref _helperTextForgotPass, value);
        }

        public string HelperTextPassword
        {
            get => _helperTextPassword;
            set => SetProperty(ref _helperTextPassword, value);
        }

        public string CountdownText
        {
            get => _countdownText;
            set
            {
                // Raises the change each time, even for an equal value, because the timer rewrites
                // it on every tick.
                _countdownText = value;
                OnPropertyChanged(nameof(CountdownText));
            }
        }

        public bool CountDownTextVisible
        {
            get => _countDownTextVisible;
            set => SetProperty(ref _countDownTextVisible, value);
        }

        public string ForgotTitle
        {
            get => _forgotTitle;
            set => SetProperty(ref _forgotTitle, value);
        }

        public bool EmailTextEnabled
        {
            get => _emailTextEnabled;
            set => SetProperty(ref _emailTextEnabled, value);
        }

        public bool ResendEmailVisible
        {
            get => _resendEmailVisible;
            set => SetProperty(ref _resendEmailVisible, value);
        }

        public string DeviceId
        {
            get => _deviceId;
            set => SetProperty(ref _deviceId, value);
        }

        public bool Is2FAEnabled
        {
            get => _is2FAEnabled;
            set => SetProperty(ref _is2FAEnabled, value);
        }

        public string DispositivoId
        {
            get => _dispositivoId;
            set => SetProperty(ref _dispositivoId, value);
        }

        public bool IsOtpValidation
        {
            get => _isOtpValidation;
            set => SetProperty(ref _isOtpValidation, value);
        }

        /// <summary>
        /// InitTimer goes first so _timer exists before any command can start it.
        /// </summary>
        private void InitProperties()
        {
            InitTimer();
            ResendEmailVisible = false;
            ForgotTitle = ResourcesVm.MsjForgotPassSend;
            CountDownTextVisible = false;
            HelperTextPassword = string.Empty;
            HelperTextUser = string.Empty;
            PopUpForgotPassIsOpen = false;
            // The newest login page listens in place of the one before, so the end of a session
            // is told once.
            _sessionManager.OnSessionExpired -= _sessionExpired;
            _sessionExpired = LogoutSesion;
            _sessionManager.OnSessionExpired += _sessionExpired;
            // The session manager calls UpdateRemainingTime with the seconds left, which is how
            // ExpireIn stays current.
            _sessionManager.SetUpdateAction(UpdateRemainingTime);
        }

        private void InitTimer()
        {
            _currentTimeInSeconds = _defaultTimeInSeconds;
            // A due time of Timeout.Infinite keeps the timer from firing until CallForgotPass
            // changes it.
            _timer = new Timer(TimerCallback, null, Timeout.Infinite, 0);
            CountdownText = $"Enviar de nuevo en: {_currentTimeInSeconds} segundos";
        }

        #region Primera autenticación.

        /// <summary>
        /// HandlingError from the base class wraps the whole call, so an exception thrown by the
        /// login request or later steps goes there.
        /// </summary>
        private async Task Login()
        {
            await HandlingError(async () =>
            {
                var loginResponse = await _loginBusiness.Login(User, Password, deviceType, DeviceId);
                // The body runs only for a user with a token when no OTP check is pending. Anything
                // else falls through with no navigation and no error.
                if (!string.IsNullOrWhiteSpace(loginResponse.AccessToken) && !IsOtpValidation)
                {
                    // Loading accounts and syncing the push token are optional here: any failure
                    // is reported and swallowed so login goes on.
                    try
                    {
                        List<AccountDto> accounts = await _accountBusiness.GetAccounts();
                        if (accounts != null)
                        {
                            SessionInfo.AccountInfo = accounts;
                        }

                        string fcmToken = await SecureStorage.Default.GetAsync(PrefKeys.FCM_TOKEN);
                        if (!string.IsNullOrWhiteSpace(fcmToken))
                        {
                            // A missing stored token becomes an empty string so the comparison
                            // below treats a first login as a change.
                            string oldToken = await SecureStorage.Default.GetAsync(PrefKeys.FCM_OLD_TOKEN) ?? string.Empty;
                            if (!string.Equals(oldToken, fcmToken, System.StringComparison.Ordinal))
                            {
                                // The new token is stored only after UpdateToken succeeds, so if
                                // the update fails it is tried again on the next login.
                                await _userBusiness.UpdateToken(deviceType, oldToken, fcmToken);
                                await SecureStorage.Default.SetAsync(PrefKeys.FCM_OLD_TOKEN, fcmToken);
                            }
                        }
                        else
                        {
                            CrashService.Report("FCM token aún no disponible; se omite UpdateToken.");
                        }
                    }
                    catch (System.Exception ex)
                    {
                        CrashService.CrashReport(ex);
                    }

                    // A device that has not passed the one-time code yet gets the code popup; the
                    // session starts once the code is validated.
                    _loginResponse = loginResponse;
                    // Registered false means the device still needs the one-time code; the flags
                    // below open the popup and block further Login calls until it is closed or the
                    // code is validated.
                    if (!loginResponse.Registered)
                    {
                        IsOtpValidation = true;
                        Is2FAOpen = true;
                        Is2FAEnabled = false;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(loginResponse.AccessToken) && loginResponse.Registered)
                        {
                            throw new AuthenticationException("Incorrect Login");
                        }
                        StartSession(loginResponse);
                        await NavigationService.NavigateToAsync<HomeLoguedViewModel>(false, true);
                    }
                }

            });
        }

        private void Validate2FAButtonEnabled()
        {
            // The code needs both the business check and exactly five characters; for example
            // "1234" keeps the button disabled.
            BtnTwoFactorIsEnabled = _loginBusiness.IsValid2FA(OTPCode) && OTPCode.Length == 5;
        }

        private void ValidateButtonEnabled()
        {
            // BtnIsEnabled comes from the base class and depends on both user and password.
            BtnIsEnabled = _loginBusiness.IsValidLogin(User, Password);
        }

        /// <summary>
        /// If ValidateTwoFactorAuthentication throws, the steps after it do not run, so the popup
        /// stays open and IsOtpValidation stays true.
        /// </summary>
        private async Task TwoFactor()
        {
            await HandlingError(async () =>
            {
                await _loginBusiness.ValidateTwoFactorAuthentication(OTPCode, DeviceId);
                IsOtpValidation = false;
                StartSession(_loginResponse);
                await NavigationService.NavigateToAsync<HomeLoguedViewModel>(false, true);
                Is2FAOpen = false;
                Is2FAEnabled = true;
                Dispose();
            });
        }
        #endregion Primera autenticación.

        #region ForgotPass
        private async Task CallForgotPass()
        {
            await HandlingError(async () =>
            {
                await _loginBusiness.ForgotPassword(ForgotPass);
                CountDownTextVisible = true;
                // The first tick comes after one second and then one per second, so from 20 the
                // text shows 19 first and the button is enabled again on the tick after it reaches
                // 0, about 21 seconds later.
                _ = _timer.Change(1000, 1000);
                // Closing the popup also disables the e-mail field through PopUpForgotPassIsOpen.
                PopUpForgotPassIsOpen = false;
                ResendEmailVisible = true;
            });
        }

        private void OpenForgotPass()
        {
            PopUpForgotPassIsOpen = true;
            EmailTextEnabled = true;
        }

        private void CloseForgotPass()
        {
            // Setting ForgotPass runs its validators, and the button is then forced off regardless
            // of their result.
            ForgotPass = string.Empty;
            BtnForgotIsEnabled = false;
            ResendEmailVisible = false;
            PopUpForgotPassIsOpen = false;
        }
        #endregion ForgotPass

        #region Timer
        /// <summary>
        /// While the count is above zero each tick lowers it by one and keeps the e-mail field and
        /// button disabled; at zero it enables both, sets the next start to 30 and stops itself.
        /// </summary>
        private void TimerCallback(object state)
        {
            if (_currentTimeInSeconds > 0)
            {
                _currentTimeInSeconds--;
                CountdownText = $"Enviar de nuevo en: {_currentTimeInSeconds} segundos";
                EmailTextEnabled = false;
                BtnForgotIsEnabled = false;
            }
            else
            {
                BtnForgotIsEnabled = true;
                EmailTextEnabled = true;
                _currentTimeInSeconds = _defaultTimeInSeconds + _timeIncrementInSeconds;
                // Stops the timer until the next request.
                _ = _timer.Change(Timeout.Infinite, 0);
                CountDownTextVisible = false;
            }
        }
        #endregion Timer

        /// <summary>
        /// The recovery e-mail is the navigation parameter, which PassChangeViewModel reads as a
        /// string in its OnInitializeAsync.
        /// </summary>
        public async Task NavigateChangePass()
        {
            ResendEmailVisible = false;
            await NavigationService.NavigateToAsync<PassChangeViewModel>(true, true, ForgotPass);
        }

        /// <summary>
        /// Logs in again only to read Registered, then either goes home or asks the server to send
        /// a new code for this device.
        /// </summary>
        public async Task ResendEmailOTP()
        {
            await HandlingError(async () =>
            {
                LoginResponse login = await _loginBusiness.Login(User, Password, deviceType, DeviceId);
                if (login.Registered)
                {

                    // The busy indicator is cleared before the dialog so it does not stay on
                    // screen behind the message.
                    IsBusy = false;
                    await MessageService.ShowMessage(ResourcesVm.TittleAtention, "Usuario ya se encuentra registrado, no es necesario el reenvío del código OTP.", ResourcesVm.ButtonOk);
                    await NavigationService.NavigateToAsync<HomeLoguedViewModel>(false, true);
                }
                else
                {
                    await _loginBusiness.SendTwoFactorAuthentication(DeviceId);
                    IsBusy = false;
                    await MessageService.ShowMessage(ResourcesVm.TittleAtention, "Se ha reenviado el código OTP.", ResourcesVm.ButtonOk);
                }
            });
        }


        /// <summary>
        /// async void because it is subscribed as a System.Action to the session-expired event.
        /// </summary>
        private async void LogoutSesion()
        {
            await HandlingError(async () =>
            {
                await MessageService.ShowMessage(ResourcesVm.TittleAtention, "La sesión ha finalizado.", ResourcesVm.ButtonOk);
                await NavigationService.LogoutSession();
            });
        }

        public void StartSession(LoginResponse loginResponse)
        {
            _sessionManager.StartSession(loginResponse);
        }

        private void UpdateRemainingTime(int remainingSeconds)
        {
            // Formats seconds as hours, minutes and seconds, for example 3725 becomes "01:02:05".
            ExpireIn = System.TimeSpan.FromSeconds(remainingSeconds).ToString(@"hh\:mm\:ss");
        }

        private void Close2FA()
        {
            // Clearing IsOtpValidation lets the next Login run its body again.
            IsOtpValidation = false;
            Is2FAOpen = false;
            // Assigning through the property reruns the code validation and disables the code
            // button.
            OTPCode = string.Empty;
            if (!string.IsNullOrEmpty(Password) && string.IsNullOrEmpty(User))
            {
                HelperTextPassword = string.Empty;
            }
        }

        public override async Task OnInitializeAsync(object parameter)
        {
            DeviceId = _deviceInfo.GetDeviceId();
            // Any platform other than Android is reported as "iOS".
            deviceType = DeviceInfo.Current.Platform == DevicePlatform.Android ? "Android" : "iOS";
            await Task.CompletedTask;
        }

        public override void OnDisappearing()
        {
            // The running countdown is released with the page, and a new stopped timer lets
            // CallForgotPass start it again when the page comes back.
            _timer.Dispose();
            InitTimer();
            // Cleared so a pending code check does not block Login when the page comes back.
            IsOtpValidation = false;
            base.OnDisappearing();
        }



        public IAsyncRelayCommand LoginCommand { get; }
        public IRelayCommand ForgotPassCommand { get; }
        public IRelayCommand OpenForgotPassCommand { get; }
        public IRelayCommand CloseForgotPassCommand { get; }
        public IAsyncRelayCommand NavigateToChangePassCommand { get; }
        public IAsyncRelayCommand TwoFactorCommand { get; }
        public IAsyncRelayCommand ResendEmailOTPCommand { get; }
        public IRelayCommand Close2FAPopupCommand { get; }
        /// <summary>
        /// Static fields are resolved once, when the class is first initialized, and shared by all
        /// instances.
        /// </summary>
        private static readonly IUserBusiness _userBusiness = Ioc.Default.GetRequiredService<IUserBusiness>();
        private static readonly IAccountBusiness _accountBusiness = Ioc.Default.GetRequiredService<IAccountBusiness>();
    }
}
