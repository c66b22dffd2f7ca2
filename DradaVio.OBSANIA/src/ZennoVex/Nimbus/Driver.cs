using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using Ivi.Driver;
using Ivi.Visa;

namespace ZennoVex.Nimbus
{
	/// <summary>
	/// Base of an instrument driver: opens the session named by the caller (or simulates it),
	/// runs the start-up sequence, and holds the lock, the simulation cache, the repeated
	/// capabilities and the inherent IVI capabilities.
	/// </summary>
	public abstract class Driver : DriverNode, IDisposable, IServiceProvider
	{
		private static readonly HashSet<Type> ValidatedDrivers = new HashSet<Type>();

		private readonly object _syncRoot = new object();
		private SessionInfo _session;
		private IMessageBasedSession _io;
		private bool _disposed;

		protected Driver()
		{
			Root = this;
			Cache = new Dictionary<string, object>();
			LockTimeoutMilliseconds = Timeout.Infinite;
			DefaultImplementation = new DefaultImplementation(this);
			DriverInfo = new DriverInfo(this);
			CollectionStyleRepCaps = new RepCapCollections(this);
		}

		internal event EventHandler<WarningEventArgs> Warning;

		internal event EventHandler<CoercionEventArgs> Coercion;

		internal event EventHandler<InterchangeCheckWarningEventArgs> InterchangeCheckWarning;

		internal DefaultImplementation DefaultImplementation { get; private set; }

		internal DriverInfo DriverInfo { get; private set; }

		/// <summary>
		/// The collections of the collection-style repeated capabilities, by repeated capability
		/// class.
		/// </summary>
		internal RepCapCollections CollectionStyleRepCaps { get; private set; }

		/// <summary>
		/// True when the driver talks to the instrument through a message-based VISA session.
		/// </summary>
		internal bool IsMessageBasedIOSession
		{
			get { return _io != null; }
		}

		internal SessionInfo SessionState
		{
			get { return _session; }
		}

		internal IMessageBasedSession IOSession
		{
			get { return _io; }
		}

		internal bool IsDisposed
		{
			get { return _disposed; }
		}

		internal string ResourceName { get; private set; }

		internal int LockTimeoutMilliseconds { get; private set; }

		/// <summary>
		/// Simulated and cached values, by member and repeated capability instance.
		/// </summary>
		internal Dictionary<string, object> Cache { get; private set; }

		/// <summary>
		/// Opens the driver session. The option string sets Simulate, Cache, RangeCheck,
		/// QueryInstrumentStatus and DriverSetup; DriverSetup
		/// entries go to ProcessCustomDriverSetupOption. Simulated sessions do no
		/// I/O. Otherwise the VISA session is opened (openTimeout), given the I/O timeout, and
		/// InitializeIO, InitializeIdentification, CheckInstrumentSupported (on idQuery) and Reset
		/// (on reset) run in that order; on failure the session is closed again.
		/// </summary>
		protected void Initialize(string resourceName, bool idQuery, bool reset, string options, LockType lockType, string accessKey, int openTimeoutMilliseconds, int ioTimeoutMilliseconds, int lockTimeoutMilliseconds)
		{
			ValidateDriverAttributes(GetType());
			ResourceName = resourceName ?? string.Empty;
			LockTimeoutMilliseconds = lockTimeoutMilliseconds;

			InitOptions initOptions = CreateInitOptions();
			initOptions.Parse(options, ProcessCustomDriverSetupOption);
			_session = new SessionInfo(initOptions);

			if (initOptions.SimulationEnabled)
			{
				_session.InstrumentManufacturer = DefaultImplementation.Inherent.Vendor;
				_session.InstrumentModel = DefaultModel();
				_session.InstrumentSerialNumber = "Simulated";
				_session.InstrumentFirmwareRevision = "Simulated";
				if (reset)
					ResetInstrument();
				return;
			}

			try
			{
				IVisaSession visa;
				try
				{
					visa = GlobalResourceManager.Open(ResourceName, openTimeoutMilliseconds);
				}
				catch (VisaException e)
				{
					throw new Ivi.Driver.IOException(string.Format(CultureInfo.CurrentCulture, NclResources.FailedToCreateVisaSession, ResourceName), e);
				}
				_io = visa as IMessageBasedSession;
				if (_io == null)
				{
					visa.Dispose();
					throw new Ivi.Driver.IOException(string.Format(CultureInfo.CurrentCulture, NclResources.FailedToCreateVisaSession, ResourceName), null);
				}
				_io.TimeoutMilliseconds = ioTimeoutMilliseconds;
				InitializeIO();
				InitializeIdentification();
				if (idQuery)
					CheckInstrumentSupported(idQuery);
				if (reset)
					ResetInstrument();
			}
			catch
			{
				CloseSession();
				throw;
			}
		}

		/// <summary>
		/// Prepares the I/O session after it is opened: clears the instrument's input and output.
		/// </summary>
		protected virtual void InitializeIO()
		{
			_io.Clear();
		}

		/// <summary>
		/// Reads the instrument's identity into the session.
		/// </summary>
		protected virtual void InitializeIdentification()
		{
		}

		/// <summary>
		/// Throws IdQueryFailedException unless the instrument model is one the driver lists in
		/// its InstrumentModelsAttribute.
		/// </summary>
		internal virtual void CheckInstrumentSupported(bool idQuery)
		{
			if (idQuery && Array.IndexOf(SupportedModels(), _session.InstrumentModel) < 0)
				throw ErrorService.IdQuery();
		}

		/// <summary>
		/// Tells whether the instrument belongs to the family. The default knows no families.
		/// </summary>
		protected virtual bool InstrumentInFamily(string family)
		{
			return false;
		}

