/*
 * Converts between two currencies, caching the last rate with its date and fetching a new one from
 * the rates service when the cached date is not today. Construct with a known rate and date, then
 * call GetTodaysRate; a successful fetch updates both fields in place.
 */
using System.Net;
using Newtonsoft.Json;
using System;

namespace Valrovex.CommLib
{
    public class DeviseConverter
    {
        public string origin;
        public string destination;
        public DateTime date;
        public double rate;

        /// <summary>Environment variable that sets the address of the currency rates service (fixer).</summary>
        public const string SettingFixerUrl = "VALROVEX_FIXER_URL";
        /// <summary>
        /// Read once when the class is first used; falls back to the default address when the
        /// variable is unset.
        /// </summary>
        public static string FixerUrl = Environment.GetEnvironmentVariable(SettingFixerUrl) ?? "https://data.fixer.io/api/latest";

        public DeviseConverter(string From, string To, DateTime lastDt, double lastRate)
        {
            origin = From;
            destination = To;
            date = lastDt;
            rate = lastRate;
        }

        public double GetTodaysRate()
        {
            // if last time we did this was any other day than today, we need to recalc
            if(date != DateTime.Now.Date)
            {
                ReadTodaysRate();
            }
            return rate;
        }

        private void ReadTodaysRate()
        {
            using(var c = new System.Net.WebClient())
            {
                var txt = c.DownloadString(FixerUrl + "?base=" + origin + "&symbols=" + destination + "&access_key=YOUR_FIXER_ACCESS_KEY");
                // Renames the base key so the parsed object exposes it as orig; this replaces
                // every occurrence of the text, not only the key.
                txt = txt.Replace(@"base", "orig");
                var result = WebConnection.JSonDeserializeObject(txt);
                if (result.orig == origin)
                {
                    // The stored date comes from the service, so if it differs from today the next
                    // call fetches again.
                    date = DateTime.ParseExact((string) result.date.Value, "yyyy-MM-dd", null);
                    rate = result.rates[destination];
                }
                else
                    throw new Exception("Unable to get conversion rate");
            }
        }
    }
}
