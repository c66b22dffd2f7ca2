/*
 * Checks the driver's simulation mode. Opened with Simulate in the option string, the driver
 * answers identity, error, self-test and reset calls and keeps property values without any I/O on
 * the socket resource. After Close it refuses any further use. A third test covers how the option
 * string is parsed and which bad options make the constructor throw.
 */
using System;
using DradaVio.OBSANIA;
using Ivi.DCPwr;
using Ivi.Driver;
using Xunit;

namespace Tests.Driver
{
    // The driver opened with Simulate=true: no instrument is listening on the resource.
    public class SimulationTests
    {
        /// <summary>
        /// No instrument listens here, so any attempt to connect would make these tests fail.
        /// </summary>
        private const string Resource = "TCPIP::127.0.0.1::5025::SOCKET";

        [Fact]
        public void SimulatedSessionOpensWithoutIoAndCloses()
        {
            // In the IVI.NET constructor form the two flags ask for an ID query and a reset; both
            // are accepted here although nothing answers.
            var driver = new OBSANIA(Resource, true, true, "Simulate=true");
            IIviDriver ivi = driver;
            Assert.True(ivi.DriverOperation.Simulate);
            Assert.Equal(Resource, ivi.DriverOperation.IOResourceDescriptor);
            Assert.Equal("PSB 10080-1000", ivi.Identity.InstrumentModel);
            Assert.Equal(0, ivi.Utility.ErrorQuery().Code);
            Assert.Equal(0, ivi.Utility.SelfTest().Code);
            ivi.Utility.ResetWithDefaults();
            IIviDCPwrOutput output = ((IIviDCPwr)driver).Outputs["CH1"];
            Assert.Equal("CH1", output.Name);
            // Triggering is not supported: Initiate throws instead of being simulated.
            Assert.Throws<OperationNotSupportedException>(() => ((IIviDCPwr)driver).Trigger.Initiate());

            // After Close every access fails, including through the output handle taken before it.
            // A second Close also throws instead of being ignored.
            driver.Close();
            Assert.Throws<ObjectDisposedException>(() => driver.System);
            Assert.Throws<ObjectDisposedException>(() => output.VoltageLevel = 1);
            Assert.Throws<ObjectDisposedException>(() => driver.Close());
        }

        [Fact]
        public void LastValuePropertiesKeepWhatIsSetAndConstantValuePropertiesKeepTheirDefault()
        {
            using (var driver = new OBSANIA(Resource, false, false, "Simulate=true"))
            {
                // Last-value properties start at 0 and then return the value last written.
                Assert.Equal(0.0, driver.Input.Power.Level);
                driver.Input.Power.Level = 12.5;
                driver.Output.Power.Level = 3.0;
                driver.System.RemoteControlEnabled = false;
                driver.FunctionGenerator.PV.DataRecording.Enabled = PVDataRecording.Enable;
                Assert.Equal(12.5, driver.Input.Power.Level);
                Assert.Equal(3.0, driver.Output.Power.Level);

                IIviDCPwrOutput output = ((IIviDCPwr)driver).Outputs["CH1"];
                Assert.True(output.Enabled);
                output.Enabled = false;
                Assert.False(output.Enabled);

                // The condition register is constant in simulation: it stays None even after the
                // enable register is written.
                Assert.Equal(OperationStatusFlags.None, driver.Status.Operation.ConditionRegister);
                driver.Status.Operation.EnableRegister = 0x0100;
                Assert.Equal(OperationStatusFlags.None, driver.Status.Operation.ConditionRegister);
            }
        }

        [Fact]
        public void OptionStringIsCheckedAndDriverSetupOptionsAreHandedOn()
        {
            // Both an unknown option name and a malformed DriverSetup value make the constructor
            // throw OptionStringFormatException.
            Assert.Throws<OptionStringFormatException>(() => new OBSANIA(Resource, false, false, "Simulate=true, Turbo=true"));
            Assert.Throws<OptionStringFormatException>(() => new OBSANIA(Resource, false, false, "Simulate=true, DriverSetup=TcpipNoDelay=maybe"));

            // Option names are matched without regard to case, and 1 is read as true. The
            // DriverSetup text after its first equals sign is handed on verbatim.
            using (var driver = new OBSANIA(Resource, false, false, "simulate=1, RangeCheck=false, DriverSetup=TcpipNoDelay=true"))
            {
                IIviDriverOperation operation = driver.DriverOperation;
                Assert.True(operation.Simulate);
                Assert.False(operation.RangeCheck);
                Assert.Equal("TcpipNoDelay=true", operation.DriverSetup);
            }
        }
    }
}
