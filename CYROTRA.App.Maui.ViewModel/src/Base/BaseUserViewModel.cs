/*
 * Holds the shared maximum input lengths for user form fields as read-only properties that derived
 * user view models inherit and can bind to.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using CYROTRA.App.Core.Application.Services.Interfaces;

namespace CYROTRA.App.Maui.ViewModel.Base
{
    public abstract class BaseUserViewModel : BaseViewModel
    {
        public int EMAIL_MAX_LENGTH => 70;
        public int DOCUMENT_MAX_LENGTH => 50;
        public int PASSWORD_MAX_LENGTH => 25;
        public int NAME_MAX_LENGTH => 50;
    }
}
