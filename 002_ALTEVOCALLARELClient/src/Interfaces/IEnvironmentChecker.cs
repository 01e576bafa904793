/*
 * Checks whether the app version is valid and whether an initial message should show.
 */
using FluentResults;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IEnvironmentChecker
    {
        Result IsValidVersion();
        Result ShouldDisplayInitMessage();
        bool IsInvalidVersion { get; }
    }
}
