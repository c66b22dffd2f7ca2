// Stand-in for the IVI Foundation assembly Ivi.Visa: the printf/scanf interpreter behind the
// formatted I/O. Enums are written as their member names and read back from them.
using System;
using System.Globalization;
using System.Text;

namespace Ivi.Visa
{
    internal static class Formatter
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        /// <summary>
        /// Formats the arguments C-printf style: flag '0', width, precision and the conversions
        /// d s g and %%.
        /// </summary>
        internal static string Printf(string format, object[] args)
        {
            var text = new StringBuilder();
            int next = 0;
            for (int i = 0; i < format.Length; i++)
            {
                char c = format[i];
                if (c != '%')
                {
                    text.Append(c);
                    continue;
                }
                if (++i < format.Length && format[i] == '%')
                {
                    text.Append('%');
                    continue;
                }
                bool zero = false;
                // Only the '0' flag is recognized. Other C flags such as '-' or '+', and length
                // modifiers such as the 'l' of %ld, are taken as the conversion character and
                // throw here, while VISA printf accepts them.
                for (; i < format.Length && format[i] == '0'; i++)
                    zero = true;
                int width = ReadNumber(format, ref i);
                int precision = -1;
                if (i < format.Length && format[i] == '.')
                {
                    i++;
                    precision = ReadNumber(format, ref i);
                }
                if (i >= format.Length)
                    throw new VisaException(string.Format("Incomplete conversion in format '{0}'.", format));
                if (next >= args.Length)
                    throw new VisaException(string.Format("Too few arguments for format '{0}'.", format));
                object arg = args[next++];
                char conversion = format[i];
                string field;
                switch (conversion)
                {
                    case 'd':
                        field = ToInt64(arg).ToString(Invariant);
                        break;
                    case 's':
                        field = arg is IFormattable && !(arg is Enum) ? ((IFormattable)arg).ToString(null, Invariant) : Convert.ToString(arg, Invariant);
                        if (precision >= 0 && field.Length > precision) field = field.Substring(0, precision);
                        break;
                    case 'g':
                        field = FormatG(Convert.ToDouble(arg, Invariant), precision < 0 ? 6 : precision);
                        break;
                    // Only d, s and g are converted here. Any other conversion, including %f, %e,
                    // %x and uppercase %G, throws, unlike VISA printf, which formats them.
                    default:
                        throw new VisaException(string.Format("Unsupported conversion '%{0}' in format '{1}'.", conversion, format));
                }
                text.Append(Pad(field, width, zero && conversion != 's'));
            }
            return text.ToString();
        }

        /// <summary>
        /// Reads the input C-scanf style. Whitespace in the format matches any run of whitespace,
        /// other characters must match exactly. Conversions: d f [set] t T and %%; a '*' reads
        /// without storing. %t and %T read the rest of the reply, stored without its terminator.
        /// Each stored value is converted to its output type. Throws when the input does not match.
        /// </summary>
        internal static object[] Scanf(string format, string input, Type[] types, out int consumed)
        {
            var values = new object[types.Length];
            int stored = 0;
            int pos = 0;
            for (int i = 0; i < format.Length; i++)
            {
                char c = format[i];
                if (char.IsWhiteSpace(c))
                {
                    pos = SkipSpace(input, pos);
                    continue;
                }
                if (c != '%' || (i + 1 < format.Length && format[i + 1] == '%'))
                {
                    if (c == '%') i++;
                    if (pos >= input.Length || input[pos] != c)
                        throw Mismatch(format, input);
                    pos++;
                    continue;
                }
                i++;
                bool suppress = false;
                if (i < format.Length && format[i] == '*')
                {
                    suppress = true;
                    i++;
                }
                if (i >= format.Length)
                    throw new VisaException(string.Format("Incomplete conversion in format '{0}'.", format));
                char conversion = format[i];
                int start;
                string token;
                bool numeric = false;
                switch (conversion)
                {
                    case 'd':
                        pos = SkipSpace(input, pos);
                        start = pos;
                        if (pos < input.Length && (input[pos] == '+' || input[pos] == '-')) pos++;
                        while (pos < input.Length && char.IsDigit(input[pos])) pos++;
                        token = input.Substring(start, pos - start);
                        if (token.TrimStart('+', '-').Length == 0)
                            throw Mismatch(format, input);
                        numeric = true;
                        break;
                    case 'f':
                        pos = SkipSpace(input, pos);
                        start = pos;
                        if (pos < input.Length && (input[pos] == '+' || input[pos] == '-')) pos++;
                        int digits = 0;
                        while (pos < input.Length && char.IsDigit(input[pos])) { pos++; digits++; }
                        if (pos < input.Length && input[pos] == '.')
                        {
                            pos++;
                            while (pos < input.Length && char.IsDigit(input[pos])) { pos++; digits++; }
                        }
                        if (digits == 0)
                            throw Mismatch(format, input);
                        if (pos < input.Length && (input[pos] == 'e' || input[pos] == 'E'))
                        {
                            int mark = pos++;
                            if (pos < input.Length && (input[pos] == '+' || input[pos] == '-')) pos++;
                            if (pos < input.Length && char.IsDigit(input[pos]))
                                while (pos < input.Length && char.IsDigit(input[pos])) pos++;
                            else
                                pos = mark;
                        }
                        token = input.Substring(start, pos - start);
                        numeric = true;
                        break;
                    case '[':
                        int close = format.IndexOf(']', i + (i + 1 < format.Length && format[i + 1] == '^' ? 3 : 2));
                        if (close < 0)
                            throw new VisaException(string.Format("Unterminated set in format '{0}'.", format));
                        string set = format.Substring(i + 1, close - i - 1);
                        bool negate = set.StartsWith("^");
                        if (negate) set = set.Substring(1);
                        i = close;
                        start = pos;
                        while (pos < input.Length && (set.IndexOf(input[pos]) >= 0) != negate) pos++;
                        token = input.Substring(start, pos - start);
                        break;
                    // VISA's %t reads up to the END indicator and %T up to the termination
                    // character. Here both simply take everything left in the reply.
                    case 't': case 'T':
                        start = pos;
                        pos = input.Length;
                        token = input.Substring(start).TrimEnd('\n', '\r');
                        break;
                    // Scanf here converts only d, f, [set], t and T. A width or a length modifier
                    // such as the 'l' of %lf is read as the conversion and throws. VISA scanf
                    // accepts these, as well as conversions such as %s and %x.
                    default:
                        throw new VisaException(string.Format("Unsupported conversion '%{0}' in format '{1}'.", conversion, format));
                }
                if (suppress)
                    continue;
                if (stored >= types.Length)
                    throw new VisaException(string.Format("The format '{0}' has more conversions than outputs.", format));
                values[stored] = ConvertTo(token, numeric, types[stored], format, input);
                stored++;
            }
            if (stored < types.Length)
                throw new VisaException(string.Format("The format '{0}' has fewer conversions than outputs.", format));
            consumed = pos;
            return values;
        }

