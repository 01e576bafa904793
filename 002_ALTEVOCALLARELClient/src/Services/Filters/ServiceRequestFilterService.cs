/*
 * Filter service for service request lists. It stores filters under the IServiceRequest type name
 * and rebuilds them as ServiceRequestFilter objects. It is declared internal, so unlike the task
 * and stock filter services it is visible only inside its own assembly.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Models.Filters;
using Newtonsoft.Json;

namespace ALTEVO.CALLAREL.Client.Services.Filters
{
    /// <inheritdoc cref="FilterService{T, K}"/>
    internal class ServiceRequestFilterService : FilterService<IServiceRequestFilter, IServiceRequest>, IServiceRequestFilterService
    {
        public ServiceRequestFilterService(IAppDataContext dataContext, ILocalizer localizer) : base(dataContext, localizer)
        {
        }

        protected override IServiceRequestFilter DeserializeFilter(string filter)
        {
            // Deserializes into the concrete class, which is exposed as IServiceRequestFilter.
            return JsonConvert.DeserializeObject<ServiceRequestFilter>(filter);
        }
    }
}
