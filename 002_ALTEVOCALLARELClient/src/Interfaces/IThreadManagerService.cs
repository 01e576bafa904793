/*
 * Declares awaiting or running groups of tasks, and cancelling them. The Func<Task> overload takes
 * factories, whose tasks start only when they are invoked.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
	public interface IThreadManagerService
	{
        Task WhenAll(params Task[] tasks);
        Task Run(params Task[] tasks);
        Task Run(List<Func<Task>> tasks);
        Task Cancel();
    }
}
