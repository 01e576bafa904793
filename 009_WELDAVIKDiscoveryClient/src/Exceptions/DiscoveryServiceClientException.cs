/*
 * Exception thrown by the discovery clients for rejected arguments, a missing service URI and
 * unsuccessful responses, the last of which wrap an HttpResponseException as the inner exception;
 * ToString delegates to ToStringGenerator with null.
 */
using WELDAVIK.Cloud.Extention.Client.Helpers;
using System;
using System.Runtime.Serialization;

namespace WELDAVIK.Discovery.Client.Exceptions
{
	[Serializable]
	public class DiscoveryServiceClientException : Exception
	{
		public DiscoveryServiceClientException()
		{
		}

		public DiscoveryServiceClientException(string message)
			: base(message)
		{
		}

		public DiscoveryServiceClientException(string message, Exception inner)
			: base(message, inner)
		{
		}

		protected DiscoveryServiceClientException(
		  SerializationInfo info,
		  StreamingContext context)
			: base(info, context)
		{
		}

		public override string ToString()
		{
			return this.ToStringGenerator(null);
		}
	}
}
