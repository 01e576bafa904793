/*
 * Picks a time-of-day format string by whether the culture's short time pattern uses the 24-hour
 * 'H' specifier. For example, a pattern of 'h:mm tt' gives the 12-hour format with an AM/PM
 * designator.
 */
using Prism.Services.Dialogs;
using Syncfusion.DataSource.Extensions;
using System;
using System.Globalization;

namespace ALTEVO.CALLAREL.Client.Extensions
{
    public static class CultureInfoExtensions
    {
        public static bool Is24Hrs(this CultureInfo cultureInfo)
        {
            return cultureInfo.DateTimeFormat.ShortTimePattern.Contains("H");         
        }

        public static string GetTimeFormat(this CultureInfo cultureInfo)
        {
            if(Is24Hrs(cultureInfo))
            {
                // The backslash makes the colon literal instead of the culture's time separator.
                return @"HH\:mm";
            }

            return @"hh\:mm tt";
        }
    }
}
