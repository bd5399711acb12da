using System;
using System.Globalization;

namespace Valratra.Meldavo.CRM.Shared.Helpers
{
    /// <summary>
    /// Writes values for the CRM's views the pt-PT way.
    /// </summary>
    public static class HtmlHelper
    {
        private static readonly CultureInfo Culture = new CultureInfo("pt-PT");

        /// <summary>The date in the given pattern, or "n/d" when there is none.</summary>
        public static string ConvertDateToString(DateTime? date, string format)
        {
            return date.HasValue ? date.Value.ToString(format, Culture) : "n/d";
        }

        /// <summary>Euros with two decimals, as .NET's pt-PT currency format writes them.</summary>
        public static string ConvertDecimalToMoney(decimal amount)
        {
            return amount.ToString("C2", Culture);
        }
    }
}
