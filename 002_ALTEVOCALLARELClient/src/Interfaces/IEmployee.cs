/*
 * Employee entity extending IBaseEntity with login, first and last names, GedmLocalId and
 * GedmGlobalId, account information, a ContactId and a get-only FullName.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IEmployee : IBaseEntity
    {
        string Login { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
        string GedmLocalId { get; set; }
        string GedmGlobalId { get; set; }
        string AccountInformation { get; set; }
        string ContactId { get; set; }
        string FullName { get; }
    }
}
