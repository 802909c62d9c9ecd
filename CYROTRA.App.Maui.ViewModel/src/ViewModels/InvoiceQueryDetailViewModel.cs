using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.DTOs.Common;
using CYROTRA.App.Core.DTOs.Transport;
using CYROTRA.App.Maui.ViewModel.Base;
using CYROTRA.App.Maui.ViewModel.MauiInterfaces;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;

namespace CYROTRA.App.Maui.ViewModel.ViewModels;

/// <summary>
/// Lists a contract's invoices for one month and opens a chosen invoice as a PDF.
/// </summary>
public sealed class InvoiceQueryDetailViewModel : BaseViewModel
{
    public InvoiceQueryDetailViewModel()
    {
        DownloadInvoiceCommand = new AsyncRelayCommand<InvoiceDto>(DownloadInvoice);
    }

    #region Variables

    /// <summary>
    /// Instancia del negocio de facturas
    /// </summary>
    private readonly IInvoiceBusiness _invoiceBusiness = Ioc.Default.GetRequiredService<IInvoiceBusiness>();

    /// <summary>
    /// Lista de facturas
    /// </summary>
    private ObservableCollection<InvoiceDto> _invoicesList;
    public ObservableCollection<InvoiceDto> InvoicesList
    {
        get => _invoicesList;
        set => SetProperty(ref _invoicesList, value);
    }

    /// <summary>
    /// Suministro de la cuenta seleccionada
    /// </summary>
    private string _accountSelected;
    public string AccountSelected
    {
        get => _accountSelected;
        set => SetProperty(ref _accountSelected, value);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Carga la informacion de las facturas
    /// </summary>
    private async Task GetInvoices(string supplyId, int month)
    {
        await HandlingError(async () =>
        {
            var response = await _invoiceBusiness.GetInvoices(supplyId, month);
            InvoicesList = new ObservableCollection<InvoiceDto>(response);
        });
    }

    /// <summary>
    /// Al ingresar a la pagina
    /// </summary>
    /// <param name="parameter">Objeto que define la informacion de la cuenta y el mes</param>
    /// <returns>Task</returns>
    public override async Task OnInitializeAsync(object parameter)
    {
        // Only an AccountMonthDto loads invoices; any other parameter leaves the list empty.
        if (parameter == null)
            return;

        if (parameter is AccountMonthDto account)
        {
            // The supply id is kept because downloads need it after the list has loaded.
            AccountSelected = account.Account.Info.SupplyId;
            // Only the month number is sent, so the year of the selected date is not passed to the
            // service.
            await GetInvoices(account.Account.Info.SupplyId, account.Month.Month);
        }
    }

    /// <summary>
    /// Descargar una factura
    /// </summary>
    /// <param name="parameter">Factura a descargar</param>
    /// <returns>Task</returns>
    private async Task DownloadInvoice(InvoiceDto parameter)
    {
        IsBusy = true;
        try
        {
            // The invoice number is sent as text, together with the supply id kept at load time.
            var response = await _invoiceBusiness.DownloadInvoice(AccountSelected, parameter.Number.ToString());
            // The file name is built from the invoice number, so each invoice opens under its own
            // name.
            await ArchiveService.OpenArchiveAsync(response, $"IDCBTE:{parameter.Number}.pdf");
        }
        catch (Exception ex)
        {
            // Cleared before the message so the busy indicator does not stay over the dialog.
            IsBusy = false;
            await MessageService.ShowMessage(ResourcesVm.TittleAtention, ex.Message, ResourcesVm.ButtonOk);
        }
        finally
        {
            IsBusy = false;
        }
    }

    #endregion

    #region Commands

    public IAsyncRelayCommand DownloadInvoiceCommand { get; }

    #endregion
}
