/*
 * Describes records returned per account, each carrying a nested category and status object next
 * to their numeric ids. No JsonProperty attributes are used, so properties bind by name. The many
 * object-typed fields hold whatever value the source supplies. StatusToDisplay reads through the
 * nested status so callers get a display string without their own null check.
 */
using System;

namespace CYROTRA.App.Core.DTOs.Catastro
{
    public class GetOtsByAccountResponse
    {
        public long Id { get; set; }

        public string Company { get; set; }

        public long CategoryId { get; set; }

        public CategoryOtsResponse Category { get; set; }

        public string Account { get; set; }

        /// <summary>
        /// Stored apart from Status; nothing here ties it to Status.Id, so the two can disagree if
        /// the source sends different values.
        /// </summary>
        public long StatusId { get; set; }

        public StatusOtsResponse Status { get; set; }

        /// <summary>
        /// Computed on every read: null when Status is null, otherwise Status.Status; a serializer
        /// can write it out but never sets it when reading.
        /// </summary>
        public string StatusToDisplay => Status?.Status;

        public string OpenBy { get; set; }

        /// <summary>
        /// Non-nullable, so an absent value leaves DateTime.MinValue and a JSON null fails, whereas
        /// ArrivedDate and EndDate can simply stay null.
        /// </summary>
        public DateTime Created { get; set; }

        public string CustomerName { get; set; }

        public object Meter { get; set; }

        public object MeterType { get; set; }

        public object NewMeter { get; set; }

        public object Factor { get; set; }

        public object LatLonPuerta { get; set; }

        public object Transformador { get; set; }

        public object LatLonTrafo { get; set; }

        public object Module { get; set; }

        public DateTime? ArrivedDate { get; set; }

        public object LatLonModule { get; set; }

        public object Socket { get; set; }

        public object Route { get; set; }

        public object ContractedPower { get; set; }

        public object Tel1 { get; set; }

        public object Tel2 { get; set; }

        public object EstimatedEndDate { get; set; }

        public object LastReading { get; set; }

        public object LastReadingDate { get; set; }

        public object AverageConsumption { get; set; }

        public object LastConsumption { get; set; }

        public string AssignedTo { get; set; }

        public object AssignedHour { get; set; }

        public object ArrivedHour { get; set; }

        public object ArrivedLatLon { get; set; }

        public object KWh { get; set; }

        public object Anomaly { get; set; }

        public string Comments { get; set; }

        public object Results { get; set; }

        public object Sign { get; set; }

        public object ClosedBy { get; set; }

        public object ClosedLatLon { get; set; }

        public object CustomerFailure { get; set; }

        public object BrigadeFailure { get; set; }

        public long? PropertyId { get; set; }

        public long? BillingIdLote { get; set; }

        public object AttachOts { get; set; }

        public DateTime? EndDate { get; set; }

    }

    public class CategoryOtsResponse
    {
        public long Id { get; set; }

        public string Category { get; set; }

        public long EstimatedTime { get; set; }

        public long Schedule { get; set; }

        public long Parent { get; set; } 
    }

    public class StatusOtsResponse
    {
        public long Id { get; set; }

        public string Status { get; set; }

        public long Category { get; set; }
    }
}
