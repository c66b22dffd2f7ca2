using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using Ivi.Driver;
using Ivi.Visa;

namespace ZennoVex.Nimbus
{
	/// <summary>
	/// Base of the driver and of its repeated capabilities: everything a member body uses to lock
	/// the session, check it is open, reach the instrument, keep simulated values and poll errors.
	/// </summary>
	public abstract class DriverNode
	{
		internal DriverNode()
		{
		}

		/// <summary>
		/// The driver this node belongs to.
		/// </summary>
		internal Driver Root { get; set; }

		/// <summary>
		/// The node that created this one; null for the driver.
		/// </summary>
		internal DriverNode Parent { get; set; }

		/// <summary>
		/// The path of this node below the driver, used in cache keys ("" for the driver).
		/// </summary>
		internal virtual string InstancePath
		{
			get { return string.Empty; }
		}

		internal SessionInfo Session
		{
			get { return Root.SessionState; }
		}

		/// <summary>
		/// The instrument's VISA session; null in simulation.
		/// </summary>
		internal IMessageBasedSession IO
		{
			get { return Root.IOSession; }
		}

		/// <summary>
		/// Takes the driver lock; disposing the result releases it. The lock is re-entrant.
		/// </summary>
		internal IDisposable AcquireLock()
		{
			return Root.EnterLock(Root.LockTimeoutMilliseconds);
		}

		/// <summary>
		/// Throws ObjectDisposedException once the driver has been closed.
		/// </summary>
		internal void CheckDisposed()
		{
			if (Root == null || Root.IsDisposed)
				throw new ObjectDisposedException(Root == null ? GetType().Name : Root.GetType().Name);
		}

		/// <summary>
		/// When QueryInstrumentStatus is on and the session is not simulated, reads the
		/// instrument's error queue and throws the error it reports.
		/// </summary>
		internal void PollInstrumentErrors()
		{
			InitOptions options = Session.InitOptions;
			if (options.SimulationEnabled || !options.QueryInstrumentStatusEnabled || IO == null)
				return;
			ErrorQueryResult error = Root.QueryInstrumentError();
			if (error.Code != 0)
				throw new ErrorException(error.Code, error.Message);
		}

		/// <summary>
		/// Gets the value stored for the calling member of this node.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal bool GetCacheValue(out object value)
		{
			return Root.Cache.TryGetValue(CacheKey(new StackFrame(1, false).GetMethod()), out value);
		}

		/// <summary>
		/// Stores the value for the calling member of this node.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void UpdateCacheValue(object value)
		{
			Root.Cache[CacheKey(new StackFrame(1, false).GetMethod())] = value;
		}

		/// <summary>
		/// The driver seen through one of its interfaces.
		/// </summary>
		internal T PrimaryRoot<T>()
		{
			return (T)(object)Root;
		}

		/// <summary>
		/// True when the two values differ by no more than a relative 1e-12 (or 1e-12 near zero).
		/// </summary>
		internal static bool AlmostEqual(double a, double b)
		{
			if (a == b)
				return true;
			double tolerance = 1e-12 * Math.Max(1.0, Math.Max(Math.Abs(a), Math.Abs(b)));
			return Math.Abs(a - b) <= tolerance;
		}

		/// <summary>
		/// The key of a member of this node: node path, declaring type and member name. A getter
		/// and a setter ("get_X"/"set_X") share the key of property X. Explicit implementations keep
		/// their interface prefix, so X of two interfaces are kept apart.
		/// </summary>
		private string CacheKey(MethodBase method)
		{
			if (method == null)
				throw new InvalidOperationException(string.Format(NclResources.CouldNotCreateCacheKeyForMethod, "?"));
			string name = method.Name;
			int dot = name.LastIndexOf('.');
			string member = name.Substring(dot + 1);
			if (member.StartsWith("get_", StringComparison.Ordinal) || member.StartsWith("set_", StringComparison.Ordinal))
				member = member.Substring(4);
			return InstancePath + "|" + method.DeclaringType.FullName + "|" + name.Substring(0, dot + 1) + member;
		}
	}
}
