/*
 * A view model for a balance detail screen. OnInitializeAsync receives the chosen account, fills
 * the header text and the prepaid/postpaid visibility flags, then awaits GetBalance. GetBalance
 * loads the matching balance through IBalanceBusiness, formats its fields into display strings,
 * copies the daily and interval consumption into collections, and rebuilds both horizontal bar
 * charts. Two toolbar booleans switch between the 30-day chart and the 15-minute chart.
 * IsInitialize stays true from construction until loading ends, and during that time the second
 * toggle does not switch charts. Recharge builds a payment request for the selected account and
 * navigates to PaymentMethodViewModel.
 */
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.DTOs;
using CYROTRA.App.Core.DTOs.Common;
using CYROTRA.App.Core.DTOs.Enums;
using CYROTRA.App.Core.DTOs.Requests;
using CYROTRA.App.Core.DTOs.Responses;
using CYROTRA.App.Core.DTOs.Transport;
using CYROTRA.App.Maui.ViewModel.Base;
using CommunityToolkit.Mvvm.Input;
using LiveChartsCore;
using LiveChartsCore.Kernel;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Drawing.Geometries;
using LiveChartsCore.SkiaSharpView.Painting;
using SkiaSharp;
using System.Collections.ObjectModel;
using System.Globalization;

namespace CYROTRA.App.Maui.ViewModel.ViewModels
{
    public sealed class BalanceDetailViewModel : BaseViewModel
    {

        /// <summary>
        /// Holds the last loaded balance, from either branch of GetBalance; its DailyConsumption
        /// and HoursConsumption feed both chart collections after either branch.
        /// </summary>
        private BalanceDto balanceDto { get; set; }
        private ObservableCollection<ConsumptionDto> _consumptionList;
        /// <summary>
        /// Interval readings backing the 15-minute chart; the daily readings in the field above
        /// back the 30-day chart.
        /// </summary>
        private ObservableCollection<ConsumptionDto> _consumptionList15;
        private bool _prepaidIsVisible;
        private string _helperTextRechargeValue;
        private bool _postpaidIsVisible;
        private string _accountDetails;
        private string _balanceDate;
        private string _balance;
        private string _reading;
        private string _powerOutage;
        private string _powerOutageDate;
        private string _meterSerialNumber;
        /// <summary>
        /// Backing fields for the postpaid reading summary; they are assigned through their
        /// properties so that SetProperty raises change notification.
        /// </summary>
        public string _dateStartReading;
        public string _dateEndReading;
        public string _consumption;
        public string _averageByDate;
        public string _thirtyDaysScreening;
        public string _approximateCost;
        private bool _ammountPopUp;
        private decimal _rechargeValue;
        /// <summary>
        /// Both services are resolved from the toolkit's default Ioc container while the field
        /// initializers run; GetRequiredService throws if a service is not registered, so
        /// registration must happen before this view model is built.
        /// </summary>
        private readonly IBalanceBusiness _balanceBusiness = CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetRequiredService<IBalanceBusiness>();
        private readonly IAccountBusiness _businessLogic = CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetRequiredService<IAccountBusiness>();
        private string _btnFirstCheckedColor;
        private string _btnSecondCheckedColor;
        private bool _btnToolbarSecondChecked;
        private bool _chart15Visible;
        private bool _chart30Visible;
        private AccountComboDto _selectedAccount;
        private ObservableCollection<PostpaidBalanceDto> _postPaidBalanceList;
        /// <summary>
        /// Replaced as a whole by Update30DaysChart rather than edited in place, so the bound chart
        /// receives one change notification per rebuild.
        /// </summary>
        public ObservableCollection<ISeries> Series30Days { get => _series30Days; set => SetProperty(ref _series30Days, value); }
        private ObservableCollection<ISeries> _series30Days = [];
        public ObservableCollection<ISeries> Series15Minutes { get => _series15Minutes; set => SetProperty(ref _series15Minutes, value); }
        private ObservableCollection<ISeries> _series15Minutes = [];

        public bool AmmountPopUp
        {
            get { return _ammountPopUp; }
            set { SetProperty(ref _ammountPopUp, value); }
        }

        public string HelperTextRechargeValue
        {
            get { return _helperTextRechargeValue; }
            set { SetProperty(ref _helperTextRechargeValue, value); }
        }

