/*
 * Two pairs of DateTime bounds, Start/End and StartDate/EndDate, none of them nullable.
 */
using System;

namespace CYROTRA.App.Core.DTOs.Requests;

public class ConsumptionFifteenReq
{
    public DateTime Start { get; set; }
    public DateTime End { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
}
