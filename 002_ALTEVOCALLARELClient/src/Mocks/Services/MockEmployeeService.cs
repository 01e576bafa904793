/*
 * Holds six fixed employees in a list built by the constructor and answers lookups with linear
 * FirstOrDefault searches that return null when nothing matches. The logged-in employee is
 * whichever entry has LoggedEmployeeId at call time. Employees point to contacts of
 * MockContactService by ContactId, three of them through its public Id fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Services;
using FluentResults;

namespace ALTEVO.CALLAREL.Client.Mocks.Services
{
	public class MockEmployeeService : IEmployeeService
	{
		/// <summary>
		/// GetLoggedEmployee reads this field on every call, so assigning another Id changes which
		/// employee counts as logged in; an Id with no entry yields null.
		/// </summary>
		public static string LoggedEmployeeId = "emp1";
		public static string BackofficeGuy1Id = "emp2";
		public static string BackofficeGuy2Id = "emp3";
		public static string BackofficeGuy3Id = "emp4";
		public static string Assistant1FseEmployeeId = "emp5";
		public static string Assistant2FseEmployeeId = "emp6";
		private List<IEmployee> _employees;

		public MockEmployeeService()
		{
			_employees = new List<IEmployee>();

			// The ContactId literals "contact4" and "contact5" have the same values as
			// TestContact4Id and TestContactDroflerId in MockContactService, and both assistant
			// employees below share the "contact5" entry.
			_employees.Add(new Employee
			{
				Id = LoggedEmployeeId,
				GedmLocalId = "gedmlocalid_emp1",
				ContactId = "contact4",
				LastName = "Doe",
				FirstName = "John",
				Login = "demo_user@demo-company.example",
				AccountInformation = $"Some account information example from ERP. You have 5 vacation days left."
			});

			_employees.Add(new Employee
			{
				Id = Assistant1FseEmployeeId,
				GedmLocalId = "gedmlocalid_emp5",
				ContactId = "contact5",
				LastName = "von Bahnhof",
				FirstName = "Carl",
				Login = "Carl.von.Bahnhof@demo-company.example",
				AccountInformation = $"Assistant FSE",
			});

			_employees.Add(new Employee
			{
				Id = Assistant2FseEmployeeId,
				GedmLocalId = "gedmlocalid_emp6",
				ContactId = "contact5",
				LastName = "Schwarz",
				FirstName = "Arnold",
				Login = "Arnlod.Swarz@demo-company.example",
				AccountInformation = $"Assistant FSE 2",
			});

			_employees.Add(new Employee
			{
				Id = BackofficeGuy1Id,
				GedmLocalId = "gedmlocalid_emp2",
				ContactId = MockContactService.ContactBackofficeGuy1Id,
				LastName = "Projecto",
				FirstName = "Mario",
				Login = "project_manager@demo-company.example",
				AccountInformation = $"There will be some account information from ERP.",
			});

			_employees.Add(new Employee
			{
				Id = BackofficeGuy2Id,
				GedmLocalId = "gedmlocalid_emp3",
				ContactId = MockContactService.ContactBackofficeGuy2Id,
				LastName = "Secretaris",
				FirstName = "Caroline",
				Login = "front_office_manager@demo-company.example",
				AccountInformation = $"There will be some account information from ERP.",
			});

            _employees.Add(new Employee
            {
                Id = BackofficeGuy3Id,
                GedmLocalId = "gedmlocalid_emp4",
                ContactId = MockContactService.ContactBackofficeGuy3Id,
                LastName = "MainHead",
                FirstName = "George",
                Login = "ceo@demo-company.example",
                AccountInformation = $"There will be some account information from ERP.",
            });
        }

		/// <summary>
		/// The Id must match exactly; no match gives null.
		/// </summary>
		public async Task<IEmployee> GetEmployee(string id)
		{
			return _employees.FirstOrDefault(t => t.Id == id);
		}

		public async Task<IEmployee> GetEmployeeByLogin(string login)
		{
			// Logins are compared case-sensitively, so a differently cased address finds no
			// employee.
			return _employees.FirstOrDefault(t => t.Login == login);
		}

		/// <summary>
		/// Does nothing; there is no data to refresh.
		/// </summary>
		public async Task SynchronizeAsync(bool forceSettings = false)
		{
			return;
		}

		public async Task<IEmployee> GetLoggedEmployee()
		{
			return _employees.FirstOrDefault(t => t.Id == LoggedEmployeeId);
		}

		public async Task<Result<IEmployee>> GetLoggedEmployeeResult()
		{
			// Result.Ok wraps even a null employee, so a successful result does not guarantee a
			// value.
			return Result.Ok(_employees.FirstOrDefault(t => t.Id == LoggedEmployeeId));
		}

		public async Task<List<IEmployee>> GetEmployees()
		{
			// Returns the live list rather than a copy.
			return _employees;
		}
	}
}
