using System;

namespace ZennoVex.Nimbus
{
	/// <summary>
	/// Thrown when a Nimbus attribute of type T fails validation against the driver.
	/// </summary>
	internal sealed class DriverAttributeValidationException<T> : Exception
		where T : Attribute
	{
		public DriverAttributeValidationException(string details)
			: base(string.Format(NclResources.AttributeValidationFailedWithDetails, details))
		{
		}
	}
}
