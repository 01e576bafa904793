/*
 * Filter service for task lists. It stores filters in rows keyed by the IMyTask type name and
 * rebuilds them as MyTaskFilter objects, which is its only type-specific behaviour.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Models.Filters;
using Newtonsoft.Json;

namespace ALTEVO.CALLAREL.Client.Services.Filters
{
    /// <inheritdoc cref="FilterService{T, K}"/>
    public class MyTaskFilterService : FilterService<IMyTaskFilter, IMyTask>, IMyTaskFilterService
    {
        public MyTaskFilterService(IAppDataContext dataContext, ILocalizer localizer) : base(dataContext, localizer)
        {
        }

        /// <summary>
        /// JsonConvert needs a concrete class here, and the result is returned through the
        /// IMyTaskFilter interface.
        /// </summary>
        protected override IMyTaskFilter DeserializeFilter(string filter)
        {
            return JsonConvert.DeserializeObject<MyTaskFilter>(filter);
        }
    }
}
