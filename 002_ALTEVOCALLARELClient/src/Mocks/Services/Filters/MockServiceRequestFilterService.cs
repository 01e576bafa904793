/*
 * Binds the in-memory filter store to service request filters keyed by the service request type,
 * and reads one from JSON into the concrete ServiceRequestFilter model with Newtonsoft.Json.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Models.Filters;
using Newtonsoft.Json;

namespace ALTEVO.CALLAREL.Client.Mocks.Services.Filters;

public class MockServiceRequestFilterService : MockFilterService<IServiceRequestFilter, IServiceRequest>, IServiceRequestFilterService
{
    public MockServiceRequestFilterService(ILocalizer localizer) : base(localizer) { }

    protected override IServiceRequestFilter DeserializeFilter(string filter)
    {
        return JsonConvert.DeserializeObject<ServiceRequestFilter>(filter);
    }
}