        public decimal RechargeValue
        {
            get { return _rechargeValue; }
            // Each new amount is validated again through IAccountBusiness: ValidateRechargeValue
            // supplies the helper text, and IsValidRechargeValue sets the base class's
            // BtnIsEnabled.
            set { SetProperty(ref _rechargeValue, value); HelperTextRechargeValue = _businessLogic.ValidateRechargeValue(_rechargeValue); BtnIsEnabled = _businessLogic.IsValidRechargeValue(RechargeValue); }
        }

        public Axis[] XAxes30Days { get => _xAxes30Days; set => SetProperty(ref _xAxes30Days, value); }
        private Axis[] _xAxes30Days;
        public Axis[] YAxes30Days { get => _yAxes30Days; set => SetProperty(ref _yAxes30Days, value); }
        private Axis[] _yAxes30Days;
        public Axis[] XAxes15Minutes { get => _xAxes15Minutes; set => SetProperty(ref _xAxes15Minutes, value); }
        private Axis[] _xAxes15Minutes;
        public Axis[] YAxes15Minutes { get => _yAxes15Minutes; set => SetProperty(ref _yAxes15Minutes, value); }
        private Axis[] _yAxes15Minutes;
        /// <summary>
        /// One bar of the 15-minute chart: Time is the HH:mm key, and Consumption is the sum over
        /// all records that share that clock time.
        /// </summary>
        public class FifteenMinuteConsumptionGroup
        {
            public string Time { get; set; }
            public decimal? Consumption { get; set; }
        }


        public string DateStartReading
        {
            get { return _dateStartReading; }
            set { SetProperty(ref _dateStartReading, value); }
        }
        public string DateEndReading
        {
            get { return _dateEndReading; }
            set { SetProperty(ref _dateEndReading, value); }
        }
        public string Consumption
        {
            get { return _consumption; }
            set { SetProperty(ref _consumption, value); }
        }
        public string AverageByDate
        {
            get { return _averageByDate; }
            set { SetProperty(ref _averageByDate, value); }
        }
        public string ThirtyDaysScreening
        {
            get { return _thirtyDaysScreening; }
            set { SetProperty(ref _thirtyDaysScreening, value); }
        }
        public string ApproximateCost
        {
            get { return _approximateCost; }
            set { SetProperty(ref _approximateCost, value); }
        }
        public string BalanceDate
        {
            get { return _balanceDate; }
            set { SetProperty(ref _balanceDate, value); }
        }
        public string Balance
        {
            get { return _balance; }
            set { SetProperty(ref _balance, value); }
        }
        public string Reading
        {
            get { return _reading; }
            set { SetProperty(ref _reading, value); }
        }
        public string PowerOutage
        {
            get { return _powerOutage; }
            set { SetProperty(ref _powerOutage, value); }
        }
        public string PowerOutageDate
        {
            get { return _powerOutageDate; }
            set { SetProperty(ref _powerOutageDate, value); }
        }
        public string MeterSerialNumber
        {
            get { return _meterSerialNumber; }
            set { SetProperty(ref _meterSerialNumber, value); }
        }
        public ObservableCollection<ConsumptionDto> ConsumptionList
        {
            get { return _consumptionList; }
            set { SetProperty(ref _consumptionList, value); }
        }
        public ObservableCollection<ConsumptionDto> ConsumptionList15
        {
            get { return _consumptionList15; }
            set { SetProperty(ref _consumptionList15, value); }
        }
        public string AccountDetails
        {
            get { return _accountDetails; }
            set { SetProperty(ref _accountDetails, value); }
        }

        public bool PrepaidIsVisible
        {
            get { return _prepaidIsVisible; }
            set { SetProperty(ref _prepaidIsVisible, value); }
        }

        public bool PostpaidIsVisible
        {
            get { return _postpaidIsVisible; }
            set { SetProperty(ref _postpaidIsVisible, value); }
        }


        private bool _btnToolbarFirstChecked = true;

        public bool BtnToolbarFirstChecked
        {
            get { return _btnToolbarFirstChecked; }
            set
            {
                SetProperty(ref _btnToolbarFirstChecked, value);
                // Setting this true unchecks the second button, shows the 30-day chart and
                // rebuilds it. Setting it false only greys this button, because the second
                // button's setter does the rest of the switch; neither false branch touches the
                // other flag, so the two setters cannot call each other in a loop.
                if (value)
                {
                    BtnToolbarSecondChecked = false;
                    BtnFirstCheckedColor = "#212121";
                    BtnSecondCheckedColor = "#ACACAC";
                    Chart30Visible = true;
                    Chart15Visible = false;
                    Update30DaysChart();
                }
                else
                {
                    BtnFirstCheckedColor = "#ACACAC";
                }
            }
        }

