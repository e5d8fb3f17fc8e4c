/*
 * Turns dates into fixed day/month/year and 24-hour texts, whatever the device culture is.
 */
using System;
using System.Globalization;

namespace LanteLor.Shared.Utilities
{
    public static class Formatters
    {
        /// <summary>
        /// e.g. "25/12/2015".
        /// </summary>
        public static string Date(DateTime date)
        {
            // InvariantCulture keeps the slash separators, which some cultures would otherwise
            // replace with their own date separator.
            return date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// e.g. "18:05".
        /// </summary>
        public static string Time(DateTime date)
        {
            return date.ToString("HH:mm", CultureInfo.InvariantCulture);
        }
    }
}
