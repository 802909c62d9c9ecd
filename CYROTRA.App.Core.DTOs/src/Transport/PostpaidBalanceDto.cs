/*
 * Postpaid balance for one supply, adding reading dates and values, consumption, AverageByDate,
 * ThirtyDaysScreening and ApproximateCost to the inherited consumption lists. Balance is a string
 * here, and every reading, date and amount may be null.
 */
using System;

namespace CYROTRA.App.Core.DTOs.Transport;

public class PostpaidBalanceDto : BalanceDto
{
    public string Company { get; set; }
    public string SupplyId { get; set; }
    public string Fee { get; set; }
    public string Name { get; set; }
    public string Address { get; set; }
    public DateTime? DateStartReading { get; set; }
    public DateTime? DateEndReading { get; set; }
    public decimal? Consumption { get; set; }
    public decimal? AverageByDate { get; set; }
    public decimal? ThirtyDaysScreening { get; set; }
    public decimal? ApproximateCost { get; set; }
    public string Balance { get; set; }
    public decimal? StartReading { get; set; }
    public decimal? EndReading { get; set;}
}
