/*
 * Exposes two read-only strings: an alternate login host and a login URI prefix.
 */
#pragma warning disable 1591

namespace ALTEVO.CALLAREL.Client.DataAccess
{
	public interface ICloudServiceOptions
	{
		string AlternateLoginHost { get; }

		string LoginUriPrefix { get; }
	}
}
