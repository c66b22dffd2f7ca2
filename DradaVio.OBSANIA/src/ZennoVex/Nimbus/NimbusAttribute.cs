using System;
using System.Reflection;

namespace ZennoVex.Nimbus
{
	/// <summary>
	/// This class represents the base class for all Nimbus attribute classes.
	/// All Nimbus attribute classes are valid by default.
	/// </summary>
	internal abstract class NimbusAttribute : Attribute
	{
		/// <summary>
		/// Validates the specific Nimbus attribute against target environment and applies validation policy.
		/// This method is defined as internal so that it cannot be called by third-party code. 
		/// This thwarts user efforts to use this template as a base for defining their own Nimbus 
		/// attribute classes for Nimbus class library classes.
		/// </summary>
		internal void Validate()
		{
			// On success both texts are discarded. They are only read after a false return.
			string message, resolution;
			// The target is the assembly that declares this attribute's runtime type (for a
			// subclass, that subclass's assembly), not the element the attribute is applied to. Of
			// the overloads below, only the Assembly one is reached from this method. On a false
			// return, resolution must not be null, because its Length is read below. An empty
			// resolution leaves the message as it is; otherwise the resolution goes on its own
			// line. For example, "X" and "Y" become "X" + NewLine + "Y".
			if (TryValidate(GetType().Assembly, out message, out resolution))
				return;
				
			// Failed validation.  Create a message to display and throw a custom exception.
			if (resolution.Length > 0)
				throw new DriverAttributeValidationException<NimbusAttribute>(message + Environment.NewLine + resolution);
			else
				throw new DriverAttributeValidationException<NimbusAttribute>(message);
		}

		/// <summary>
		/// A virtual function for validating attributes against a target assembly.
		/// Descendants should override this method if they target an assembly.
		/// </summary>
		/// <param name="target">The assembly to be validated against.</param>
		/// <param name="message">The message to be displayed if validation fails.</param>
		/// <param name="resolution">The exception resolution message to be displayed if validation fails.</param>
		/// <returns>
		/// true if the Nimbus attribute is valid for the target environment.
		/// false otherwise
		/// </returns>
		internal virtual bool TryValidate(
							Assembly	target, 
							out string message,
							out string resolution)
		{
			// Assume the attribute is not meant to validate an assembly.
			// This method is defined as virtual to allow overriding.
			message = string.Empty;
			// Use empty rather than null here, and keep that convention in overrides, because
			// Validate reads resolution.Length whenever false is returned.
			resolution = string.Empty;
			// Returning true is what makes every attribute pass by default. Validate then returns
			// without looking at message or resolution.
			return true;
		}

		/// <summary>
		/// A virtual function for validating attributes against a target type.
		/// Validates against any type like class, struct, interface, or enum. 
		/// Descendants should override this method if they target a type.
		/// </summary>
		/// <param name="target">The type to be validated against.</param>
		/// <param name="message">The message to be displayed if validation fails.</param>
		/// <param name="resolution">The exception resolution message to be displayed if validation fails.</param>
		/// <returns>
		/// true if the Nimbus attribute is valid for the target environment.
		/// false otherwise
		/// </returns>
		internal virtual bool TryValidate(
							Type		target, 
							out string message,
							out string resolution)
		{
			// Assume the attribute is not meant to validate a type.
			// This method is defined as virtual to allow overriding.
			message = string.Empty;
			resolution = string.Empty;
			// Same default as the assembly overload: empty texts and a pass.
			return true;
		}

		/// <summary>
		/// A virtual function for validating attributes against a target method.
		/// Validates against methods found on classes, structs, and enums. 
		/// Constructors are considered methods by this framework as well.
		/// Descendants should override this method if they target a method.
		/// </summary>
		/// <param name="target">The MethodInfo to be validated against.</param>
		/// <param name="message">The message to be displayed if validation fails.</param>
		/// <param name="resolution">The exception resolution message to be displayed if validation fails.</param>
		/// <returns>
		/// true if the Nimbus attribute is valid for the target environment.
		/// false otherwise
		/// </returns>
		internal virtual bool TryValidate(
							MethodInfo	target, 
							out string message,
							out string resolution)
		{
			// Assume the attribute is not meant to validate a method.
			// This method is defined as virtual to allow overriding.
			message = string.Empty;
			// An override that fails should still assign a non-null resolution, for the same
			// reason as in the assembly overload.
			resolution = string.Empty;
			// Same default as the assembly overload: empty texts and a pass.
			return true;
		}

