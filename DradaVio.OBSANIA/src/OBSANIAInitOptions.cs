using System;
using System.Collections.Generic;
using System.Reflection;
using ZennoVex.Nimbus;

namespace DradaVio.OBSANIA
{
	/// <summary>
	/// The init options of an OBSANIA session, with the simulation defaults of the driver's
	/// members taken from their Simulation attributes.
	/// </summary>
	internal sealed class OBSANIAInitOptions : InitOptions
	{
		private Dictionary<string, SimulationAttribute> _simulationData;

		/// <summary>
		/// The Simulation attributes of the OBSANIA members, by member name (the name after the
		/// interface prefix, e.g. "DeviceClass").
		/// </summary>
		internal IDictionary<string, SimulationAttribute> CurrentSimulationData
		{
			get
			{
				if (_simulationData == null)
				{
					var data = new Dictionary<string, SimulationAttribute>();
					const BindingFlags memberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
					foreach (Type type in new[] { typeof(OBSANIA), typeof(OBSANIAOutputChannel) })
						foreach (MemberInfo member in type.GetMembers(memberFlags))
							foreach (SimulationAttribute attribute in member.GetCustomAttributes(typeof(SimulationAttribute), false))
							{
								string name = member.Name.Substring(member.Name.LastIndexOf('.') + 1);
								if (!data.ContainsKey(name))
									data.Add(name, attribute);
							}
					_simulationData = data;
				}
				return _simulationData;
			}
		}

		/// <summary>
		/// Gives the simulated value of the named member: the Default of its Simulation attribute,
		/// which must have the given mode. isMethod tells a method from a property.
		/// </summary>
		internal string MapSimulationValue(string memberName, object mode, bool isMethod, IDictionary<string, SimulationAttribute> simulationData)
		{
			SimulationAttribute attribute;
			if (!simulationData.TryGetValue(memberName, out attribute) || !attribute.Mode.Equals(mode) || attribute.Default == null)
				throw new InvalidOperationException(string.Format(isMethod ? NclResources.CouldNotCreateCacheKeyForMethod : NclResources.CouldNotCreateCacheKeyForProperty, memberName) + " " + NclResources.SimulationDefaultValueShouldBeSpecified);
			return attribute.Default;
		}
	}
}
