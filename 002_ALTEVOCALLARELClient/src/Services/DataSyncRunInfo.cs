/*
 * Groups a stage name with deferred task factories, which start work only when invoked, plus a
 * flag and an order value.
 */
using System;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Services
{
    class DataSyncRunInfo
    {
        public string StageName { get; set; }

        public List<Func<System.Threading.Tasks.Task>> Tasks { get; set; }

        public bool IsIndeterminate { get; set; }

        public int Order { get; set; }
    }
}
