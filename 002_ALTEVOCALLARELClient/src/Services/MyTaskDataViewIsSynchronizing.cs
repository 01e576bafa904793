/*
 * A Prism event whose bool payload reports whether task data is synchronizing.
 */
using Prism.Events;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class MyTaskDataViewIsSynchronizing : PubSubEvent<bool>
    {

    }

}
