/*
 * Static checks for text typed by the user, each returning whether it is acceptable and most
 * showing a localized error via Dialogs.ShowError when it is not. Most of them accept null or
 * empty input as valid. ValidateBCDString and ValidateFilename900 reject empty input. The
 * NoMessage and decimal variants stay silent, and ValidateIPString shows its error only on
 * request.
 */
using System;
using System.Windows.Controls;
using System.Globalization;
using Velnoza.Wpf.Localization;
using System.Threading;
using System.Text.RegularExpressions;

namespace MbusOpcServerInterface
{
    public static class InputValidator
    {
        /// <summary>
        /// Rejects any name containing a '.', with error text 268. Empty names pass; a null
        /// argument makes the foreach throw.
        /// </summary>
        public static bool ValidateItemName(String input)
        {
            foreach (char c in input)
            {
                if (c == '.')
                {
                    Dialogs.ShowError(ResourceLanguageHandler.getValue(268));
                    return false;
                }
            }
            return true;
        }        

        public static bool ValidateInt(String input)
        {
            if ((input != null) && (input != ""))
            {
                Int32 i = 0;
                // TryParse fails on non-digits and on values outside Int32, so "12a" and
                // "3000000000" both show the input followed by error text 493.
                if (Int32.TryParse(input, out i))
                {
                    return true;
                }
                else
                {
                    Dialogs.ShowError(input + " " + ResourceLanguageHandler.getValue(493));
                    return false;
                }
            }
            return true;
        }

        public static bool ValidateIntNoMessage(String input)
        {
            if ((input != null) && (input != ""))
            {
                Int32 i = 0;
                if ((Int32.TryParse(input, out i)))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Bounds are inclusive: with min 1 and max 10, "1" and "10" pass, while "0" and "11" fail.
        /// No dialog is shown.
        /// </summary>
        public static bool ValidateIntNoMessage(String input, int min, int max)
        {
            if ((input != null) && (input != ""))
            {
                Int32 i = 0;
                if ((Int32.TryParse(input, out i)) && (i >= min) && (i <= max))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        public static bool ValidateInt(String input, int min, int max)
        {
            if ((input != null) && (input != ""))
            {
                Int32 i = 0;
                if ((Int32.TryParse(input, out i)) && (i >= min) && (i <= max))
                {
                    return true;
                }
                else
                {
                    // The message joins the input, text 493, text 421, min, text 422 and max, each
                    // separated by a space.
                    Dialogs.ShowError(input + " " + ResourceLanguageHandler.getValue(493) + " " + ResourceLanguageHandler.getValue(421) + " " + min + " " + ResourceLanguageHandler.getValue(422) + " " + max);
                    return false;
                }
            }
            return true;
        }

        public static bool ValidateDecimal(String input, float min, float max)
        {
            if ((input != null) && (input != ""))
            {

                CultureInfo cult = Thread.CurrentThread.CurrentCulture;

                // Makes the decimal separator match the current culture before parsing. Under a
                // "." culture, "1,5" becomes "1.5"; otherwise "1.5" becomes "1,5". Group
                // separators are replaced as well, so under a "." culture "1,000.5" becomes
                // "1.000.5" and fails to parse.
                if (cult.NumberFormat.NumberDecimalSeparator == ".")
                {
                    input = input.Replace(",", ".");
                }
                else
                {
                    input = input.Replace(".", ",");
                }

                float i = 0;
                // float.TryParse uses the current culture here, which is why the separator was
                // normalized first. The range is inclusive and failure shows no dialog.
                if ((float.TryParse(input, out i)) && (i >= min) && (i <= max))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        public static bool ValidateHexString(String input, Boolean even)
        {
            // Null counts as valid. Empty input passes both checks, since length 0 is even and
            // there are no characters to test.
            if (input != null)
            {
                if (even && (((input.Length) % 2) != 0))
                {
                    Dialogs.ShowError(input + " " + ResourceLanguageHandler.getValue(262));                     
                    return false;
                }

                foreach (char c in input)
                {
                    // Uri.IsHexDigit accepts 0-9, a-f and A-F.
                    if (!(Uri.IsHexDigit(c)))
                    {
                        Dialogs.ShowError(input + " " + ResourceLanguageHandler.getValue(260));                         
                        return false;
                    }
                }
            }
            return true;
        }

        public static bool ValidateBCDString(String input, Boolean wildcard)
        {
            // Stays false for null or empty input, so those fail without a message. It becomes
            // true only when the loop finishes without meeting a bad character.
            bool returnValue = false;
            if ((input != null) && (input != ""))
            {
                foreach (char c in input)
                {
                    // Only digits and uppercase 'F' are allowed, so "12F4" passes while "12f4" and
                    // "12A4" fail with error text 263.
                    if ((c >= '0' && c <= '9') || (c == 'F'))
                    {
                        returnValue = true;
                    }
                    else
                    {
                        Dialogs.ShowError(input + " " + ResourceLanguageHandler.getValue(263));                        
                        returnValue = false;
                        break;
                    }
                }
            }
            return returnValue;
        }

        public static bool ValidateIPString(String addr, Boolean showMessage)
        {
            string IPPattern = @"^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){3}$";
            Regex ipReg = new Regex(IPPattern);

            bool validIP = false;
            // An empty string is treated as valid, meaning no address given. A null argument
            // reaches IsMatch and throws.
            if (addr == "")
            {
                validIP = true;
            }
            else
            {
                validIP = ipReg.IsMatch(addr);

                if (!validIP)
                {
                    // The error dialog appears only when showMessage is true; otherwise the result is
                    // a silent false.
                    if (showMessage)
                    {
                        Dialogs.ShowError(addr + " " + ResourceLanguageHandler.getValue(264));
                    }
                }
            }
            return validIP;
        }

        public static bool ValidateFilename900(string input)
        {
            // Accepts 1 to 250 letters, digits or underscores: "log_01" passes, while "my-file",
            // "a.txt" and the empty string fail.
            string filenamePattern = @"^[A-Za-z0-9_]{1,250}$";
            Regex filenameReg = new Regex(filenamePattern);

            bool validFilename = true;
            
            validFilename = filenameReg.IsMatch(input);
            if (!validFilename)
            {
                // The error text depends on the protocol flags. IsMBusAscii is checked before
                // IsModBus, and text 267 is used when neither is set.
                if (ApplicationModel.IsMBusAscii)
                {
                    Dialogs.ShowError(input + " " + ResourceLanguageHandler.getValue(265));
                }
                else if (ApplicationModel.IsModBus)
                {
                    Dialogs.ShowError(input + " " + ResourceLanguageHandler.getValue(266));                    
                }
                else
                {
                    Dialogs.ShowError(input + " " + ResourceLanguageHandler.getValue(267));
                }
            }
            
            
            return validFilename;
        }
    }
}
