/*
 * Converts dates to and from yyyy-MM-dd strings in the invariant culture, so the text doesn't
 * change with the device locale. GetDateObject throws FormatException on any other shape.
 */
using System;
using System.Globalization;

namespace BluetoothLE.Core.BusinessLayer.Fb4H
{
    public class Fb4HUtils
    {
        private const string DateFormat = "yyyy-MM-dd";

        public string GetDateString(DateTime date)
        {
            return date.ToString(DateFormat, CultureInfo.InvariantCulture);
        }

        public DateTime GetDateObject(string date)
        {
            return DateTime.ParseExact(date, DateFormat, CultureInfo.InvariantCulture);
        }
    }
}
