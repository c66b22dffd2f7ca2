/*
 * Checks how a session is opened, identified, used and closed, and how it fails on bad resources
 * or replies. Sessions come either from the fixture's Open helper with an option string or from
 * the driver constructor with a resource and two flags. A session from Open starts with the
 * voltage set value at 0. A constructor session with both flags false keeps what the instrument
 * holds. With the first flag true the constructor checks the identity reply. Two tests start their
 * own server on a free local port, each answering with a given identity reply.
 */
using System;
using DradaVio.OBSANIA;
using Ivi.Driver;
using Xunit;

namespace Tests.DriverJobs
{
    // Session start-up, identity, utility functions and the error paths against the instrument stand-in.
    public class SessionTests : IClassFixture<InstrumentFixture>
    {
        private readonly InstrumentFixture _instrument;

        public SessionTests(InstrumentFixture instrument)
        {
            _instrument = instrument;
        }

        [Fact]
        public void SessionOpensWithIdQueryResetAndOptionsAndCloses()
        {
            // Every option in this string is read back through DriverOperation. The DriverSetup
            // entry is passed on as a setup string and is not read back.
            var driver = _instrument.Open("Cache=false, RangeCheck=false, QueryInstrumentStatus=true, DriverSetup=TcpipNoDelay=true");
            IIviDriverOperation operation = driver.DriverOperation;
            Assert.False(operation.Simulate);
            Assert.False(operation.Cache);
            Assert.False(operation.RangeCheck);
            Assert.True(operation.QueryInstrumentStatus);
            Assert.Equal(_instrument.Resource, operation.IOResourceDescriptor);
            Assert.Equal(ControlOwner.Remote, driver.System.ControlOwner);
            driver.Output.Voltage.Level = 24;
            // After Close the driver object is disposed, and any further property access throws
            // ObjectDisposedException.
            driver.Close();
            Assert.Throws<ObjectDisposedException>(() => driver.Output.Voltage.Level);

            // This session is built with both flags false and reads back the 24 V written by the
            // closed session, so the set value is kept in the instrument. The Open session that
            // follows reads 0 instead.
            using (var again = new OBSANIA(_instrument.Resource, false, false))
                Assert.Equal(24, again.Output.Voltage.Level);
            using (var reset = _instrument.Open())
                Assert.Equal(0, reset.Output.Voltage.Level);
            // Nothing answers at this resource, so opening it fails with the IVI IOException
            // rather than System.IO.IOException, hence the full type name.
            Assert.Throws<Ivi.Driver.IOException>(() => new OBSANIA("GPIB0::5::INSTR", false, false));
        }

        [Fact]
        public void IdentityComesFromTheInstrumentAndNamesTheSupportedModels()
        {
            using (var driver = _instrument.Open())
            {
                IIviDriverIdentity identity = driver.Identity;
                Assert.Equal("DradaVio", identity.InstrumentManufacturer);
                Assert.Equal("PSB 10080-1000", identity.InstrumentModel);
                Assert.Equal("V1.0 KE:1.0 HMI:1.0", identity.InstrumentFirmwareRevision);
                // The supported models are returned as a list of family names, so Contains checks
                // membership rather than an exact list.
                Assert.Contains("PSB1XXXX", identity.GetSupportedInstrumentModels());
                Assert.Contains("ELR1XXXX", identity.GetSupportedInstrumentModels());
                Assert.Contains("IviDCPwrBase", identity.GetGroupCapabilities());
            }
        }

        [Fact]
        public void UtilityResetsTestsReportsErrorsAndLocks()
        {
            using (var driver = _instrument.Open())
            {
                IIviDriverUtility utility = driver.Utility;
                // Code 0 from the self-test and from the first error query means a pass and an
                // empty error queue.
                Assert.Equal(0, utility.SelfTest().Code);
                Assert.Equal(0, utility.ErrorQuery().Code);
                // An unknown header written past the driver puts -113 in the instrument's queue,
                // and ErrorQuery returns that code with its message.
                driver.System.WriteString("VOLT:BOGUS 1\n");
                ErrorQueryResult error = utility.ErrorQuery();
                Assert.Equal(-113, error.Code);
                Assert.Equal("Undefined header", error.Message);

                driver.Output.Voltage.Level = 10;
                utility.Reset();
                Assert.Equal(0, driver.Output.Voltage.Level);
                driver.Output.Current.Level = 5;
                utility.ResetWithDefaults();
                Assert.Equal(0, driver.Output.Current.Level);
                driver.Output.Enabled = true;
                utility.Disable();
                Assert.False(driver.Output.Enabled);

                // Lock returns a disposable, so the using statement releases the lock after the
                // single read; the second form waits at most 100 ms for it.
                using (utility.Lock())
                    Assert.Equal(0, driver.Output.Voltage.Level);
                using (utility.Lock(PrecisionTimeSpan.FromMilliseconds(100)))
                    Assert.Equal(0, driver.Output.Current.Level);
            }
        }

        [Fact]
        public void UnsupportedModelFailsTheIdQuery()
        {
            // Port 0 lets the operating system choose a free port, which the test reads back from
            // the server. The reply names a model the driver does not support.
            using (var other = Instrument.Server.Start(0, "Maker,XYZ 100-10,1,1.0"))
            {
                string resource = "TCPIP::127.0.0.1::" + other.Port + "::SOCKET";
                // With the identity check on, the unsupported model fails the session. With it
                // off, the session opens and reports the model from the reply.
                Assert.Throws<IdQueryFailedException>(() => new OBSANIA(resource, true, false));
                using (var driver = new OBSANIA(resource, false, false))
                    Assert.Equal("XYZ 100-10", driver.Identity.InstrumentModel);
            }
        }

        [Fact]
        public void MalformedIdentityReplyIsRejected()
        {
            // The reply's model field is empty, which the driver treats as an unexpected response
            // rather than an unsupported model.
            using (var other = Instrument.Server.Start(0, "Maker,,1.0"))
                Assert.Throws<UnexpectedResponseException>(() => new OBSANIA("TCPIP::127.0.0.1::" + other.Port + "::SOCKET", true, false));
        }

        [Fact]
        public void InstrumentErrorIsRaisedWhenQueryInstrumentStatusIsOn()
        {
            using (var driver = _instrument.Open("QueryInstrumentStatus=true"))
            {
                // 100 V is above the 80 V rated maximum. With status checking on, the write throws
                // ErrorException carrying the instrument's code -222, and the set value stays at
                // 0.
                var error = Assert.Throws<ErrorException>(() => driver.Output.Voltage.Level = 100);
                Assert.Equal(-222, error.Code);
                Assert.Equal(0, driver.Output.Voltage.Level);
            }
            using (var driver = _instrument.Open())
            {
                // Without status checking the same write returns normally, and the error stays
                // queued until ErrorQuery reads it.
                driver.Output.Voltage.Level = 100;
                Assert.Equal(-222, driver.Utility.ErrorQuery().Code);
            }
        }
    }
}
