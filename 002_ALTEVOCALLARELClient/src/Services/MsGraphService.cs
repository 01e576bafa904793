/*
 * Fetches the signed-in user's profile photo from Microsoft Graph as a byte array. A Graph client
 * is built on first use and kept for the life of the service. Its authentication provider asks the
 * injected token provider for a token on every request and adds it as a Bearer Authorization
 * header. Any failure while fetching or reading the photo yields null instead of an exception.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using WELDAVIK.Cloud.Extention.Client.Contracts;
using Microsoft.Graph;
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class MsGraphService : IMsGraphService
    {
        /// <summary>
        /// Created lazily by GetGraphClientAsync and reused by later calls; no code here resets it.
        /// </summary>
        private GraphServiceClient _graphServiceClient;
        private readonly IDelegateTokenProvider _delegateTokenProvider;
        public MsGraphService(
            IDelegateTokenProvider delegateTokenProvider)
        {
            _delegateTokenProvider = delegateTokenProvider;
        }

        public async Task<byte[]> GetUserPhotoAsync()
        {
            byte[] data = null;
            try
            {
                GraphServiceClient client = await GetGraphClientAsync();

                using (var photoStream = await client.Me.Photo.Content.GetAsync())
                {
                    if (photoStream != null)
                    {
                        using (BinaryReader binaryReader = new BinaryReader(photoStream))
                        {
                            // The stream is read for its full reported Length, so the stream must
                            // expose its length, and the int cast caps the read at int.MaxValue
                            // bytes.
                            data = binaryReader.ReadBytes((int)photoStream.Length);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return data;
        }

        private Task<GraphServiceClient> GetGraphClientAsync()
        {
            if (_graphServiceClient != null)
            {
                return Task.FromResult(_graphServiceClient);
            }
            _graphServiceClient = new GraphServiceClient(
                    new DelegateAuthenticationProvider(async (requestMessage) =>
                    {
                        // A token is fetched for every request rather than stored here, so expiry
                        // handling is left to the token provider.
                        string token = await _delegateTokenProvider.GetAuthToken("https://graph.microsoft.com");
                        requestMessage.Headers.Add("Authorization", new AuthenticationHeaderValue("Bearer", token).ToString());

                        return;
                    }), "https://graph.microsoft.com/beta");

            return Task.FromResult(_graphServiceClient);
        }
    }

    /// <summary>
    /// Lets a delegate authenticate each Graph request (the Graph 5 client takes a Kiota provider).
    /// </summary>
    internal class DelegateAuthenticationProvider : Microsoft.Kiota.Abstractions.Authentication.IAuthenticationProvider
    {
        private readonly Func<Microsoft.Kiota.Abstractions.RequestInformation, Task> _authenticate;

        public DelegateAuthenticationProvider(Func<Microsoft.Kiota.Abstractions.RequestInformation, Task> authenticate)
        {
            _authenticate = authenticate;
        }

        /// <summary>
        /// The extra authentication context and the cancellation token are ignored; only the
        /// request is passed to the delegate.
        /// </summary>
        public Task AuthenticateRequestAsync(Microsoft.Kiota.Abstractions.RequestInformation request, System.Collections.Generic.Dictionary<string, object> additionalAuthenticationContext = null, System.Threading.CancellationToken cancellationToken = default)
            => _authenticate(request);
    }
}
