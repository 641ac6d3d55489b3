/*
 * Turns a request payload into a web-service query and returns the service's raw reply bytes, or a
 * one-byte error code if anything throws.
 */
using System;
using System.Globalization;
using System.Text;

namespace InternetTime.UI.Univess
{
    public class GetInternetTimeCommand
    {
        public static byte[] ProcessCommand(byte[] data, IInternetTime webservice)
        {
            byte[] response;
            try
            {
                var info = new string(Encoding.Default.GetChars(data));

                var timezoneOffsetHours = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalHours;
                // The query is the payload text, a bar, then the local UTC offset in hours in
                // invariant format, e.g. a +1:30 zone gives "...|1.5".
                response = webservice.GetInfoRecord(info + "|" + timezoneOffsetHours.ToString(CultureInfo.InvariantCulture));
            }
            catch (Exception)
            {
                response = new[] {Defines.WebServiceDidNotRespondErrorCode};
            }
            return response;
        }
    }
}
