/*
 * Abstract base for the app's view models. It resolves shared platform services from the
 * CommunityToolkit Ioc container, exposes common bindable flags and lists, and gives derived
 * classes helper methods. Derived classes wrap their work in HandlingError, which raises IsBusy,
 * checks connectivity, runs the action and turns failures into messages, a logout or a crash
 * report. IsBusy holds back its true notification for 150 ms through a cancellable task, so brief
 * operations do not flash the indicator. The lifecycle hooks are virtual, and OnDisappearing
 * disposes the instance.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CYROTRA.App.Core.DTOs;
using CYROTRA.App.Core.DTOs.Common;
using CYROTRA.App.Core.Shared;
using SesionManager = CYROTRA.App.Core.Shared.SesionManager;
using CYROTRA.App.Maui.ViewModel.MauiInterfaces;
using CYROTRA.App.Maui.ViewModel.Util;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;

namespace CYROTRA.App.Maui.ViewModel.Base;

public abstract class BaseViewModel : ObservableObject, IDisposable
{
    /// <summary>
    /// Field initializers run before the constructor body, so Ioc.Default must be configured and
    /// all six services registered before any view model is created, or GetRequiredService throws.
    /// </summary>
    private readonly IMessageService _messageService = Ioc.Default.GetRequiredService<IMessageService>();
    private readonly INavigationService _navigationService = Ioc.Default.GetRequiredService<INavigationService>();
    private readonly ICrashService _crashService = Ioc.Default.GetRequiredService<ICrashService>();
    /// <summary>
    /// Unlike the other services, this one has no public property; only CheckInternet uses it.
    /// </summary>
    private readonly IConnectivityService _connectivityService = Ioc.Default.GetRequiredService<IConnectivityService>();
    private readonly IArchiveServices _archiveService = Ioc.Default.GetRequiredService<IArchiveServices>();
    private readonly INotificationLocalService _notificationService = Ioc.Default.GetRequiredService<INotificationLocalService>();
    
    private bool _isBusy;
    /// <summary>
    /// Holds the token for the delayed true notification of IsBusy. It is replaced each time IsBusy
    /// turns true and cancelled on every change.
    /// </summary>
    private CancellationTokenSource _busyCts;
    private bool _isEnabled;
    private bool _isVisible;
    private bool _isNewItem;
    private bool _isNavigate;
    private bool _isError;
    private bool _isLogued;
    private string _message;
    private bool _btnIsEnabled;
    private bool _controlIsEnabled;
    private string _expireIn;
    private ObservableCollection<string> _yearsList;
    private ObservableCollection<string> _monthList;
    
    protected BaseViewModel()
    {
        // Only these two commands are created here; the other command properties stay null unless
        // a derived class assigns them.
        LogoutCommand = new RelayCommand(this.Logout);
        CloseModalCommand = new AsyncRelayCommand(this.CloseModal);
        
        MessageService = _messageService;
        NavigationService = _navigationService;
        CrashService = _crashService;
        ArchiveService = _archiveService;
        NotificationService = _notificationService;
        // New instances start marked as logged in, with the countdown text zeroed.
        IsLogued = true;
        ExpireIn = "00:00:00";
    }

    /// <summary>
    /// Each service property has a private setter and is assigned only in the constructor, so
    /// derived classes and bindings can read it but not replace it.
    /// </summary>
    public IMessageService MessageService { get; private set; }
    
    public INavigationService NavigationService { get; private set; }
    /// <summary>
    /// FingerprintService is never assigned here, so it stays null unless a derived class sets it.
    /// </summary>
    public IFingerPrintService FingerprintService { get; private set; }
    
    public ICrashService CrashService { get; private set; }
    
    public IArchiveServices ArchiveService { get; private set; }
    
    public INotificationLocalService NotificationService { get; private set; }

    // ====================================================================
    //    Propiedades generales a todos los ViewModel
    // ====================================================================
    public bool IsBusy
    {
        get => _isBusy;
        set
        {
            if (_isBusy != value)
            {
                _isBusy = value;
                // Cancelar cualquier tarea de mostrado en progreso
                _busyCts?.Cancel();
                // Setting true is told only after the delay, so a short operation never shows
                // the indicator; setting false cancels the pending delay and is told at once.
                if (value)
                {
                    // A fresh source for each true transition, so cancelling an old pending delay
                    // cannot suppress a later one.
                    _busyCts = new CancellationTokenSource();
                    // The task is discarded, so the setter returns at once while the delay runs on
                    // its own.
                    _ = DelayShowBusyAsync(_busyCts.Token);
                }
                else
                {
                    OnPropertyChanged();
                }
            }
        }
    }

    /// <summary>
    /// Plain bindable flags: SetProperty stores the value and raises PropertyChanged only when it
    /// actually changes.
    /// </summary>
    public bool IsEnabled
    {
        get => _isEnabled;
        set => SetProperty(ref _isEnabled, value);
    }
    
    public bool IsVisible
    {
        get => _isVisible;
        set => SetProperty(ref _isVisible, value);
    }

    public bool IsNewItem
    {
        get => _isNewItem;
        set => SetProperty(ref _isNewItem, value);
    }

    public bool IsNavigate
    {
        get => _isNavigate;
        set => SetProperty(ref _isNavigate, value);
    }

    public bool IsError
    {
        get => _isError;
        set => SetProperty(ref _isError, value);
    }

    public bool IsLogued
    {
        get => _isLogued;
        set => SetProperty(ref _isLogued, value);
    }

    public string Message
    {
        get => _message;
        set => SetProperty(ref _message, value);
    }

    public bool BtnIsEnabled
    {
        get => _btnIsEnabled;
        set => SetProperty(ref _btnIsEnabled, value);
    }

    public bool ControlIsEnabled
    {
        get => _controlIsEnabled;
        set => SetProperty(ref _controlIsEnabled, value);
    }

    public string ExpireIn
    {
        get => _expireIn;
        set => SetProperty(ref _expireIn, value);
    }

    public ObservableCollection<string> YearsList
    {
        get => _yearsList;
        set => SetProperty(ref _yearsList, value);
    }

    public ObservableCollection<string> MonthList
    {
        get => _monthList;
        set => SetProperty(ref _monthList, value);
    }

    // ====================================================================
    //    Propiedades para Commands
    // ====================================================================
    public virtual IAsyncRelayCommand GetCommand { get; protected set; }
    public virtual IAsyncRelayCommand SaveCommand { get; protected set; }
    public virtual IAsyncRelayCommand UpdateCommand { get; protected set; }
    public virtual IAsyncRelayCommand DeleteCommand { get; protected set; }
    public virtual IAsyncRelayCommand ShowMessageCommand { get; protected set; }
    public virtual IAsyncRelayCommand NavigateCommand { get; protected set; }
    public virtual IAsyncRelayCommand OpenFingerprintCommand { get; protected set; }
    public virtual IRelayCommand LogoutCommand { get; protected set; }
    public virtual IAsyncRelayCommand CloseModalCommand { get; protected set; }

    // ====================================================================
    //    Métodos generales a todos los ViewModel
    // ====================================================================
    private async Task DelayShowBusyAsync(CancellationToken ct)
    {
        // If IsBusy turns false within 150 ms, the token is cancelled and Task.Delay ends with a
        // cancellation exception, so no true notification is raised. After ConfigureAwait(false),
        // the notification may be raised on a thread-pool thread.
        await Task.Delay(150, ct).ConfigureAwait(false);
        // Catches a cancel that arrives just as the delay completes.
        if (!ct.IsCancellationRequested)
        {
            OnPropertyChanged(nameof(IsBusy));
        }
    }
    
    /// <summary>
    /// Completes at once; derived classes override it to load data from the parameter they receive.
    /// </summary>
    public virtual async Task OnInitializeAsync(object parameter)
    {
        await Task.CompletedTask;
    }

    public virtual void OnAppearing()
    {
    }

    /// <summary>
    /// Disposes on every disappearance, so a derived Dispose override runs each time the page
    /// leaves view.
    /// </summary>
    public virtual void OnDisappearing()
    {
        this.Dispose();
    }
    
    private void Logout()
    {
        _navigationService.Logout();
    }
    
    private bool CheckInternet()
    {
        return _connectivityService.CheckConnection();
    }
    
    private async Task CloseModal()
    {
        // Pops the top modal page with animation.
        await _navigationService.NavigatePopModalAsync(true);
    }
    
    /// <summary>
    /// Empty here; derived classes override it to release resources, and OnDisappearing calls it.
    /// </summary>
    public virtual void Dispose()
    {
    }
    
    // ====================================================================
    //    Métodos para generar listas fijas
    // ====================================================================
    protected void GenerateYears()
    {
        int currentYear = DateTime.Now.Year;

        // A new collection replaces any earlier one. Bound views get one property change, then one
        // collection change per added year.
        YearsList = new ObservableCollection<string>();
        // Adds 71 entries: when the current year is Y, the strings run from Y through Y+70.
        for (var item = 0; item <= 70; item++)
        {
            YearsList.Add((currentYear+item).ToString("D0"));
        }

        if (!YearsList.Contains(currentYear.ToString()))
        {
            YearsList.Insert(0, currentYear.ToString());
        }
    }

    protected void GenerateMonths()
    {
        // Replaces any earlier month list with a new one.
        MonthList = new ObservableCollection<string>();
        for (var item = 1; item <= 12; item++)
        {
            // Builds twelve two-digit strings, "01" through "12", the same form as the MM part
            // that ConvertToDateTime reads.
            MonthList.Add(item.ToString("D2"));
        }
    }
    
    // ====================================================================
    //    Métodos Utilitarios
    // ====================================================================
    protected DateTime ConvertToDateTime(string expirationDate)
    {
        // Verificamos que la longitud de expirationDate sea adecuada
        if (expirationDate.Length != 6)
        {
            throw new ArgumentException("The expiration date string must be in the format MMYYYY.");
        }
        
        // For example, "072031" splits into "07" and "2031", which gives the first day of month 7
        // of 2031. A month outside 1–12 passes TryParse but makes the DateTime constructor throw
        // ArgumentOutOfRangeException.
        string monthPart = expirationDate.Substring(0, 2);
        string yearPart = expirationDate.Substring(2, 4);
        
        // Convertimos las partes a enteros
        if (int.TryParse(monthPart, out int month) && int.TryParse(yearPart, out int year))
        {
            // Creamos la fecha
            return new DateTime(year, month, 1);
        }
        
        // Reached when either part fails to parse, for example "AB2030".
        throw new ArgumentException("The expiration date string is not in a valid format.");
    }
    
    protected async Task HandlingError(Func<Task> action)
    {
        // IsBusy is set before the connectivity check, so the indicator covers both the check and
        // the action.
        this.IsBusy = true;
        try
        {
            // With no connection the action never runs; the user sees the internet-failure message
            // instead.
            if (!CheckInternet())
            {
                // Cleared before the dialog so the busy indicator does not stay up behind it.
                this.IsBusy = false;
                await this.MessageService.ShowMessage(ResourcesVm.TittleAtention, ResourcesVm.MsjInternetFail, ResourcesVm.ButtonOk);
                return;
            }
            
            await action.Invoke();
        }
        catch (AuthenticationException exception)
        {
            // The message text picks the branch. "Incorrect Login" means bad credentials and keeps
            // the session; any other authentication failure ends the session.
            if(exception.Message.Contains("Incorrect Login"))
            {
                this.IsBusy = false;
                await this.MessageService.ShowMessage(ResourcesVm.TittleAtention, "Credenciales incorrectas.", ResourcesVm.ButtonOk);
                
            }
            else
            {
                this.IsBusy = false;
                await this.MessageService.ShowMessage(ResourcesVm.TittleAtention, "La sesión ha finalizado.", ResourcesVm.ButtonOk);
                // Runs only after the awaited ShowMessage call completes.
                Logout();
            }
        }
        catch (Exception ex)
        {
            // The crash is reported before the raw exception message is shown. In this branch
            // IsBusy stays true until the finally block.
            this.CrashService.CrashReport(ex);
            await this.MessageService.ShowMessage(ResourcesVm.TittleAtention, ex.Message, ResourcesVm.ButtonOk);
        }
        finally
        {
            // Runs on every path, including the early return, so IsBusy always ends false.
            this.IsBusy = false;
        }
    }
    
    /// <summary>
    /// Returns null, not an empty collection, when the session has no accounts. Otherwise it
    /// returns one entry per account, sorted by SupplyId.
    /// </summary>
    protected static ObservableCollection<AccountComboDto> GetLocalAccounts()
    {
        if (SesionManager.SessionInfo.AccountInfo == null || !SesionManager.SessionInfo.AccountInfo.Any())
            return null;

        var accountsInfo = SesionManager.SessionInfo.AccountInfo;
        // OrderBy is a stable sort, so accounts sharing a SupplyId keep their order from the
        // session.
        return new ObservableCollection<AccountComboDto>(accountsInfo
            .Select(c => new AccountComboDto
            {
                Info = c
            })
            .OrderBy(x => x.Info.SupplyId)
        );
    }
}
