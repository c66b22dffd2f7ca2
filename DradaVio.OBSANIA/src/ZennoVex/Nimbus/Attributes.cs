using System;
using System.Collections.Generic;

namespace ZennoVex.Nimbus
{
	/// <summary>
	/// How a simulated member answers: with the last value written, or always with its Default.
	/// </summary>
	internal enum SimulationMode
	{
		LastValue = 0,
		ConstantValue = 1
	}

	/// <summary>
	/// Marks a driver property. Lock tells whether the accessors run under the driver lock, and
	/// SuppressPollInstrumentErrors whether they skip the instrument error poll.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	internal sealed class DriverPropertyAttribute : NimbusAttribute
	{
		public DriverPropertyAttribute()
		{
			Lock = true;
		}

		public bool Lock { get; set; }

		public bool SuppressPollInstrumentErrors { get; set; }
	}

	/// <summary>
	/// Marks a driver method; same options as DriverPropertyAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	internal sealed class DriverMethodAttribute : NimbusAttribute
	{
		public DriverMethodAttribute()
		{
			Lock = true;
		}

		public bool Lock { get; set; }

		public bool SuppressPollInstrumentErrors { get; set; }
	}

	/// <summary>
	/// Marks a driver event; same options as DriverPropertyAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Event, AllowMultiple = false)]
	internal sealed class DriverEventAttribute : NimbusAttribute
	{
		public DriverEventAttribute()
		{
			Lock = true;
		}

		public bool Lock { get; set; }

		public bool SuppressPollInstrumentErrors { get; set; }
	}

	/// <summary>
	/// Marks a member body written out in full (lock, disposal check, simulation branch, I/O,
	/// error poll) rather than left to the framework.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event, AllowMultiple = false)]
	internal sealed class NimbusCompilerModifiedAttribute : NimbusAttribute
	{
	}

	/// <summary>
	/// The simulated behaviour of a member: its mode and its Default as text.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = true)]
	internal sealed class SimulationAttribute : NimbusAttribute
	{
		public SimulationAttribute(SimulationMode mode)
			: this(mode, new string[] { })
		{
		}

		public SimulationAttribute(SimulationMode mode, string[] models)
		{
			Mode = mode;
		}

		public SimulationMode Mode { get; private set; }

		public string Default { get; set; }
	}

	/// <summary>
	/// The instrument's text for an enum member; AdditionalResponses lists other replies that
	/// mean the same member.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	internal sealed class CommandAttribute : NimbusAttribute
	{
		public CommandAttribute(string command)
		{
			Command = command;
		}

		public string Command { get; private set; }

		public string AdditionalResponses { get; set; }
	}

	/// <summary>
	/// The allowed range of a numeric member when range checking is enabled.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter, AllowMultiple = false)]
	internal sealed class RangeCheckMinMaxAttribute : NimbusAttribute
	{
		public RangeCheckMinMaxAttribute(double min, double max)
			: this(min, max, new string[] { })
		{
		}

		public RangeCheckMinMaxAttribute(double min, double max, string[] models)
		{
			Min = min;
			Max = max;
			Models = models ?? new string[] { };
			MinInclusive = true;
			MaxInclusive = true;
		}

		/// <summary>
		/// The models the range applies to; an empty list applies to every model.
		/// </summary>
		public string[] Models { get; private set; }

		public double Min { get; private set; }

		public double Max { get; private set; }

		public bool MinInclusive { get; set; }

		public bool MaxInclusive { get; set; }
	}

	/// <summary>
	/// The physical names of a repeated capability, separated by commas (e.g. "CH1,CH2").
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	internal sealed class PhysicalNamesAttribute : NimbusAttribute
	{
		public PhysicalNamesAttribute(string names)
		{
			Names = names;
		}

		public string Names { get; private set; }

		public bool UseQualifiedNames { get; set; }

		internal string[] GetNames()
		{
			var names = new List<string>();
			foreach (string name in (Names ?? string.Empty).Split(','))
				if (name.Trim().Length > 0)
					names.Add(name.Trim());
			return names.ToArray();
		}

		internal override bool TryValidate(Type target, out string message, out string resolution)
		{
			resolution = string.Empty;
			if (GetNames().Length > 0)
			{
				message = string.Empty;
				return true;
			}
			message = NclResources.EmptyPhysicalNamesListInPhysicalNamesAttribute;
			return false;
		}
	}

	/// <summary>
	/// Allows null for a parameter (a repeated capability selector: null selects the first
	/// instance).
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
	internal sealed class NullAllowedAttribute : NimbusAttribute
	{
	}

	/// <summary>
	/// The instrument models the driver supports; the first one is the model simulated by default.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	internal sealed class InstrumentModelsAttribute : NimbusAttribute
	{
		public InstrumentModelsAttribute(params string[] models)
		{
			Models = models ?? new string[] { };
		}

		public string[] Models { get; private set; }

		internal override bool TryValidate(Type target, out string message, out string resolution)
		{
			resolution = string.Empty;
			message = string.Empty;
			if (Models.Length == 0)
			{
				message = NclResources.NoInstrumentModelDeclarationsFound;
				return false;
			}
			var seen = new HashSet<string>();
			foreach (string model in Models)
			{
				if (!seen.Add(model))
				{
					message = NclResources.DuplicateModelsInInstrumentModelsAttributes;
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Marks the class that lists the instrument families: a const string per family and a
	/// static string[] field named family + "Members" with its models.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	internal sealed class InstrumentFamiliesAttribute : NimbusAttribute
	{
	}
}
