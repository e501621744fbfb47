// Replaces the framework's helpers (Ixlelin.Framework.Util) for this program.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Text;
using System.Web;
using Dot.StreamObject;

namespace Ixlelin.Framework.Util
{
    public static class Util
    {
        public static bool IsNullOrEmpty(String value)
        {
            return String.IsNullOrEmpty(value);
        }

        /// <summary>DateTime.MinValue is empty.</summary>
        public static bool IsNullOrEmpty(DateTime value)
        {
            return value == DateTime.MinValue;
        }
    }

    public static class ZZTrace
    {
        /// <summary>Debug writes only while this is on.</summary>
        public static bool IXLELIN_DEBUG_LOG = Environment.GetEnvironmentVariable("IXLELIN_DEBUG_LOG") == "1";

        public static void Debug(String file, String text)
        {
            if (IXLELIN_DEBUG_LOG) { Console.Error.WriteLine(file + ": " + text); }
        }

        public static void Error(String file, String text)
        {
            Console.Error.WriteLine(file + ": " + text);
        }

        public static void Error(String file, Exception e)
        {
            Error(file, e.ToString());
        }
    }

    public static class ZZGeneral
    {
        public static String Base64Encoder(String text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>The request's value of that name, or "".</summary>
        public static String XRequest(String name)
        {
            return HttpContext.Current?.Request[name] ?? "";
        }

        public static String DbName()
        {
            return ConfigurationManager.AppSettings["DbName"] ?? "";
        }
    }

    public class XConvert
    {
        public String ZZLiveBlock = "";
        public StreamContext Trans;

        public String ToString(String value)
        {
            return value ?? "";
        }

        public String ToString(DateTime value)
        {
            return value == DateTime.MinValue ? "" : value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>MinValue when empty or not a date.</summary>
        public DateTime ToDateTime(String text)
        {
            DateTime value;
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out value) ? value : DateTime.MinValue;
        }

        public String ToDateTimeString(DateTime value)
        {
            return value == DateTime.MinValue ? "" : value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Splits "name=value" pairs joined by Separator, each Base64 encoded when DecodeBase64.</summary>
    public class Spliter
    {
        private String _Text;
        private Dictionary<String, String> _Values = new Dictionary<String, String>();

        public char Separator = '|';
        public char Separatorb = '=';
        public bool DecodeBase64 = false;

        public Spliter(String text)
        {
            _Text = text ?? "";
        }

        public void Split()
        {
            foreach (String piece in _Text.Split(new char[] { Separator }, StringSplitOptions.RemoveEmptyEntries))
            {
                String pair = piece;
                if (DecodeBase64)
                {
                    try { pair = Encoding.UTF8.GetString(Convert.FromBase64String(piece)); }
                    catch (FormatException) { continue; }
                }
                int at = pair.IndexOf(Separatorb);
                if (at > 0) { _Values[pair.Substring(0, at)] = pair.Substring(at + 1); }
            }
        }

        public String this[String name]
        {
            get { String value; return _Values.TryGetValue(name, out value) ? value : ""; }
        }
    }
}
