/*
 * Creation payload for the record keyed by OtId, matching CancelOtsRequest field for field. Unset
 * long fields such as Anomaly or MeterType serialize as 0, not null.
 */
namespace CYROTRA.App.Core.DTOs.Catastro
{
    public class CreateOtsRequest
    {
        public long OtId { set; get; }
        public long Category { set; get; }
        public string AccountId { set; get; }
        public long Anomaly { set; get; }
        public long LastReading { set; get; }
        public string PropertyId { set; get; }
        public long BillingIdLote { set; get; }
        public string Observation { set; get; }
        public string Result { set; get; }
        public string SerialMeter { set; get; }
        public string OpenBy { set; get; }
        public string CloseBy { set; get; }
        public long MeterType { set; get; }
    }
}
