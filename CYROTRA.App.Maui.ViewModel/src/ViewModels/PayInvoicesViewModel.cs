/*
 * Runs the pending-invoice page: it loads the invoices, lets the user toggle invoices in and out
 * of a selection with a running total, and hands the selection to the payment-method page. Each
 * page start clears the old selection and total before reloading. AddInvoice and PayInvoices share
 * SelectedInvoiceList, which is created once in the constructor and never replaced.
 */
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.Application.ViewBindables;
using CYROTRA.App.Core.DTOs.Transport;
using CYROTRA.App.Maui.ViewModel.Base;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace CYROTRA.App.Maui.ViewModel.ViewModels
{
    public sealed class PayInvoicesViewModel : BaseViewModel
    {
        private ObservableCollection<PendingInvoiceDto> _invoiceList;
        /// <summary>
        /// Holds the invoices the user picked; the total and the visibility of its panel are
        /// derived from it after each change.
        /// </summary>
        private ObservableCollection<PendingInvoiceBindable> _selectedtInvoices;
        private ObservableCollection<PendingInvoiceBindable> _invoicesMap;
        private decimal _totalInvoices;
        private bool _totalLayoutVisible;
        private PendingInvoiceBindable _pendingInvoiceBindable;
        private readonly IInvoiceBusiness _invoiceBusiness = Ioc.Default.GetRequiredService<IInvoiceBusiness>();

        public PayInvoicesViewModel()
        {
            AddInvoiceCommand = new RelayCommand<object>(AddInvoice);
            PayInvoicesCommand = new AsyncRelayCommand(PayInvoices);
            SelectedInvoiceList = new ObservableCollection<PendingInvoiceBindable>();
            TotalLayoutVisible = false;
        }

        public ObservableCollection<PendingInvoiceDto> InvoiceList
        {
            get => _invoiceList;
            set => SetProperty(ref _invoiceList, value);
        }

        public ObservableCollection<PendingInvoiceBindable> SelectedInvoiceList
        {
            get => _selectedtInvoices;
            set => SetProperty(ref _selectedtInvoices, value);
        }

        public ObservableCollection<PendingInvoiceBindable> InvoiceListMap
        {
            get => _invoicesMap;
            set => SetProperty(ref _invoicesMap, value);
        }

        public decimal TotalInvoices
        {
            get => _totalInvoices;
            set => SetProperty(ref _totalInvoices, value);
        }

        public bool TotalLayoutVisible
        {
            get => _totalLayoutVisible;
            set => SetProperty(ref _totalLayoutVisible, value);
        }

        public PendingInvoiceBindable PendingInvoiceBindable
        {
            get => _pendingInvoiceBindable;
            set => SetProperty(ref _pendingInvoiceBindable, value);
        }

        private async Task GetInvoices()
        {
            // Errors from loading go to the base class HandlingError, and InvoiceListMap then
            // keeps its previous value.
            await HandlingError(
                async () =>
                {
                    List<PendingInvoiceBindable> serviceInvoices = await _invoiceBusiness.GetPendingInvoices();
                    // A new collection copies the returned list's items and replaces the bound
                    // list, so the view rebinds to it.
                    InvoiceListMap = new ObservableCollection<PendingInvoiceBindable>(serviceInvoices);

                });
        }


        /// <summary>
        /// Taps one invoice in or out of the selection; any other parameter type is ignored.
        /// </summary>
        private void AddInvoice(object parameter)
        {
            if (parameter is not PendingInvoiceBindable element)
            {
                return;
            }

            // Membership is whatever the collection's Contains decides for PendingInvoiceBindable.
            if (SelectedInvoiceList.Contains(element))
            {
                _ = SelectedInvoiceList.Remove(element);
                // Amounts without a value are skipped by the sum, for example 10.50, null and 4.50
                // give 15.00, and an empty selection gives 0.
                TotalInvoices = SelectedInvoiceList.Sum(x => x.Amount).GetValueOrDefault();
                // The total panel is shown only while at least one invoice is selected.
                TotalLayoutVisible = SelectedInvoiceList.Any();
            }
            else
            {
                SelectedInvoiceList.Add(element);
                TotalInvoices = SelectedInvoiceList.Sum(x => x.Amount).GetValueOrDefault();
                TotalLayoutVisible = SelectedInvoiceList.Any();
            }
        }


        private async Task PayInvoices()
        {
            // With nothing selected the command does nothing.
            if (!SelectedInvoiceList.Any())
            {
                return;
            }

            // The selection collection itself is the navigation parameter for the payment-method
            // page.
            await NavigationService.NavigateToAsync<PaymentMethodViewModel>(true, true, SelectedInvoiceList);
        }


        /// <summary>
        /// The total, its panel and the selection are reset before reloading, so returning to this
        /// page starts with nothing selected.
        /// </summary>
        public override async Task OnInitializeAsync(object parameter)
        {
            TotalInvoices = decimal.Zero;
            TotalLayoutVisible = false;
            if (SelectedInvoiceList.Any())
            {
                SelectedInvoiceList.Clear();
            }
            await GetInvoices();
        }

        public IRelayCommand AddInvoiceCommand { get; }
        public IAsyncRelayCommand PayInvoicesCommand { get; }
    }
}
