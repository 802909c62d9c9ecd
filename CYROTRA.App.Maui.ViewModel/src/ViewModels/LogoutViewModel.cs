using CYROTRA.App.Core.Shared.SesionManager;
using CYROTRA.App.Maui.ViewModel.Base;
using System.Threading.Tasks;
using ResourcesVm = CYROTRA.App.Maui.ViewModel.Resource.Resource;


namespace CYROTRA.App.Maui.ViewModel.ViewModels
{
    /// <summary>
    /// Shows the logout confirmation as soon as the page initializes.
    /// </summary>
    public sealed class LogoutViewModel : BaseViewModel
    {
        public LogoutViewModel()
        {
        }


        /// <summary>
        /// async void, so the base initialization runs without waiting for the dialog. Cancelling
        /// removes this page; accepting runs the full logout.
        /// </summary>
        private async void Logout()
        {
            bool result = await MessageService.ShowConfirmation(ResourcesVm.TittleAtention, "¿Seguro que desea cerrar sesión?", ResourcesVm.ButtonCancel, ResourcesVm.ButtonAccept);
            if (!result)
            {
                NavigationService.RemovePage<LogoutViewModel>();
            }
            else
            {
                await NavigationService.Logout();
            }
        }


        public override Task OnInitializeAsync(object parameter)
        {
            Logout();
            return base.OnInitializeAsync(parameter);
        }
    }
}