		/// <summary>
		/// Handles a DriverSetup entry the framework does not know. The default ignores it.
		/// </summary>
		internal virtual void ProcessCustomDriverSetupOption(string name, string value)
		{
		}

		/// <summary>
		/// Releases what the driver holds besides the I/O session; runs once, on Close.
		/// </summary>
		protected virtual void CleanupUnmanagedResources()
		{
		}

		/// <summary>
		/// Puts the driver's own state back after the instrument is reset. The default has no state
		/// to put back.
		/// </summary>
		protected virtual void ResetObjectState()
		{
		}

		/// <summary>
		/// Forgets every simulated and cached value.
		/// </summary>
		internal void InvalidateAllCacheEntries()
		{
			Cache.Clear();
		}

		/// <summary>
		/// Closes the session; later calls throw ObjectDisposedException.
		/// </summary>
		public void Dispose()
		{
			using (AcquireLock())
			{
				if (!_disposed)
					DefaultImplementation.Inherent.Close();
			}
		}

		object IServiceProvider.GetService(Type serviceType)
		{
			return serviceType != null && serviceType.IsInstanceOfType(this) ? this : null;
		}

		internal IDisposable EnterLock(int timeoutMilliseconds)
		{
			if (!Monitor.TryEnter(_syncRoot, timeoutMilliseconds))
				throw new MaxTimeExceededException(string.Format("The driver lock was not acquired within {0} ms.", timeoutMilliseconds));
			return new DriverLock(_syncRoot);
		}

		/// <summary>
		/// Reads one entry of the instrument's error queue: SYST:ERR? answers code,"message"
		/// with code 0 for no error.
		/// </summary>
		internal ErrorQueryResult QueryInstrumentError()
		{
			_io.FormattedIO.PrintfAndFlush("SYST:ERR?\n");
			string reply = _io.FormattedIO.ReadLine().Trim();
			int comma = reply.IndexOf(',');
			int code;
			if (comma <= 0 || !int.TryParse(reply.Substring(0, comma).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out code))
				throw ErrorService.UnexpectedResponse(NclResources.ErrorQueryParseError + " " + reply);
			return new ErrorQueryResult(code, reply.Substring(comma + 1).Trim().Trim('"'));
		}

		internal void ResetInstrument()
		{
			((IIviDriverUtility)this).Reset();
		}

		internal void CloseSession()
		{
			if (_io != null)
			{
				_io.Dispose();
				_io = null;
			}
		}

		internal void MarkDisposed()
		{
			_disposed = true;
		}

		internal void CallCleanupUnmanagedResources()
		{
			CleanupUnmanagedResources();
		}

		internal string[] SupportedModels()
		{
			var models = new List<string>();
			foreach (Type type in GetType().Assembly.GetTypes())
				foreach (InstrumentModelsAttribute attribute in type.GetCustomAttributes(typeof(InstrumentModelsAttribute), false))
					models.AddRange(attribute.Models);
			return models.ToArray();
		}

		private string DefaultModel()
		{
			string[] models = SupportedModels();
			if (models.Length == 0)
				throw new DriverAttributeValidationException<InstrumentModelsAttribute>(NclResources.NoInstrumentModelDeclarationsFound);
			return models[0];
		}

		/// <summary>
		/// The driver's init options: the class named after the driver with "InitOptions" appended,
		/// when the driver assembly has one.
		/// </summary>
		private InitOptions CreateInitOptions()
		{
			Type type = GetType().Assembly.GetType(GetType().FullName + "InitOptions");
			if (type == null || !typeof(InitOptions).IsAssignableFrom(type))
				return new InitOptions();
			return (InitOptions)Activator.CreateInstance(type, true);
		}

		/// <summary>
		/// Validates the Nimbus attributes of the driver assembly once per driver type.
		/// </summary>
		private static void ValidateDriverAttributes(Type driverType)
		{
			lock (ValidatedDrivers)
			{
				if (ValidatedDrivers.Contains(driverType))
					return;
				foreach (Type type in driverType.Assembly.GetTypes())
				{
					foreach (NimbusAttribute attribute in type.GetCustomAttributes(typeof(NimbusAttribute), false))
					{
						attribute.Validate();
						string message, resolution;
						if (!attribute.TryValidate(type, out message, out resolution))
							throw new DriverAttributeValidationException<NimbusAttribute>(resolution.Length > 0 ? message + Environment.NewLine + resolution : message);
					}
				}
				ValidatedDrivers.Add(driverType);
			}
		}

		private sealed class DriverLock : IIviDriverLock
		{
			private object _syncRoot;

			internal DriverLock(object syncRoot)
			{
				_syncRoot = syncRoot;
			}

			public void Unlock()
			{
				object syncRoot = Interlocked.Exchange(ref _syncRoot, null);
				if (syncRoot != null)
					Monitor.Exit(syncRoot);
			}

			public void Dispose()
			{
				Unlock();
			}
		}
	}

	/// <summary>
	/// Facts about the driver class.
	/// </summary>
	internal sealed class DriverInfo
	{
		private readonly Driver _driver;

		internal DriverInfo(Driver driver)
		{
			_driver = driver;
		}

		/// <summary>
		/// True when the driver implements the IVI utility Reset.
		/// </summary>
		internal bool ResetSupported
		{
			get { return _driver is IIviDriverUtility; }
		}
	}

	/// <summary>
	/// The framework's implementations the driver forwards to.
	/// </summary>
	internal sealed class DefaultImplementation
	{
		internal DefaultImplementation(Driver driver)
		{
			Inherent = new InherentCapabilities(driver);
		}

		internal InherentCapabilities Inherent { get; private set; }
	}
}