        private static object ConvertTo(string token, bool numeric, Type type, string format, string input)
        {
            try
            {
                if (type == typeof(string))
                    return token;
                string text = token.Trim();
                if (type.IsEnum)
                {
                    if (numeric)
                        return Enum.ToObject(type, long.Parse(text, Invariant));
                    foreach (string name in Enum.GetNames(type))
                        if (string.Equals(name, text, StringComparison.OrdinalIgnoreCase))
                            return Enum.Parse(type, name);
                    throw Mismatch(format, input);
                }
                if (type == typeof(bool))
                {
                    if (numeric)
                        return double.Parse(text, Invariant) != 0;
                    switch (text.ToUpperInvariant())
                    {
                        case "1": case "ON": case "TRUE": return true;
                        case "0": case "OFF": case "FALSE": return false;
                    }
                    throw Mismatch(format, input);
                }
                if (type == typeof(double) || type == typeof(float))
                    return Convert.ChangeType(double.Parse(text, NumberStyles.Float, Invariant), type, Invariant);
                return Convert.ChangeType(long.Parse(text, NumberStyles.Integer, Invariant), type, Invariant);
            }
            catch (FormatException e)
            {
                throw new VisaException(MismatchText(format, input), e);
            }
            catch (OverflowException e)
            {
                throw new VisaException(MismatchText(format, input), e);
            }
        }

        private static long ToInt64(object arg)
        {
            if (arg is Enum)
                return Convert.ToInt64(arg, Invariant);
            if (arg is bool)
                return (bool)arg ? 1 : 0;
            if (arg is double || arg is float || arg is decimal)
                return (long)Convert.ToDouble(arg, Invariant);
            return Convert.ToInt64(arg, Invariant);
        }

        private static string FormatE(double value, int precision)
        {
            string e = value.ToString("E" + precision, Invariant);
            int mark = e.IndexOf('E');
            string mantissa = StripZeros(e.Substring(0, mark));
            int exponent = int.Parse(e.Substring(mark + 1), Invariant);
            return mantissa + "e" + (exponent < 0 ? "-" : "+") + Math.Abs(exponent).ToString("00", Invariant);
        }

        private static string FormatG(double value, int precision)
        {
            if (precision == 0) precision = 1;
            if (double.IsNaN(value) || double.IsInfinity(value))
                return value.ToString(Invariant);
            if (value == 0)
                return "0";
            string e = value.ToString("E" + (precision - 1), Invariant);
            int exponent = int.Parse(e.Substring(e.IndexOf('E') + 1), Invariant);
            if (exponent < -4 || exponent >= precision)
                return FormatE(value, precision - 1);
            return StripZeros(value.ToString("F" + (precision - 1 - exponent), Invariant));
        }

        private static string StripZeros(string number)
        {
            if (number.IndexOf('.') < 0)
                return number;
            return number.TrimEnd('0').TrimEnd('.');
        }

        private static string Pad(string field, int width, bool zero)
        {
            if (field.Length >= width)
                return field;
            if (!zero)
                return field.PadLeft(width);
            int sign = field.StartsWith("-") || field.StartsWith("+") ? 1 : 0;
            return field.Substring(0, sign) + new string('0', width - field.Length) + field.Substring(sign);
        }

        private static int ReadNumber(string format, ref int i)
        {
            int start = i;
            while (i < format.Length && char.IsDigit(format[i])) i++;
            return i == start ? 0 : int.Parse(format.Substring(start, i - start), Invariant);
        }

        private static int SkipSpace(string input, int pos)
        {
            while (pos < input.Length && char.IsWhiteSpace(input[pos])) pos++;
            return pos;
        }

        private static VisaException Mismatch(string format, string input)
        {
            return new VisaException(MismatchText(format, input));
        }

        private static string MismatchText(string format, string input)
        {
            return string.Format("The reply '{0}' does not match the format '{1}'.", input.TrimEnd('\n', '\r'), format.Replace("\n", "\\n"));
        }
    }
}
