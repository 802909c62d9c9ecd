/*
 * Shows the invoices for one account and one month. The account and month arrive as an
 * AccountMonthDto in OnInitializeAsync, which assigns the account and then the month. Each of
 * those setters fills a display string and starts GetCommand without waiting for it. The command
 * runs GeInvoices, which asks the invoice business for invoices by the account's SupplyId and the
 * month. It then replaces InvoicesList with the result.
 */
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.DTOs.Common;
using CYROTRA.App.Core.DTOs.Transport;
using CYROTRA.App.Maui.ViewModel.Base;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;

namespace CYROTRA.App.Maui.ViewModel.ViewModels;

public sealed class InvoicesDetailViewModel : BaseViewModel
{
    /// <summary>
    /// Resolved from the default service locator when the instance is built; GetRequiredService
    /// throws if no implementation is registered.
    /// </summary>
    private readonly IInvoiceBusiness _invoiceBusiness = Ioc.Default.GetRequiredService<IInvoiceBusiness>();

    public InvoicesDetailViewModel()
    {
        // Wrapping the load in a command lets the property setters start it with ExecuteAsync.
        GetCommand = new AsyncRelayCommand(GeInvoices);
    }

    private bool _layoutListPaymentVisible;

    private AccountComboDto? _selectedAccount;
    public AccountComboDto SelectedAccount
    {
        get => _selectedAccount;
        set
        {
            SetProperty(ref _selectedAccount, value);
            // A null value, or one whose Info is null, is stored but neither refreshes the summary
            // nor triggers a load.
            if (value?.Info is null) return;
            // For an Info with Name "North", SupplyId 42 and Type "B", the summary reads "North -
            // 42 - B".
            AccountDetails = $"{value.Info.Name} - {value.Info.SupplyId} - {value.Info.Type}";
            // The returned task is discarded, so the setter returns before the load finishes.
            _ = GetCommand.ExecuteAsync(null);
        }
    }

    private string _accountDetails;
    public string AccountDetails
    {
        get => _accountDetails;
        set => SetProperty(ref _accountDetails, value);
    }

    private MonthIntervalComboDto _selectedMonth;
    public MonthIntervalComboDto SelectedMonth
    {
        get => _selectedMonth;
        set
        {
            SetProperty(ref _selectedMonth, value);
            // A null month interpolates to an empty string.
            MonthDetails = $"{value?.Month}";
            // Unlike the account setter, this starts a load whether or not the value is null.
            _ = GetCommand.ExecuteAsync(null);
        }
    }

    private string _monthDetails;
    public string MonthDetails
    {
        get => _monthDetails;
        set => SetProperty(ref _monthDetails, value);
    }

    private ObservableCollection<InvoiceDto> _invoicesList = new();
    public ObservableCollection<InvoiceDto> InvoicesList
    {
        get => _invoicesList;
        set
        {
            SetProperty(ref _invoicesList, value);
            _ = InvoicesList.Any();
        }
    }

    public bool LayoutListPaymentVisible
    {
        get => _layoutListPaymentVisible;
        set => SetProperty(ref _layoutListPaymentVisible, value);
    }

    private async Task GeInvoices()
    {
        await HandlingError(async () =>
        {
            // Both selections are read when the load runs, not when it was started.
            var list = await _invoiceBusiness.GetInvoices(SelectedAccount.Info.SupplyId, SelectedMonth.Month);
            // A new collection is assigned rather than the old one being edited, so the setter
            // raises one change notification for the whole list.
            InvoicesList = new ObservableCollection<InvoiceDto>(list);
        });
    }

    public override async Task OnInitializeAsync(object? parameter)
    {
        // A parameter of any type other than AccountMonthDto is ignored, and the view model is
        // left unchanged.
        if (parameter is null) return;
        if (parameter is AccountMonthDto data)
        {
            // The account is assigned before the month; each assignment starts its own load.
            SelectedAccount = data.Account;
            SelectedMonth = data.Month;
        }



        await Task.CompletedTask;
    }

    public override void OnDisappearing()
    {
        base.OnDisappearing();
    }

}
