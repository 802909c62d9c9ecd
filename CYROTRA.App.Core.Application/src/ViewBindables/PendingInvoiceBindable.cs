/*
 * View model for one pending-invoice row: the invoice data, a text with the days left to pay, and
 * a check state that notifies the UI when it changes.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace CYROTRA.App.Core.Application.ViewBindables
{
    public class PendingInvoiceBindable : ObservableObject
    {
        public long Number { get; set; }
        public DateTime? Date { get; set; }
        public DateTime? DueDate { get; set; }
        public decimal? Amount { get; set; }
        public decimal? Consumption { get; set; }
        public decimal? Pending { get; set; }

        public string DaysToPay
        {
            get
            {
                // The days left are rounded down: due at midnight three days from today gives 3,
                // and a null DueDate gives 0.
                var daysPending = (int)Math.Floor((DueDate - DateTime.Today)?.TotalDays ?? 0);
                // Overdue invoices show 0, not a negative count.
                daysPending = Math.Max(daysPending, 0);
                return $"{daysPending} días pendientes para pagar";
            }
        }

        public string? Account { get; set; }
        public string? Type { get; set; }

        private bool _btnChecked;

        public bool BtnChecked
        {
            get => _btnChecked;
            set
            {
                if (_btnChecked != value)
                {
                    _btnChecked = value;
                    // BtnCheckText is computed from BtnChecked, so its change is raised too, and
                    // only when the value really changes.
                    OnPropertyChanged(nameof(BtnChecked));
                    OnPropertyChanged(nameof(BtnCheckText));
                }
            }
        }
        public string BtnCheckText => BtnChecked ? "Seleccionado" : "Seleccionar";
    }
}
