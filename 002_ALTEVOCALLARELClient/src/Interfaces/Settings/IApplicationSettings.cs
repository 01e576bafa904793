/*
 * App-wide settings: table sync by connection type, SyncPeriodMinutes next to a get-only list of
 * period values, logging flags, selection mode, start-up sync and the behaviour on leaving an
 * edit.
 */
using System.Collections.Generic;
using ALTEVO.CALLAREL.Client.DataAccess;

namespace ALTEVO.CALLAREL.Client.Interfaces.Settings
{
    public interface IApplicationSettings : IBaseSettings
    {
        SyncByConnectionType SyncTablesByConnection { get; set; }

        List<int> SynchronizationPeriodsInMinutes { get; }

        int SyncPeriodMinutes { get; set; }

        bool LogActivities { get; set; }

        bool LogCounters { get; set; }

        bool UseSelectionMode { get; set; }

        bool SyncOnStartUp { get; set; }

        OnEditLeaveBehaviour OnEditLeaveBehaviour { get; set; }
    }
}
