/*
 * Static field checks shared by the business classes. Each Validate method returns null when the
 * value passes and a message otherwise, so callers test the result against null.
 */
using System.Text.RegularExpressions;

namespace CYROTRA.App.Core.Application.Utils
{
    internal static class Validator
    {
        static string REQUIRED_FIELD = "*Requerido";
        static string INVALID_CREDIT_CARD = "*Tarjeta inválida";

        static string CREDIT_CARD_REGEX = @"^(?:4[0-9]{12}(?:[0-9]{3})?|5[1-5][0-9]{14}|3[47][0-9]{13}|3(?:0[0-5]|[68][0-9])[0-9]{11}|6(?:011|5[0-9]{2})[0-9]{12}|(?:2131|1800|35\d{3})\d{11})$";

        public static bool IsValidRequiredField(string field)
        {
            // null gives false through the lifted comparison, and whitespace-only text such as two
            // spaces also fails.
            return field?.Length > 0 && !string.IsNullOrWhiteSpace(field);
        }

        public static bool IsValidRegex(string field, string regex)
        {
            // Besides matching, the value must be longer than 5 characters; null is matched as
            // empty text.
            return Regex.IsMatch(field ?? string.Empty, regex) && field?.Length > 5;
        }

        public static string? RequiredField(string? field)
        {
            return IsValidRequiredField(field) ? null : REQUIRED_FIELD;
        }

        public static string? ValidateRegex(string? field, string regex, string message)
        {
            return IsValidRegex(field, regex) ? null : message;
        }

        public static string? ValidateEqual(string? field1, string? field2, string message)
        {
            return field1 == field2 ? null : message;
        }

        public static string? ValidateMinLength(string? field, int minLength)
        {
            // The limit is exclusive: minLength 2 needs at least 3 characters. A failure returns
            // an empty string, which still reads as invalid because it is not null.
            return (field?.Length > minLength) ? null : string.Empty;
        }
        public static string? ValidateCreditCardNumber(string? field)
        {
            // The pattern is anchored and allows no spaces or dashes, so only an unbroken string
            // of digits can match.
            return Regex.IsMatch(field ?? string.Empty, CREDIT_CARD_REGEX) ? null : INVALID_CREDIT_CARD;
        }
    }
}
