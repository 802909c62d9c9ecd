/*
 * Prepaid balance whose added values, including Balance and the dates, are all strings alongside
 * the inherited consumption lists.
 */
namespace CYROTRA.App.Core.DTOs.Transport;

public class PrepaidBalanceDto : BalanceDto
{
    public string BalanceDate { get; set; }
    public string Balance { get; set; }
    public string Reading { get; set; }
    public string PowerOutage { get; set; }
    public string PowerOutageDate { get; set; }
    public string MeterSerialNumber { get; set; }
}
