using System;

namespace FlashMagicExtFlashNET
{
    /// <summary>
    /// Result codes of the native library, carried in the first field of the RESULTS block.
    /// </summary>
    public enum Errors : int
    {
        FM_OK = 0,
        /// <summary>Blank check: the range is erased</summary>
        FM_OK_BLANK = 1,
        /// <summary>Blank check: the range holds data; the first non-blank address comes with it</summary>
        FM_OK_NOTBLANK = 2,
        ERROR_GENERIC = 3,
        ERROR_NOT_CONNECTED = 4,
        ERROR_NO_DEVICE = 5,
        ERROR_FILE = 6,
        ERROR_HEX_FORMAT = 7,
        ERROR_ADDRESS = 8,
        ERROR_VERIFY = 9,
        ERROR_PASSWORD = 10,
        ERROR_CANCELLED = 11,
        ERROR_TIMEOUT = 12,
        ERROR_PROTECTED = 13,
        ERROR_NOT_SUPPORTED = 14,
        ERROR_PARAMETER = 15,
        ERROR_AUTOBAUD = 16
    }

    /// <summary>
    /// Operation reported to the progress handler. Value is the amount done so far and Value2 the total.
    /// </summary>
    public enum OperationStatus : int
    {
        ERASING = 0,
        PROGRAMMING = 1,
        VERIFYING = 2,
        READING = 3
    }

    /// <summary>
    /// Supported devices. GetDeviceFromName parses these names.
    /// </summary>
    public enum Devices : int
    {
        LPC2114 = 1,
        LPC2124,
        LPC2129,
        LPC2131,
        LPC2132,
        LPC2134,
        LPC2136,
        LPC2138,
        LPC2141,
        LPC2142,
        LPC2144,
        LPC2146,
        LPC2148,
        LPC2194,
        LPC2301,
        LPC2311,
        LPC1347,
        LPC1768,
        LPC4357
    }

    /// <summary>
    /// Erase modes. Block and page lists handed to the native library end with -1.
    /// </summary>
    public enum EraseTypes : int
    {
        /// <summary>Erase the blocks listed</summary>
        BLOCKS = 0,
        /// <summary>Erase the blocks used by the Intel Hex file given as Path</summary>
        FLASH_MAGIC = 1,
        /// <summary>Erase the whole device; also the block number for whole-device CRC and MISR</summary>
        DEVICE = 0xFFFF
    }

    public enum ProgrammingFinishingOptions : int
    {
        NONE = 0,
        /// <summary>Reset the device and run the new code</summary>
        RESET = 1
    }

    [Flags]
    public enum ProgrammingOptions : int
    {
        NONE = 0,
        ERASE_BLOCKS_USED = 1,
        ERASE_DEVICE = 2,
        VERIFY = 4
    }

    public enum ResetTypes : int
    {
        /// <summary>Reset the device and run the user code</summary>
        RESET = 0,
        /// <summary>Start execution at the given address</summary>
        EXECUTE = 1
    }

    public enum ResetOptions : int
    {
        NONE = 0,
        /// <summary>Execute the address in Thumb mode (ARM mode otherwise)</summary>
        THUMB = 1
    }

    public enum DebugModes : int
    {
        NONE = 0,
        /// <summary>Write each command to trace.txt</summary>
        TRACE = 1,
        /// <summary>Write each command with its result text to trace.txt</summary>
        TRACE_DETAILED = 2
    }

    public enum Interfaces : int
    {
        /// <summary>The serial port named by the caller</summary>
        NONE = 0,
        USB = 1
    }

    public enum RawHardwareConfigurations : int
    {
        NONE = 0,
        /// <summary>DTR drives reset and RTS drives the ISP entry pin</summary>
        DTR_RTS = 1
    }

    public enum BlankCheckStatus : int
    {
        BLANK = 0,
        NOTBLANK = 1
    }
}
