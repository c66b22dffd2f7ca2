/*
 * Drives the system, clock, master-slave and communication features of the driver against the
 * instrument from the shared fixture. Each test opens its own session in a using block, writes
 * settings and reads them back. Several steps depend on order: the error queue fills from raw
 * writes before it is drained, and a raw query is written before its reply is read. Remote control
 * is turned back on after anything that drops it. The clock test allows for time passing between
 * its write and read.
 */
using System.Text;
using DradaVio.OBSANIA;
using Ivi.Driver;
using Xunit;

namespace Tests.DriverJobs
{
    // System settings, date and time, master-slave and communication against the instrument stand-in.
    public class SystemTests : IClassFixture<InstrumentFixture>
    {
        private readonly InstrumentFixture _instrument;

        public SystemTests(InstrumentFixture instrument)
        {
            _instrument = instrument;
        }

        [Fact]
        public void SystemControlsTheDeviceAndTalksDirectly()
        {
            using (var driver = _instrument.Open())
            {
                IOBSANIASystem system = driver.System;
                Assert.Equal(33, system.DeviceClass);
                Assert.Equal(ControlOwner.Remote, system.ControlOwner);
                // Turning remote control off leaves no control owner. It is turned back on right
                // away so the rest of the test writes under remote control.
                system.RemoteControlEnabled = false;
                Assert.Equal(ControlOwner.None, system.ControlOwner);
                system.RemoteControlEnabled = true;

                system.OperationMode = OperationMode.UIR;
                system.UserText = "bench 3";
                Assert.Equal(OperationMode.UIR, system.OperationMode);
                Assert.Equal("bench 3", system.UserText);

                // Both raw writes are rejected by the instrument (an unknown header, then 100 V
                // above the 80 V rating), which queues two errors.
                system.WriteString("VOLT:BOGUS 1\n");
                system.WriteString("VOLT 100\n");
                // ReadAllErrors returns every queued code in one string and empties the queue,
                // which is why the next ErrorQuery gives 0.
                string errors = system.ReadAllErrors();
                Assert.Contains("-113", errors);
                Assert.Contains("-222", errors);
                Assert.Equal(0, driver.Utility.ErrorQuery().Code);

                system.IOTimeout = PrecisionTimeSpan.FromMilliseconds(3000);
                Assert.Equal(3000, system.IOTimeout.TotalMilliseconds);
                // The query is written and flushed, then Scanf reads its reply: %f takes the
                // number and %*t discards the rest up to the terminator.
                system.DirectIO.PrintfAndFlush("SYST:NOM:VOLT?\n");
                double nominal;
                system.DirectIO.Scanf("%f%*t", out nominal);
                Assert.Equal(80, nominal);
                // Raw bytes and strings can be mixed on the same connection. ReadString needs Trim
                // because the reply ends in a newline, which ReadBytes returns unchanged.
                system.WriteBytes(Encoding.ASCII.GetBytes("*TST?\n"));
                Assert.Equal("0", system.ReadString().Trim());
                system.WriteString("*TST?\n");
                Assert.Equal("0\n", Encoding.ASCII.GetString(system.ReadBytes()));

                driver.Output.Voltage.Level = 5;
                driver.Output.Current.Level = 1;
                driver.Output.Enabled = true;
                // Restart switches the output off; remote control is then enabled again before the
                // device is reset to its defaults.
                system.Restart();
                Assert.False(driver.Output.Enabled);
                system.RemoteControlEnabled = true;
                // The reset to defaults also reverts the operation mode to UIP and clears the user
                // text set earlier in this test.
                system.ResetDeviceToDefaults();
                Assert.Equal(0, driver.Output.Voltage.Level);
                Assert.Equal(OperationMode.UIP, system.OperationMode);
                Assert.Equal("", system.UserText);
            }
        }

        [Fact]
        public void DateAndTimeAreWrittenAndRead()
        {
            using (var driver = _instrument.Open())
            {
                driver.System.WriteDate(new SystemDate { Day = 24, Month = 12, Year = 2031 });
                driver.System.WriteTime(new SystemTime { Hours = 13, Minutes = 45, Seconds = 10 });
                SystemDate date = driver.System.ReadDate();
                SystemTime time = driver.System.ReadTime();
                Assert.Equal(24, date.Day);
                Assert.Equal(12, date.Month);
                Assert.Equal(2031, date.Year);
                Assert.Equal(13, time.Hours);
                Assert.Equal(45, time.Minutes);
                // The clock keeps running between the write and the read, so the seconds are
                // checked against a 30 s window rather than an exact 10.
                Assert.InRange(time.Seconds, 10, 40);
            }
        }

