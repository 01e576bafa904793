/*
 * Holds everything a task protocol template can show, with no logic of its own: MyTaskReport
 * carries the task, user, contact, system and time totals as text, plus lists of the row types
 * declared after it. Contact and system data appear twice, once nested and once as flat members,
 * and nothing here keeps the two in step. Seven lists start empty; the other eight stay null until
 * assigned. Flags in the row types come as three string members each, such as IsBillable,
 * IsBillableCheck and IsBillableBool.
 */
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Interfaces.Protocols
{
    /// <summary>
    /// Data of a task protocol as the templates read it (mail merge groups and Liquid members);
    /// every value is already formatted text.
    /// </summary>
    public class MyTaskReport
    {
        /// <summary>
        /// Dates and times are strings, so they must be formatted before they are set; a template
        /// gets no DateTime to format itself.
        /// </summary>
        public string TaskName { get; set; }
        public string TaskReference { get; set; }
        public string TaskStart { get; set; }
        public string TaskEnd { get; set; }
        public string TaskNote { get; set; }
        public string OrderName { get; set; }
        public string OrderItemReference { get; set; }
        public string OrderItemSpecificSerialNo { get; set; }
        public string Priority { get; set; }
        public string OperationType { get; set; }
        /// <summary>
        /// The only bool among the scalar members; a template reads it as a true or false value
        /// rather than as text.
        /// </summary>
        public bool IsService { get; set; }
        public string ProtocolTimeZone { get; set; }

        /// <summary>
        /// Details of the signed-in user who writes the protocol, each one a separate string.
        /// </summary>
        public string AppUserFullName { get; set; }
        public string AppUserEmail { get; set; }
        public string AppUserMobile { get; set; }
        public string AppUserPhone { get; set; }
        public string AppUserCompanyName { get; set; }
        public string AppUserCountry { get; set; }
        public string AppUserCity { get; set; }
        public string AppUserPostCode { get; set; }
        public string AppUserStreet { get; set; }

        /// <summary>
        /// Nested form of the contact; the flat Contact members below repeat the same data, so
        /// whoever builds the report fills both.
        /// </summary>
        public ContactDetail BusinessContact { get; set; }
        public string ContactCity { get; set; }
        public string ContactCompany { get; set; }
        public string ContactCountry { get; set; }
        public string ContactEmail { get; set; }
        public string ContactFirstName { get; set; }
        public string ContactFullName { get; set; }
        public string ContactLastName { get; set; }
        public string ContactMobile { get; set; }
        public string ContactPhone { get; set; }
        public string ContactPostCode { get; set; }
        public string ContactStreet { get; set; }

        /// <summary>
        /// Nested form of the serviced system, repeated by the flat System members below in the
        /// same way.
        /// </summary>
        public SystemDetail ServicedSystem { get; set; }
        public string SystemCompanyName { get; set; }
        public string SystemCity { get; set; }
        public string SystemFullAddress { get; set; }
        public string SystemName { get; set; }
        public string SystemPostCode { get; set; }
        public string SystemReference { get; set; }
        public string SystemSerialNumber { get; set; }
        public string SystemStreet { get; set; }

        /// <summary>
        /// Each travel sum comes as a total plus Active and Passive parts, all as preformatted
        /// text.
        /// </summary>
        public string SumPauseTime { get; set; }
        public string SumWorkingTime { get; set; }
        public string SumArrivalTime { get; set; }
        public string SumArrivalTimeActive { get; set; }
        public string SumArrivalTimePassive { get; set; }
        public string SumDepartureTime { get; set; }
        public string SumDepartureTimeActive { get; set; }
        public string SumDepartureTimePassive { get; set; }
        public string SumTravelTime { get; set; }
        public string SumTravelTimeActive { get; set; }
        public string SumTravelTimePassive { get; set; }
        public string SumDistanceTraveled { get; set; }
        public string SumDistanceTraveledActive { get; set; }
        public string SumDistanceTraveledPassive { get; set; }
        public string SumBreakTime { get; set; }
        public string TotalBreakAndPauseTime { get; set; }
        public string TotalEffectiveTime { get; set; }
        /// <summary>
        /// A count held as text, like every other value here.
        /// </summary>
        public string MaterialsCount { get; set; }

        /// <summary>
        /// These seven lists start empty, so a template that loops over one gets no rows rather
        /// than a null.
        /// </summary>
        public List<OrderItemDetail> OrderItems { get; set; } = new List<OrderItemDetail>();
        public List<WorkingTimeDetail> WorkingTimes { get; set; } = new List<WorkingTimeDetail>();
        public List<WorkingTimeDetail> WorkingTimesTraveling { get; set; } = new List<WorkingTimeDetail>();
        public List<WorkingTimeDetail> WorkingTimesTravelingActive { get; set; } = new List<WorkingTimeDetail>();
        public List<WorkingTimeDetail> WorkingTimesTravelingPassive { get; set; } = new List<WorkingTimeDetail>();
        public List<WorkingTimeDetail> WorkingTimesProductive { get; set; } = new List<WorkingTimeDetail>();
        public List<WorkingTimeDetailGroupedByDate> WorkingTimesGroupedByDate { get; set; } = new List<WorkingTimeDetailGroupedByDate>();
        /// <summary>
        /// From here on no list has an initializer, so each is null until the builder assigns it.
        /// </summary>
        public List<WorkingTimeDetailGroupedByDateAndSorted> WorkingTimeDetailGroupedByDateAndSorted { get; set; }
        public List<ExpenseDetail> Expenses { get; set; }
        public List<TotalExpenseDetail> TotalExpenses { get; set; }
        public List<MaterialDetail> Materials { get; set; }
        public List<CheckListItemDetail> CheckListItems { get; set; }
        public List<AttachmentDetail> Attachments { get; set; }
        public List<AttachmentPhotoDetail> PhotoAttachments { get; set; }
        public List<AttachmentPhotoDetail> CheckListPhotoAttachments { get; set; }
    }

    /// <summary>
    /// The row type behind BusinessContact; it has the same fields as the flat Contact members of
    /// MyTaskReport.
    /// </summary>
    public class ContactDetail
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string FullName { get; set; }
        public string Company { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string PostCode { get; set; }
        public string Country { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
    }

    /// <summary>
    /// Holds FullAddress next to its parts; unlike ContactDetail it has no Country.
    /// </summary>
    public class SystemDetail
    {
        public string Name { get; set; }
        public string Reference { get; set; }
        public string SerialNumber { get; set; }
        public string CompanyName { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string PostCode { get; set; }
        public string FullAddress { get; set; }
    }

    /// <summary>
    /// One order item of the task; its Reference matches the OrderItemReference carried by the row
    /// types below.
    /// </summary>
    public class OrderItemDetail
    {
        public string Id { get; set; }
        public string Reference { get; set; }
        public string UserPositionName { get; set; }
        public string Name { get; set; }
        public string SpecificSerialNo { get; set; }
    }

    /// <summary>
    /// One time entry row. The Original members sit next to Date, StartTime and EndTime, so a
    /// template can show both pairs.
    /// </summary>
    public class WorkingTimeDetail
    {
        public string Name { get; set; }
        public string Date { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string OriginalDate { get; set; }
        public string OriginalStartTime { get; set; }
        public string OriginalEndTime { get; set; }
        public string Note { get; set; }
        public string KindOfWork { get; set; }
        /// <summary>
        /// One flag in three string forms; the same pattern recurs for IsActive here and for the
        /// flags in the material and checklist rows.
        /// </summary>
        public string IsBillable { get; set; }
        public string IsBillableCheck { get; set; }
        public string IsBillableBool { get; set; }
        public string IsActive { get; set; }
        public string IsActiveCheck { get; set; }
        public string EmployeeName { get; set; }
        public string OrderItemReference { get; set; }
        public string UserPositionName { get; set; }
        public string TimeWorked { get; set; }
        public string PlannedTime { get; set; }
        public string PauseTime { get; set; }
        public string DistanceTraveled { get; set; }
    }

    /// <summary>
    /// One row per date, summing arrival, departure, work, pause, break and distance for that day.
    /// </summary>
    public class WorkingTimeDetailGroupedByDate
    {
        public string Date { get; set; }
        public string ArrivalTime { get; set; }
        public string DepartureTime { get; set; }
        public string WorkTime { get; set; }
        public string PauseTime { get; set; }
        public string BreakTime { get; set; }
        public string Distance { get; set; }
    }

    /// <summary>
    /// A date with its own list of entries; that list has no initializer and stays null until set.
    /// </summary>
    public class WorkingTimeDetailGroupedByDateAndSorted
    {
        public string Date { get; set; }
        public List<WorkingTimeDetail> WorkingTimes { get; set; }
    }

    /// <summary>
    /// Price is text and paired with Currency, so amounts in different currencies are never added
    /// together here.
    /// </summary>
    public class ExpenseDetail
    {
        public string Name { get; set; }
        public string Note { get; set; }
        public string Price { get; set; }
        public string Currency { get; set; }
        public string OrderItemReference { get; set; }
        public string UserPositionName { get; set; }
    }

    /// <summary>
    /// The row type of TotalExpenses: a price with its currency.
    /// </summary>
    public class TotalExpenseDetail
    {
        public string Price { get; set; }
        public string Currency { get; set; }
    }

    /// <summary>
    /// Four flags (billable, installed, dismantled, replaced), each in the three string forms, plus
    /// the serial numbers of the part and its exchange.
    /// </summary>
    public class MaterialDetail
    {
        public string Name { get; set; }
        public string Note { get; set; }
        public string ArticleNumber { get; set; }
        public string Volume { get; set; }
        public string VolumeUnit { get; set; }
        public string IsBillable { get; set; }
        public string IsBillableCheck { get; set; }
        public string IsBillableBool { get; set; }
        public string IsInstalled { get; set; }
        public string IsInstalledCheck { get; set; }
        public string IsInstalledBool { get; set; }
        public string IsDismantled { get; set; }
        public string IsDismantledCheck { get; set; }
        public string IsDismantledBool { get; set; }
        public string IsReplaced { get; set; }
        public string IsReplacedCheck { get; set; }
        public string IsReplacedBool { get; set; }
        public string SerialNumber { get; set; }
        public string ExchangeSerialNumber { get; set; }
        public string OrderItemReference { get; set; }
        public string UserPositionName { get; set; }
    }

    /// <summary>
    /// SortSequence is the only int here, so rows can be ordered by number; each flag again comes
    /// as three strings.
    /// </summary>
    public class CheckListItemDetail
    {
        public string Id { get; set; }
        public string HeaderLine { get; set; }
        public int SortSequence { get; set; }
        public string Note { get; set; }
        public string VolumeUnit { get; set; }
        public string Remark { get; set; }
        public string IsDone { get; set; }
        public string IsDoneBool { get; set; }
        public string IsDoneCheck { get; set; }
        public string IsMandatory { get; set; }
        public string IsMandatoryBool { get; set; }
        public string IsMandatoryCheck { get; set; }
        public string BooleanValue { get; set; }
        public string BooleanValueBool { get; set; }
        public string BooleanValueCheck { get; set; }
        public string OrderItemReference { get; set; }
        public string UserPositionName { get; set; }
    }

    /// <summary>
    /// MediaType is text here, not the MediaTypeEnum used elsewhere.
    /// </summary>
    public class AttachmentDetail
    {
        public string Name { get; set; }
        public string Note { get; set; }
        public string MediaType { get; set; }
        public string DownloadLink { get; set; }
        public string OrderItemReference { get; set; }
        public string UserPositionName { get; set; }
    }

    /// <summary>
    /// A photo row; CheckListHeader and SortSequence let checklist photos be placed under their
    /// checklist item.
    /// </summary>
    public class AttachmentPhotoDetail
    {
        public string Name { get; set; }
        public string Note { get; set; }
        public string Thumbnail { get; set; }
        public string DownloadLink { get; set; }
        public string CheckListHeader { get; set; }
        public int SortSequence { get; set; }
        public string OrderItemReference { get; set; }
        public string UserPositionName { get; set; }
    }

    /// <summary>
    /// Kept apart from MyTaskReport, since none of its members holds one; it carries the signature
    /// image as Base64 text.
    /// </summary>
    public class SignatureReport
    {
        public string Name { get; set; }
        public string Role { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string DateTime { get; set; }
        public string SignatureImageBase64 { get; set; }
    }
}
