/*
 * Defines FluentResults errors for a service request that fails to send, has no customer, or has
 * too many items, each with a localized message naming the request. Every type has a constructor
 * that resolves ILocalizer from the running Prism application's container and chains to one that
 * takes the localizer directly.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using WELDAVIK.DataModel.Enums.ServiceRequest;
using FluentResults;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;

namespace ALTEVO.CALLAREL.Client.Services.ServiceRequest
{
    public class ServiceRequestSendError : Error
    {
        /// <summary>
        /// The cast fails unless the current application is a PrismApplication.
        /// </summary>
        public ServiceRequestSendError(IServiceRequest serviceRequest) : this(((PrismApplication)PrismApplicationBase.Current).Container.Resolve<ILocalizer>(), serviceRequest)
        {
        }

        /// <summary>
        /// The name is the first format argument; the status's GetDescription string is looked up
        /// as its own text key and passed second.
        /// </summary>
        public ServiceRequestSendError(ILocalizer localizer, IServiceRequest serviceRequest) : base(
            localizer.GetText("Err_ServiceRequestSend", serviceRequest.Name,
                localizer.GetText(serviceRequest.Status.GetDescription())))
        {
        }
    }

    public class ServiceRequestCustomerEmptyError : Error
    {
        public ServiceRequestCustomerEmptyError(IServiceRequest serviceRequest) : this(((PrismApplication)PrismApplicationBase.Current).Container.Resolve<ILocalizer>(), serviceRequest)
        {
        }

        public ServiceRequestCustomerEmptyError(ILocalizer localizer, IServiceRequest serviceRequest) : base(localizer.GetText("Err_ServiceRequestCustomerEmpty",
            serviceRequest.Name))
        {
        }
    }

    public class ServiceRequestTooManyItemsError : Error
    {
        public ServiceRequestTooManyItemsError(IServiceRequest serviceRequest) : this(((PrismApplication)PrismApplicationBase.Current).Container.Resolve<ILocalizer>(), serviceRequest)
        {
        }

        public ServiceRequestTooManyItemsError(ILocalizer localizer, IServiceRequest serviceRequest) : base(
            localizer.GetText("Err_ServiceRequestTooManyItems", serviceRequest.Name))
        {
        }
    }
}