		/// <summary>
		/// A virtual function for validating attributes against a target property.
		/// Validates against properties found on classes and structs. 
		/// Descendants should override this method if they target a property.
		/// </summary>
		/// <param name="target">The PropertyInfo to be validated against.</param>
		/// <param name="message">The message to be displayed if validation fails.</param>
		/// <param name="resolution">The exception resolution message to be displayed if validation fails.</param>
		/// <returns>
		/// true if the Nimbus attribute is valid for the target environment.
		/// false otherwise
		/// </returns>
		internal virtual bool TryValidate(
							PropertyInfo	target, 
							out string message,
							out string resolution)
		{
			// Assume the attribute is not meant to validate a property.
			// This method is defined as virtual to allow overriding.
			message = string.Empty;
			resolution = string.Empty;
			// Same default as the assembly overload: empty texts and a pass.
			return true;
		}

		/// <summary>
		/// A virtual function for validating attributes against a target event.
		/// Validates against events found on classes and structs. 
		/// Descendants should override this method if they target an event.
		/// </summary>
		/// <param name="target">The EventInfo object to be validated against.</param>
		/// <param name="message">The message to be displayed if validation fails.</param>
		/// <param name="resolution">The exception resolution message to be displayed if validation fails.</param>
		/// <returns>
		/// true if the Nimbus attribute is valid for the target environment.
		/// false otherwise
		/// </returns>
		internal virtual bool TryValidate(
							EventInfo	target, 
							out string message,
							out string resolution)
		{
			// Assume the attribute is not meant to validate an event.
			// This method is defined as virtual to allow overriding.
			message = string.Empty;
			resolution = string.Empty;
			// Same default as the assembly overload: empty texts and a pass.
			return true;
		}

		/// <summary>
		/// A virtual function for validating attributes against a target field.
		/// Validates against fields found on classes, structs, and enums. 
		/// Descendants should override this method if they target a field.
		/// </summary>
		/// <param name="target">The FieldInfo object to be validated against.</param>
		/// <param name="message">The message to be displayed if validation fails.</param>
		/// <param name="resolution">The exception resolution message to be displayed if validation fails.</param>
		/// <returns>
		/// true if the Nimbus attribute is valid for the target environment.
		/// false otherwise
		/// </returns>
		internal virtual bool TryValidate(
							FieldInfo	target, 
							out string message,
							out string resolution)
		{
			// Assume the attribute is not meant to validate a field.
			// This method is defined as virtual to allow overriding.
			message = string.Empty;
			resolution = string.Empty;
			// Same default as the assembly overload: empty texts and a pass.
			return true;
		}

		/// <summary>
		/// A virtual function for validating attributes against a target parameter.
		/// Validates against method, constructor, property, and event parameters. 
		/// Descendants should override this method if they target a parameter.
		/// </summary>
		/// <param name="target">The ParameterInfo object to be validated against.</param>
		/// <param name="message">The message to be displayed if validation fails.</param>
		/// <param name="resolution">The exception resolution message to be displayed if validation fails.</param>
		/// <returns>
		/// true if the Nimbus attribute is valid for the target environment.
		/// false otherwise
		/// </returns>
		internal virtual bool TryValidate(
							ParameterInfo	target, 
							out string message,
							out string resolution)
		{
			// Assume the attribute is not meant to validate a parameter.
			// This method is defined as virtual to allow overriding.
			message = string.Empty;
			resolution = string.Empty;
			// Same default as the assembly overload: empty texts and a pass.
			return true;
		}
	}
}