        public string BtnFirstCheckedColor
        {
            get { return _btnFirstCheckedColor; }
            set { SetProperty(ref _btnFirstCheckedColor, value); }
        }

        public string BtnSecondCheckedColor
        {
            get { return _btnSecondCheckedColor; }
            set { SetProperty(ref _btnSecondCheckedColor, value); }
        }

        public bool BtnToolbarSecondChecked
        {
            get { return _btnToolbarSecondChecked; }
            set
            {
                SetProperty(ref _btnToolbarSecondChecked, value);
                // While IsInitialize is true, even a true value only greys this button and never
                // calls Update15MinutesChart; SetProperty has still stored the value before this
                // check.
                if (IsInitialize)
                {
                    BtnSecondCheckedColor = "#ACACAC";
                }
                else if (value)
                {
                    BtnToolbarFirstChecked = false;
                    BtnFirstCheckedColor = "#ACACAC";
                    BtnSecondCheckedColor = "#212121";
                    Chart15Visible = true;
                    Chart30Visible = false;
                    Update15MinutesChart();
                }
                else
                {
                    BtnSecondCheckedColor = "#ACACAC";
                }
            }
        }
        public bool Chart15Visible
        {
            get { return _chart15Visible; }
            set { SetProperty(ref _chart15Visible, value); }
        }

        public bool Chart30Visible
        {
            get { return _chart30Visible; }
            set { SetProperty(ref _chart30Visible, value); }
        }


        public AccountComboDto SelectedAccount
        {
            get => _selectedAccount;
            set => SetProperty(ref _selectedAccount, value);
        }

        public ObservableCollection<PostpaidBalanceDto> PostPaidBalanceList
        {
            get { return _postPaidBalanceList; }
            set { SetProperty(ref _postPaidBalanceList, value); }
        }

        /// <summary>
        /// Set true in InitVariables and false at the end of OnInitializeAsync.
        /// </summary>
        public bool IsInitialize { get; private set; }

        public IRelayCommand LastDaysCommand { get; }
        public IRelayCommand LastHoursCommand { get; }
        public IAsyncRelayCommand RechargeCommand { get; }
        public IRelayCommand OpenAmmountPopupCommand { get; }
        public IRelayCommand CloseAmmountPopupCommand { get; }
        public BalanceDetailViewModel()
        {
            // Must run first: the BtnToolbarFirstChecked = true call below runs Update30DaysChart,
            // which reads ConsumptionList and YAxes30Days[0]. With the empty list at this point,
            // it produces an empty series and no labels.
            InitVariables();
            // The command receives the amount as a string from the view.
            RechargeCommand = new AsyncRelayCommand<string>(Recharge);
            OpenAmmountPopupCommand = new RelayCommand(() => AmmountPopUp = true);
            CloseAmmountPopupCommand = new RelayCommand(() => AmmountPopUp = false);

            BtnToolbarFirstChecked = true;
            BtnToolbarSecondChecked = false;
            Chart30Visible = true;
            Chart15Visible = false;
        }
        private async Task Recharge(string parameter)
        {
            // A nonzero typed RechargeValue overrides the command parameter; at zero, the
            // parameter is used as it is. Both ToString and decimal.Parse use the current culture,
            // so the typed value parses back to the same number; a null or non-numeric parameter
            // makes decimal.Parse throw.
            if (RechargeValue != 0)
            {
                parameter = RechargeValue.ToString();
            }

            AmmountPopUp = false;

            // Pays a single account: the SelectedAccount supply id set in OnInitializeAsync,
            // paired with one amount at the same index.
            AddPaymentReq data = new()
            {
                Accounts = [SelectedAccount.Info.SupplyId],
                Amounts = [decimal.Parse(parameter)]
            };

            // The request is passed as the navigation parameter of the payment method page.
            await NavigationService.NavigateToAsync<PaymentMethodViewModel>(true, true, data);
        }

