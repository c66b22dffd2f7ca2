/*
 * Tests the FlashMagic library's erase, blank check, program, verify, read, CRC, MISR, flash bank
 * and EEPROM calls on chosen devices. Each test opens its device through TargetTest and usually
 * erases it first, so earlier tests leave nothing behind. Data goes in through Intel Hex files
 * made by Hex or straight from buffers. It comes back through Read or ReadEEPROMToBuffer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests.FlashMagic
{
    using FlashMagicExtFlashNET;

    [Collection("FlashMagic")]
    public class FlashTests : TargetTest
    {
        [Fact]
        public void Erase_BlocksPagesAndHexBlocks_LeaveFlashBlank()
        {
            Open(Devices.LPC2148);
            // Starts from a fully erased device, so the NOTBLANK results below come only from this
            // test's data.
            EraseAll();
            Assert.Equal(BlankCheckStatus.BLANK, FM.BlankCheck(0, 0x7FFFF).Status);
            // Three bytes at 0x12345, programmed again before each eraser.
            string Path = Hex(0x12345, 1, 2, 3);
            // Three ways to erase the same data: by block list, by page list, and in FLASH_MAGIC
            // mode with the hex file passed in. Both lists end with -1, and 0x123 is 0x12345
            // divided by 256.
            Action[] Erasers =
            {
                () => FM.Erase(EraseTypes.BLOCKS, new[] { 16, -1 }, 0, null, null, ""),
                () => FM.ErasePages(new[] { 0x123, -1 }, 0, null, null),
                () => FM.Erase(EraseTypes.FLASH_MAGIC, null, 0, null, null, Path)
            };
            // Each eraser must bring the whole range 0 to 0x7FFFF back to blank.
            foreach (Action Erase in Erasers)
            {
                ProgramHex(Path);
                Assert.Equal(BlankCheckStatus.NOTBLANK, FM.BlankCheck(0, 0x7FFFF).Status);
                Erase();
                Assert.Equal(BlankCheckStatus.BLANK, FM.BlankCheck(0, 0x7FFFF).Status);
            }
        }

        [Fact]
        public void BlankCheck_NonBlankRange_GivesFirstAddress()
        {
            Open(Devices.LPC2148);
            EraseAll();
            // Even a single 0x00 byte makes the range non-blank.
            ProgramHex(Hex(0x23456, 0x00));
            BlankCheckResult Result = FM.BlankCheck(0x20000, 0x2FFFF);
            Assert.Equal(BlankCheckStatus.NOTBLANK, Result.Status);
            // The result names the first programmed address inside the checked range.
            Assert.Equal(0x23456u, Result.FirstNonBlankAddress);
        }

        [Fact]
        public void Program_Verify_ReadBackToFileAndBuffer()
        {
            Open(Devices.LPC2148);
            EraseAll();
            byte[] Data = new byte[300];
            // A fixed seed keeps the 300 bytes the same on every run. They span 19 hex records: 18
            // of 16 bytes and one of 12.
            new Random(3).NextBytes(Data);
            string Path = Hex(0x1000, Data);
            // Programs with the VERIFY option, then verifies and reads back separately.
            FM.Program(Path, 0, 0, 0xFF, 0, "", "", 0, ProgrammingFinishingOptions.NONE, ProgrammingOptions.VERIFY, null, null);
            FM.Verify(Path, 0, null, null);
            Assert.Equal(Data, Read(0x1000, 300));

            string Copy = TempFile(".hex");
            // Reads the 300 bytes, 0x1000 to 0x112B inclusive, into a new hex file.
            FM.ReadData(0x1000, 0x1000 + 299, Copy, null, null);
            // The file ends with the end-of-file record: count 00, address 0000, type 01, and
            // checksum 0x100 − 1 = 0xFF.
            Assert.EndsWith(":00000001FF", File.ReadAllText(Copy).Trim());
            // Verifying against the read-back file closes the round trip.
            FM.Verify(Copy, 0, null, null);
        }

        [Fact]
        public void Program2_AppliesProductionTasks()
        {
            Open(Devices.LPC2148);
            EraseAll();
            ProductionTask[] Tasks =
            {
                new ProductionTask { Address = 0x200, Value = 0x12345678, Length = 4 },
                new ProductionTask { Address = 0x100, Value = 0x55, Length = 1 }
            };
            // The hex writes 0xAA, 0xBB at 0x100. The tasks then put 0x55 over 0x100 and a 4-byte
            // value at 0x200.
            FM.Program2(Hex(0x100, 0xAA, 0xBB), 0, 0, 0xFF, 0, Tasks, ProgrammingFinishingOptions.NONE, ProgrammingOptions.NONE, null, null);
            // 0x101 keeps the hex byte, since the task at 0x100 is one byte long.
            Assert.Equal(new byte[] { 0x55, 0xBB }, Read(0x100, 2));
            // The 4-byte value is stored low byte first.
            Assert.Equal(new byte[] { 0x78, 0x56, 0x34, 0x12 }, Read(0x200, 4));
        }

        [Fact]
        public void Verify_Mismatch_Throws()
        {
            Open(Devices.LPC2148);
            EraseAll();
            ProgramHex(Hex(0x400, 1, 2, 3));
            // The second byte differs, 9 against 2, so the mismatch is at 0x400 + 1 = 0x401.
            FMException Ex = Assert.Throws<FMException>(() => FM.Verify(Hex(0x400, 1, 9, 3), 0, null, null));
            Assert.Equal(Errors.ERROR_VERIFY, Ex.Error);
            Assert.Contains("0x401", Ex.Message);
        }

        [Fact]
        public void Progress_HandlerGetsCallerObject_AndZeroCancels()
        {
            Open(Devices.LPC2148);
            object Mine = new object();
            List<object> Seen = new List<object>();
            // A handler returning 1 lets the erase go on, and every call gets back the object
            // passed with it.
            FM.Erase(EraseTypes.DEVICE, null, 0, (Status, Value, Value2, Param) => { Seen.Add(Param); return 1; }, Mine, "");
            Assert.NotEmpty(Seen);
            Assert.All(Seen, Param => Assert.Same(Mine, Param));

            // Returning 0 from the handler cancels, and the call throws.
            FMException Ex = Assert.Throws<FMException>(() => FM.Erase(EraseTypes.DEVICE, null, 0, (Status, Value, Value2, Param) => 0, Mine, ""));
            Assert.Equal(Errors.ERROR_CANCELLED, Ex.Error);
        }

        [Fact]
        public void Crc_And_Misr_FollowFlashContent()
        {
            Open(Devices.LPC2148);
            EraseAll();
            // CRCs of sector 0 and of the whole device, and the MISR of sector 0, taken while
            // blank.
            uint BlankCrc = FM.ReadCRC(0), BlankDeviceCrc = FM.ReadCRC();
            byte[] BlankMisr = FM.ReadMISR(0);
            // Five bytes at 0x10 fall inside sector 0, which ends below 0x1000.
            ProgramHex(Hex(0x10, 1, 2, 3, 4, 5));
            Assert.NotEqual(BlankCrc, FM.ReadCRC(0));
            Assert.NotEqual(BlankDeviceCrc, FM.ReadCRC());
            Assert.NotEqual(BlankMisr, FM.ReadMISR(0));
            // sector 1 (4 KB, as sector 0) is still blank: the same content gives the same CRC and MISR
            Assert.Equal(BlankCrc, FM.ReadCRC(1));
            Assert.Equal(BlankMisr, FM.ReadMISR(1));
            // ReadMISR with no sector gives 16 bytes.
            Assert.Equal(16, FM.ReadMISR().Length);
        }

        [Fact]
        public void FlashBanks_AreSeparate()
        {
            Open(Devices.LPC4357);
            // Both banks are erased, each while it is the active one.
            EraseAll();
            FM.ActivateFlashBank(1);
            EraseAll();
            FM.ActivateFlashBank(0);
            // Programs while bank 0 is active, so only bank 0 holds the byte.
            ProgramHex(Hex(0x100, 1));
            FM.ActivateFlashBank(1);
            // The same address range is blank in bank 1 and not blank in bank 0.
            Assert.Equal(BlankCheckStatus.BLANK, FM.BlankCheck(0, 0x7FFFF).Status);
            FM.ActivateFlashBank(0);
            Assert.Equal(BlankCheckStatus.NOTBLANK, FM.BlankCheck(0, 0x7FFFF).Status);
        }

        [Fact]
        public void Eeprom_ProgramReadEraseAndCrc()
        {
            Open(Devices.LPC1347);
            // The page list ends with -1, as the flash erase lists do.
            FM.EraseEEPROMPages(new[] { (int)EraseTypes.DEVICE, -1 }, null, null);
            byte[] Data = Enumerable.Range(1, 10).Select(i => (byte)i).ToArray();
            // Ten bytes 1..10 go to 0x40 straight from a buffer, and three bytes go to 0x80 from a
            // hex file.
            FM.ProgramEEPROMFromBuffer(Data, 0x40, 10);
            FM.ProgramEEPROM(Hex(0x80, 7, 8, 9), 0, 0, 0xFF, "", "", 0, null, null);

            byte[] Page = new byte[64];
            FM.ReadEEPROMToBuffer(Page, 0x40, 64);
            Assert.Equal(Data, Page.Take(10));
            FM.ReadEEPROMToBuffer(Page, 0x80, 64);
            // The byte after the three programmed ones reads 0xFF, the erased value.
            Assert.Equal(new byte[] { 7, 8, 9, 0xFF }, Page.Take(4));
            // The CRC of page 2, holding the hex bytes at 0x80, differs from that of page 1,
            // holding the buffer bytes at 0x40.
            uint Crc = FM.ReadEEPROMCRC(2);
            Assert.NotEqual(Crc, FM.ReadEEPROMCRC(1));

            // Erasing page 1 blanks the 64 bytes from 0x40 and must leave page 2's CRC as it was.
            FM.EraseEEPROMPages(new[] { 1, -1 }, null, null);
            FM.ReadEEPROMToBuffer(Page, 0x40, 64);
            Assert.All(Page, b => Assert.Equal(0xFF, b));
            Assert.Equal(FM.ReadEEPROMCRC(3), FM.ReadEEPROMCRC(1));    // both blank
            Assert.Equal(Crc, FM.ReadEEPROMCRC(2));
        }
    }
}
