/*
 * Serves contacts from an in-memory list that the constructor builds once, in place of a service
 * backed by real data. The lookup and search methods read that list, and many of them ignore their
 * arguments and return the whole list or its first entry. The recipient builders and the CanDial,
 * CanSms and CanSkype checks look only at what is passed in. Email, SMS, call and Skype actions go
 * through platform services that are resolved lazily; call and Skype build a tel: or skype: URI
 * and open it only when the launcher reports it can. UpsertContactAsync appends to the shared
 * list, so later reads include the new contact.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Email;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Services;
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.Mocks.Services
{
	public class MockContactService : IContactService
	{
		/// <summary>
		/// Static contact objects are put into the list of every instance, so a property change on
		/// one is seen through all instances; readonly fixes only the reference. Its Id literal
		/// equals TestContact1Id.
		/// </summary>
		public static readonly Contact Contact1 = new Contact
		{
			Id = "contact1",
			Company = "Rhein company Ltd",
			City = "Berlin",
			PostCode = "560 326",
			FirstName = "Olaf",
			LastName = "Ludwig",
			FullName = "Olaf Ludwig",
			Email = "bestrider@cycling.example",
			Phone = "+ 49 123 456 789"
		};

		/// <summary>
		/// The three employee contacts below are also shared static objects and follow Contact1 in
		/// list order.
		/// </summary>
		public static readonly Contact ContactEmployeeMorty = new Contact
		{
			Id = "RickMorty1",
			Company = "Anime company Ltd",
			City = "Boston",
			PostCode = "1123 86",
			FirstName = "Rick",
			LastName = "Morty",
			FullName = "Rick Morty",
			Email = "Morty@Rick.example",
			Phone = "+ 49 223 456 789",
		};

		public static readonly Contact ContactEmployeeConnor = new Contact
		{
			Id = "JohnConor1",
			Company = "Cyberdyne Systems",
			City = "Los Angeles",
			Street = "1st avenue",
			PostCode = "956 231 41",
			FirstName = "John",
			LastName = "Connor",
			FullName = "John Connor",
			Email = "john.connor@company.example",
			Phone = "+ 49 999 199 189",
			Mobile = "+ 49 111 666 777",
		};

		public static readonly Contact ContactEmployeeBart = new Contact
		{
			Id = "Bart1",
			Company = "Contoso Software",
			Street = "Sample Street 1/1",
			City = "Sample City",
			PostCode = "140 00",
			FirstName = "Bart",
			LastName = "Samson",
			FullName = "Bart Samson",
			Email = "bart@company.example",
			Phone = "+ 100 999 009 009",
		};

		/// <summary>
		/// MockEmployeeService uses these Ids as the ContactId of its back-office employees, which
		/// links each employee to a contact here. _PrepareData reads them when it runs, so each
		/// instance keeps the values the fields held at construction.
		/// </summary>
		public static string ContactBackofficeGuy1Id = "contact10";
		public static string ContactBackofficeGuy2Id = "contact11";
        public static string ContactBackofficeGuy3Id = "contact12";

		/// <summary>
		/// Ids used by _PrepareData for the extra test contacts; TestContact1Id has the same value
		/// as Contact1.Id.
		/// </summary>
		public static string TestContact1Id = "contact1";
		public static string TestContact2Id = "contact2";
		public static string TestContact3Id = "contact3";

		public static string TestContact4Id = "contact4";
		/// <summary>
		/// Used for the company-only entry that has no first, last or full name.
		/// </summary>
		public static string TestContactDroflerId = "contact5";

		/// <summary>
		/// Treats two contacts as equal when their CompanyAddress strings are equal, so Distinct
		/// keeps only the earliest contact for each address.
		/// </summary>
		private class CompanyAddressComparer : IEqualityComparer<IContact>
		{
			public bool Equals(IContact x, IContact y)
			{
				// Null contacts propagate to a null address, so two nulls compare equal.
				return x?.CompanyAddress == y?.CompanyAddress;
			}

			public int GetHashCode(IContact obj)
			{
				// Hashes the address string so that contacts Equals treats as equal land in the
				// same bucket.
				return obj.CompanyAddress.GetHashCode();
			}
		}

		/// <summary>
		/// The single data store for the instance. Several Get methods return this list object
		/// itself rather than a copy, so a caller that changes the returned list changes the
		/// service's data.
		/// </summary>
		private List<IContact> _contacts;
		/// <summary>
		/// Wrapped in Lazy so the platform services are resolved on the first Value access, during
		/// an action call, not during construction.
		/// </summary>
		private readonly Lazy<ILauncher> _launcher;
		private readonly Lazy<IEmail> _emailService;
		private readonly Lazy<ISms> _smsService;

		public MockContactService(Lazy<ILauncher> launcher, Lazy<IEmail> emailService, Lazy<ISms> smsService)
		{
			Ensure.NotNull(launcher);
			Ensure.NotNull(emailService);
			Ensure.NotNull(smsService);

			_launcher = launcher;
            _emailService = emailService;
            _smsService = smsService;
            // Runs after the fields are assigned, giving each instance its own list that still
            // holds the shared static contacts.
            _PrepareData();
        }

        private void _PrepareData()
        {
            // Order matters: methods that use FirstOrDefault return the first entry, Contact1. The
            // last entry has a company but no names, so GetPeopleEmailRecipients leaves it out.
            _contacts = new List<IContact>
            {
                Contact1,
                ContactEmployeeMorty,
                ContactEmployeeConnor,
                ContactEmployeeBart,
                new Contact
                {
                    Id = TestContact2Id,
                    Company = "Rhein company Ltd",
                    City = "Berlin",
                    PostCode = "560 326",
                    FirstName = "Uwe",
                    LastName = "Ampler",
                    FullName = "Uwe Ampler",
                    Email = "bestsprinter@cycling.example",
                    Phone = "+ 49 123 456 987"
                },
                new Contact
                {
                    Id = TestContact3Id,
                    Company = "Rhein company Ltd",
                    City = "Berlin",
                    PostCode = "560 326",
                    FirstName = "Uwe",
                    LastName = "Raab",
                    FullName = "Uwe Raab",
                    Email = "bestclimber@cycling.example",
                    Phone = "+ 49 123 456 879"
                },
                new Contact
                {
                    Id = TestContact4Id,
                    Company = "Contoso Software, Inc.",
                    Street = "Sample Street 1/1",
                    City = "Prague",
                    PostCode = "140 00",
                    FirstName = "John",
                    LastName = "Doe",
                    FullName = "John Doe",
                    Email = "demo_user@demo-company.example",
                    Phone = "+420 123 123 123",
                },
                new Contact
                {
                    Id = ContactBackofficeGuy1Id,
                    Company = "Contoso Software, Inc.",
                    Street = "Sample Street 1/1",
                    City = "Prague",
                    PostCode = "140 00",
                    FirstName = "Mario",
                    LastName = "Projecto",
                    FullName = "Projecto Mario",
                    Email = "project_manager@demo-company.example",
                    Phone = "+420 123 123 123",
                },
                new Contact
                {
                    Id = ContactBackofficeGuy2Id,
                    Company = "Contoso Software, Inc.",
                    Street = "Sample Street 1/1",
                    City = "Prague",
                    PostCode = "140 00",
                    FirstName = "Caroline",
                    LastName = "Secretaris",
                    FullName = "Secretaris Caroline",
                    Email = "front_office_manager@demo-company.example",
                    Phone = "+420 123 123 123",
                },
                new Contact
                {
                    Id = ContactBackofficeGuy3Id,
                    Company = "Contoso Software, Inc.",
                    Street = "Sample Street 1/1",
                    City = "Prague",
                    PostCode = "140 00",
                    FirstName = "George",
                    LastName = "MainHead",
                    FullName = "MainHead George",
                    Email = "ceo@demo-company.example",
                    Phone = "+420 123 123 123",
                },
                new Contact
                {
                    Id = TestContactDroflerId,
                    Company = "Muster Maschinenbau AG",
                    Street = "Strase 662",
                    City = "Steinheim",
                    PostCode = "71711",
                    Email = "mustermaschinenbau@demo-company.example",
                    Phone = "+420 123 123 123"
                },
            };
        }

		/// <summary>
		/// Null or empty ids return null before any scan. Otherwise it returns the first exact Id
		/// match, or null. Like the other async methods here without await, it completes
		/// synchronously.
		/// </summary>
		public async Task<IContact> GetContactAsync(string id)
		{
			if (id.IsNullOrEmpty())
			{
				return null;
			}

			return _contacts.FirstOrDefault(x => x.Id == id);
		}
		
		/// <summary>
		/// Returns the live list, not a copy. Both GetCompaniesAsync overloads return every
		/// contact, person contacts included, and ignore their argument.
		/// </summary>
		public async Task<List<IContact>> GetContactsAsync() => _contacts;

		public async Task<List<IContact>> GetCompaniesAsync(IContact contact) => _contacts;

		public async Task<List<IContact>> GetCompaniesAsync() => _contacts;

		/// <summary>
		/// systemId is not used.
		/// </summary>
		public async Task<List<IContact>> GetContactsForServiceSystemAsync(string systemId)
		{
			return _contacts;
		}

		/// <summary>
		/// loginName is not used. The result is always Contact1, because entries are only ever
		/// appended after it.
		/// </summary>
		public async Task<IContact> GetContactByLoginAsync(string loginName)
		{
			return _contacts.FirstOrDefault();
		}

		/// <summary>
		/// order is not used, so the result is the first list entry.
		/// </summary>
		public async Task<IContact> GetBusinessPartnerContact(IndmConfirmationOrder order)
		{
			return _contacts.FirstOrDefault();
		}

		/// <summary>
		/// Blocks on the async overload. That task has already completed, so .Result does not wait.
		/// The contacts argument is ignored.
		/// </summary>
		public IContact GetBusinessPartnerContact(IndmConfirmationOrder order, ICollection<IsdmConfigurationContact> contacts)
		{
			return GetBusinessPartnerContact(order).Result;
		}

        /// <summary>
        /// The contacts parameter is ignored. Contacts with equal CompanyAddress collapse to the
        /// earliest one in list order, and the result is sorted by address.
        /// </summary>
        public async Task<List<IContact>> GetContactsWithDistincAddressAsync(List<IContact> contacts = null)
        {
            return _contacts.Distinct(new CompanyAddressComparer()).OrderBy(x => x.CompanyAddress).ToList();
        }

        public async Task<List<IContact>> GetContactsFromSameAddress(IContact contact)
        {
            // A null contact gives an empty list rather than matching contacts whose address is
            // null.
            if (contact == null)
            {
	            return new List<IContact>();
            }

            // The x != null check skips null entries that UpsertContactAsync may have appended.
            // The given contact itself is included if it is in the list.
            Expression<Func<IContact, bool>> filter =
                x => x != null
                     && x.CompanyAddress == contact.CompanyAddress;

            // The default string ordering puts null FullName values first.
            return _contacts.Where(filter.Compile()).OrderBy(x => x.FullName).ToList();
        }

        /// <summary>
        /// The argument is ignored. ToList returns a copy, unlike GetContactsAsync.
        /// </summary>
        public async Task<List<IContact>> GetLocationsOfCompany(IContact companyContact) => _contacts.ToList();

		public async Task<List<IContact>> GetContactsOfCompany(string companyName)
		{
			// Null or empty names return an empty list instead of matching contacts that have no
			// Company.
			if (companyName.IsNullOrEmpty())
			{
				return new List<IContact>();
			}

			// The match is exact and case-sensitive. For example, the Company value shared by four
			// entries in _PrepareData matches those four but not ContactEmployeeBart, whose
			// Company lacks the trailing ", Inc.".
			return _contacts
				.Where(t => !String.IsNullOrEmpty(t.Company) && t.Company == companyName)
				.Select(x => x)
				.ToList();
		}

		/// <summary>
		/// Delegates with the contact's Company, so the same exact-match rules apply.
		/// </summary>
		public async Task<List<IContact>> GetContactsOfCompany(IContact companyContact)
            => await GetContactsOfCompany(companyContact.Company);

		/// <summary>
		/// Alternates get list of emailProperty addresses from the list of contacts.
		/// </summary>
		/// <param name="contacts">The contacts.</param>
		/// <returns></returns>
		public List<Recipient> GetPeopleEmailRecipients(ICollection<IContact> contacts)
		{
			if (contacts.IsNullOrEmpty())
			{
				return new List<Recipient>();
			}

			// Needs an email and at least one name part. The name is written last name first:
			// LastName "A" and FirstName "B" give "A B", while a FirstName "B" alone gives " B"
			// with a leading space.
			return contacts
				.Where(c => c.HasEmail && (!string.IsNullOrEmpty(c.FirstName) || !string.IsNullOrEmpty(c.LastName)))
				.Select(x => new Recipient
				{
					Name = $"{x.LastName} {x.FirstName}",
					Email = x.Email
				})
				.ToList();
		}

		/// <summary>
		/// Alternates the get list of company emailProperty addresses from the list of contacts.
		/// </summary>
		/// <param name="contacts">The contacts.</param>
		/// <returns></returns>
		public List<Recipient> GetCompanyEmailRecipients(ICollection<IContact> contacts)
		{
			if (contacts.IsNullOrEmpty())
			{
				return new List<Recipient>();
			}

			// Produces one recipient per contact, so several contacts of one company give repeated
			// names with their own addresses.
			return contacts
				.Where(c => !string.IsNullOrEmpty(c.Company) && c.HasEmail)
				.Select(x => new Recipient
				{
					Name = x.Company,
					Email = x.Email
				})
				.ToList();
		}

		/// <summary>
		/// Determines whether dialing is possible using the specified contact.
		/// </summary>
		/// <param name="contact">The contact.</param>
		/// <returns></returns>
		public bool CanDial(IContact contact)
		{
			// A null contact gives false through the null-conditional access.
			return !string.IsNullOrEmpty(contact?.PhoneNumber);
		}

		/// <summary>
		/// Determines whether dialing to the specific phone number type is possible using the specified contact.
		/// </summary>
		/// <param name="contact">The contact.</param>
		/// <param name="dialTo">The type of contact phone..</param>
		/// <returns></returns>
		public bool CanDial(IContact contact, DialToEnum dialTo)
		{
			// DialToEnum.Any and any other value fall through to false here, whereas
			// _GetPhoneNumber maps Any to PhoneNumber.
			if (dialTo == DialToEnum.Mobile)
				return !string.IsNullOrEmpty(contact?.Mobile);
			if (dialTo == DialToEnum.Phone)
				return !string.IsNullOrEmpty(contact?.Phone);

			return false;
		}

		/// <summary>
		/// Canes the contact be compose SMS.
		/// </summary>
		/// <param name="contact">The contact.</param>
		/// <returns>
		///   true if this instance can SMS]; otherwise, false.
		/// </returns>
		public bool CanSms(IContact contact)
		{
			// Only Mobile counts; a contact that has only Phone cannot receive SMS.
			return !string.IsNullOrEmpty(contact?.Mobile);
		}

		/// <summary>
		/// Determines whether the specified participant can skype.
		/// </summary>
		/// <param name="participant">The participant.</param>
		/// <returns>
		///   <c>true</c> if the specified participant can skype; otherwise, <c>false</c>.
		/// </returns>
		public bool CanSkype(string participant)
		{
			// Checks only that the string is not empty, with no format check.
			return !string.IsNullOrEmpty(participant);
		}

		/// <summary>
		/// Emails the specified mail sender.
		/// </summary>
		/// <param name="contact">The contact.</param>
		/// <param name="subject">The subject.</param>
		/// <param name="message">The message.</param>
		public void Email(IContact contact, string subject = null, string message = null)
        {
			// The task returned by ComposeAsync is not awaited, so Email returns before the
			// composer finishes. A null contact passes a null address.
			_emailService.Value.ComposeAsync(subject, message, contact?.Email);
		}

		/// <summary>
		/// Opens the SMS application.
		/// </summary>
		/// <param name="contact">The contact.</param>
		/// <param name="message">The message.</param>
		/// <returns></returns>
		public async Task ComposeSmsAsync(IContact contact, string message = null)
		{
			// Returns quietly when there is no mobile number, which also ensures contact.Mobile is
			// non-empty below.
			if (!CanSms(contact))
				return;

			// Both catch blocks swallow the exception, so the returned task completes successfully
			// whether or not the composer opened.
			try
			{
				var messageToSend = new Xamarin.Essentials.SmsMessage(message, new[] { contact.Mobile });
				await _smsService.Value.ComposeAsync(messageToSend);
			}
			catch (Xamarin.Essentials.FeatureNotSupportedException)
			{
				// Sms is not supported on this device.
			}
			catch (Exception)
			{
				// Other error has occurred.
			}
		}

		/// <summary>
		/// Opens the skype App.
		/// </summary>
		/// <param name="participant">The participant.</param>
		/// <param name="skypeActionType">Type of the skype action.</param>
		/// <returns></returns>
		public async Task SkypeAsync(string participant, SkypeActionTypeEnum skypeActionType)
		{
			// Only Chat adds a query part: participant "p" gives "skype:p?chat". Call and
			// CallAndVideo both give the bare "skype:p".
			var uri = skypeActionType == SkypeActionTypeEnum.Chat ?
				new Uri($"skype:{participant}?{_GetSkypeActionUriParameter(skypeActionType)}") :
				new Uri($"skype:{participant}");

			// When the launcher reports it cannot open the URI, nothing happens and no error is
			// raised.
			if (uri != null && await _launcher.Value.CanOpenAsync(uri))
			{
				await _launcher.Value.OpenAsync(uri);
			}
		}

		/// <summary>
		/// Call to the contact.
		/// </summary>
		/// <param name="contact">The contact.</param>
		/// <param name="dialTo">The type of contact phone.</param>
		/// <returns></returns>
		public async Task CallAsync(IContact contact, DialToEnum dialTo = DialToEnum.Any)
		{
			// With DialTo Mobile, the number comes from contact.Mobile and the URI becomes "tel:"
			// followed by that value.
			var phoneNumber = _GetPhoneNumber(contact, dialTo);
			var uri = new Uri($"tel:{phoneNumber}");

			if (await _launcher.Value.CanOpenAsync(uri))
			{
				await _launcher.Value.OpenAsync(uri);
			}
		}

		/// <summary>
		/// Searches the contacts asynchronously.
		/// </summary>
		/// <param name="fullTextSearch">The full text search.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns></returns>
		public Task<IList<IContact>> SearchContactsAsync(
			string fullTextSearch,
			CancellationToken cancellationToken)
		{
			// The match is a case-sensitive substring test on CompanyOrFullName or CompanyAddress.
			// The token is not checked, and the result is computed synchronously and wrapped in a
			// completed task.
			return Task.FromResult((IList<IContact>)_contacts
				.Where(x => x.CompanyOrFullName.Contains(fullTextSearch) || x.CompanyAddress.Contains(fullTextSearch))
				.ToList());
		}

		/// <summary>
		/// Searches the contacts asynchronously.
		/// </summary>
		/// <param name="contactSearch">The contact search.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns></returns>
		public Task<IList<IContact>> SearchContactsAsync(ContactSearch contactSearch, CancellationToken cancellationToken)
		{
			// The search criteria are ignored, and a copy of every contact is returned.
			return Task.FromResult((IList<IContact>)_contacts.ToList());
		}

		public Task UpsertContactAsync(IContact contact)
		{
			// Appends without checking the Id, so upserting an existing Id adds a second entry,
			// and GetContactAsync keeps returning the earlier one.
			_contacts.Add(contact);
			return Task.CompletedTask;
		}

		/// <summary>
		/// Maps an action to its URI query fragment; values not listed map to an empty string.
		/// </summary>
		private static string _GetSkypeActionUriParameter(SkypeActionTypeEnum skypeAction)
		{
			switch (skypeAction)
			{
				case SkypeActionTypeEnum.Call:
					return "call";

				case SkypeActionTypeEnum.Chat:
					return "chat";

				case SkypeActionTypeEnum.CallAndVideo:
					return "call&video=true";

				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Any and any unlisted value both use PhoneNumber.
		/// </summary>
		private string _GetPhoneNumber(IContact contact, DialToEnum dialTo)
		{
			switch (dialTo)
			{
				case DialToEnum.Any:
					return contact.PhoneNumber;
				case DialToEnum.Mobile:
					return contact.Mobile;
				case DialToEnum.Phone:
					return contact.Phone;
				default:
					return contact.PhoneNumber;
			}
		}

        /// <summary>
        /// forceSettings is ignored; the method only waits two seconds and then completes.
        /// </summary>
        public async Task SynchronizeAsync(bool forceSettings = false)
        {
            await Task.Delay(2000);
        }
	}
}
