/*
 * Gathers machine and environment facts and maps text values to enums. Every registry lookup goes
 * through GetRegistryKeyFromHKEY_LOCAL_MACHINE and then reads values under Cryptography or Windows
 * NT\CurrentVersion. The GUID readers turn every failure into an empty string, and the ILog
 * overloads also log exception messages. GetOsVersion has no try, so registry errors reach its
 * caller. The language comes from an ini file, and product lists are tested against a fixed set of
 * pro ids.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Valrovex.PelritixLib;
using log4net;
using Microsoft.Win32;
using PelritixLib.HttpClientService.Models;
using static PelritixLib.HttpClientService.Helpers.ConstantsNames;

namespace PelritixLib.HttpClientService.Helpers
{
    public static class PelritixLibHelper
    {
        /// <summary>
        /// Section name passed to the ini reader in GetOsLanguage.
        /// </summary>
        private static string I_SETUP = "SETUP";

        /// <summary>
        /// Stored upper-case; IsProProduct upper-cases each input before comparing, so matching
        /// ignores case.
        /// </summary>
        private static List<string> ProProductsIds = new List<string>() { "KZPROE", "KZPROP", "KZPROL", "KZPROF" };

        /// <summary>
        /// Returns MachineGuid reformatted by Guid.ToString as lowercase hyphenated text. A missing
        /// subkey or value throws inside the try and yields an empty string, as does text that is
        /// not a GUID.
        /// </summary>
        public static string GetMachineGuid()
        {
            try
            {
                var registryKey = PelritixLibHelper.GetRegistryKeyFromHKEY_LOCAL_MACHINE().OpenSubKey("SOFTWARE\\Microsoft\\Cryptography");

                // When the value is absent, ToString throws NullReferenceException, which the
                // catch turns into an empty result.
                if (Guid.TryParse(registryKey.GetValue("MachineGuid").ToString(), out Guid guidResult))
                {
                    return guidResult.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Same lookup as GetMachineGuid(ILog), but for InstallGuid. An absent or non-string value
        /// becomes null through as string, so TryParse fails and an empty string is returned
        /// without logging; only thrown exceptions are logged.
        /// </summary>
        public static string GetInstallationId(ILog log)
        {
            try
            {
                var registryKey = PelritixLibHelper.GetRegistryKeyFromHKEY_LOCAL_MACHINE().OpenSubKey("SOFTWARE\\Microsoft\\Cryptography");
                if (Guid.TryParse(registryKey.GetValue("InstallGuid") as string, out Guid guidResult))
                {
                    return guidResult.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Unlike the parameterless overload, this reads the value with as string, so an absent
        /// value returns empty without logging. A missing subkey makes registryKey null; the
        /// resulting exception is logged by message and swallowed.
        /// </summary>
        public static string GetMachineGuid(ILog log)
        {
            try
            {
                var registryKey = PelritixLibHelper.GetRegistryKeyFromHKEY_LOCAL_MACHINE().OpenSubKey("SOFTWARE\\Microsoft\\Cryptography");
                if (Guid.TryParse(registryKey.GetValue("MachineGuid") as string, out Guid guidResult))
                {
                    return guidResult.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the raw response body of a GET to an external address-echo service, that is, the
        /// address the machine shows from outside. Network exceptions reach the caller.
        /// </summary>
        public static string GetLocalIPAddress()
        {
            return new WebClient().DownloadString("https://api.ipify.org");
        }

        /// <summary>
        /// Upper-cases the input and matches exact names, so hyphens matter: "multi-sport" gives
        /// MultiSport, but "multi sport" gives Unknown. OTHER and any unlisted name map to Unknown.
        /// A null argument throws, since ToUpper runs outside any try.
        /// </summary>
        public static CardCategory ConvertToClientGroupCategory(string groupCategory)
        {
            switch (groupCategory.ToUpper())
            {
                case "UNKNOWN":
                    return CardCategory.Unknown;

                case "BASEBALL":
                    return CardCategory.Baseball;

                case "FOOTBALL":
                    return CardCategory.Football;

                case "BASKETBALL":
                    return CardCategory.Basketball;

                case "HOCKEY":
                    return CardCategory.Hockey;

                case "SOCCER":
                    return CardCategory.Soccer;

                case "WRESTLING":
                    return CardCategory.Wrestling;

                case "RACING":
                    return CardCategory.Racing;

                case "MMA":
                    return CardCategory.MMA;

                case "TENNIS":
                    return CardCategory.Tennis;

                case "GOLF":
                    return CardCategory.Golf;

                case "MULTI-SPORT":
                    return CardCategory.MultiSport;

                case "NON-SPORT":
                    return CardCategory.NonSport;

                case "BOXING":
                    return CardCategory.Boxing;

                case "POKEMON":
                    return CardCategory.Pokemon;

                case "MAGIC":
                    return CardCategory.Magic;

                case "LORCANA":
                    return CardCategory.Lorcana;

                case "ONEPIECE":
                    return CardCategory.OnePiece;

                case "YOGIOH":
                    return CardCategory.Yogioh;

                case "OTHER":
                    return CardCategory.Unknown;

                default:
                    return CardCategory.Unknown;
            }
        }

        /// <summary>
        /// Reads the language from a fixed ini path, not from the OS. Returns NotFound when the
        /// file is absent, when reading throws, or when the value is not EN, FR or SP in any case;
        /// "fr" gives Fr and "ES" gives NotFound.
        /// </summary>
        public static LangType GetOsLanguage()
        {
            try
            {
                if (File.Exists(@"C:\ProgramData\Valrovex\Pelritix\Pelritix.ini"))
                {
                    IniWrapper ini = new IniWrapper("Pelritix", @"C:\ProgramData\Valrovex\Pelritix\Pelritix.ini");
                    string content = ini.Read(I_SETUP, "Lng", "EN");
                    switch (content.ToUpper())
                    {
                        case "EN": return LangType.En;
                        case "FR": return LangType.Fr;
                        case "SP": return LangType.Sp;
                        default: return LangType.NotFound;
                    }

                }
            }
            catch (Exception)
            {
            }

            return LangType.NotFound;
        }

        /// <summary>
        /// Only Win32NT platforms consult the registry; every other platform returns Unknown.
        /// </summary>
        public static OsVersionType GetOsVersion()
        {
            var os = Environment.OSVersion;

            switch (os.Platform)
            {
                case PlatformID.Win32NT:
                    RegistryKey rk = PelritixLibHelper.GetRegistryKeyFromHKEY_LOCAL_MACHINE().OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion");
                    // A missing ProductName yields the empty default, which the check below turns
                    // into Unknown.
                    string productName = rk.GetValue("ProductName", "").ToString();
                    if (!String.IsNullOrEmpty(productName))
                    {
                        // Order matters: "Windows 8.1" also contains "WINDOWS 8", so the 8.1 test
                        // must come before the 8 test or 8.1 would report Win8. Matching is by
                        // substring, so "Windows 10 Pro" gives Win10.
                        if (productName.ToUpper().Contains("WINDOWS 7"))
                        {
                            return OsVersionType.Win7;
                        }
                        else if (productName.ToUpper().Contains("WINDOWS 8.1"))
                        {
                            return OsVersionType.Win8_1;
                        }
                        else if (productName.ToUpper().Contains("WINDOWS 8"))
                        {
                            return OsVersionType.Win8;
                        }
                        else if (productName.ToUpper().Contains("WINDOWS 10"))
                        {
                            return OsVersionType.Win10;
                        }
                        else
                        {
                            return OsVersionType.Unknown;
                        }
                    }
                    else
                    {
                        return OsVersionType.Unknown;
                    }

                default:
                    return OsVersionType.Unknown;
            }
        }

        /// <summary>
        /// Uses the 64-bit view on a 64-bit OS so that even a 32-bit process reads the native hive
        /// instead of the WOW6432Node redirection. On a 32-bit OS the 32-bit view is the native
        /// one.
        /// </summary>
        public static RegistryKey GetRegistryKeyFromHKEY_LOCAL_MACHINE()
        {
            if (Environment.Is64BitOperatingSystem)
            {
                return RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, RegistryView.Registry64);
            }
            else
            {
                return RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, RegistryView.Registry32);
            }
        }

        /// <summary>
        /// A null or empty list gives false. Otherwise the result is true if any entry, once
        /// upper-cased, is a pro id; for example, ["basic", "kzprof"] gives true.
        /// </summary>
        public static bool IsProProduct(List<string> products)
        {
            if (products != null)
            {
                return products.Any(p => ProProductsIds.Contains(p.ToUpper()));

            }
            else
            {
                return false;
            }
        }
    }
}
