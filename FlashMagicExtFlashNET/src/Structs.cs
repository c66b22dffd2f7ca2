using System;
using System.Runtime.InteropServices;

namespace FlashMagicExtFlashNET
{
    /// <summary>
    /// Communication options for Connect. Marshalled field by field into the native options block,
    /// whose size is passed alongside it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct COMOptions
    {
        /// <summary>Device to select while connecting; 0 keeps the device already selected</summary>
        public Devices SelectedDevice;
        public uint FlashBank;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string ComPort;
        public int Baudrate;
        public RawHardwareConfigurations HwConfig;
        /// <summary>When not Interfaces.NONE, ComPort and Baudrate are ignored</summary>
        public Interfaces InterfaceType;
    }

    /// <summary>
    /// Production task for Program2: Value is written, least significant byte first, in Length
    /// bytes (1 to 4) at Address after the file data is loaded.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ProductionTask
    {
        public uint Address;
        public uint Value;
        public int Length;
    }

    public struct BlankCheckResult
    {
        public BlankCheckStatus Status;
        public uint FirstNonBlankAddress;
    }

    public struct BootVectorStatusByte
    {
        public uint BootVector;
        public byte StatusByte;
    }
}
