/*
 * Month count with its Spanish label, which the constructor builds once.
 */
namespace CYROTRA.App.Core.DTOs.Common;

public class MonthIntervalComboDto
{
    public int Month { get; set; }
    public string DisplayText { get; set; }

    public MonthIntervalComboDto(int month)
    {
        Month = month;
        DisplayText = GetDisplayText(month);
    }

    private string GetDisplayText(int month)
    {
        // For example, 1 gives "1 mes" and 6 gives "6 meses".
        return month == 1 ? "1 mes" : $"{month} meses";
    }
}