        private async Task GetBalance(string supplyId, AccountType type)
        {
            // The whole load runs inside the base class's HandlingError wrapper.
            await HandlingError(async () =>
            {
                // Postpaid branch. Dates are formatted with the es-ES culture as "dd MMM yyyy" and
                // then title-cased; a missing date becomes the default DateTime through
                // GetValueOrDefault and shows year 0001. The numeric fields use .Value, which
                // throws when they are null. N2 follows the current culture, so under en-US 1234.5
                // becomes "1,234.50".
                if (type == AccountType.Postpago)
                {
                    var balance = await _balanceBusiness.GetBalancePostpaid(supplyId);
                    Balance = balance.Balance;
                    DateStartReading = ToTitleCase(balance.DateStartReading.GetValueOrDefault().ToString("dd MMM yyyy", CultureInfo.GetCultureInfo("es-ES")));
                    DateEndReading = ToTitleCase(balance.DateEndReading.GetValueOrDefault().ToString("dd MMM yyyy", CultureInfo.GetCultureInfo("es-ES")));
                    Consumption = balance.Consumption.Value.ToString("N2");
                    AverageByDate = balance.AverageByDate.Value.ToString("N2");
                    ThirtyDaysScreening = balance.ThirtyDaysScreening.Value.ToString("N2");
                    ApproximateCost = balance.ApproximateCost.Value.ToString("N2");
                    balanceDto = balance;
                    // Wraps the single postpaid balance in a collection for list binding.
                    PostPaidBalanceList = new ObservableCollection<PostpaidBalanceDto> { balance };
                }
                else
                {
                    // Every account type other than Postpago goes through this prepaid branch,
                    // whose fields arrive already as strings.
                    var balance = await _balanceBusiness.GetBalancePrepaid(supplyId);
                    Balance = balance.Balance;
                    BalanceDate = balance.BalanceDate;
                    Reading = balance.Reading;
                    PowerOutage = balance.PowerOutage;
                    PowerOutageDate = balance.PowerOutageDate;
                    MeterSerialNumber = balance.MeterSerialNumber;
                    balanceDto = balance;
                }

                // After either branch, both collections are replaced from balanceDto and both
                // charts are rebuilt, whichever one is visible; a null consumption list would make
                // the collection constructor throw.
                ConsumptionList = new ObservableCollection<ConsumptionDto>(balanceDto.DailyConsumption);
                ConsumptionList15 = new ObservableCollection<ConsumptionDto>(balanceDto.HoursConsumption);
                Update30DaysChart();
                Update15MinutesChart();
            });
        }

        /// <summary>
        /// Lowers the whole string and then capitalizes the first letter of each word with the
        /// current culture, so a month such as "MAR" or "mar" becomes "Mar" and the digits stay
        /// unchanged.
        /// </summary>
        private string ToTitleCase(string dateStr)
        {
            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(dateStr.ToLower());
        }

        /// <summary>
        /// Puts the view model into its initial state: IsInitialize is true, the collections are
        /// empty, and RechargeValue is 0. Setting RechargeValue here also runs its validation, so
        /// the helper text and BtnIsEnabled start out set.
        /// </summary>
        private void InitVariables()
        {
            IsInitialize = true;
            BtnFirstCheckedColor = "#212121";
            ConsumptionList = [];
            ConsumptionList15 = [];
            RechargeValue = 0;

            // Configuración de ejes para gráficos de consumo
            XAxes30Days =
            [
                new Axis
                {
                    Name = "kWh",
                    NameTextSize = 10,
                    NamePaint = new SolidColorPaint(SKColors.Black),
                    LabelsPaint = new SolidColorPaint(SKColors.Black),
                    TextSize = 9,
                    Labeler = value => value.ToString("0.00")
                }
            ];


            YAxes30Days =
            [
                    new Axis
                {
                    // Inverted so that the first value, which is the newest after the descending
                    // sort, is drawn at the top.
                    IsInverted = true,
                    LabelsPaint = new SolidColorPaint(SKColors.Black),
                    TextSize = 9,
                    Labels = new string[0]
                }
            ];

            XAxes15Minutes =
            [
                new Axis
                {
                    Name = "kWh",
                    NameTextSize = 10,
                    NamePaint = new SolidColorPaint(SKColors.Black),
                    LabelsPaint = new SolidColorPaint(SKColors.Black),
                    TextSize = 9,
                    Labeler = value => value.ToString("0.00")
                }
            ];

            YAxes15Minutes =
            [
                new Axis
                {
                    IsInverted = true,
                    LabelsPaint = new SolidColorPaint(SKColors.Black),
                    TextSize = 9,
                    Labels = new string[0]
                }
            ];
        }

