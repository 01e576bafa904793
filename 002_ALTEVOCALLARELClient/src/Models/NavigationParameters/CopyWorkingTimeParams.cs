/*
 * Plain property bag naming a copy date range, an IMyTask source, a list of target resource
 * allocation ids and a TransferOnly flag.
 */
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;

using System;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Models.NavigationParameters
{
	public class CopyWorkingTimeParams
	{
        public DateTime CopyStartDate { get; set; }
        public DateTime CopyEndDate { get; set; }
        public IMyTask SourceTask { get; set; }
        public List<string> TargetResourceAllocationIds { get; set; }
        public bool TransferOnly { get; set; }
    }
}
