using System;
using System.Collections.Generic;
using Ivi.Driver;

namespace ZennoVex.Nimbus
{
	/// <summary>
	/// The state of one driver session: the init options and the identity of the instrument.
	/// </summary>
	internal sealed class SessionInfo
	{
		internal SessionInfo(InitOptions initOptions)
		{
			InitOptions = initOptions;
			InstrumentManufacturer = string.Empty;
			InstrumentModel = string.Empty;
			InstrumentSerialNumber = string.Empty;
			InstrumentFirmwareRevision = string.Empty;
		}

		internal InitOptions InitOptions { get; private set; }

		internal string InstrumentManufacturer { get; set; }

		internal string InstrumentModel { get; set; }

		internal string InstrumentSerialNumber { get; set; }

		internal string InstrumentFirmwareRevision { get; set; }

		/// <summary>
		/// Reads the boolean value of an option: true/false, 1/0, on/off or yes/no in any case.
		/// Anything else is a format error naming the option.
		/// </summary>
		internal static bool ParseOptionBooleanValue(string name, string value)
		{
			switch ((value ?? string.Empty).Trim().ToLowerInvariant())
			{
				case "true": case "1": case "on": case "yes":
					return true;
				case "false": case "0": case "off": case "no":
					return false;
			}
			throw new OptionStringFormatException(string.Format("The value '{0}' of option '{1}' is not a boolean.", value, name));
		}
	}

	/// <summary>
	/// The options of the IVI option string, e.g.
	/// "Simulate=true, RangeCheck=false, DriverSetup=TcpipNoDelay=true".
	/// Names are matched without regard to case. DriverSetup comes last and takes the rest of the
	/// string; its entries are separated by ';' and each is name=value.
	/// </summary>
	internal class InitOptions
	{
		internal InitOptions()
		{
			CacheEnabled = true;
			RangeCheckingEnabled = true;
			DriverSetup = string.Empty;
		}

		internal bool SimulationEnabled { get; set; }

		internal bool CacheEnabled { get; set; }

		internal bool RangeCheckingEnabled { get; set; }

		internal bool QueryInstrumentStatusEnabled { get; set; }

		internal string DriverSetup { get; private set; }

		/// <summary>
		/// Reads the option string. DriverSetup entries go to customOption.
		/// </summary>
		internal void Parse(string options, Action<string, string> customOption)
		{
			string text = options ?? string.Empty;
			int setup = text.IndexOf("DriverSetup", StringComparison.OrdinalIgnoreCase);
			if (setup >= 0)
			{
				int equals = text.IndexOf('=', setup);
				if (equals < 0 || text.Substring(setup + 11, equals - setup - 11).Trim().Length > 0)
					throw new OptionStringFormatException(string.Format("The option string '{0}' is not of the form name=value, ....", options));
				DriverSetup = text.Substring(equals + 1).Trim();
				text = text.Substring(0, setup);
			}

			foreach (KeyValuePair<string, string> option in Split(text, ','))
			{
				switch (option.Key.ToLowerInvariant())
				{
					case "simulate":
						SimulationEnabled = SessionInfo.ParseOptionBooleanValue(option.Key, option.Value);
						break;
					case "cache":
						CacheEnabled = SessionInfo.ParseOptionBooleanValue(option.Key, option.Value);
						break;
					case "rangecheck":
						RangeCheckingEnabled = SessionInfo.ParseOptionBooleanValue(option.Key, option.Value);
						break;
					case "queryinstrumentstatus":
					case "queryinstrstatus":
						QueryInstrumentStatusEnabled = SessionInfo.ParseOptionBooleanValue(option.Key, option.Value);
						break;
					default:
						throw new OptionStringFormatException(string.Format("Unknown option '{0}' in the option string '{1}'.", option.Key, options));
				}
			}

			foreach (KeyValuePair<string, string> option in Split(DriverSetup, ';'))
				customOption(option.Key, option.Value);
		}

		private static IEnumerable<KeyValuePair<string, string>> Split(string text, char separator)
		{
			foreach (string entry in text.Split(separator))
			{
				if (entry.Trim().Length == 0)
					continue;
				int equals = entry.IndexOf('=');
				if (equals <= 0 || entry.Substring(0, equals).Trim().Length == 0)
					throw new OptionStringFormatException(string.Format("The option '{0}' is not of the form name=value.", entry.Trim()));
				yield return new KeyValuePair<string, string>(entry.Substring(0, equals).Trim(), entry.Substring(equals + 1).Trim());
			}
		}
	}
}
