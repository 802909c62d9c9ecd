/*
 * Loads an account's balance, totals its daily consumption into the last twelve calendar months
 * and draws those totals as a horizontal bar chart. OnInitializeAsync takes an AccountDto, stores
 * it and fetches a postpaid or prepaid balance according to the account type.
 * ProcessListConsumption groups the daily readings by month, merges them into a fixed twelve-month
 * list and assigns the result to ConsumptionListMonth. That setter rebuilds Series and both axes,
 * so the chart refreshes each time the monthly list is replaced.
 */
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.DTOs.Common;
using CYROTRA.App.Core.DTOs.Enums;
using CYROTRA.App.Core.DTOs.Transport;
using CYROTRA.App.Maui.ViewModel.Base;
using CommunityToolkit.Mvvm.DependencyInjection;
using LiveChartsCore;
using LiveChartsCore.Measure;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace CYROTRA.App.Maui.ViewModel.ViewModels;

public sealed class ConsumerGraphDetailViewModel : BaseViewModel
{
    #region Variables

    private ObservableCollection<MonthlyConsumptionGroup> _consumptionListMonth;

    public class MonthlyConsumptionGroup
    {
        public string Month { get; set; }
        public int Year { get; set; }
        public decimal? Consumption { get; set; }
        /// <summary>
        /// Title-cases the first three characters of Month, so a Month of "march" with Year 2024
        /// gives "Mar-2024". Month must be at least three characters long.
        /// </summary>
        public string MonthYear => $"{CultureInfo.CurrentCulture.TextInfo.ToTitleCase(Month.Substring(0, 3))}-{Year}";
    }

    #endregion Variables

    #region Propiedades de Graficcación

    public Axis[] XAxes { get => _xAxes; set => SetProperty(ref _xAxes, value); }
    private Axis[] _xAxes;
    public Axis[] YAxes { get => _yAxes; set => SetProperty(ref _yAxes, value); }
    private Axis[] _yAxes;

    #endregion Propiedades de Graficcación

    #region Variables

    private AccountDto _account = new AccountDto();
    /// <summary>
    /// Resolved from Ioc.Default while the view model is being constructed, so IBalanceBusiness
    /// must already be registered or GetRequiredService throws.
    /// </summary>
    private readonly IBalanceBusiness _balanceBusiness = Ioc.Default.GetRequiredService<IBalanceBusiness>();
    private ObservableCollection<ConsumptionDto> _consumptionList = new ObservableCollection<ConsumptionDto>();

    #endregion Variables

    #region Propiedades

    public ObservableCollection<ISeries> Series { get => _series; set => SetProperty(ref _series, value); }
    private ObservableCollection<ISeries> _series = new ObservableCollection<ISeries>();

    #endregion Propiedades

    #region Constructor

    /// <summary>
    /// Sets placeholder axes that show until the first monthly list arrives.
    /// </summary>
    public ConsumerGraphDetailViewModel() => InitVariables();

    #endregion Constructor

    #region Propiedades

    public AccountDto Account
    {
        get => _account;
        set => SetProperty(ref _account, value, nameof(Account));
    }

    public ObservableCollection<ConsumptionDto> ConsumptionList
    {
        get => _consumptionList;
        set => SetProperty(ref _consumptionList, value, nameof(ConsumptionList));
    }

    public ObservableCollection<MonthlyConsumptionGroup> ConsumptionListMonth
    {
        get => _consumptionListMonth;
        set
        {
            SetProperty(ref _consumptionListMonth, value, nameof(ConsumptionListMonth));
            // Runs after every assignment, even when SetProperty found an equal value, so each
            // assignment rebuilds the whole chart.
            UpdateChart();
        }
    }

    #endregion Propiedades

    #region Métodos

    public override async Task OnInitializeAsync(object parameter)
    {
        // Any parameter that is not an AccountDto is ignored and leaves the chart empty.
        if (parameter == null) return;

        if (parameter is AccountDto account)
        {
            Account = account;
            await GetBalance(account.SupplyId, account.Type);
        }

        await Task.CompletedTask;
    }

    private void InitVariables()
    {
        // A row series draws horizontal bars, so the X axis carries the kWh values and the Y axis
        // carries the month labels.
        XAxes = new Axis[]
        {
                new Axis
        {
            Name = "kWh",
            NamePaint = new SolidColorPaint(SKColors.Red),
            LabelsPaint = new SolidColorPaint(SKColors.Green),
            TextSize = 9
        }
        };

        YAxes = new Axis[]
        {
                new Axis
        {
            IsInverted = true,
            LabelsPaint = new SolidColorPaint(SKColors.Blue),
            Labels = new string[] { },
            TextSize = 9
        }
        };
    }