        [Fact]
        public void MasterSlaveIsConfiguredAndInitialized()
        {
            using (var driver = _instrument.Open())
            {
                IOBSANIAMasterSlave ms = driver.MasterSlave;
                ms.Enabled = true;
                ms.Address = 3;
                ms.Mode = MasterSlaveMode.Slave;
                ms.ShareMode = MasterSlaveMode.Slave;
                ms.Bias = MsBias.On;
                ms.Termination = MsTermination.On;
                Assert.Equal("True 3 Slave Slave On On", string.Join(" ", ms.Enabled, ms.Address, ms.Mode, ms.ShareMode, ms.Bias, ms.Termination));
                // The settings alone do not initialize the master-slave link; only Initialize
                // moves the state from NoInit to Init.
                Assert.Equal(MsCondition.NoInit, ms.Initialized);
                ms.Initialize();
                Assert.Equal(MsCondition.Init, ms.Initialized);
                // With a single unit in the system, the totals equal that unit's rated 80 V, 1000
                // A and 30000 W.
                Assert.Equal(1, ms.UnitCount);
                Assert.Equal(new[] { 80d, 1000, 30000 }, new[] { ms.TotalVoltage, ms.TotalCurrent, ms.TotalPower });
            }
        }

        [Fact]
        public void CommunicationSettingsAreSetAndReadBack()
        {
            using (var driver = _instrument.Open())
            {
                IOBSANIACommunication comm = driver.Communication;
                // Module type, name and serial number are reported by the instrument and are only
                // read, never written.
                Assert.Equal(CommunicationModuleType.Ethernet1P, comm.ModuleType);
                Assert.Equal("Ethernet 1 Port", comm.ModuleName);
                Assert.Equal("2400000101", comm.ModuleSerialNumber);
                comm.BaudRate = 57600;
                comm.ModbusEnabled = false;
                comm.ScpiEnabled = false;
                comm.SerialTimeout = 100;
                Assert.Equal("57600 False False 100", string.Join(" ", comm.BaudRate, comm.ModbusEnabled, comm.ScpiEnabled, comm.SerialTimeout));

                IOBSANIACommunicationCan can = comm.Can;
                can.AddressFormat = CanAddressFormat.Extended;
                can.DataLength = CanDataLength.Fill;
                can.BaseId = 0x100;
                can.BroadcastId = 0x7FF;
                can.ReadBaseId = 0x200;
                can.ActualValuesReadInterval = 50;
                can.UIAdjustmentLimitsReadInterval = 80;
                can.SinkSetValuesReadInterval = 100;
                can.TerminationResistanceEnabled = true;
                Assert.Equal("Extended Fill True", string.Join(" ", can.AddressFormat, can.DataLength, can.TerminationResistanceEnabled));
                // The CAN identifiers and read intervals are plain integers, so they are compared
                // as one array in the order they were set.
                Assert.Equal(new[] { 0x100, 0x7FF, 0x200, 50, 80, 100 }, new[] { can.BaseId, can.BroadcastId, can.ReadBaseId,
                    can.ActualValuesReadInterval, can.UIAdjustmentLimitsReadInterval, can.SinkSetValuesReadInterval });

                IOBSANIACommunicationLan lan = comm.Lan;
                // The LAN port reported by the instrument is the port the fixture's server listens
                // on.
                Assert.Equal(_instrument.Server.Port, lan.Port);
                Assert.Equal("00-00-00-00-00-01", lan.MacAddress);
                lan.LanIndex = 2;
                lan.DhcpEnabled = false;
                lan.IPAddress = "127.0.0.7";
                lan.SubnetMask = "255.0.0.0";
                lan.Gateway = "127.0.0.1";
                lan.Dns1 = "127.0.0.2";
                lan.Hostname = "psb1";
                lan.KeepAliveEnabled = false;
                lan.Timeout = 30;
                lan.Speed1 = LanSpeed.FullDuplex100MBit;
                Assert.Equal("2 False 127.0.0.7 255.0.0.0 127.0.0.1 127.0.0.2 psb1 False 30 FullDuplex100MBit", string.Join(" ", lan.LanIndex,
                    lan.DhcpEnabled, lan.IPAddress, lan.SubnetMask, lan.Gateway, lan.Dns1, lan.Hostname, lan.KeepAliveEnabled, lan.Timeout, lan.Speed1));

                IOBSANIACommunicationProfibus profibus = comm.Profibus;
                profibus.Address = 12;
                profibus.Name = "psb";
                profibus.Date = "2031-12-24";
                profibus.Description = "main supply";
                // The address is turned into a string so that all profibus fields fit in one
                // string array. The ID is never written and is expected to read "0".
                Assert.Equal(new[] { "12", "psb", "2031-12-24", "main supply", "0" },
                    new[] { profibus.Address.ToString(), profibus.Name, profibus.Date, profibus.Description, profibus.ID });
            }
        }
    }
}
