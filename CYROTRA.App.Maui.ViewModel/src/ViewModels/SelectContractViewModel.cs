/*
 * Lets the user choose accounts and create a group from them. OnInitializeAsync takes the
 * candidate accounts and the group name from a GroupInfo parameter, and SelectedAccounts holds the
 * chosen items. CreateGroupCommand checks both lists, sends the selected SupplyIds with the name
 * to the group business, shows a success message and pops the page.
 */
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.DTOs.Common;
using CYROTRA.App.Core.DTOs.Transport;
using CYROTRA.App.Maui.ViewModel.Base;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using static CYROTRA.App.Maui.ViewModel.Base.BaseViewModel;

namespace CYROTRA.App.Maui.ViewModel.ViewModels
{
    public sealed class SelectContractViewModel : BaseViewModel
    {

        private ObservableCollection<AccountDto> _accountList;
        private string _groupName { get; set; }
        /// <summary>
        /// Items are held as objects and start as an empty collection. CreateGroup casts every item
        /// to AccountDto, so any other item type throws InvalidCastException.
        /// </summary>
        private ObservableCollection<object> _selectedAccounts = [];
        private readonly IGroupBusiness _groupBusiness = Ioc.Default.GetRequiredService<IGroupBusiness>();

        public SelectContractViewModel()
        {
            CreateGroupCommand = new AsyncRelayCommand(CreateGroup);
        }

        public ObservableCollection<object> SelectedAccounts
        {
            get => _selectedAccounts;
            set => SetProperty(ref _selectedAccounts, value);
        }

        public ObservableCollection<AccountDto> AccountList
        {
            get => _accountList;
            set => SetProperty(ref _accountList, value);
        }

        private async Task CreateGroup()
        {
            await HandlingError(async () =>
            {
                // Checked in order: no available accounts first, then no selection. Each case
                // shows its own message and returns without calling the group business.
                if (!AccountList.Any())
                {
                    await MessageService.ShowMessage(ResourcesVm.TittleAtention, "No hay contratos disponibles.", ResourcesVm.ButtonOk);
                    return;
                }
                else if (!SelectedAccounts.Any())
                {
                    await MessageService.ShowMessage(ResourcesVm.TittleAtention, "Debe seleccionar al menos un contrato.", ResourcesVm.ButtonOk);
                    return;
                }
                // Only the SupplyId of each selected account is sent, so two selected accounts
                // give a two-element id list. The name sent with it is the one set in
                // OnInitializeAsync.
                var selectedSupplyIds = SelectedAccounts.Select(a => (AccountDto)a).ToList().Select(a => a.SupplyId);
                await _groupBusiness.CreateGroup(selectedSupplyIds.ToList(), _groupName);
                IsBusy = false;
                await MessageService.ShowMessage(ResourcesVm.TittleAtention, "Grupo creado con éxito.", ResourcesVm.ButtonOk);
                await NavigationService.NavigatePopAsync(true);

            });
        }

        public override async Task OnInitializeAsync(object parameter)
        {
            if (parameter != null)
            {
                // Only a GroupInfo parameter sets the list and name. Any other non-null value is
                // ignored and leaves them unchanged.
                if(parameter is GroupInfo groupInfo)
                {
                    AccountList = groupInfo.AccountList;
                    _groupName = groupInfo.Name;
                }
                await Task.CompletedTask;
            }   
        }

        public IAsyncRelayCommand CreateGroupCommand { get; }
    }

}
