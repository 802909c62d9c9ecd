using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using CYROTRA.App.Maui.ViewModel.Base;

namespace CYROTRA.App.Maui.ViewModel.ViewModels
{
    /// <summary>
    /// Home screen after sign-in. Each command pushes one page by its route name.
    /// </summary>
    public sealed class HomeLoguedViewModel : BaseViewModel
    {
        public IAsyncRelayCommand NavigateToConsumerCommand { get; }

        public IAsyncRelayCommand NavigateToBalanceCommand { get; }

        public IAsyncRelayCommand NavigateToPaymentHistoryCommand { get; }

        public IAsyncRelayCommand NavigateToRequestServiceCommand { get; }

        public HomeLoguedViewModel()
        {
            // AsyncRelayCommand does not allow concurrent executions by default, so a second tap
            // while a push is still awaited is ignored rather than pushing the page twice.
            NavigateToConsumerCommand = new AsyncRelayCommand(NavigateConsumer);
            NavigateToBalanceCommand = new AsyncRelayCommand(NavigateBalance);
            NavigateToPaymentHistoryCommand = new AsyncRelayCommand(NavigatePaymentHistory);
            NavigateToRequestServiceCommand = new AsyncRelayCommand(NavigateRequestService);
        }

        private async Task NavigateConsumer()
        {
            // A failure to push goes through HandlingError instead of escaping the command.
            await HandlingError(async () =>
            {
                await NavigationService.NavigatePushAsync("consumerGraph");
            });
        }

        private async Task NavigateBalance()
        {
            await HandlingError(async () =>
            {
                await NavigationService.NavigatePushAsync("balance");
            });
        }

        private async Task NavigatePaymentHistory()
        {
            await HandlingError(async () =>
            {
                await NavigationService.NavigatePushAsync("paymentHistory");
            });
        }

        private async Task NavigateRequestService()
        {
            await HandlingError(async () =>
            {
                await NavigationService.NavigatePushAsync("requestService");
            });
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
