/*
 * String helpers for naming conventions, section markers in text, "@" placeholders, padding and
 * formatting of numbers and dates for display or the server, plus comparisons that return false
 * instead of throwing. Several methods catch every exception and return the input, an empty string
 * or null. formatDatetimeToServer builds its text through substitute, and the MonthYear methods
 * read their labels from UtilDate.MonthsAbbreviated.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using telneza.data.sqlite;
using telneza.util.dates;

namespace telneza.util.strings
{
    public static class UtilString
    {
        /// <summary>
        /// Adds "_" before each uppercase letter except the first, then lowercases, e.g. "UserId"
        /// gives "user_id". A null text is caught and returned as is.
        /// </summary>
        public static string underscoreFromUpperCase(this string text)
        {
            try
            {
                string result = string.Empty;
                foreach (var c in text)
                {
                    if (Char.IsUpper(c) && result.Length > 0) result += "_";
                    result += c;
                }
                return result.ToLower();
            }
            catch (Exception)
            {
                return text;
            }
        }


        /// <summary> 
        /// Replaces the content of a section in a string using the section ID
        /// </summary>
        public static string sectionSet(string strSection, string strText, string strSectionContent)
        {
            string strResult = string.Empty;
            try
            {
                string strSectionEndToken = strSection + " end";
                string strSectionStartToken = strSection + " start";
                // Keeps everything up to and including the start token, a line break, the new
                // content, then everything from the end token onward. Old content between the
                // tokens is dropped. If either token is absent, the original text is returned.
                int intStartIdx = strText.IndexOf(strSectionStartToken);
                if (intStartIdx < 0)
                    return strText;
                strResult = strText.Substring(0, intStartIdx + strSectionStartToken.Length) + "\r\n" + strSectionContent + strText.Substring(strText.IndexOf(strSectionEndToken));
            }
            catch (Exception)
            {
                strResult = strText;
            }
            return strResult;
        }

        /// <summary> 
        /// Returns a section of a string using the section ID
        /// </summary>
        public static string sectionGet(string strSection, string strContent, bool booHasStarEndSuffixes = false)
        {
            // With booHasStarEndSuffixes the markers are "X start" and "X end"; otherwise the same
            // text X opens and closes the section.
            string sectionEndToken = strSection + (booHasStarEndSuffixes ? " end" : string.Empty);
            string sectionStartToken = strSection + (booHasStarEndSuffixes ? " start" : string.Empty);
            int startTokenIdx = strContent.IndexOf(sectionStartToken);
            if (startTokenIdx >= 0)
            {
                var stringCopy = strContent.Substring(startTokenIdx + sectionStartToken.Length);
                int endTokenIdx = stringCopy.IndexOf(sectionEndToken);
                // Needs at least one character between the markers. e.g. section "X" in "aXbcXd"
                // gives copy "bcXd", end index 2, and returns "XbcX"; "XXd" gives empty.
                if (endTokenIdx > 0)
                {
                    return sectionStartToken + stringCopy.Substring(0, endTokenIdx) + sectionEndToken;
                }
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary> 
        /// Substitutes the token '@' with object values
        /// </summary>
        public static string substitute(string strPattern, object[] objParams, string tokenizer = "@")
        {
            string strOriginal = strPattern;
            try
            {
                int intParamIdx = 0;
                int intIdx = strPattern.IndexOf(tokenizer);
                // Stops when tokens or parameters run out: extra tokens stay in the text and extra
                // parameters are ignored, e.g. "@ of @" with {3, 5} gives "3 of 5".
                while (intIdx >= 0 && intParamIdx < objParams.Length)
                {
                    // A null parameter is inserted as an empty string.
                    object parameter = objParams[intParamIdx++] == null ? string.Empty : objParams[intParamIdx - 1];
                    strPattern = strPattern.Remove(intIdx, tokenizer.Length).Insert(intIdx, "" + parameter);
                    // The next token is searched after the inserted value, so a token inside it stays.
                    intIdx = strPattern.IndexOf(tokenizer, intIdx + ("" + parameter).Length);
                }
            }
            catch (Exception)
            {
                strPattern = strOriginal;
            }
            return strPattern;
        }

        /// <summary> 
        /// Returns the string with the first letter of the text as lowercase
        /// </summary>
        public static string firstLetterToLower(string str)
        {
            // Needs at least one character; an empty or null string makes Substring throw.
            return str.Substring(0, 1).ToLower() + str.Substring(1);
        }

        /// <summary> 
        /// Returns the string with the first letter of the text as uppercase
        /// </summary>
        public static string firstLetterToUpper(string str, bool booOnlyTheFirstOne = false)
        {
            if(string.IsNullOrEmpty(str))
                return str;
            // Unless booOnlyTheFirstOne is set, the rest is lowercased, e.g. "hELLO" gives
            // "Hello".
            return str.Substring(0, 1).ToUpper() + (booOnlyTheFirstOne ? str.Substring(1) : str.Substring(1).ToLower());
        }

        /// <summary> 
        /// Returns the underscore field as uppercase and without its separator
        /// </summary>
        public static string replaceUnderscoreToUpper(string str, bool booHasSpace = false, bool booHasFirstInUppercase = false)
        {
            string strReturn = str;
            try
            {
                string strSeparator = booHasSpace ? " " : string.Empty;
                // Each underscore is removed and the letter after it is uppercased, e.g.
                // "first_name" gives "firstName", or "first Name" with booHasSpace. A trailing
                // underscore makes Substring throw and the method returns null.
                while (strReturn.Contains("_"))
                {
                    int intIdxFirstLetter = strReturn.IndexOf("_");
                    strReturn = strReturn.Remove(intIdxFirstLetter, 1);
                    strReturn = strReturn.Substring(0, intIdxFirstLetter) + strSeparator + strReturn.Substring(intIdxFirstLetter, 1).ToUpper() + strReturn.Substring(intIdxFirstLetter + 1);
                }
                // A one-character string keeps its case.
                if (booHasFirstInUppercase && strReturn.Length > 1)
                    strReturn = strReturn.Substring(0, 1).ToUpper() + strReturn.Substring(1);
            }
            catch (Exception)
            {
                strReturn = null;
            }
            return strReturn;
        }

        /// <summary> 
        /// Trim the end of a string with the give amount of characters
        /// </summary>
        public static void trimEnd(ref string str, int intAmount)
        {
            // A string not longer than intAmount is left unchanged, e.g. "abc" with 3 stays "abc"
            // and with 1 becomes "ab".
            if (str != null && str.Length > intAmount)
                str = str.Substring(0, str.Length - intAmount);
        }



        /// <summary> 
        /// Receives a value and returns a string with fixed digits
        /// </summary>
        public static string fixedDigitLength(int value, int length)
        {
            // Pads with leading zeros up to length, e.g. 7 with length 3 gives "007"; longer
            // values are never cut.
            String result = value.ToString();
            while (result.Length < length)
            {
                result = "0" + result;
            }
            return result;
        }

        /// <summary> 
        /// Returns a formated value to ui
        /// </summary>
        public static string formatInt(int value)
        {
            // "N" uses the current culture and two decimals, so 1234 shows as "1,234.00" under
            // en-US.
            return value.ToString("N");
        }

        /// <summary> 
        /// Returns a formated value to ui
        /// </summary>
        public static string formatIntDigitSeparator(int value, string separator = ".")
        {
            // Groups with the invariant "," and swaps in the separator, e.g. 1234567 gives
            // "1.234.567".
            return value.ToString("N0", System.Globalization.CultureInfo.InvariantCulture).Replace(",", separator);
        }

        /// <summary> 
        /// Returns a formated value to ui
        /// </summary>
        public static string formatDecimal(decimal value)
        {
            return value.ToString("N");
        }

        /// <summary> 
        /// Returns a formated value to server
        /// </summary>
        public static string formatDecimalToServer(this decimal value)
        {
            // Written with "." as the decimal mark and no grouping, e.g. "1234.56", whatever the
            // current culture.
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary> 
        /// Returns a formated value to server
        /// </summary>
        public static string formatDatetimeToServer(DateTime? dateTime)
        {
            // Month and day are padded to two digits and put into "@-@-@" in year, month, day
            // order, giving yyyy-MM-dd.
            if (dateTime == null)
                return null;
            string format = "@-@-@";
            int day = dateTime.Value.Day;
            int month = dateTime.Value.Month;
            string dayStr = (day < 10 ? "0" + day : "" + day);
            string monthStr = (month < 10 ? "0" + month : "" + month);
            return substitute(format, new object[]{ dateTime.Value.Year, monthStr, dayStr });
        }
        
        /// <summary> 
        /// Returns a value formated with the system culture
        /// </summary>
        public static string formatDatetimeToSystem(DateTime dateTime)
        {
            return dateTime.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat);
        }

        /// <summary>
        /// Builds dd/MM/yyyy with optional 24-hour HH:mm and :ss, padding each single-digit part
        /// with one zero. A null value gives an empty string.
        /// </summary>
        public static string formatDatetimeToBrazil(this DateTime? dateTime, bool booWithTime = false, bool booWithSeconds = false)
        {
            if(!dateTime.HasValue)
                return string.Empty;
            var day = dateTime.Value.Day.ToString().Length == 1 ? "0" + dateTime.Value.Day.ToString() : "" + dateTime.Value.Day.ToString();
            var year = dateTime.Value.Year.ToString().Length == 1 ? "0" + dateTime.Value.Year.ToString() : "" + dateTime.Value.Year.ToString();
            var month = dateTime.Value.Month.ToString().Length == 1 ? "0" + dateTime.Value.Month.ToString() : "" + dateTime.Value.Month.ToString();
            if (booWithTime)
            {
                var hour = dateTime.Value.Hour.ToString().Length == 1 ? "0" + dateTime.Value.Hour.ToString() : "" + dateTime.Value.Hour.ToString();
                var minute = dateTime.Value.Minute.ToString().Length == 1 ? "0" + dateTime.Value.Minute.ToString() : "" + dateTime.Value.Minute.ToString();
                if (booWithSeconds)
                {
                    var second = dateTime.Value.Second.ToString().Length == 1 ? "0" + dateTime.Value.Second.ToString() : "" + dateTime.Value.Second.ToString();
                    return day + "/" + month + "/" + year + " " + hour + ":" + minute + ":" + second;    
                }
                return day + "/" + month + "/" + year + " " + hour + ":" + minute;
            }
            return day + "/" + month + "/" + year;
        }

        /// <summary> 
        /// Method to sort string alphabetical ascending, empty strings goes to the bottom.
        /// </summary>
        public static int sort(string str_01, string str_02)
        {
            // A null or empty first string always sorts after the second, even when both are
            // empty. Otherwise CompareTo uses the current culture's ordering.
            if (String.IsNullOrEmpty(str_01))
                return 1;
            if (String.IsNullOrEmpty(str_02))
                return -1;
            return str_01.CompareTo(str_02);
        }

        public static bool endsWith(string text, string substring)
        {
            try
            {
                // A substring longer than text, or a null argument, throws and gives false.
                return text.Substring(text.Length - substring.Length).Equals(substring);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool startsWith(string text, string substring)
        {
            try
            {
                return text.Substring(0, substring.Length).Equals(substring);
            }
            catch (Exception)
            {
                return false;
            }
        }


        public static string MonthYear(DateTime date)
        {
            string result = string.Empty;
            try
            {
                // Month 1 maps to index 0 of MonthsAbbreviated, so the result is the abbreviation,
                // a space and the four-digit year.
                return String.Format("{0} {1}", UtilDate.MonthsAbbreviated[date.Month - 1], date.Year.ToString());
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Expects "yyyy-MM..." text: the month is read from characters 5 and 6, and the year from
        /// characters 2 and 3, or 0 to 3 with fullYear. A month that does not parse stays 0,
        /// indexing fails, and the empty result is returned.
        /// </summary>
        public static string MonthYear(string dateFormatServer, bool fullYear = false)
        {
            string result = string.Empty;
            try
            {
                int year = 0;
                int month = 0;
                int.TryParse(dateFormatServer.Substring(5, 2), out month);

                int.TryParse(dateFormatServer.Substring(fullYear ? 0 : 2, fullYear ? 4 : 2), out year);
                return string.Format("{0} {1}", UtilDate.MonthsAbbreviated[month - 1], year);
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Expects "dd/MM/yyyy": the month is read from characters 3 and 4, and the year from 8 and
        /// 9, or 6 to 9 with fullYear.
        /// </summary>
        public static string MonthYearFromDateBr(string dateFormatBr, bool fullYear = false)
        {
            string result = string.Empty;
            try
            {
                int year = 0;
                int month = 0;
                int.TryParse(dateFormatBr.Substring(3, 2), out month);

                int.TryParse(dateFormatBr.Substring(fullYear ? 6 : 8, fullYear ? 4 : 2), out year);
                return string.Format("{0} {1}", UtilDate.MonthsAbbreviated[month - 1], year);
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Decodes rawData from Base64 into UTF-8 text. Text that is not valid Base64 is returned
        /// unchanged, and null or empty input gives null.
        /// </summary>
        public static string ToBase64(string rawData)
        {
            if (string.IsNullOrEmpty(rawData))
                return null;
            try
            {
                byte[] bytes = Convert.FromBase64String(rawData);
                return System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            }
            catch (Exception)
            {
                return rawData;
            }
        }
    }
}
