/*
 * Exercises the FlashMagic wrapper through a shared base fixture: most tests open a device with
 * Open, drive one group of operations, then read results back to check the round trip. Error cases
 * check the FMException code, and some also check that GetLastError returns the same message, so
 * the thrown text and the last-error text must stay in step. Connection and debug-mode settings in
 * FM can outlive a single test, which is why tests disconnect or restore settings themselves.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace Tests.FlashMagic
{
    using FlashMagicExtFlashNET;

    /// <summary>
    /// xUnit runs classes sharing this collection name one at a time, so tests never drive the
    /// target concurrently.
    /// </summary>
    [Collection("FlashMagic")]
    public class TargetTests : TargetTest
    {
        /// <summary>
        /// Mixed-case input resolves to the same device, so name lookup ignores case.
        /// </summary>
        [Fact]
        public void GetDeviceFromName_AcceptsAnyCase() => Assert.Equal(Devices.LPC2148, FM.GetDeviceFromName("lPc2148"));

        [Fact]
        public void GetDeviceFromName_UnknownName_Throws()
        {
            // Unknown names throw a plain Exception, not FMException, and the message shows the
            // name upper-cased.
            Exception Ex = Assert.Throws<Exception>(() => FM.GetDeviceFromName("lpc9999"));
            Assert.Equal("Device name LPC9999 is not recognized", Ex.Message);
            Assert.Equal(Ex.Message, FM.GetLastError());
        }

        [Fact]
        public void Versions_ComeFromTheLibrary()
        {
            string Version = FM.Version();
            Assert.NotEmpty(Version);
            // The long version must begin with the short version string.
            Assert.StartsWith(Version, FM.LongVersion());
        }

        [Fact]
        public void Calls_LeaveNoUnmanagedMemoryBehind()
        {
            // 100000 calls that each kept a RESULTS block (532 bytes) would hold about 50 MB
            FM.Version();
            long Before = PrivateBytes();
            for (int i = 0; i < 100000; i++) FM.Version();
            // Only growth is bounded: a drop passes, and up to 20 MB (20 << 20 bytes) of growth is
            // tolerated as noise, well below what a per-call leak would cost.
            Assert.InRange(PrivateBytes() - Before, long.MinValue, 20L << 20);
        }

        private static long PrivateBytes()
        {
            // Running finalizers before sampling releases memory they free, so it is not counted
            // as growth.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            return System.Diagnostics.Process.GetCurrentProcess().PrivateMemorySize64;
        }

        [Fact]
        public void Connect_SelectDevice_ReadSignature()
        {
            Assert.Equal(0x0402FF25, Open(Devices.LPC2148));
            // Selecting another device on an open connection changes what ReadSignature reports,
            // as an uppercase hex string with a 0x prefix.
            FM.SelectDevice(FM.GetDeviceFromName("lpc1768"), 0);
            Assert.Equal("0x26013F37", FM.ReadSignature());
        }

        [Fact]
        public void OperationBeforeConnect_ThrowsNativeMessage()
        {
            // Disconnecting first keeps the test from depending on a connection left open by an
            // earlier test.
            FM.Disconnect();
            FMException Ex = Assert.Throws<FMException>(() => FM.ReadSignature());
            Assert.Equal(Errors.ERROR_NOT_CONNECTED, Ex.Error);
            Assert.StartsWith("Not connected", Ex.Message);
            Assert.Equal(Ex.Message, FM.GetLastError());
        }

        [Fact]
        public void SecurityBits_AllThreeKinds()
        {
            Open(Devices.LPC4357);
            EraseAll();
            // Every entry is 0 except index 2, so the read-back array must match position by
            // position.
            int[] Bits = new int[96];
            Bits[2] = 1;
            FM.ProgramSecurityBits(Bits);
            Assert.Equal(Bits, FM.ReadSecurityBits());

            FM.ProgramAdditionalSecurityBits(new[] { 1, 0, 1 });
            Assert.Equal(new[] { 1, 0, 1 }, FM.ReadAdditionalSecurityBits());
            FM.EraseAdditionalSecurityBits();
            Assert.Equal(new[] { 0, 0, 0 }, FM.ReadAdditionalSecurityBits());

            // The EEPROM is erased before its security bits are programmed, with an erase list
            // that ends in -1 like the block lists in Timeouts_And_Autobaud.
            FM.EraseEEPROMPages(new[] { (int)EraseTypes.DEVICE, -1 }, null, null);
            Bits[2] = 0;
            Bits[5] = 1;
            FM.ProgramEEPROMSecurityBits(Bits);
            Assert.Equal(Bits, FM.ReadEEPROMSecurityBits());
        }

        [Fact]
        public void BootVectorAndStatusByte()
        {
            Open(Devices.LPC2148);
            FM.EraseBootVectorStatusByte();
            // After erasing, the boot vector reads 0xFFFF; vector and status byte are programmed
            // by separate calls but read back together.
            Assert.Equal(0xFFFFu, FM.ReadBootVectorStatusByte().BootVector);
            FM.ProgramBootVector(0x1234);
            FM.ProgramStatusByte(0x5A);
            BootVectorStatusByte Value = FM.ReadBootVectorStatusByte();
            Assert.Equal(0x1234u, Value.BootVector);
            Assert.Equal(0x5A, Value.StatusByte);
        }

        [Fact]
        public void ClocksBit_And_Configuration()
        {
            Open(Devices.LPC2148);
            EraseAll();
            Assert.Equal(0, FM.ReadClocksBit());
            FM.ProgramClocksBit();
            Assert.Equal(1, FM.ReadClocksBit());

            FM.ClearConfigurationProtection();
            // With protection cleared, the configuration word reads all ones before programming.
            Assert.Equal(0xFFFFFFFFu, FM.ReadConfiguration());
            FM.ProgramConfiguration(0x12345678);
            Assert.Equal(0x12345678u, FM.ReadConfiguration());
        }

        [Fact]
        public void Reset_And_DebugTrace()
        {
            string Dir = TempFile("");
            // The trace directory must exist before trace mode writes trace.txt into it.
            Directory.CreateDirectory(Dir);
            Open(Devices.LPC2148);
            FM.SelectDebugMode(DebugModes.TRACE, Dir);
            FM.EnableSoftICE();
            FM.Reset(ResetTypes.EXECUTE, 0x200, ResetOptions.NONE, 0);
            // After an EXECUTE reset the connection is gone, so the next operation fails with
            // ERROR_NOT_CONNECTED.
            Assert.Equal(Errors.ERROR_NOT_CONNECTED, Assert.Throws<FMException>(() => FM.ReadSignature()).Error);
            // Debug mode is set back to NONE before the trace file is read.
            FM.SelectDebugMode(DebugModes.NONE, "");
            string Trace = File.ReadAllText(Path.Combine(Dir, "trace.txt"));
            Assert.Contains("fm_enable_softice: 0", Trace);
            Assert.Contains("fm_reset: 0", Trace);
        }

        [Fact]
        public void Bootloader_StartUpdateAndVersion()
        {
            Open(Devices.LPC1768);
            // The serial number starts with the same hex digits as the signature, followed by a
            // space.
            Assert.StartsWith("26013F37 ", FM.SerialNumber());
            FM.UpdateBootloader(Hex(0, 5, 1), null, null);
            Assert.Equal("5.1", FM.BootloaderVersion());

            // After a plain reset, the device is reached again through StartBootloader on COM1 and
            // a fresh Connect.
            FM.Reset(ResetTypes.RESET, 0, ResetOptions.NONE, 0);
            COMOptions Plain = Options(Devices.LPC1768, 0, RawHardwareConfigurations.NONE);
            FM.StartBootloader("COM1", 115200, "ISP\r", 0, 0, Interfaces.NONE);
            Assert.Equal(0x26013F37, FM.Connect(Plain));
        }

        [Fact]
        public void Timeouts_And_Autobaud()
        {
            Open(Devices.LPC2148);
            FM.SetTimeouts(10, 10);
            // Timeouts of 10 are too short for a block erase; after default timeouts are restored,
            // the same erase succeeds.
            Assert.Equal(Errors.ERROR_TIMEOUT, Assert.Throws<FMException>(() => FM.Erase(EraseTypes.BLOCKS, new[] { 0, -1 }, 0, null, null, "")).Error);
            FM.SetDefaultTimeouts();
            FM.Erase(EraseTypes.BLOCKS, new[] { 0, -1 }, 0, null, null, "");

            FM.Disconnect();
            FM.SetAutobaudConfiguration(5, 5, 2);
            // Small autobaud settings make Connect fail with ERROR_AUTOBAUD; once larger values
            // are restored, Connect succeeds even after CancelAutobaud.
            Assert.Equal(Errors.ERROR_AUTOBAUD, Assert.Throws<FMException>(() => FM.Connect(Options(Devices.LPC2148))).Error);
            FM.SetAutobaudConfiguration(500, 500, 3);
            FM.CancelAutobaud();
            Assert.Equal(0x0402FF25, FM.Connect(Options(Devices.LPC2148)));
        }

        [Fact]
        public void Password_SetVerifyReset()
        {
            Open(Devices.LPC2148);
            byte[] Password = Encoding.ASCII.GetBytes("secret");
            byte[] Wrong = Encoding.ASCII.GetBytes("guess!");
            FM.SetPassword(Password, Password.Length);
            FM.VerifyPassword(Password, Password.Length);
            Assert.Equal(Errors.ERROR_PASSWORD, Assert.Throws<FMException>(() => FM.VerifyPassword(Wrong, Wrong.Length)).Error);
            FM.ResetPassword();
            // Once reset, any password verifies, including the one rejected before.
            FM.VerifyPassword(Wrong, Wrong.Length);
        }

        [Fact]
        public void RawPort_EchoesWhatItSends()
        {
            byte[] Buffer = new byte[10];
            uint Count;
            FM.RawConnect("COM2", 9600, RawHardwareConfigurations.NONE, Interfaces.NONE);
            FM.RawTransmit(Encoding.ASCII.GetBytes("hello"), 5);
            // Receive returns at most the requested count and leaves the rest queued, so the next
            // call gets the remaining two bytes though ten were allowed.
            FM.RawReceive(Buffer, 3, out Count);
            Assert.Equal("hel", Encoding.ASCII.GetString(Buffer, 0, (int)Count));
            FM.RawReceive(Buffer, 10, out Count);
            Assert.Equal("lo", Encoding.ASCII.GetString(Buffer, 0, (int)Count));
            FM.RawTransmit(Encoding.ASCII.GetBytes("x"), 1);
            // After cancelling, the next receive reports zero bytes even though one byte was sent.
            FM.RawCancelReceive();
            FM.RawReceive(Buffer, 10, out Count);
            Assert.Equal(0u, Count);
            FM.RawDisconnect();
            // After RawDisconnect, transmitting fails as not connected.
            Assert.Equal(Errors.ERROR_NOT_CONNECTED, Assert.Throws<FMException>(() => FM.RawTransmit(Buffer, 1)).Error);
        }
    }
}
