/*
 * Serves contact data to the app: it reads contact records from a local data context, maps each
 * one to an IContact through _GetContactFromDataModel, and builds company, location, address and
 * email-recipient lists from those contacts. Writes go through UpsertContactAsync, which updates a
 * stored entity in place or inserts a new one. Searching skips the local store and queries a
 * remote "IsdmConfigurationContact" API through the client factory, merging the results of
 * comma-separated terms. The rest of the class reaches a contact by launching tel: and skype: URIs
 * or composing email and SMS through injected Xamarin.Essentials interfaces, and SynchronizeAsync
 * syncs the contact and system-contact tables.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Email;
using ALTEVO.CALLAREL.Client.Models;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.Services
{
	public class ContactService : IContactService
	{
		/// <summary>
		/// Each dependency is wrapped in Lazy, so the underlying service is created on the first
		/// Value access and not when ContactService is constructed.
		/// </summary>
		private readonly Lazy<IAppDataContext> _dataContext;
		private readonly Lazy<ILauncher> _launcher;
		private readonly Lazy<IEmail> _emailService;
		private readonly Lazy<ISms> _smsService;
		private readonly Lazy<IMobileServiceClientFactory> _clientFactory;

		public ContactService(
			Lazy<IAppDataContext> dataContext,
			Lazy<ILauncher> launcher,
			Lazy<IEmail> emailService,
			Lazy<ISms> smsService,
			Lazy<IMobileServiceClientFactory> clientFactory)
		{
			Ensure.NotNull(dataContext, null);
			Ensure.NotNull(launcher, null);
			Ensure.NotNull(emailService, null);
			Ensure.NotNull(smsService, null);

			_dataContext = dataContext;
			_launcher = launcher;
			_emailService = emailService;
			_smsService = smsService;
			_clientFactory = clientFactory;
		}

		#region read


		public async Task<IContact> GetContactAsync(string id)
		{
			// An empty id returns null without touching the store; an unknown id also gives null,
			// because the mapper turns a null entity into null.
			if (id.IsNullOrEmpty())
			{
				return null;
			}
			return _GetContactFromDataModel((await _dataContext.Value.IsdmConfigurationContact.GetAsync(id)));
		}

		public async Task<List<IContact>> GetContactsAsync()
		{
			List<IContact> systemContacts = new List<IContact>();

			var contacts = await _dataContext.Value.IsdmConfigurationContact.GetAllAsync();
			foreach (var contact in contacts)
			{
				systemContacts.Add(_GetContactFromDataModel(contact));
			}
			return systemContacts;

		}
		public async Task<List<IContact>> GetCompaniesAsync(IContact contact)
		{
			var originalContacts = await GetContactsAsync();

			// Collapses the contacts to one representative per Company value, which becomes the
			// entry shown for that company.
			var companies = originalContacts.DistinctBy(x => x.Company).ToList();
			List<IContact> contacts = companies.ToList();

			if (contact != null)
			{
				// If the given contact exists but was not chosen as its company's representative,
				// it replaces that representative. For example, with Jane and Tom both at company
				// A and Jane kept, passing Tom removes Jane and appends the Tom record with the
				// same Id, so the caller's selection stays in the list.
				if (originalContacts.Contains(contact) && !contacts.Contains(contact))
				{
					var contactForChange = contacts.First(a => a.Company == contact.Company);
					contacts.Remove(contactForChange);
					contacts.Add(originalContacts.First(x => x.Id == contact.Id));
				}
			}

			return contacts;
		}

		public async Task<List<IContact>> GetCompaniesAsync()
		{
			// Same one-per-company reduction as the other overload, but sorted by company name and
			// with no selected contact preserved.
			var firstAsync = (await GetContactsAsync()).DistinctBy(x => x.Company);
			return firstAsync.OrderBy(x => x.Company).ToList();
		}


		public async Task<List<IContact>> GetLocationsOfCompany(IContact companyContact)
		{
			// Locations are the company's contacts that are not persons, sorted by city and then
			// by street.
			var contactsOfCompany = (await GetContactsOfCompany(companyContact.Company)).Where(x => x.IsPerson == false);
			return contactsOfCompany.OrderBy(x => x.City).ThenBy(x => x.Street).ToList();
		}



		public async Task<List<IContact>> GetContactsOfCompany(string companyName)
		{
			List<IContact> contacts = new List<IContact>();

			if (companyName.IsNullOrEmpty())
			{
				return contacts;
			}

			// Loads every stored contact and keeps those whose company name is non-empty and
			// exactly equal to companyName, so the match is case-sensitive.
			foreach (var contact in (await _dataContext.Value.IsdmConfigurationContact.GetAllAsync())
				.Where(t => !string.IsNullOrEmpty(t.IndmCompanyName) && t.IndmCompanyName == companyName)
				.Select(t => t).ToList())
			{
				contacts.Add(_GetContactFromDataModel(contact));
			}
			return contacts;
		}


		public async Task<List<IContact>> GetContactsOfCompany(IContact companyContact)
		{
			return await GetContactsOfCompany(companyContact.Company);
		}

		public async Task<IContact> GetSystemLocationContact(IServiceSystem serviceSystem)
		{
			if (serviceSystem != null && !serviceSystem.LocationId.IsNullOrEmpty())
			{
				// Loads all contacts and picks the one whose Id equals the system's LocationId;
				// this yields null when there is no match.
				var contact = (await _dataContext.Value.IsdmConfigurationContact.GetAllAsync()).FirstOrDefault(x => x.Id == serviceSystem.LocationId);
				return _GetContactFromDataModel(contact);
			}
			return null;
		}

		public async Task<List<IContact>> GetContactsForServiceSystemAsync(string systemId)
		{
			if (systemId.IsNullOrWhiteSpace())
			{
				return new List<IContact>();
			}

			var systemContacts = new List<IContact>();

			var systemContactAssignments = await _dataContext.Value.IsdmConfigurationSystemContact.GetAllAsync(x => x.IsdmConfigurationSystemId == systemId);
			var system = await _dataContext.Value.IsdmConfigurationSystem.GetAsync(systemId);

			// Ids come from the system-contact assignment rows for this system.
			var contactIds = systemContactAssignments.Select(x => x.SystemContactId).ToList();

            // attach location
            if (system != null && !system.IndmLocationId.IsNullOrWhiteSpace() && !contactIds.Contains(system.IndmLocationId))
			{
				// Adds the system's location contact even when it has no assignment row, without
				// creating a duplicate id.
				contactIds.Add(system.IndmLocationId);
			}


			if (contactIds.Any())
			{
				// Contacts with a blank full name are dropped even if assigned, and the rest are
				// ordered by full name.
				var contacts = (await _dataContext.Value.IsdmConfigurationContact.GetAllAsync()).Where(x => !x.IndmFullName.IsNullOrWhiteSpace() && contactIds.Contains(x.Id)).OrderBy(x => x.IndmFullName);
				foreach (var contact in contacts)
				{
					var systemContact = _GetContactFromDataModel(contact);
					systemContacts.Add(systemContact);
				}
			}
			return systemContacts;
		}


		public async Task<IContact> GetBusinessPartnerContact(IndmConfirmationOrder order)
		{
			if (!string.IsNullOrEmpty(order?.IndmBusinessPartnerContactId))
			{
				var contact = await _dataContext.Value.IsdmConfigurationContact.GetAsync(x => x.Id == order.IndmBusinessPartnerContactId);
				return _GetContactFromDataModel(contact);
			}

			return null;
		}

		/// <summary>
		/// Matches against a collection the caller has already loaded instead of querying the
		/// store, and returns null when the order has no partner id or no contact matches.
		/// </summary>
		public IContact GetBusinessPartnerContact(IndmConfirmationOrder order, ICollection<IsdmConfigurationContact> contacts)
		{
			if (!string.IsNullOrEmpty(order?.IndmBusinessPartnerContactId))
			{
				var firstAsync = contacts.FirstOrDefault(x => x.Id == order.IndmBusinessPartnerContactId);
				return _GetContactFromDataModel(firstAsync);
			}
			return null;
		}


		public async Task<List<IContact>> GetContactsWithDistincAddressAsync(List<IContact> contacts = null)
		{
			if (contacts == null)
			{
				contacts = (await GetContactsAsync()).ToList();
			}
			// Contacts compare equal when their CompanyAddress values match; Distinct keeps the
			// first contact for each address, and the result is sorted by address.
			return contacts.Distinct(new CompanyAddressComparer()).OrderBy(x => x.CompanyAddress).ToList();
		}


		public async Task<List<IContact>> GetContactsFromSameAddress(IContact contact)
		{
			if (contact == null)
			{
				return new List<IContact>();
			}
			List<IContact> contacts = await GetContactsAsync();
			// Exact string match on CompanyAddress, so the given contact itself is included in the
			// result when it is stored.
			Func<IContact, bool> expression = x => x != null && x.CompanyAddress == contact.CompanyAddress;
			return contacts.Where(expression).OrderBy(x => x.FullName).ToList();
		}

		public List<Recipient> GetPeopleEmailRecipients(ICollection<IContact> contacts)
		{
			if (contacts.IsNullOrEmpty())
			{
				return new List<Recipient>();
			}
			// Keeps contacts that have an email and at least one name part. The name is written
			// last name first, e.g. "Doe Jane"; with only a first name it gets a leading space, as
			// in " Jane".
			return contacts
				.Where(c => c.HasEmail && (!string.IsNullOrEmpty(c.FirstName) || !string.IsNullOrEmpty(c.LastName)))
				.Select(x => new Recipient()
				{
					Name = x.LastName + " " + x.FirstName,
					Email = x.Email
				})
				.ToList();
		}

		public List<Recipient> GetCompanyEmailRecipients(ICollection<IContact> contacts)
		{
			if (contacts.IsNullOrEmpty())
			{
				return new List<Recipient>();
			}
			// Keeps contacts with an email and a company, and uses the company name as the
			// recipient name.
			return contacts
				.Where(c => !string.IsNullOrEmpty(c.Company) && c.HasEmail)
				.Select(x => new Recipient()
				{
					Name = x.Company,
					Email = x.Email
				})
				.ToList();
		}

		#endregion read

		#region Upsert

		/// <summary>
		/// Upsert Contact
		/// </summary>
		public async Task UpsertContactAsync(IContact contact)
		{
			Ensure.NotNull(contact, "contact");

			// Looks up by Id to choose between updating and inserting.
			var c = await _dataContext.Value.IsdmConfigurationContact.GetAsync(contact.Id);

			if (c != null)
			{
				// Overwrites the loaded entity's fields in place, so its Id and any fields not
				// mapped here are kept.
				IsdmConfigurationContact entity = _GetContactEntity(contact, c);
				await _dataContext.Value.IsdmConfigurationContact.UpdateAsync(entity);
			}
			else
			{
				IsdmConfigurationContact entity = _GetContactEntity(contact);
				// _GetContactEntity never sets Id, so a new entity takes the contact's Id before
				// it is inserted.
				entity.Id = contact.Id;
				await _dataContext.Value.IsdmConfigurationContact.InsertAsync(entity);
			}
		}

		private IsdmConfigurationContact _GetContactEntity(IContact contact, IsdmConfigurationContact contactEntity = null)
		{
			var entity = contactEntity ?? new IsdmConfigurationContact();

			entity.GedmLocalId = contact.LocalId;
			entity.GedmGlobalId = contact.GlobalId;
			entity.IndmCity = contact.City;
			entity.IndmCountry = contact.Country;
			entity.IndmEMail = contact.Email;
			entity.IndmMobile = contact.Mobile;
			entity.IndmPhone = contact.Phone;
			entity.IndmFirstName = contact.FirstName;
			entity.IndmLastName = contact.LastName;
			entity.IndmPostCode = contact.PostCode;
			entity.IndmStreet = contact.Street;
			entity.IndmFullName = contact.FullName;
			entity.IndmCompanyName = contact.Company;
			return entity;
		}
		#endregion

		#region search contacts
		public async Task<IList<IContact>> SearchContactsAsync(string fullTextSearch, CancellationToken cancellationToken)
		{
			// "Smith, Berlin" becomes the two terms "Smith" and " Berlin", trimmed below; a null
			// or empty input runs a single search with an empty term.
			var texts = !string.IsNullOrEmpty(fullTextSearch) ? fullTextSearch.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries) : new[] { "" };

			var allContacts = new List<IContact>();

			foreach (var t in texts)
			{
				var uriFilter = ContactSearch.GetUriFilterString(t.Trim());
				var contacts = await SearchContactsInternalAsync(uriFilter, cancellationToken);
				// A cancelled sub-search returns null and counts as no results instead of stopping
				// the loop.
				allContacts.AddRange(contacts ?? new List<IContact>());
			}

			// Contacts found by several terms appear once each, matched by GlobalId.
			var result = allContacts.DistinctBy(x => x.GlobalId).ToList();

			// if there are more than 1 texts, filter the search result by all texts (found contacts has to contain all texts)
			if (texts.Length > 1)
			{
				// With several terms the result is an AND: a contact found by "Smith" survives
				// only if some field also contains "Berlin".
				result = result.Where(x => texts.All(t => x.ContainsValueInAnyField(t.Trim()))).ToList();
			}

			return result;
		}

		public async Task<IList<IContact>> SearchContactsAsync(ContactSearch contactSearch, CancellationToken cancellationToken)
		{
			var uriFilter = ContactSearch.GetUriFilterString(contactSearch);

			return await SearchContactsInternalAsync(uriFilter, cancellationToken);
		}

		private async Task<IList<IContact>> SearchContactsInternalAsync(string uriFilter, CancellationToken cancellationToken)
		{
			// The filter string goes in the "$filter" query parameter, and the request also
			// carries a "direct-data-request" header with an empty value.
			var parameters = new Dictionary<string, string> { { "$filter", uriFilter } };
			var requestHeaders = new Dictionary<string, string> { { "direct-data-request", "" } };

			try
			{
				var response = await (await _clientFactory.Value.GetInstanceAsync()).InvokeApiAsync("IsdmConfigurationContact", null, HttpMethod.Get, requestHeaders, parameters, cancellationToken);
				// A non-success status throws an HttpRequestException out of this method; only a
				// TaskCanceledException is caught, and it returns null.
				response.EnsureSuccessStatusCode();
				return JsonConvert.DeserializeObject<IEnumerable<IsdmConfigurationContact>>(await response.Content.ReadAsStringAsync()).Select(_GetContactFromDataModel).ToList();
			}
			catch (TaskCanceledException)
			{
				return null;
			}
		}
		#endregion

		private IContact _GetContactFromDataModel(IsdmConfigurationContact dataContact)
		{
			// Returning null for null input lets callers pass a lookup result straight through
			// without checking it first.
			if (dataContact == null) { return null; };

			return new Contact
			{
				LocalId = dataContact.GedmLocalId,
				GlobalId = dataContact.GedmGlobalId,
				Id = dataContact.Id,
				City = dataContact.IndmCity,
				Country = dataContact.IndmCountry,
				Email = dataContact.IndmEMail,
				Mobile = dataContact.IndmMobile,
				Phone = dataContact.IndmPhone,
				FirstName = dataContact.IndmFirstName,
				LastName = dataContact.IndmLastName,
				PostCode = dataContact.IndmPostCode,
				Street = dataContact.IndmStreet,
				FullName = dataContact.IndmFullName,
				Company = dataContact.IndmCompanyName,
			};
		}

		#region reaching contact

		private string _GetPhoneNumber(IContact contact, DialToEnum dialTo)
		{
			switch (dialTo)
			{
				case DialToEnum.Any:
					// Any, like any unlisted value, uses the contact's PhoneNumber.
					return contact.PhoneNumber;
				case DialToEnum.Mobile:
					return contact.Mobile;
				case DialToEnum.Phone:
					return contact.Phone;
				default:
					return contact.PhoneNumber;
			}
		}

		private static string _GetSkypeActionUriParameter(SkypeActionTypeEnum skypeAction)
		{
			switch (skypeAction)
			{
				case SkypeActionTypeEnum.Call:
					return "call";
				case SkypeActionTypeEnum.Chat:
					return "chat";
				case SkypeActionTypeEnum.CallAndVideo:
					// This parameter becomes the URI query, giving e.g.
					// "skype:name?call&video=true".
					return "call&video=true";
				default:
					return string.Empty;
			}
		}

		public bool CanDial(IContact contact)
		{
			return !string.IsNullOrEmpty(contact?.PhoneNumber);
		}

		/// <summary>
		/// Only Mobile and Phone are checked; Any and every other value give false, unlike the
		/// one-argument overload, which checks PhoneNumber.
		/// </summary>
		public bool CanDial(IContact contact, DialToEnum dialTo)
		{
			if (dialTo == DialToEnum.Mobile)
			{
				return !string.IsNullOrEmpty(contact?.Mobile);
			}
			else if (dialTo == DialToEnum.Phone)
			{
				return !string.IsNullOrEmpty(contact?.Phone);
			}
			else
			{
				return false;
			}
		}

		public bool CanSms(IContact contact)
		{
			return !string.IsNullOrEmpty(contact?.Mobile);
		}

		public bool CanSkype(string participant)
		{
			return !string.IsNullOrEmpty(participant);
		}

		public async Task CallAsync(IContact contact, DialToEnum dialTo = DialToEnum.Any)
		{
			var phoneNumber = _GetPhoneNumber(contact, dialTo);
			// The number goes into the tel: URI unchanged, and nothing is launched when the
			// launcher reports that it cannot open it.
			var uri = new Uri($"tel:{phoneNumber}");

			if (await _launcher.Value.CanOpenAsync(uri))
			{
				await _launcher.Value.OpenAsync(uri);
			}
		}

		public void Email(IContact contact, string subject = null, string message = null)
		{
			// The compose task is started but not awaited, so this method returns before the email
			// composer finishes.
			_emailService.Value.ComposeAsync(subject, message, contact?.Email);
		}

		public async Task ComposeSmsAsync(IContact contact, string message = null)
		{
			// Does nothing unless the contact has a mobile number; compose failures are caught and
			// ignored.
			if (CanSms(contact))
			{
				try
				{
					Xamarin.Essentials.SmsMessage composer = new Xamarin.Essentials.SmsMessage(message, contact.Mobile);
					await _smsService.Value.ComposeAsync(composer);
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
		}

		public async Task SkypeAsync(string participant, SkypeActionTypeEnum skypeActionType)
		{
			var skypeUriFormat = "skype:" + participant;

			// Non-chat actions add a query part: Call gives "skype:name?call", and Chat gives
			// "skype:name" with no query.
			if (skypeActionType != SkypeActionTypeEnum.Chat) // VoIP calling
			{
				skypeUriFormat = "skype:" + participant + "?" + _GetSkypeActionUriParameter(skypeActionType);
			}
			else // chat
			{
				skypeUriFormat = "skype:" + participant;
			}

			// Spaces are removed from the whole URI, so "john doe" becomes "skype:johndoe?call".
			skypeUriFormat = skypeUriFormat.Replace(" ", "");

			var uri = new Uri(skypeUriFormat);
			if (uri != null && await _launcher.Value.CanOpenAsync(uri))
			{
				await _launcher.Value.OpenAsync(uri);
			}
		}
		#endregion reaching contact


		public async Task SynchronizeAsync(bool forceSettings = false)
		{
			// Contacts are synced first, then the system-contact assignments, one after the other.
			await _dataContext.Value.IsdmConfigurationContact.SyncAsync( forceSettings );
			await _dataContext.Value.IsdmConfigurationSystemContact.SyncAsync( forceSettings );
		}

		/// <summary>
		/// Compare only Address of Contact
		/// </summary>
		/// <seealso cref="IEqualityComparer{IContact}" />
		private class CompanyAddressComparer : IEqualityComparer<IContact>
		{
			/// <summary>
			/// Only CompanyAddress is compared; two contacts with the same address are equal even
			/// when every other field differs.
			/// </summary>
			public bool Equals(IContact x, IContact y)
			{
				return x?.CompanyAddress == y?.CompanyAddress;
			}

			/// <summary>
			/// The hash comes from CompanyAddress alone, so contacts that Equals treats as equal
			/// get the same hash.
			/// </summary>
			public int GetHashCode(IContact obj)
			{
				return obj.CompanyAddress.GetHashCode();
			}
		}
	}
}
