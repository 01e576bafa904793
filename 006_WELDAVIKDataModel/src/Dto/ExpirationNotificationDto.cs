/*
 * Carries two message strings and two points in time that concern when the mobile client expires.
 */
using System;

namespace WELDAVIK.DataModel.Dto
{
    public class ExpirationNotificationDto
    {
        public string MessageEn { get; set; }
        public string MessageGe { get; set; }
        public DateTimeOffset MobileClientExpirationDt { get; set; }
        public DateTimeOffset MobileClientExpirationActivationDt { get; set; }
    }
}
