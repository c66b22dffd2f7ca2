/*
 * Creates the IVI exception objects the driver uses, with messages formatted in the current
 * culture. Each method returns a new exception for the caller to throw, and none of them throws
 * itself.
 */
using System;
using System.Globalization;
using Ivi.Driver;

namespace ZennoVex.Nimbus
{
	/// <summary>
	/// Builds the IVI exceptions a driver throws, with their standard texts.
	/// </summary>
	internal static class ErrorService
	{
		internal static Exception IdQuery()
		{
			return new IdQueryFailedException("The instrument is not a model this driver supports.");
		}

		internal static Exception OperationNotAvailableInSimulationMode(string operation)
		{
			return new OperationNotSupportedException(string.Format(CultureInfo.CurrentCulture, "{0}: {1}", operation, NclResources.OperationNotAvailableInSimulationMode));
		}

		internal static Exception OperationNotSupported(string interfaceName, string memberName)
		{
			return new OperationNotSupportedException(string.Format(CultureInfo.CurrentCulture, "{0}.{1}: {2}", interfaceName, memberName, NclResources.OperationNotSupported));
		}

		internal static Exception OutOfRange(string name, string value, string range)
		{
			// The arguments arrive as name, value and range, but the text shows the value before
			// the name, e.g. "The value 12 of 'Voltage' is out of range; valid values are [0,
			// 10]."
			return new OutOfRangeException(string.Format(CultureInfo.CurrentCulture, "The value {1} of '{0}' is out of range; valid values are {2}.", name, value, range));
		}

		internal static Exception OutOfRange(string name, string value, double min, double max, bool minInclusive, bool maxInclusive)
		{
			// Builds interval notation for the range: min 0 and max 10, with min inclusive and max
			// exclusive, give "[0, 10)".
			return OutOfRange(name, value, string.Format(CultureInfo.CurrentCulture, "{0}{1}, {2}{3}", minInclusive ? "[" : "(", min, max, maxInclusive ? "]" : ")"));
		}

		internal static Exception ResetNotSupported()
		{
			return new ResetNotSupportedException("The instrument does not support reset.");
		}

		internal static Exception UnexpectedResponse()
		{
			return new UnexpectedResponseException("The instrument returned an unexpected response.");
		}

		internal static Exception UnexpectedResponse(string message)
		{
			// Uses the caller's message as given, without the standard text of the overload above.
			return new UnexpectedResponseException(message);
		}

		internal static Exception ValueNotSupported(string name, string value)
		{
			// As in OutOfRange, the value is placed before the name in the text.
			return new ValueNotSupportedException(string.Format(CultureInfo.CurrentCulture, "The value '{1}' of '{0}' is not supported.", name, value));
		}
	}
}
