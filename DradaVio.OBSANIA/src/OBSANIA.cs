/*
 * Implements an IVI DC power driver on top of the ZennoVex.Nimbus Driver base class, for
 * instruments whose *IDN? model field starts with "PSI ", "PSB ", "PS ", "PSBE " or "ELR ".
 * Construction hands the resource name and options to the base Initialize. The overrides here set
 * up the VISA socket session, read the identity strings, check the model prefix and switch the
 * instrument to remote control. Most members take the driver lock, check for disposal, and then
 * either forward to DefaultImplementation.Inherent or send their own text commands and poll for
 * errors. Facet properties such as System, Status and Output return this same object, so every
 * facet shares one session, lock and cache. Members that reach the instrument first check
 * SimulationEnabled and then throw, skip the I/O, or return a configured simulation value.
 */
namespace DradaVio.OBSANIA
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Runtime;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization.Json;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Runtime.Versioning;
    using System.Security.Permissions;
    using Ivi.Driver;
    using Ivi.DCPwr;
    using Ivi.Visa;
    using ZennoVex.Nimbus;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public sealed partial class OBSANIA : ZennoVex.Nimbus.Driver,
        DradaVio.OBSANIA.IOBSANIA,
        DradaVio.OBSANIA.IOBSANIACommunication,
        DradaVio.OBSANIA.IOBSANIACommunicationCan,
        DradaVio.OBSANIA.IOBSANIACommunicationLan,
        DradaVio.OBSANIA.IOBSANIACommunicationProfibus,
        DradaVio.OBSANIA.IOBSANIAFunctionGenerator,
        DradaVio.OBSANIA.IOBSANIAFunctionGeneratorArbitrary,
        DradaVio.OBSANIA.IOBSANIAFunctionGeneratorAutomotive,
        DradaVio.OBSANIA.IOBSANIAFunctionGeneratorBatteryTest,
        DradaVio.OBSANIA.IOBSANIAFunctionGeneratorMPP,
        DradaVio.OBSANIA.IOBSANIAFunctionGeneratorMPPMPP4,
        DradaVio.OBSANIA.IOBSANIAFunctionGeneratorPV,
        DradaVio.OBSANIA.IOBSANIAFunctionGeneratorPVDataRecording,
        DradaVio.OBSANIA.IOBSANIAFunctionGeneratorPVDayTrend,
        DradaVio.OBSANIA.IOBSANIAFunctionGeneratorPVMpp,
        DradaVio.OBSANIA.IOBSANIAFunctionGeneratorPVPanelParameters,
        DradaVio.OBSANIA.IOBSANIAFunctionGeneratorXY,
        DradaVio.OBSANIA.IOBSANIAInput,
        DradaVio.OBSANIA.IOBSANIAInputCurrent,
        DradaVio.OBSANIA.IOBSANIAInputPower,
        DradaVio.OBSANIA.IOBSANIAInputResistance,
        DradaVio.OBSANIA.IOBSANIAOutput,
        DradaVio.OBSANIA.IOBSANIAOutputCurrent,
        DradaVio.OBSANIA.IOBSANIAOutputPower,
        DradaVio.OBSANIA.IOBSANIAOutputResistance,
        DradaVio.OBSANIA.IOBSANIAOutputVoltage,
        DradaVio.OBSANIA.IOBSANIAStatus,
        DradaVio.OBSANIA.IOBSANIAStatusOperation,
        DradaVio.OBSANIA.IOBSANIAStatusQuestionable,
        DradaVio.OBSANIA.IOBSANIAStatusStandardEvent,
        DradaVio.OBSANIA.IOBSANIAStatusStatusByte,
        Ivi.Driver.IIviDriver,
        System.IServiceProvider,
        Ivi.Driver.IIviDriverOperation,
        Ivi.Driver.IIviDriverIdentity,
        Ivi.Driver.IIviComponentIdentity,
        Ivi.Driver.IIviDriverUtility,
        Ivi.DCPwr.IIviDCPwrTrigger,
        Ivi.DCPwr.IIviDCPwr,
        DradaVio.OBSANIA.IOBSANIASystem,
        DradaVio.OBSANIA.IOBSANIASystemAdjustmentLimits,
        DradaVio.OBSANIA.IOBSANIASystemAlarms,
        DradaVio.OBSANIA.IOBSANIASystemAnalog,
        DradaVio.OBSANIA.IOBSANIASystemLimits,
        DradaVio.OBSANIA.IOBSANIAMasterSlave
    {
        // Set only when a TcpipNoDelay driver-setup option was given. It tells "option absent"
        // apart from "option false", so InitializeIO leaves the socket's own NoDelay default alone
        // unless the user asked for a value.
        private bool _setTcpipNoDelay;
        // Parsed TcpipNoDelay value. It means nothing unless _setTcpipNoDelay is true.
        private bool _tcpipNoDelay;

        // Chains to the four-argument constructor with an empty options string, so all three
        // constructors end in the same Initialize call.
        public OBSANIA(string resourceName, bool idQuery, bool reset)
            : this(resourceName, idQuery, reset, string.Empty)
        {
        }

        // Uses no session lock (LockType.None, empty access key). The three trailing numbers are
        // fixed here and are the same ones the lock-taking constructor passes.
        public OBSANIA(string resourceName, bool idQuery, bool reset, string options)
        {
            this.Initialize(resourceName, idQuery, reset, options, LockType.None, string.Empty, 2000, 2000, 5000);
        }

        // Same as the options constructor, except that the caller's lock type and access key go to
        // Initialize.
        public OBSANIA(string resourceName, bool idQuery, bool reset, LockType lockType, string accessKey, string options)
        {
            this.Initialize(resourceName, idQuery, reset, options, lockType, accessKey, 2000, 2000, 5000);
        }

        protected override void CleanupUnmanagedResources()
        {
        }

        // Runs after the base has opened the IO session. The base call must come first, because
        // everything below reads this.IO or sends commands through it.
        protected override void InitializeIO()
        {
            base.InitializeIO();

            // VISA Ethernet setup
            var session = this.IO as ITcpipSocketSession;
            // The cast yields null for any session that is not a TCP/IP socket session, so the
            // termination and Nagle settings below apply only to raw socket connections.
            if (session != null)
            {
                // 0x0a is the newline byte, matching the "\n" that ends every command format in
                // this class. With termination enabled, reads stop at the end of each response
                // line.
                session.TerminationCharacter = 0x0a;
                session.TerminationCharacterEnabled = true;

                // NoDelay is only written when the option was supplied. Otherwise the session
                // keeps whatever default the VISA library gave it.
                if (this._setTcpipNoDelay)
                {
                    session.NoDelay = this._tcpipNoDelay;
                }
            }

            //switch to Remote anyway 
            this.System.RemoteControlEnabled = true;
            //enabling programming error reporting
            this.Status.StandardEvent.EnableRegister = 0xBD;
        }

        // Called with each driver-setup option name and value. Only TcpipNoDelay is handled,
        // matched without regard to case, so "tcpipnodelay=true" counts too. Other names are
        // ignored here. The two fields stored here are later read by InitializeIO.
        internal override void ProcessCustomDriverSetupOption(string name, string value)
        {
            if (name.Equals("TcpipNoDelay", StringComparison.OrdinalIgnoreCase))
            {
                this._setTcpipNoDelay = true;
                // Sets the flag before parsing. If ParseOptionBooleanValue throws on a bad value,
                // _setTcpipNoDelay is already true while _tcpipNoDelay keeps its old value.
                this._tcpipNoDelay = SessionInfo.ParseOptionBooleanValue(name, value);
            }
        }

        // Fills the session's manufacturer, model, serial number and firmware fields from the
        // *IDN? reply. In simulation mode, or on a session that is not message-based, it returns
        // at once and leaves those fields untouched.
        protected override void InitializeIdentification()
        {
            if (this.Session.InitOptions.SimulationEnabled)
            {
                return;
            }

            if (!this.IsMessageBasedIOSession)
            {
                return;
            }

            this.IO.FormattedIO.WriteLine("*IDN?");
            // Trim removes the trailing newline and spaces before splitting. PollInstrumentErrors
            // runs right after the read, so an instrument error raised by the query surfaces
            // before the reply is parsed.
            var response = this.IO.FormattedIO.ReadLine().Trim();
            this.PollInstrumentErrors();
            // RemoveEmptyEntries drops empty fields. "A,,B,C,D" gives four tokens, and the later
            // fields each move one position to the left.
            var tokens = response.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Four or five fields are accepted. A fifth field is read past but never stored, so
            // "M, PSB 1, 7, V2, X" keeps only the first four values.
            if (tokens.Length != 4 && tokens.Length != 5)
            {
                throw ErrorService.UnexpectedResponse(string.Format(CultureInfo.CurrentCulture, NclResources.IdnQueryParseError, response));
            }

            // Each field is trimmed on its own. The model from "M, PSB 9080, 123, 1.0" is "PSB
            // 9080", which is the form the prefix checks below expect.
            this.Session.InstrumentManufacturer = tokens[0].Trim();
            this.Session.InstrumentModel = tokens[1].Trim();
            this.Session.InstrumentSerialNumber = tokens[2].Trim();
            this.Session.InstrumentFirmwareRevision = tokens[3].Trim();
        }

        // The idQuery argument is not consulted here. The check relies only on the model string
        // that InitializeIdentification stored.
        internal override void CheckInstrumentSupported(bool idQuery)
        {
            
            // Every prefix includes a trailing space, which keeps the families apart. "PSBE 10080"
            // does not match "PSB " because an E follows PSB, and "PSB 9080" does not match "PS "
            // because a B follows PS. A model with none of the five prefixes throws the IdQuery
            // error.
            if (!this.Session.InstrumentModel.StartsWith("PSI ") && !this.Session.InstrumentModel.StartsWith("PSB ") && !this.Session.InstrumentModel.StartsWith("PS ") && !this.Session.InstrumentModel.StartsWith("PSBE ") && !this.Session.InstrumentModel.StartsWith("ELR "))
            {
                throw ErrorService.IdQuery();
            }
        }

        // Maps each family name to the same model prefixes used in CheckInstrumentSupported. For
        // example, "PSB10000" with model "PSBE 10080" returns false, and with "PSB 10060" returns
        // true. Family names are matched exactly and are case-sensitive.
        protected override bool InstrumentInFamily(string family)
        {
            switch (family)
            {
                case "PSB10000":
                    return this.Session.InstrumentModel.StartsWith("PSB ");

                case "ELR10000":
                    return this.Session.InstrumentModel.StartsWith("ELR ");

                case "PSI10000":
                    return this.Session.InstrumentModel.StartsWith("PSI ");       

                case "PSBE10000":
                    return this.Session.InstrumentModel.StartsWith("PSBE ");

                case "PS10000":
                    return this.Session.InstrumentModel.StartsWith("PS ");
            }

            // Any family name not listed above throws, so a new family needs both a case here and
            // a prefix in CheckInstrumentSupported.
            throw new InvalidOperationException(string.Format("Invalid instrument family: {0}", family));
        }


        #region IIviDriver Interface

        // Pattern used by most locked members below: acquire the driver lock for the whole call,
        // throw if the driver is disposed, then forward to DefaultImplementation.Inherent. The
        // value is captured inside the using block and returned after the lock is released.
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        public IIviDriverOperation DriverOperation
        {
            [NimbusCompilerModified]
            get
            {
                IIviDriverOperation value;
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    value = this.DefaultImplementation.Inherent.DriverOperation;
                }

                return value;
            }
        }

        [DriverProperty(SuppressPollInstrumentErrors = true)]
        public IIviDriverIdentity Identity
        {
            [NimbusCompilerModified]
            get
            {
                IIviDriverIdentity value;
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    value = this.DefaultImplementation.Inherent.Identity;
                }

                return value;
            }
        }

        [DriverProperty(SuppressPollInstrumentErrors = true)]
        public IIviDriverUtility Utility
        {
            [NimbusCompilerModified]
            get
            {
                IIviDriverUtility value;
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    value = this.DefaultImplementation.Inherent.Utility;
                }

                return value;
            }
        }

        [DriverMethod(SuppressPollInstrumentErrors = true)]
        [NimbusCompilerModified]
        public void Close()
        {
            // Close runs under the driver lock, so it cannot interleave with another thread's
            // locked call on this driver.
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                this.DefaultImplementation.Inherent.Close();
            }
        }
        #endregion

        #region IIviDriverIdentity Interface

        // Members marked Lock = false skip AcquireLock and only check for disposal. They read
        // fixed identity values, so they can be called while another thread holds the driver lock.
        [DriverProperty(Lock = false, SuppressPollInstrumentErrors = true)]
        string IIviDriverIdentity.InstrumentManufacturer
        {
            [NimbusCompilerModified]
            get
            {
                this.CheckDisposed();

                return this.DefaultImplementation.Inherent.InstrumentManufacturer;
            }
        }

        [DriverProperty(Lock = false, SuppressPollInstrumentErrors = true)]
        string IIviDriverIdentity.InstrumentModel
        {
            [NimbusCompilerModified]
            get
            {
                this.CheckDisposed();

                return this.DefaultImplementation.Inherent.InstrumentModel;
            }
        }

        [DriverProperty(Lock = false, SuppressPollInstrumentErrors = true)]
        string IIviDriverIdentity.InstrumentFirmwareRevision
        {
            [NimbusCompilerModified]
            get
            {
                this.CheckDisposed();

                return this.DefaultImplementation.Inherent.InstrumentFirmwareRevision;
            }
        }

        [DriverProperty(Lock = false, SuppressPollInstrumentErrors = true)]
        string IIviDriverIdentity.Identifier
        {
            [NimbusCompilerModified]
            get
            {
                this.CheckDisposed();

                return this.DefaultImplementation.Inherent.Identifier;
            }
        }

        [DriverProperty(Lock = false, SuppressPollInstrumentErrors = true)]
        int IIviDriverIdentity.SpecificationMajorVersion
        {
            [NimbusCompilerModified]
            get
            {
                this.CheckDisposed();

                return this.DefaultImplementation.Inherent.SpecificationMajorVersion;
            }
        }

        [DriverProperty(Lock = false, SuppressPollInstrumentErrors = true)]
        int IIviDriverIdentity.SpecificationMinorVersion
        {
            [NimbusCompilerModified]
            get
            {
                this.CheckDisposed();

                return this.DefaultImplementation.Inherent.SpecificationMinorVersion;
            }
        }

        [DriverMethod(SuppressPollInstrumentErrors = true)]
        [NimbusCompilerModified]
        string[] IIviDriverIdentity.GetSupportedInstrumentModels()
        {
            // Builds a new array on every call, so a caller that changes the returned array does
            // not affect later results. The entries are model patterns and are not checked against
            // the connected instrument.
            string[] value;
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                value = new string[]
                {
                    "PSBE1XXXX",
                    "PSB1XXXX",
                    "PS1XXXX",
                    "PSI1XXXX",
                    "ELR1XXXX"
                };
            }

            return value;
        }

        [DriverMethod(SuppressPollInstrumentErrors = true)]
        [NimbusCompilerModified]
        string[] IIviDriverIdentity.GetGroupCapabilities()
        {
            string[] value;
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                value = this.DefaultImplementation.Inherent.GetGroupCapabilities();
            }

            return value;
        }
        #endregion

        #region IIviDriverOperation Interface

        // Each explicit interface event forwards add and remove to the class's own event of the
        // same name, under the driver lock. Subscribing through the interface or through the class
        // therefore reaches the same handler list.
        [DriverEvent(SuppressPollInstrumentErrors = true)]
        event EventHandler<Ivi.Driver.WarningEventArgs> IIviDriverOperation.Warning
        {
            [NimbusCompilerModified]
            add
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    this.Warning += value;
                }
            }

            [NimbusCompilerModified]
            remove
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    this.Warning -= value;
                }
            }
        }

        [DriverEvent(SuppressPollInstrumentErrors = true)]
        event EventHandler<Ivi.Driver.CoercionEventArgs> IIviDriverOperation.Coercion
        {
            [NimbusCompilerModified]
            add
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    this.Coercion += value;
                }
            }

            [NimbusCompilerModified]
            remove
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    this.Coercion -= value;
                }
            }
        }

        [DriverEvent(SuppressPollInstrumentErrors = true)]
        event EventHandler<Ivi.Driver.InterchangeCheckWarningEventArgs> IIviDriverOperation.InterchangeCheckWarning
        {
            [NimbusCompilerModified]
            add
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    this.InterchangeCheckWarning += value;
                }
            }

            [NimbusCompilerModified]
            remove
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    this.InterchangeCheckWarning -= value;
                }
            }
        }

        [DriverProperty(SuppressPollInstrumentErrors = true)]
        string IIviDriverOperation.LogicalName
        {
            [NimbusCompilerModified]
            get
            {
                string value;
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    value = this.DefaultImplementation.Inherent.LogicalName;
                }

                return value;
            }
        }

        [DriverProperty(SuppressPollInstrumentErrors = true)]
        string IIviDriverOperation.IOResourceDescriptor
        {
            [NimbusCompilerModified]
            get
            {
                string value;
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    value = this.DefaultImplementation.Inherent.IOResourceDescriptor;
                }

                return value;
            }
        }

        // The Cache, QueryInstrumentStatus, RangeCheck and Simulate flags are stored in the
        // inherent implementation. This class only guards the get and set calls with the lock and
        // the disposal check.
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        bool IIviDriverOperation.Cache
        {
            [NimbusCompilerModified]
            get
            {
                bool value;
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    value = this.DefaultImplementation.Inherent.Cache;
                }

                return value;
            }

            [NimbusCompilerModified]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    this.DefaultImplementation.Inherent.Cache = value;
                }
            }
        }

        [DriverProperty(SuppressPollInstrumentErrors = true)]
        bool IIviDriverOperation.QueryInstrumentStatus
        {
            [NimbusCompilerModified]
            get
            {
                bool value;
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    value = this.DefaultImplementation.Inherent.QueryInstrumentStatus;
                }

                return value;
            }

            [NimbusCompilerModified]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    this.DefaultImplementation.Inherent.QueryInstrumentStatus = value;
                }
            }
        }

        [DriverProperty(SuppressPollInstrumentErrors = true)]
        bool IIviDriverOperation.RangeCheck
        {
            [NimbusCompilerModified]
            get
            {
                bool value;
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    value = this.DefaultImplementation.Inherent.RangeCheck;
                }

                return value;
            }

            [NimbusCompilerModified]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    this.DefaultImplementation.Inherent.RangeCheck = value;
                }
            }
        }

        [DriverProperty(SuppressPollInstrumentErrors = true)]
        bool IIviDriverOperation.Simulate
        {
            [NimbusCompilerModified]
            get
            {
                bool value;
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    value = this.DefaultImplementation.Inherent.Simulate;
                }

                return value;
            }

            [NimbusCompilerModified]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    this.DefaultImplementation.Inherent.Simulate = value;
                }
            }
        }

        [DriverProperty(SuppressPollInstrumentErrors = true)]
        string IIviDriverOperation.DriverSetup
        {
            [NimbusCompilerModified]
            get
            {
                string value;
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    value = this.DefaultImplementation.Inherent.DriverSetup;
                }

                return value;
            }
        }

        [DriverMethod(SuppressPollInstrumentErrors = true)]
        [NimbusCompilerModified]
        void IIviDriverOperation.ResetInterchangeCheck()
        {
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                this.DefaultImplementation.Inherent.ResetInterchangeCheck();
            }
        }

        [DriverMethod(SuppressPollInstrumentErrors = true)]
        [NimbusCompilerModified]
        void IIviDriverOperation.InvalidateAllAttributes()
        {
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                this.DefaultImplementation.Inherent.InvalidateAllAttributes();
            }
        }
        #endregion

        #region IIviDriverUtility Interface

        [DriverMethod(SuppressPollInstrumentErrors = true)]
        [NimbusCompilerModified]
        ErrorQueryResult IIviDriverUtility.ErrorQuery()
        {
            ErrorQueryResult value;
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                value = this.DefaultImplementation.Inherent.ErrorQuery();
            }

            return value;
        }

        [DriverMethod(SuppressPollInstrumentErrors = true)]
        [NimbusCompilerModified]
        SelfTestResult IIviDriverUtility.SelfTest()
        {
            SelfTestResult value;
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                value = this.DefaultImplementation.Inherent.SelfTest();
            }

            return value;
        }

        // Disable does the same work as Reset through the interface. It throws when reset is
        // unsupported, does nothing further in simulation mode, and otherwise sends *RST.
        [DriverMethod(SuppressPollInstrumentErrors = true)]
        [NimbusCompilerModified]
        void IIviDriverUtility.Disable()
        {
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                (this as IIviDriverUtility).Reset();
            }
        }

        [DriverMethod(SuppressPollInstrumentErrors = true)]
        [NimbusCompilerModified]
        void IIviDriverUtility.ResetWithDefaults()
        {
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                this.DefaultImplementation.Inherent.ResetWithDefaults();
            }
        }

        // The order matters. First the reset-support check, then a simulation early return that
        // leaves object state and caches as they are, then *RST. Errors are polled before the
        // driver's own state is cleared, and the cache is invalidated last, so later reads query
        // the instrument again instead of returning values from before the reset.
        [DriverMethod(SuppressPollInstrumentErrors = true)]
        [NimbusCompilerModified]
        void IIviDriverUtility.Reset()
        {
            using (this.AcquireLock())
            {
                this.CheckDisposed();

                if (!this.DriverInfo.ResetSupported)
                {
                    throw ErrorService.ResetNotSupported();
                }

                if (this.Session.InitOptions.SimulationEnabled)
                {
                    return;
                }

                this.IO.FormattedIO.WriteLine("*RST");
                this.PollInstrumentErrors();
                this.ResetObjectState();
                this.InvalidateAllCacheEntries();
            }
        }

        // Taking a driver lock must not itself wait on the driver lock, so both Lock overloads are
        // marked Lock = false and only check for disposal before forwarding.
        [DriverMethod(Lock = false, SuppressPollInstrumentErrors = true)]
        [NimbusCompilerModified]
        IIviDriverLock IIviDriverUtility.Lock()
        {
            this.CheckDisposed();

            return this.DefaultImplementation.Inherent.Lock();
        }

        [DriverMethod(Lock = false, SuppressPollInstrumentErrors = true)]
        [NimbusCompilerModified]
        IIviDriverLock IIviDriverUtility.Lock(PrecisionTimeSpan maxTime)
        {
            this.CheckDisposed();

            return this.DefaultImplementation.Inherent.Lock(maxTime);
        }
        #endregion

        #region IIviComponentIdentity Interface

        [DriverProperty(Lock = false, SuppressPollInstrumentErrors = true)]
        string IIviComponentIdentity.Description
        {
            [NimbusCompilerModified]
            get
            {
                this.CheckDisposed();

                return this.DefaultImplementation.Inherent.Description;
            }
        }

        [DriverProperty(Lock = false, SuppressPollInstrumentErrors = true)]
        string IIviComponentIdentity.Revision
        {
            [NimbusCompilerModified]
            get
            {
                this.CheckDisposed();

                return this.DefaultImplementation.Inherent.Revision;
            }
        }

        [DriverProperty(Lock = false, SuppressPollInstrumentErrors = true)]
        string IIviComponentIdentity.Vendor
        {
            [NimbusCompilerModified]
            get
            {
                this.CheckDisposed();

                return this.DefaultImplementation.Inherent.Vendor;
            }
        }
        #endregion

        #region IIviDCPwr interface

        /// <summary>
        /// IIviDCPwr.Outputs
        /// </summary>
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IIviDCPwrOutputCollection IIviDCPwr.Outputs
        {
            [NimbusCompilerModified]
            get
            {
                IIviDCPwrOutputCollection value;
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    // Outputs come from the repeated-capability collection registered for
                    // OBSANIAOutputChannel, cast to the IVI collection interface.
                    value = (IIviDCPwrOutputCollection)this.CollectionStyleRepCaps[typeof(OBSANIAOutputChannel)];
                }

                return value;
            }
        }

        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IIviDCPwrTrigger IIviDCPwr.Trigger
        {
            [NimbusCompilerModified]
            get
            {
                IIviDCPwrTrigger value;
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    // The trigger facet is this object. Its three methods below throw
                    // OperationNotSupported instead of talking to the instrument.
                    value = this;
                }

                return value;
            }
        }

        // Throws OperationNotSupported without taking the lock or checking for disposal first.
        void IIviDCPwrTrigger.Abort()
        {
            throw ErrorService.OperationNotSupported("IIviDCPwrTrigger", "Abort");
        }

        [DriverMethod]
        [NimbusCompilerModified]
        void IIviDCPwrTrigger.Initiate()
        {
            // The lock is taken and disposal is checked before the throw, so a disposed driver
            // reports disposal, not the unsupported operation.
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                throw ErrorService.OperationNotSupported("IIviDCPwrTrigger", "Initiate");
            }
        }


        [DriverMethod]
        [NimbusCompilerModified]
        void IIviDCPwrTrigger.SendSoftwareTrigger()
        {
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                throw ErrorService.OperationNotSupported("IIviDCPwrTrigger", "SendSoftwareTrigger");
            }
        }

        #endregion IIviDCPwr interface

        #region IOBSANIA interface

        [DriverProperty(SuppressPollInstrumentErrors = true)]
        public IOBSANIASystem System
        {
            [NimbusCompilerModified]
            get
            {
                IOBSANIASystem value;
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    // Every facet property returns this object viewed through a narrower
                    // interface. No separate objects are created, so all facets share one IO
                    // session, lock and cache.
                    value = this;
                }

                return value;
            }
        }

        [DriverProperty(SuppressPollInstrumentErrors = true)]
        public IOBSANIAStatus Status
        {
            [NimbusCompilerModified]
            get
            {
                IOBSANIAStatus value;
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    value = this;
                }

                return value;
            }
        }

        [DriverProperty(SuppressPollInstrumentErrors = true)]
        public IOBSANIAOutput Output
        {
            [NimbusCompilerModified]
            get
            {
                IOBSANIAOutput value;
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    value = this;
                }

                return value;
            }
        }

        [DriverProperty(SuppressPollInstrumentErrors = true)]
        public IOBSANIACommunication Communication
        {
            [NimbusCompilerModified]
            get
            {
                IOBSANIACommunication value;
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    value = this;
                }

                return value;
            }
        }

        [DriverProperty(SuppressPollInstrumentErrors = true)]
        public IOBSANIAFunctionGenerator FunctionGenerator
        {
            [NimbusCompilerModified]
            get
            {
                IOBSANIAFunctionGenerator value;
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    value = this;
                }

                return value;
            }
        }

        [DriverProperty(SuppressPollInstrumentErrors = true)]
        public IOBSANIAMasterSlave MasterSlave
        {
            [NimbusCompilerModified]
            get
            {
                IOBSANIAMasterSlave value;
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    value = this;
                }

                return value;
            }
        }
        #endregion

        #region IOBSANIASystem Interface

        // Reads and writes the VISA session timeout directly. In simulation mode there is no IO
        // session, so both the getter and the setter throw.
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        PrecisionTimeSpan IOBSANIASystem.IOTimeout
        {
            [NimbusCompilerModified]
            get
            {
                PrecisionTimeSpan value;
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        throw ErrorService.OperationNotAvailableInSimulationMode("IOTimeout");
                    }

                    value = PrecisionTimeSpan.FromMilliseconds(this.IO.TimeoutMilliseconds);
                }

                return value;
            }

            [NimbusCompilerModified]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        throw ErrorService.OperationNotAvailableInSimulationMode("IOTimeout");
                    }

                    // The cast truncates fractional milliseconds, so a 1500.7 ms span sets 1500
                    // ms.
                    this.IO.TimeoutMilliseconds = (int)value.TotalMilliseconds;
                }
            }
        }

        // Gives callers the formatted IO object itself, outside the driver's lock. Calls made on
        // it later are not serialized with driver calls unless the caller holds a driver lock.
        [DriverProperty(SuppressPollInstrumentErrors = true)]
        IMessageBasedFormattedIO IOBSANIASystem.DirectIO
        {
            [NimbusCompilerModified]
            get
            {
                IMessageBasedFormattedIO value;
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        throw ErrorService.OperationNotAvailableInSimulationMode("DirectIO");
                    }

                    value = this.IO.FormattedIO;
                }

                return value;
            }
        }

        // ReadBytes, ReadString, WriteBytes and WriteString pass data straight through the raw IO
        // channel. They add no termination, poll no instrument errors, and update no cache
        // entries. Callers supply any newline in written data and must read any reply themselves.
        [DriverMethod(SuppressPollInstrumentErrors = true)]
        [NimbusCompilerModified]
        byte[] IOBSANIASystem.ReadBytes()
        {
            byte[] value;
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                if (this.Session.InitOptions.SimulationEnabled)
                {
                    throw ErrorService.OperationNotAvailableInSimulationMode("ReadBytes");
                }

                value = this.IO.RawIO.Read();
            }

            return value;
        }

        [DriverMethod(SuppressPollInstrumentErrors = true)]
        [NimbusCompilerModified]
        string IOBSANIASystem.ReadString()
        {
            string value;
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                if (this.Session.InitOptions.SimulationEnabled)
                {
                    throw ErrorService.OperationNotAvailableInSimulationMode("ReadString");
                }

                value = this.IO.RawIO.ReadString();
            }

            return value;
        }

        [DriverMethod(SuppressPollInstrumentErrors = true)]
        [NimbusCompilerModified]
        void IOBSANIASystem.WriteBytes(byte[] Buffer)
        {
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                // The null check comes before the simulation check, so a null buffer throws
                // ArgumentNullException even in simulation mode.
                if (Buffer == null)
                {
                    throw new ArgumentNullException("Buffer");
                }

                if (this.Session.InitOptions.SimulationEnabled)
                {
                    throw ErrorService.OperationNotAvailableInSimulationMode("WriteBytes");
                }

                this.IO.RawIO.Write(Buffer);
            }
        }

        [DriverMethod(SuppressPollInstrumentErrors = true)]
        [NimbusCompilerModified]
        void IOBSANIASystem.WriteString(string Data)
        {
            using (this.AcquireLock())
            {
                this.CheckDisposed();
                if (Data == null)
                {
                    throw new ArgumentNullException("Data");
                }

                if (this.Session.InitOptions.SimulationEnabled)
                {
                    throw ErrorService.OperationNotAvailableInSimulationMode("WriteString");
                }

                this.IO.RawIO.Write(Data);
            }
        }

        // Write-only setting. true sends "SYST:LOCK 1\n" and false sends "SYST:LOCK 0\n".
        // InitializeIO sets it to true on every connection, so a new session starts in remote
        // control.
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "True")]
        bool IOBSANIASystem.RemoteControlEnabled
        {
            [NimbusCompilerModified]
            set
            {
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    // In simulation mode the value goes to the cache entry for this property, with
                    // no I/O. Errors are still polled, as on the real path.
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        this.UpdateCacheValue(value);
                        this.PollInstrumentErrors();
                        return;
                    }
                    // PrintfAndFlush sends the command at once. The newline in the format matches
                    // the session's termination character.
                    this.IO.FormattedIO.PrintfAndFlush("SYST:LOCK %s\n", value ? "1" : "0");
                    this.PollInstrumentErrors();
                }
            }
        }

        // Queries the instrument's device class as an integer. In simulation mode the constant
        // comes from the configured simulation data, and Convert.ToInt32 turns the mapped text
        // into an int.
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "33")]
        int IOBSANIASystem.DeviceClass
        {
            [NimbusCompilerModified]
            get
            {
                int value;
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        value = Convert.ToInt32(((OBSANIAInitOptions)this.Session.InitOptions).MapSimulationValue("DeviceClass", SimulationMode.ConstantValue, false, ((OBSANIAInitOptions)this.Session.InitOptions).CurrentSimulationData));
                        this.PollInstrumentErrors();
                        return value;
                    }

                    this.IO.FormattedIO.PrintfAndFlush("SYST:DEV:CLA?\n");
                    // %d reads the leading integer and %*t discards the rest of the reply up to
                    // the terminator, so "33\n" yields 33 and leaves nothing unread in the buffer.
                    this.IO.FormattedIO.Scanf("%d%*t", out value);
                    this.PollInstrumentErrors();
                }

                return value;
            }
        }

        // Reports which side holds control of the instrument, as a ControlOwner value. It is
        // read-only, while RemoteControlEnabled is write-only.
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, Default = "Remote")]
        ControlOwner IOBSANIASystem.ControlOwner
        {
            [NimbusCompilerModified]
            get
            {
                ControlOwner value;
                using (this.AcquireLock())
                {
                    this.CheckDisposed();
                    if (this.Session.InitOptions.SimulationEnabled)
                    {
                        // The simulated text is parsed with ignoreCase true, so "remote" and
                        // "Remote" both map to the same enum member. Text that names no member
                        // makes Enum.Parse throw.
                        value = (ControlOwner)Enum.Parse(typeof(ControlOwner), ((OBSANIAInitOptions)this.Session.InitOptions).MapSimulationValue("ControlOwner", SimulationMode.ConstantValue, false, ((OBSANIAInitOptions)this.Session.InitOptions).CurrentSimulationData), true);
                        this.PollInstrumentErrors();
                        return value;
                    }

                    this.IO.FormattedIO.PrintfAndFlush("SYST:LOCK:OWN?\n");
                    // %[^\n] scans everything up to the newline into the ControlOwner value, and
                    // %*t then drops the terminator. After the read, PollInstrumentErrors reports
                    // any error the query raised.
                    this.IO.FormattedIO.Scanf("%[^\n]%*t", out value);
                    this.PollInstrumentErrors();
                }

                return value;
            }
        }

        #endregion
    }
}
