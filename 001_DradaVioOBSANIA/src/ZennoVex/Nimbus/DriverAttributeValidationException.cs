using System;

namespace ZennoVex.Nimbus
{
	/// <summary>
	/// Thrown when a Nimbus attribute of type T fails validation against the driver.
	/// </summary>
	internal sealed class DriverAttributeValidationException<T> : Exception
		where T : Attribute
	{
		public DriverAttributeValidationException()
			: base(NclResources.AttributeValidationFailed)
		{
		}

		public DriverAttributeValidationException(string details)
			: base(string.Format(NclResources.AttributeValidationFailedWithDetails, details))
		{
		}

		/// <summary>
		/// The attribute type that failed.
		/// </summary>
		public Type AttributeType
		{
			get { return typeof(T); }
		}
	}
}
