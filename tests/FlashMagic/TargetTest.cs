/*
 * Shared base for the FlashMagic tests. Open reconnects the one FlashMagic object to a COM1 device
 * of a chosen type, and helpers erase, program and read through it. Hex writes Intel Hex files to
 * temp files tracked for deletion. Dispose puts timeouts, autobaud and debug mode back before
 * disconnecting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

namespace Tests.FlashMagic
{
    using FlashMagicExtFlashNET;

    /// <summary>
    /// The native library keeps one simulated target per process, so these tests never run in parallel.
    /// </summary>
    [CollectionDefinition("FlashMagic", DisableParallelization = true)]
    public class FlashMagicCollection { }

    /// <summary>
    /// Each test opens the target it needs; Dispose puts the shared settings back and disconnects.
    /// </summary>
    public abstract class TargetTest : IDisposable
    {
        protected readonly FlashMagic FM = new FlashMagic();
        /// <summary>
        /// Every path handed out by TempFile, deleted in Dispose.
        /// </summary>
        readonly List<string> Files = new List<string>();

        protected int Open(Devices Device, uint Bank = 0)
        {
            // Disconnecting first lets a test open a different device than the last one connected.
            FM.Disconnect();
            return FM.Connect(Options(Device, Bank));
        }

        protected static COMOptions Options(Devices Device, uint Bank = 0, RawHardwareConfigurations HwConfig = RawHardwareConfigurations.DTR_RTS)
        {
            return new COMOptions { SelectedDevice = Device, FlashBank = Bank, ComPort = "COM1", Baudrate = 115200, HwConfig = HwConfig };
        }

        protected void EraseAll() => FM.Erase(EraseTypes.DEVICE, null, 0, null, null, "");

        protected void ProgramHex(string Path) =>
            FM.Program(Path, 0, 0, 0xFF, 0, "", "", 0, ProgrammingFinishingOptions.NONE, ProgrammingOptions.NONE, null, null);

        protected byte[] Read(uint Start, int Length)
        {
            byte[] Buffer = new byte[Length];
            // The end address is inclusive: 300 bytes from 0x1000 end at 0x112B.
            FM.ReadDataToBuffer(Start, Start + (uint)Length - 1, Buffer, null, null);
            return Buffer;
        }

        protected string TempFile(string Extension)
        {
            string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + Extension);
            Files.Add(Path);
            return Path;
        }

        /// <summary>Writes Data at Address to a new Intel Hex file.</summary>
        protected string Hex(uint Address, params byte[] Data)
        {
            StringBuilder Text = new StringBuilder();
            // MaxValue can never equal At >> 16, which is at most 0xFFFF, so the first chunk
            // always gets an address record.
            uint Upper = uint.MaxValue;
            for (int i = 0; i < Data.Length; i += 16)
            {
                uint At = Address + (uint)i;
                // A type 04 record carries the upper 16 address bits whenever they change, and
                // data records hold only the lower 16. Hex(0x12345, 1, 2, 3) writes
                // :020000040001F9, then :032345000102038F, then the end record.
                if (At >> 16 != Upper)
                {
                    Upper = At >> 16;
                    Text.AppendLine(Record(0, 4, new[] { (byte)(Upper >> 8), (byte)Upper }));
                }
                // The last chunk takes what is left: 300 bytes give 18 chunks of 16 and one of 12.
                byte[] Chunk = new byte[Math.Min(16, Data.Length - i)];
                Array.Copy(Data, i, Chunk, 0, Chunk.Length);
                Text.AppendLine(Record((ushort)At, 0, Chunk));
            }
            // Type 01 with no data ends the file.
            Text.AppendLine(Record(0, 1, new byte[0]));
            string Path = TempFile(".hex");
            File.WriteAllText(Path, Text.ToString());
            return Path;
        }

        static string Record(ushort Address, byte Type, byte[] Data)
        {
            List<byte> Bytes = new List<byte> { (byte)Data.Length, (byte)(Address >> 8), (byte)Address, Type };
            Bytes.AddRange(Data);
            byte Sum = 0;
            foreach (byte b in Bytes) Sum += b;
            // Negating the byte sum gives its two's complement, so all bytes of the record add to
            // 0 mod 256.
            Bytes.Add((byte)-Sum);
            // BitConverter.ToString yields uppercase hex pairs joined by dashes, and the dashes
            // are removed.
            return ":" + BitConverter.ToString(Bytes.ToArray()).Replace("-", "");
        }

        public void Dispose()
        {
            // The library keeps these settings across tests, so they are put back before the next
            // test opens a device.
            FM.SetDefaultTimeouts();
            FM.SetAutobaudConfiguration(500, 500, 3);
            FM.SelectDebugMode(DebugModes.NONE, "");
            FM.Disconnect();
            foreach (string Path in Files)
            {
                // A tracked path that is a folder is removed with its contents; anything else is
                // deleted as a file.
                if (Directory.Exists(Path)) Directory.Delete(Path, true);
                else File.Delete(Path);
            }
        }
    }
}
