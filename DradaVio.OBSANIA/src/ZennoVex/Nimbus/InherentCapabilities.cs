using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using Ivi.DCPwr;
using Ivi.Driver;

namespace ZennoVex.Nimbus
{
	/// <summary>
	/// The IVI inherent capabilities (operation, identity, utility) as the framework implements
	/// them for every driver.
	/// </summary>
	internal sealed class InherentCapabilities
	{
		private readonly Driver _driver;

		internal InherentCapabilities(Driver driver)
		{
			_driver = driver;
		}

		private SessionInfo Session
		{
			get { return _driver.SessionState; }
		}

		internal IIviDriverOperation DriverOperation
		{
			get { return (IIviDriverOperation)_driver; }
		}

		internal IIviDriverIdentity Identity
		{
			get { return (IIviDriverIdentity)_driver; }
		}

		internal IIviDriverUtility Utility
		{
			get { return (IIviDriverUtility)_driver; }
		}

		#region Operation

		/// <summary>
		/// The session is opened from a resource name, not from a configuration store, so there is
		/// no logical name.
		/// </summary>
		internal string LogicalName
		{
			get { return string.Empty; }
		}

		internal string IOResourceDescriptor
		{
			get { return _driver.ResourceName; }
		}

		internal bool Cache
		{
			get { return Session.InitOptions.CacheEnabled; }
			set { Session.InitOptions.CacheEnabled = value; }
		}

		internal bool QueryInstrumentStatus
		{
			get { return Session.InitOptions.QueryInstrumentStatusEnabled; }
			set { Session.InitOptions.QueryInstrumentStatusEnabled = value; }
		}

		internal bool RangeCheck
		{
			get { return Session.InitOptions.RangeCheckingEnabled; }
			set { Session.InitOptions.RangeCheckingEnabled = value; }
		}

		/// <summary>
		/// Simulation can be switched on at any time; it can be switched off only when an I/O
		/// session to the instrument is open.
		/// </summary>
		internal bool Simulate
		{
			get { return Session.InitOptions.SimulationEnabled; }
			set
			{
				if (!value && !_driver.IsMessageBasedIOSession)
					throw new InvalidOperationException(NclResources.OperationNotAvailableInSimulationMode);
				Session.InitOptions.SimulationEnabled = value;
			}
		}

		internal string DriverSetup
		{
			get { return Session.InitOptions.DriverSetup; }
		}

		/// <summary>
		/// The driver does no interchangeability checking, so there is nothing to reset.
		/// </summary>
		internal void ResetInterchangeCheck()
		{
		}

		internal void InvalidateAllAttributes()
		{
			_driver.InvalidateAllCacheEntries();
		}

		/// <summary>
		/// Closes the instrument session and ends the driver; later calls throw
		/// ObjectDisposedException.
		/// </summary>
		internal void Close()
		{
			try
			{
				_driver.CallCleanupUnmanagedResources();
			}
			finally
			{
				_driver.CloseSession();
				_driver.MarkDisposed();
			}
		}

		#endregion

		#region Identity

		internal string Description
		{
			get { return Vendor + " " + Identifier + " IVI.NET instrument driver"; }
		}

		internal string Revision
		{
			get { return _driver.GetType().Assembly.GetName().Version.ToString(); }
		}

		/// <summary>
		/// The first part of the driver's namespace.
		/// </summary>
		internal string Vendor
		{
			get { return _driver.GetType().Namespace.Split('.')[0]; }
		}

		internal string Identifier
		{
			get { return _driver.GetType().Name; }
		}

		internal string InstrumentManufacturer
		{
			get { return Session.InstrumentManufacturer; }
		}

		internal string InstrumentModel
		{
			get { return Session.InstrumentModel; }
		}

		internal string InstrumentFirmwareRevision
		{
			get { return Session.InstrumentFirmwareRevision; }
		}

		internal int SpecificationMajorVersion
		{
			get { return 1; }
		}

		internal int SpecificationMinorVersion
		{
			get { return 0; }
		}

		/// <summary>
		/// The IVI class capability groups of the class interfaces the driver implements.
		/// </summary>
		internal string[] GetGroupCapabilities()
		{
			var groups = new List<string>();
			if (_driver is IIviDCPwr)
			{
				groups.Add("IviDCPwrBase");
				groups.Add("IviDCPwrMeasurement");
			}
			if (_driver is IIviDCPwrTrigger)
				groups.Add("IviDCPwrTrigger");
			return groups.ToArray();
		}

		#endregion

		#region Utility

		/// <summary>
		/// Reads one entry of the instrument's error queue; simulated sessions report no error.
		/// </summary>
		internal ErrorQueryResult ErrorQuery()
		{
			if (Session.InitOptions.SimulationEnabled)
				return new ErrorQueryResult(0, NclResources.ErrorQueryNoError);
			return _driver.QueryInstrumentError();
		}

		/// <summary>
		/// Runs the instrument's self-test (*TST?, 0 means passed); simulated sessions pass.
		/// </summary>
		internal SelfTestResult SelfTest()
		{
			if (Session.InitOptions.SimulationEnabled)
				return new SelfTestResult(0, NclResources.SelfTestPassed);
			int code;
			_driver.IOSession.FormattedIO.PrintfAndFlush("*TST?\n");
			string reply = _driver.IOSession.FormattedIO.ReadLine().Trim();
			if (!int.TryParse(reply, NumberStyles.Integer, CultureInfo.InvariantCulture, out code))
				throw ErrorService.UnexpectedResponse(NclResources.SelfTestParseError + " " + reply);
			return new SelfTestResult(code, code == 0 ? NclResources.SelfTestPassed : string.Format(CultureInfo.CurrentCulture, "Self-test failed with code {0}.", code));
		}

		/// <summary>
		/// Resets the instrument; the driver has no user defaults of its own to apply after it.
		/// </summary>
		internal void ResetWithDefaults()
		{
			_driver.ResetInstrument();
		}

		internal IIviDriverLock Lock()
		{
			return (IIviDriverLock)_driver.EnterLock(Timeout.Infinite);
		}

		/// <summary>
		/// Waits at most maxTime for the driver lock; throws MaxTimeExceededException after that.
		/// </summary>
		internal IIviDriverLock Lock(PrecisionTimeSpan maxTime)
		{
			return (IIviDriverLock)_driver.EnterLock((int)Math.Min(int.MaxValue, Math.Max(0, maxTime.TotalMilliseconds)));
		}

		#endregion
	}
}
