// Stand-in for the Notification Hubs client: each hub (connection string + hub name) keeps its
// device registrations in memory for the life of the process; nothing is pushed anywhere.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Azure.NotificationHubs.Messaging;

namespace Microsoft.Azure.NotificationHubs.Messaging
{
    public class MessagingEntityNotFoundException : Exception
    {
        public MessagingEntityNotFoundException(string message)
            : base(message)
        {
        }
    }
}

namespace Microsoft.Azure.NotificationHubs
{
    public abstract class RegistrationDescription
    {
        protected RegistrationDescription(string pnsHandle, IEnumerable<string> tags)
        {
            PnsHandle = pnsHandle;
            Tags = new HashSet<string>(tags ?? Enumerable.Empty<string>());
        }

        public string RegistrationId { get; set; }

        public string PnsHandle { get; }

        public ISet<string> Tags { get; }
    }

    public class FcmV1TemplateRegistrationDescription : RegistrationDescription
    {
        /// <summary>
        /// The JSON payload is dropped in this stub, while the real class keeps it as the
        /// registration's body template; the Apple and Windows template classes below drop their
        /// templates too.
        /// </summary>
        public FcmV1TemplateRegistrationDescription(string fcmV1RegistrationId, string jsonPayload, IEnumerable<string> tags)
            : base(fcmV1RegistrationId, tags)
        {
        }
    }

    public class AppleTemplateRegistrationDescription : RegistrationDescription
    {
        public AppleTemplateRegistrationDescription(string deviceToken, string jsonPayload, IEnumerable<string> tags)
            : base(deviceToken, tags)
        {
        }
    }

    public class WindowsTemplateRegistrationDescription : RegistrationDescription
    {
        public WindowsTemplateRegistrationDescription(string channelUri, string xmlTemplate, IDictionary<string, string> wnsHeaders, IEnumerable<string> tags)
            : base(channelUri, tags)
        {
        }
    }

    public class NotificationHubClient
    {
        private static readonly ConcurrentDictionary<string, ConcurrentDictionary<string, RegistrationDescription>> Hubs =
            new ConcurrentDictionary<string, ConcurrentDictionary<string, RegistrationDescription>>();

        private readonly ConcurrentDictionary<string, RegistrationDescription> _registrations;

        private NotificationHubClient(ConcurrentDictionary<string, RegistrationDescription> registrations)
        {
            _registrations = registrations;
        }

        public static NotificationHubClient CreateClientFromConnectionString(string connectionString, string notificationHubPath)
        {
            return new NotificationHubClient(Hubs.GetOrAdd(connectionString + "|" + notificationHubPath, _ => new ConcurrentDictionary<string, RegistrationDescription>()));
        }

        public Task<string> CreateRegistrationIdAsync()
        {
            // The id is a fresh Guid made locally in this stub, while the real client gets a
            // registration id from the service.
            return Task.FromResult(Guid.NewGuid().ToString());
        }

        public Task<T> CreateOrUpdateRegistrationAsync<T>(T registration) where T : RegistrationDescription
        {
            _registrations[registration.RegistrationId] = registration;
            return Task.FromResult(registration);
        }

        public Task<IEnumerable<RegistrationDescription>> GetRegistrationsByChannelAsync(string pnsHandle, int top)
        {
            return Task.FromResult<IEnumerable<RegistrationDescription>>(
                _registrations.Values.Where(r => r.PnsHandle == pnsHandle).Take(top).ToList());
        }

        public Task DeleteRegistrationAsync(string registrationId)
        {
            if (!_registrations.TryRemove(registrationId, out _))
            {
                throw new MessagingEntityNotFoundException($"Registration {registrationId} not found.");
            }

            return Task.CompletedTask;
        }

        public Task DeleteRegistrationAsync(RegistrationDescription registration) => DeleteRegistrationAsync(registration.RegistrationId);
    }
}