    private void UpdateChart()
    {
        Series = new ObservableCollection<ISeries>
        {
                new RowSeries<decimal?>
        {
            // Values keep the order of ConsumptionListMonth, which ProcessListConsumption builds
            // newest month first.
            Values = ConsumptionListMonth.Select(c => c.Consumption).ToArray(),
            DataLabelsPaint = new SolidColorPaint(SKColors.Black),
            DataLabelsPosition = DataLabelsPosition.Top,
            DataLabelsSize = 10,
            DataLabelsFormatter = point => point.Coordinate.PrimaryValue.ToString("0.00")
        }
        };


        // Labels are sorted newest first to line up with the value order. Each Month must be a
        // name from the current culture's MonthNames, because its index plus one becomes the month
        // number for sorting.
        YAxes = new Axis[]
        {
                new Axis
        {
            IsInverted = true,
            Labels = ConsumptionListMonth
                .OrderByDescending(c => new DateTime(c.Year, Array.IndexOf(DateTimeFormatInfo.CurrentInfo.MonthNames, c.Month) + 1, 1))
                .Select(c => c.MonthYear)
                .ToArray(),
            LabelsRotation = 0,
            NamePaint = new SolidColorPaint(SKColors.Black),
            LabelsPaint = new SolidColorPaint(SKColors.Black),
            TextSize = 9,
        }
        };

        XAxes = new Axis[]
        {
                new Axis
        {
            Name = "kWh",
            NameTextSize = 10,
            NamePaint = new SolidColorPaint(SKColors.Black),
            LabelsPaint = new SolidColorPaint(SKColors.Black),
            TextSize = 9,
            Labeler = value => value.ToString("0.00")
        }
        };
    }

    private async Task GetBalance(string supplyId, AccountType type)
    {
        await HandlingError(async () =>
        {
            // Only AccountType.Postpago uses the postpaid call. Every other account type is
            // treated as prepaid.
            BalanceDto balance = type == AccountType.Postpago ? await _balanceBusiness.GetBalancePostpaid(supplyId) : await _balanceBusiness.GetBalancePrepaid(supplyId);
            // Runs inside HandlingError, so a failed balance call never reaches
            // ProcessListConsumption.
            ProcessListConsumption(balance.DailyConsumption);
        });
    }

    private void ProcessListConsumption(List<ConsumptionDto> consumptions)
        {
            var currentMonth = DateTime.Now.Month;
            var currentYear = DateTime.Now.Year;

            // When the current month is March 2024, i from 0 to 11 gives March 2024 back to April
            // 2023, newest first.
            var last12Months = Enumerable.Range(0, 12)
                                          .Select(i => new DateTime(currentYear, currentMonth, 1).AddMonths(-i))
                                          .Select(d => new
                                          {
                                              Month = d.Month,
                                              MonthName = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(d.Month),
                                              Year = d.Year
                                          })
                                          .ToList();

            var listMonthly = last12Months
                .Select(m => new MonthlyConsumptionGroup
                {
                    Month = m.MonthName,
                    Year = m.Year,
                    Consumption = 0
                })
                .ToList();

            // Readings without a date are dropped, and a null consumption adds zero to its month's
            // sum.
            var consumptionsGrouped = consumptions
                .Where(c => c.Date.HasValue)
                .GroupBy(c => new { c.Date.Value.Month, c.Date.Value.Year })
                .Select(g => new
                {
                    g.Key.Month,
                    g.Key.Year,
                    Consumption = g.Sum(x => x.Consumption ?? 0)
                })
                .ToList();

            foreach (var consumption in consumptionsGrouped)
            {
                // Groups are matched by localized month name and year. Groups older than the
                // twelve-month window find no entry and are discarded.
                var monthly = listMonthly.FirstOrDefault(m => m.Month == CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(consumption.Month) && m.Year == consumption.Year);
                if (monthly != null)
                {
                    monthly.Consumption = consumption.Consumption;
                }
            }

            // Assigning through the property, not the field, is what triggers UpdateChart.
            ConsumptionListMonth = new ObservableCollection<MonthlyConsumptionGroup>(listMonthly);
        }

    #endregion Métodos
}
