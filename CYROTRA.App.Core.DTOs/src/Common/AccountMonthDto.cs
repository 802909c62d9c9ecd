/*
 * Pairs one account choice with one month-interval choice.
 */
namespace CYROTRA.App.Core.DTOs.Common;

public class AccountMonthDto
{
    public AccountComboDto Account { get; set; }
    public MonthIntervalComboDto Month { get; set; }
}