        private void Update30DaysChart()
        {
            // Keeps only dated records, newest first, at most 30; with 45 dated days, for example,
            // only the latest 30 are shown. Values and labels both come from this one list, so
            // label i always matches bar i.
            var consumptions30 = ConsumptionList.Where(c => c.Date.HasValue).OrderByDescending(c => c.Date).Take(30).ToList();
            Series30Days = [new RowSeries<decimal?>
                {
                    Values = consumptions30.Select(c => c.Consumption).ToArray(),
                    DataLabelsPaint = new SolidColorPaint(SKColors.Black),
                    DataLabelsPosition = LiveChartsCore.Measure.DataLabelsPosition.Top,
                    DataLabelsSize = 8,
                    DataLabelsFormatter = (point) => point.Coordinate.PrimaryValue.ToString("F2") ?? "0.00"
                }];
            // The existing axis object's Labels are replaced; the X axis is then rebuilt with the
            // same settings, which raises change notification for XAxes30Days.
            YAxes30Days[0].Labels = consumptions30.Select(c => c.Date.Value.ToString("MMM-dd", CultureInfo.CurrentCulture)).ToArray();

            XAxes30Days =
           [
               new Axis
            {
                Name = "kWh",
                NameTextSize = 10,
                NamePaint = new SolidColorPaint(SKColors.Black),
                LabelsPaint = new SolidColorPaint(SKColors.Black),
                TextSize = 9,
                Labeler = value => value.ToString("0.00")
            }
        ];
        }

        private void Update15MinutesChart()
        {
            // Takes the newest 96 dated records, then groups them by HH:mm clock time and sums
            // each group. If those records span two days, the 10:15 readings from both days merge
            // into one bar. GroupBy keeps the order in which each key first appears, so the bars
            // run from the most recent time downward. Sum skips null readings, and an all-null
            // group sums to 0.
            var consumptions15Minutes = ConsumptionList15
                .Where(c => c.Date.HasValue)
                .OrderByDescending(c => c.Date)
                .Take(96)
                .GroupBy(c => c.Date.Value.ToString("HH:mm"))
                .Select(g => new FifteenMinuteConsumptionGroup
                {
                    Time = g.Key,
                    Consumption = g.Sum(x => x.Consumption)
                })
                .ToList();

            Series15Minutes = [
                    new RowSeries<decimal?>
                {
                    Values = consumptions15Minutes.Select(c => c.Consumption).ToArray(),
                    DataLabelsPaint = new SolidColorPaint(SKColors.Black),
                    DataLabelsPosition = LiveChartsCore.Measure.DataLabelsPosition.Top,
                    DataLabelsSize = 8,
                    DataLabelsFormatter = (point) => point.Coordinate.PrimaryValue.ToString("F2") ?? "0.00"
                }];
            // Labels are built from the same grouped list as the values, so each time matches its
            // bar; unlike the 30-day chart, the X axis is not rebuilt here.
            YAxes15Minutes[0].Labels = consumptions15Minutes.Select(c => c.Time).ToArray();
        }

        private void ProcessListConsumption30(ObservableCollection<ConsumptionDto> consumptions)
        {
            var recordsLimit30 = ConsumptionList.Where(c => c.Date.HasValue).OrderByDescending(c => c.Date).Take(30).ToList();
            ConsumptionList = new ObservableCollection<ConsumptionDto>(recordsLimit30);
        }
        public override async Task OnInitializeAsync(object parameter)
        {
            // The parameter must be an AccountComboDto; any other type makes the cast throw.
            var selectedAccount = (AccountComboDto)parameter;
            SelectedAccount = selectedAccount;
            // Shows the name, supply id and account type joined by " - ", with the type written as
            // its enum name.
            AccountDetails = $"{selectedAccount.Info.Name} - {selectedAccount.Info.SupplyId} - {selectedAccount.Info.Type}";
            // At most one of the two flags is true; for an account type other than Postpago or
            // Prepago both stay false, although GetBalance still takes its prepaid branch.
            PostpaidIsVisible = selectedAccount.Info.Type == AccountType.Postpago;
            PrepaidIsVisible = selectedAccount.Info.Type == AccountType.Prepago;

            await GetBalance(selectedAccount.Info.SupplyId, selectedAccount.Info.Type);
            // Cleared only after the balance has loaded, so from then on the second toolbar button
            // switches to the 15-minute chart.
            IsInitialize = false;
        }
    }
}
