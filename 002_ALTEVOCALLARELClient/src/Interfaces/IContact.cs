/*
 * Contact entity extending IBaseEntity with name, company, email, phone and address fields, plus
 * get-only values such as display names, the full address and checks for phone, mobile, email and
 * person.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IContact : IBaseEntity
    {
        /// <summary>
        /// LocalId and GlobalId sit beside the inherited Id, so a contact carries three
        /// identifiers.
        /// </summary>
        string LocalId { get; set; }
        string GlobalId { get; set; }
        string City { get; set; }
        string Country { get; set; }
        string Company { get; set; }
        string Email { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
        string FullName { get; set; }
        string Mobile { get; set; }
        string Phone { get; set; }
        string PostCode { get; set; }
        string Street { get; set; }

        string PhoneNumber { get; }
        string PostCodeAndCity { get; }
        string FullAddress { get; }
        string CompanyAddress { get; }
        string ListDisplayName { get; }
        string CompanyOrFullName { get; }
        bool HasMobilePhone { get; }
        bool HasPhone { get; }
        bool HasEmail { get; }
        bool IsPerson { get; }
    }
}
