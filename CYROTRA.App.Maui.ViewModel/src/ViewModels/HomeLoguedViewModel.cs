/*
 * Backs the logged-in home screen with four commands, each pushing one fixed route through the
 * NavigationService inherited from the base view model. Each command's method has the same shape:
 * it hands HandlingError a lambda that awaits the push, so the page binds only to the command
 * properties and never calls navigation itself.
 */
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using CYROTRA.App.Maui.ViewModel.Base;
using CYROTRA.App.Maui.ViewModel.Util;

namespace CYROTRA.App.Maui.ViewModel.ViewModels
{
    public sealed class HomeLoguedViewModel : BaseViewModel
    {
        public IAsyncRelayCommand NavigateToConsumerCommand { get; }

        public IAsyncRelayCommand NavigateToBalanceCommand { get; }

        public IAsyncRelayCommand NavigateToPaymentHistoryCommand { get; }

        public IAsyncRelayCommand NavigateToRequestServiceCommand { get; }

        /// <summary>
        /// The commands are created once and exposed as get-only properties, so bindings see the
        /// same instances for the view model's lifetime.
        /// </summary>
        public HomeLoguedViewModel()
        {
            NavigateToConsumerCommand = new AsyncRelayCommand(NavigateConsumer);
            NavigateToBalanceCommand = new AsyncRelayCommand(NavigateBalance);
            NavigateToPaymentHistoryCommand = new AsyncRelayCommand(NavigatePaymentHistory);
            NavigateToRequestServiceCommand = new AsyncRelayCommand(NavigateRequestService);
        }

        private async Task NavigateConsumer()
        {
            // Adding a destination means repeating this pattern with a new route and command.
            await HandlingError(async () =>
            {
                await NavigationService.NavigatePushAsync(Routes.ConsumerGraph);
            });
        }

        private async Task NavigateBalance()
        {
            await HandlingError(async () =>
            {
                await NavigationService.NavigatePushAsync(Routes.Balance);
            });
        }

        private async Task NavigatePaymentHistory()
        {
            await HandlingError(async () =>
            {
                await NavigationService.NavigatePushAsync(Routes.PaymentHistory);
            });
        }

        private async Task NavigateRequestService()
        {
            await HandlingError(async () =>
            {
                await NavigationService.NavigatePushAsync(Routes.RequestService);
            });
        }

        /// <summary>
        /// Only forwards to the base implementation; nothing extra happens here when the page
        /// disappears.
        /// </summary>
        public override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
