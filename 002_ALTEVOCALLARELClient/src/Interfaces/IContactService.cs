/*
 * Reads, searches, saves and syncs contacts, and reaches them by call, Skype, SMS or email.
 * Lookups are offered by id, by company contact or company name, by shared address and by service
 * system. The synchronous CanDial, CanSms and CanSkype checks pair with the async CallAsync,
 * ComposeSmsAsync and SkypeAsync actions.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Email;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Services;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IContactService
    {

		Task<IContact> GetContactAsync(string id);
		Task<List<IContact>> GetContactsAsync();
		Task<List<IContact>> GetCompaniesAsync(IContact contact);
		Task<List<IContact>> GetCompaniesAsync();
		Task<List<IContact>> GetContactsOfCompany(IContact companyContact);
		Task<List<IContact>> GetLocationsOfCompany(IContact companyContact);
		Task<List<IContact>> GetContactsOfCompany(string companyName);
        /// <summary>
        /// The contacts list is optional and defaults to null.
        /// </summary>
        Task<List<IContact>> GetContactsWithDistincAddressAsync(List<IContact> contacts = null);
        Task<List<IContact>> GetContactsFromSameAddress(IContact contact);
        Task<List<IContact>> GetContactsForServiceSystemAsync(string systemId);
		/// <summary>
		/// The async form takes only the order; the synchronous overload also takes the contact
		/// collection to search, so it needs no await.
		/// </summary>
		Task<IContact> GetBusinessPartnerContact(IndmConfirmationOrder order);
		IContact GetBusinessPartnerContact(IndmConfirmationOrder order, ICollection<IsdmConfigurationContact> contacts);
        /// <summary>
        /// Two recipient builders over the same contact collection, one for people and one for
        /// companies.
        /// </summary>
        List<Recipient> GetPeopleEmailRecipients(ICollection<IContact> contacts);
        List<Recipient> GetCompanyEmailRecipients(ICollection<IContact> contacts);
        /// <summary>
        /// dialTo defaults to Any, the DialToEnum value 0.
        /// </summary>
        Task CallAsync(IContact contact, DialToEnum dialTo = DialToEnum.Any);
        Task SkypeAsync(string participant, SkypeActionTypeEnum skypeActionType);
        Task ComposeSmsAsync(IContact contact, string message = null);
        /// <summary>
        /// The only contact action returning void rather than a Task, so callers cannot await it.
        /// </summary>
        void Email(IContact contact, string subject = null, string message = null);
		bool CanDial(IContact contact, DialToEnum dialTo);
        bool CanDial(IContact contact);

        bool CanSms(IContact contact);
        bool CanSkype(string participant);
        /// <summary>
        /// forceSettings defaults to false.
        /// </summary>
        Task SynchronizeAsync(bool forceSettings = false);
		/// <summary>
		/// Both search overloads take a CancellationToken, so a caller can cancel a running search.
		/// </summary>
		Task<IList<IContact>> SearchContactsAsync(string fullTextSearch, CancellationToken cancellationToken);
        Task<IList<IContact>> SearchContactsAsync(ContactSearch contactSearch, CancellationToken cancellationToken);
        Task UpsertContactAsync(IContact contact);
    }
}
