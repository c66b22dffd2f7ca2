using System;
using System.Runtime.InteropServices;

namespace FlashMagicExtFlashNET
{
    /// <summary>
    /// Each public method calls one native export and copies the RESULTS block it returns. Any
    /// result other than FM_OK (for BlankCheck, other than the two blank codes) becomes an
    /// FMException. That exception is stored in LastError before it is thrown, so GetLastError can
    /// report it afterwards.
    /// </summary>
    public class FlashMagic
    {
        //
        // The functions defined in this class reflect the functions
        // defined by the FlashMagic library 
        //

        const string DLLName = "FlashMagicExtFlash.dll";
        /// <summary>
        /// Shared by every method that takes a progress handler, and replaced at the start of each
        /// one. If a second operation starts on the same instance while the first is still running,
        /// the first operation's reports go to the second operation's handler and parameter.
        /// </summary>
        private PROGRESSFUNC ProgressCallbackHandler;
        /// <summary>
        /// Only route by which the caller's object reaches the handler. A managed object cannot be
        /// passed through the native IntPtr argument, so it is kept here between the start of a
        /// native call and its callbacks.
        /// </summary>
        private object CallbackParam;
        /// <summary>
        /// Set just before each throw in this class and never cleared after a later success.
        /// GetLastError can therefore report a failure from an earlier call.
        /// </summary>
        Exception LastError;


        /// <summary>
        /// The signature callers implement. Its return value is handed straight back to the native
        /// library as the reply to each progress report.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int PROGRESSFUNC(OperationStatus Status, uint Value, uint Value2, object CallbackParam);

        /// <summary>
        /// The form actually handed to native code. Cdecl and the argument order must match the
        /// native progress type.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int INTERNALPROGRESSFUNC(OperationStatus Status, uint Value, uint Value2, IntPtr CallbackParam);

        /// <summary>
        /// Bridges the native progress call to the caller's handler. The native pointer argument is
        /// ignored because this class always passes IntPtr.Zero for it. The object stored in
        /// CallbackParam is handed on in its place, so callers get back exactly what they passed.
        /// </summary>
        private int InternalProgressCallbackHandler(OperationStatus Status, uint Value, uint Value2, IntPtr CallbackParam)                                         //internal callback
        {
            if (ProgressCallbackHandler != null)
            {
                return ProgressCallbackHandler(Status, Value, Value2, this.CallbackParam);         //call to external progress routine
            }

            // With no handler set, 1 is given back to the native library in place of a handler's
            // reply. The operation therefore runs to the end without any progress being reported.
            return 1;
        }

        /// <summary>
        /// Must match the native result block byte for byte. Pack = 1 and the two SizeConst values
        /// fix every field offset, so changing the field order, the packing or either size shifts
        /// every field read after it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct RESULTS
        {
            public Errors result;
            /// <summary>
            /// Multi-byte values in this array are stored most significant byte first, as the
            /// shifts in the readers show. No reader in this class looks past index 95.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public byte[] data;
            /// <summary>
            /// Holds the answer text on success, such as the version, signature, bootloader version
            /// or serial number. On failure it holds the message that is passed into FMException.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 400)]
            public string details;
        }

        /// <summary>
        /// Every export is named with a leading underscore and uses Cdecl. Each one returns a
        /// pointer to a RESULTS block that this class reads once and never frees.
        /// </summary>
        [DllImport(DLLName, EntryPoint = "_fm_version", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_version();


        [DllImport(DLLName, EntryPoint = "_fm_longversion", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_longversion();

        [DllImport(DLLName, EntryPoint = "_fm_connect", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_connect(IntPtr options, int optionssize);

        [DllImport(DLLName, EntryPoint = "_fm_disconnect", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_disconnect();

        [DllImport(DLLName, EntryPoint = "_fm_select_device", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_select_device(Devices Device, UInt32 flashbank);


        [DllImport(DLLName, EntryPoint = "_fm_read_signature", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_read_signature();


        /// <summary>
        /// Path comes last here but first in fm_program and fm_verify. The parameter order must
        /// follow each export exactly, because the marshaller matches arguments by position.
        /// </summary>
        [DllImport(DLLName, EntryPoint = "_fm_erase", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_erase(EraseTypes mode, int[] blocks,
            int protectisp, INTERNALPROGRESSFUNC progress, IntPtr callbackparam, [MarshalAs(UnmanagedType.LPStr)]string path);


        [DllImport(DLLName, EntryPoint = "_fm_program", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_program([MarshalAs(UnmanagedType.LPStr)]string path, 
            int checksums, int fill, byte fillbyte, int protectisp, [MarshalAs(UnmanagedType.LPStr)]string jitcmd, 
            [MarshalAs(UnmanagedType.LPStr)]string jitoptions, int jittimeout, ProgrammingFinishingOptions finishopt, 
            ProgrammingOptions options, INTERNALPROGRESSFUNC progress, IntPtr callbackparam);

        /// <summary>
        /// productiontasknum must equal the length of productiontasks. The native side takes the
        /// array size from this count.
        /// </summary>
        [DllImport(DLLName, EntryPoint = "_fm_program2", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_program2([MarshalAs(UnmanagedType.LPStr)]string path, 
            int checksums, int fill, byte fillbyte, int protectisp,
             int productiontasknum, [MarshalAs(UnmanagedType.LPArray)] ProductionTask[] productiontasks, ProgrammingFinishingOptions finishopt,
            ProgrammingOptions options, INTERNALPROGRESSFUNC progress, IntPtr callbackparam);

        [DllImport(DLLName, EntryPoint = "_fm_verify", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_verify([MarshalAs(UnmanagedType.LPStr)]string path, int ignorechecksumlocs, INTERNALPROGRESSFUNC progress, IntPtr callbackparam);

        [DllImport(DLLName, EntryPoint = "_fm_read_security_bits", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_read_security_bits();

        [DllImport(DLLName, EntryPoint = "_fm_program_security_bits", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_program_security_bits(int[] bits);

        [DllImport(DLLName, EntryPoint = "_fm_blank_check", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_blank_check(uint start, uint end);

        [DllImport(DLLName, EntryPoint = "_fm_read_data", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_read_data(uint start, uint end, [MarshalAs(UnmanagedType.LPStr)]string path, INTERNALPROGRESSFUNC progress, IntPtr callbackparam);

        [DllImport(DLLName, EntryPoint = "_fm_read_boot_vector_status_byte", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_read_boot_vector_status_byte();

        [DllImport(DLLName, EntryPoint = "_fm_erase_boot_vector_status_byte", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_erase_boot_vector_status_byte();

        [DllImport(DLLName, EntryPoint = "_fm_program_boot_vector", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_program_boot_vector(int value);

        [DllImport(DLLName, EntryPoint = "_fm_program_status_byte", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_program_status_byte(byte value);

        /// <summary>
        /// [Out, In] copies what the native side writes back into the managed array. The array must
        /// be large enough for the requested range.
        /// </summary>
        [DllImport(DLLName, EntryPoint = "_fm_read_data_to_buffer", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_read_data_to_buffer(uint start, uint end, [Out, In] byte[] buffer, INTERNALPROGRESSFUNC progress, IntPtr callbackparam);

        [DllImport(DLLName, EntryPoint = "_fm_reset", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_reset(ResetTypes type, uint address, uint options);

        [DllImport(DLLName, EntryPoint = "_fm_select_debug_mode", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_select_debug_mode(DebugModes mode, [MarshalAs(UnmanagedType.LPStr)]string path);

        [DllImport(DLLName, EntryPoint = "_fm_start_bootloader", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_start_bootloader([MarshalAs(UnmanagedType.LPStr)]string comportname, int baudrate, [MarshalAs(UnmanagedType.LPStr)]string command,
            int halfduplex, int brk, int interfacetype);

        [DllImport(DLLName, EntryPoint = "_fm_read_clocks_bit", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_read_clocks_bit();

        [DllImport(DLLName, EntryPoint = "_fm_program_clocks_bit", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_program_clocks_bit();

        [DllImport(DLLName, EntryPoint = "_fm_read_configuration", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_read_configuration();

        [DllImport(DLLName, EntryPoint = "_fm_program_configuration", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_program_configuration(uint value);

        [DllImport(DLLName, EntryPoint = "_fm_clear_configuration_protection", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_clear_configuration_protection();

        [DllImport(DLLName, EntryPoint = "_fm_erase_pages", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_erase_pages(int[] pages, int protectisp, INTERNALPROGRESSFUNC progress, IntPtr callbackparam);

        [DllImport(DLLName, EntryPoint = "_fm_read_crc", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_read_crc(uint block);

        [DllImport(DLLName, EntryPoint = "_fm_read_misr", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_read_misr(uint block);
        
        [DllImport(DLLName, EntryPoint = "_fm_cancelautobaud", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_cancelautobaud();

        [DllImport(DLLName, EntryPoint = "_fm_set_password", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_set_password(byte[] password, int passwordlength);

        [DllImport(DLLName, EntryPoint = "_fm_reset_password", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_reset_password();

        [DllImport(DLLName, EntryPoint = "_fm_verify_password", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_verify_password(byte[] password, int passwordlength);

        /// <summary>
        /// Returns nothing, so its wrapper has no result to check and cannot throw.
        /// </summary>
        [DllImport(DLLName, EntryPoint = "_fm_set_timeouts", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern void fm_set_timeouts(uint shorttimeout, uint longtimeout);

        [DllImport(DLLName, EntryPoint = "_fm_set_default_timeouts", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern void fm_set_default_timeouts();

        [DllImport(DLLName, EntryPoint = "_fm_enable_softice", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_enable_softice();

        [DllImport(DLLName, EntryPoint = "_fm_program_addl_security_bits", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_program_addl_security_bits(int[] bits);

        [DllImport(DLLName, EntryPoint = "_fm_erase_addl_security_bits", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_erase_addl_security_bits();

        [DllImport(DLLName, EntryPoint = "_fm_read_addl_security_bits", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_read_addl_security_bits();

        [DllImport(DLLName, EntryPoint = "_fm_update_bootloader", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_update_bootloader([MarshalAs(UnmanagedType.LPStr)]string path, INTERNALPROGRESSFUNC progress, IntPtr callbackparam);

        [DllImport(DLLName, EntryPoint = "_fm_raw_connect", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_raw_connect([MarshalAs(UnmanagedType.LPStr)]string comportname, int baudrate, RawHardwareConfigurations hwconfig, int interfacetype);

        [DllImport(DLLName, EntryPoint = "_fm_raw_disconnect", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_raw_disconnect();

        [DllImport(DLLName, EntryPoint = "_fm_raw_transmit", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_raw_transmit(byte[] buffer, uint bytestowrite);

        /// <summary>
        /// [Out, In] copies what the native side writes back into the managed array. The array must
        /// hold at least bytestoread bytes.
        /// </summary>
        [DllImport(DLLName, EntryPoint = "_fm_raw_receive", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_raw_receive([Out, In] byte[] buffer, UInt32 bytestoread, out UInt32 bytesread);

        [DllImport(DLLName, EntryPoint = "_fm_raw_cancelreceive", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_raw_cancelreceive();

        [DllImport(DLLName, EntryPoint = "_fm_bootloader_version", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_bootloader_version();

        [DllImport(DLLName, EntryPoint = "_fm_serial_number", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_serial_number();

        [DllImport(DLLName, EntryPoint = "_fm_read_eeprom_security_bits", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_read_eeprom_security_bits();

        [DllImport(DLLName, EntryPoint = "_fm_program_eeprom_security_bits", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_program_eeprom_security_bits(int[] bits);

        [DllImport(DLLName, EntryPoint = "_fm_erase_eeprom_pages", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_erase_eeprom_pages(
            int[] pages, INTERNALPROGRESSFUNC progress, IntPtr callbackparam);

        [DllImport(DLLName, EntryPoint = "_fm_read_eeprom_crc", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_read_eeprom_crc(uint page);

        [DllImport(DLLName, EntryPoint = "_fm_program_eeprom", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_program_eeprom([MarshalAs(UnmanagedType.LPStr)]string path,
            int checksums, int fill, byte fillbyte, [MarshalAs(UnmanagedType.LPStr)]string jitcmd,
            [MarshalAs(UnmanagedType.LPStr)]string jitoptions, int jittimeout, INTERNALPROGRESSFUNC progress, IntPtr callbackparam);

        /// <summary>
        /// Returns nothing, so SetAutobaudConfiguration cannot report a failure.
        /// </summary>
        [DllImport(DLLName, EntryPoint = "_fm_set_autobaud_configuration", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern void fm_set_autobaud_configuration(uint readtimeout, uint writetimeout, int retries);

        [DllImport(DLLName, EntryPoint = "_fm_activate_flash_bank", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_activate_flash_bank(int flashbank);

        [DllImport(DLLName, EntryPoint = "_fm_program_eeprom_from_buffer", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_program_eeprom_from_buffer(byte[] buffer, uint eepromaddress, uint length);

        /// <summary>
        /// [Out, In] copies what the native side writes back into the managed array. The array must
        /// hold at least length bytes.
        /// </summary>
        [DllImport(DLLName, EntryPoint = "_fm_read_eeprom_to_buffer", CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr fm_read_eeprom_to_buffer([Out, In] byte[] buffer, uint eepromaddress, uint length);

        //
        // Constructor and Destructor
        //
        public FlashMagic()
        {
            // GetLastError returns an empty string until the first failure.
            LastError = null;
        }

        /// <summary>
        /// Does nothing. A live connection or raw port is not closed when the object is collected,
        /// so Disconnect or RawDisconnect must be called explicitly.
        /// </summary>
        ~FlashMagic()
        {
        }

        /// <summary>
        /// Get the version number of the library
        /// </summary>
        /// <returns>A version string</returns>
        public string Version()
        {
            IntPtr Res;

            // The returned block is copied into a managed RESULTS right away, and nothing later
            // reads through Res.
            Res = fm_version();
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
            // The version text comes back in details, not in data.
            return InternalResult.details;
        }

        /// <summary>
        /// Get the longer version number of the library
        /// </summary>
        /// <returns>A version string</returns>
        public string LongVersion()
        {
            IntPtr Res;

            Res = fm_longversion();
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
            return InternalResult.details;
        }

        /// <summary>
        /// Function to connect to an LPC2xxx or LPC17xx device
        /// </summary>
        /// <param name="Options">Communication options used when connecting</param>
        /// <returns>Decimal number representing the chip signature</returns>
        public Int32 Connect(COMOptions Options)
        {
            IntPtr OptionsPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(COMOptions)));
            IntPtr Res;

            Marshal.StructureToPtr(Options, OptionsPtr, true);
            // The native side receives the byte size of the marshalled COMOptions together with
            // the pointer. Any change to COMOptions changes both.
            Res = fm_connect(OptionsPtr, Marshal.SizeOf(Options));

            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));
            // Freed after the result has been copied out and before the error check. This way the
            // options block is released on the throwing path as well.
            Marshal.FreeHGlobal(OptionsPtr);
            if (InternalResult.result != Errors.FM_OK)
            {
                // The link is closed before throwing, so a failed Connect leaves nothing for the
                // caller to close. Disconnect ignores its own result, so it cannot replace the
                // original error with a new one.
                Disconnect();
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
            // Builds the signature from data[0..3], most significant byte first. For example 0x12,
            // 0x34, 0x56, 0x78 gives 0x12345678. The sum is an Int32, so a first byte of 0x80 or
            // above produces a negative signature.
            return (InternalResult.data[0] << 24) + (InternalResult.data[1] << 16) + (InternalResult.data[2] << 8) + InternalResult.data[3];
        }

        /// <summary>
        /// Function to disconnect from LPC2xxx and LPC17xx devices
        /// </summary>
        public void Disconnect()
        {
            // The returned result block is never read, so this method never throws.
            fm_disconnect();
        }

        /// <summary>
        /// Function to convert a device name to internal numeric identifier
        /// An exception is thrown when the device is not found
        /// </summary>
        /// <param name="Name">Device name</param>
        /// <returns>Device type</returns>
        public Devices GetDeviceFromName(string Name)
        {
            // A null Name throws NullReferenceException here, outside the try block. It therefore
            // never gets the "not recognized" message and is not stored in LastError.
            Name = Name.ToUpper();

            try
            {
                // Enum.Parse also accepts numeric text. A string such as "7" parses to that value
                // even when no Devices member has it, and it is not rejected here.
                return (Devices)Enum.Parse(typeof(Devices), Name, true);
            }
            catch (Exception)
            {
                // Every parse failure gets this same message, including empty or blank names. The
                // name in the message is the upper-cased form.
                LastError = new Exception("Device name " + Name + " is not recognized");
                throw LastError;
            }
        }

        /// <summary>
        /// Function to select a device
        /// </summary>
        /// <param name="Device">Device type</param>
        /// <param name="FlashBank">Flash bank to select</param>
        public void SelectDevice(Devices Device, UInt32 FlashBank)
        {
            IntPtr Res;
            Res = fm_select_device(Device, FlashBank);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to read the device signature
        /// </summary>
        /// <returns>Device signature string</returns>
        public string ReadSignature()
        {
            IntPtr Res;
            Res = fm_read_signature();
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
            return InternalResult.details;
        }

        /// <summary>
        /// Function to erase a device
        /// </summary>
        /// <param name="Mode">Erase mode</param>
        /// <param name="Blocks">Block numbers. Ignored for erase modes other than EraseTypes.BLOCKS</param>
        /// <param name="ProtectISP">Should ISP be disabled (protected)?</param>
        /// <param name="Progress">Call back function for progress</param>
        /// <param name="CallbackParam">Call back function parameter. Passed to the Progress function as is.</param>
        /// <param name="Path">Internal Flash Magic trace files Path. Should be left empty unless the EraseTypes.FLASH_MAGIC value is used</param>
        public void Erase(EraseTypes Mode, int[] Blocks, int ProtectISP, PROGRESSFUNC Progress, object CallbackParam, string Path)
        {
            IntPtr Res;
            // The handler and parameter are stored before the native call because the native side
            // calls back while the call is still running.
            ProgressCallbackHandler = Progress;
            this.CallbackParam = CallbackParam;

            // A new delegate is made for each call, and IntPtr.Zero stands in for the native
            // callback parameter.
            Res = fm_erase(Mode, Blocks, ProtectISP, new INTERNALPROGRESSFUNC(InternalProgressCallbackHandler), IntPtr.Zero, Path);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to program the device with the content of a Intel Hex or binary file
        /// </summary>
        /// <param name="Path">Path of the input file</param>
        /// <param name="Checksums">Overwrite Interrupt Vectors Checksum values?</param>
        /// <param name="Fill">Value to replace 0xFF (Flash Magic on devices that do not allow 0xFF as input value)</param>
        /// <param name="FillByte">Value used to fill unused gaps in the code data</param>
        /// <param name="ProtectISP">Should ISP be disabled (protected) after programming?</param>
        /// <param name="JITCmd">Command to execute when Jump In Time is selected</param>
        /// <param name="JITOptions">Options to use when executing the command</param>
        /// <param name="JITTimeout">Value to use as JIT timeout</param>
        /// <param name="FinishOpt">Programming finishing options</param>
        /// <param name="Options">Programming options</param>
        /// <param name="Progress">Call back function for progress</param>
        /// <param name="CallbackParam">Call back function parameter. Passed to the Progress function as is.</param>
        public void Program(string Path, Int32 Checksums, Int32 Fill, byte FillByte, Int32 ProtectISP, string JITCmd, string JITOptions, int JITTimeout, 
            ProgrammingFinishingOptions FinishOpt, ProgrammingOptions Options, PROGRESSFUNC Progress, object CallbackParam)
        {

            IntPtr Res;
            ProgressCallbackHandler = Progress;
            this.CallbackParam = CallbackParam;

            Res = fm_program(Path, Checksums, Fill, FillByte, ProtectISP, JITCmd, JITOptions, JITTimeout, FinishOpt, Options, new INTERNALPROGRESSFUNC(InternalProgressCallbackHandler), IntPtr.Zero);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to program the device with data taken from one or more Intel Hex or binary files
        /// </summary>
        /// <param name="Path">Refer to the Flash Magic documentation for details</param>
        /// <param name="Checksums">Overwrite Interrupt Vectors Checksum values?</param>
        /// <param name="Fill">Value to replace 0xFF (Flash Magic on devices that do not allow 0xFF as input value)</param>
        /// <param name="FillByte">Value used to fill unused gaps in the code data</param>
        /// <param name="ProtectISP">Should ISP be disabled (protected) after programming?</param>
        /// <param name="Tasks">Set of production tasks to be executed</param>
        /// <param name="FinishOpt">Programming finishing options</param>
        /// <param name="Options">Programming options</param>
        /// <param name="Progress">Call back function for progress</param>
        /// <param name="CallbackParam">Call back function parameter. Passed to the Progress function as is.</param>
        public void Program2(string Path, Int32 Checksums, Int32 Fill, byte FillByte, Int32 ProtectISP,
            ProductionTask[] Tasks, ProgrammingFinishingOptions FinishOpt, ProgrammingOptions Options, PROGRESSFUNC Progress, object CallbackParam)
        {

            IntPtr Res;
            int TaskNum = 0;

            // A null task list is sent as a count of 0 together with a null array. The count
            // always equals the length of the array passed.
            if (Tasks != null)
            {
                TaskNum = Tasks.Length;
            }

            ProgressCallbackHandler = Progress;
            this.CallbackParam = CallbackParam;

            Res = fm_program2(Path, Checksums, Fill, FillByte, ProtectISP, TaskNum, Tasks, FinishOpt, Options, new INTERNALPROGRESSFUNC(InternalProgressCallbackHandler), IntPtr.Zero);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to verify that the device is correctly programmed with the Intel Hex or binary file data
        /// </summary>
        /// <param name="Path">Path to the Intel Hex or binary file</param>
        /// <param name="IgnoreChecksumLocs">Ignore Checksum locations and do not check them?</param>
        /// <param name="Progress">Call back function for progress</param>
        /// <param name="CallbackParam">Call back function parameter. Passed to the Progress function as is.</param>
        public void Verify(string Path, Int32 IgnoreChecksumLocs, PROGRESSFUNC Progress, object CallbackParam)
        {
            IntPtr Res;
            ProgressCallbackHandler = Progress;
            this.CallbackParam = CallbackParam;

            Res = fm_verify(Path, IgnoreChecksumLocs, new INTERNALPROGRESSFUNC(InternalProgressCallbackHandler), IntPtr.Zero);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to read the device security bits
        /// </summary>
        /// <returns>Array of 96 values. The first 10 values for an LPC21xx are defined in the table below:
        /// Index|Meaning
        /// 0|Code Protection 1 ENABLED (BSL only for LPC2301 and LPC2311 devices or only ISP for LPC213x devices)
        /// 1|Code Protection 2 ENABLED (BSL + CPU Disabled + Ext. Mem. disabled for LPC2301 and LPC2311 devices or BSL + User mode only for LPC213x  devices)
        /// 2|Code Protection 3 ENABLED (Previous + JTAG disabled + code protect pin P0.14 disabled for LPC2301 and LPC2311 devices)
        /// 3|Code Protection 4 ENABLED (Previous + BSL disabled on LPC2301 and LPC2311 devices)
        /// 4|Boot Block Code Fix Enabled (Not used by LPC2141, LPC2142, LPC2144, LPC2146, LPC2148, LPC2114, LPC2124, LPC2129, LPC2131, LPC2132, LPC2134, LPC2136, LPC2138, and  LPC2194 devices)
        /// 5|Boot Block Startup Enable (LPC2141, LPC2142, LPC2144, LPC2146, LPC2148, LPC2114, LPC2124, LPC2129, LPC2131, LPC2132, LPC2134, LPC2136, LPC2138, LPC2194 and LPC2141 devices only)
        /// 6|Boot Block Sector Write Protect Enabled(Not used by LPC2141, LPC2142, LPC2144, LPC2146, LPC2148, LPC2114, LPC2124, LPC2129, LPC2131, LPC2132, LPC2134, LPC2136, LPC2138, and  LPC2194 devices)
        /// 7|Security Bit Write Protect Enabled( LPC2141, LPC2142, LPC2144, LPC2146, LPC2148, LPC2114, LPC2124, LPC2129, LPC2131, LPC2132, LPC2134, LPC2136, LPC2138, and  LPC2194 devices only)
        /// 8|Bit Converted Every Time Sector Written Due to Software Bug (LPC2141, LPC2142, LPC2144, LPC2146, LPC2148, LPC2114, LPC2124, LPC2129, LPC2131, LPC2132, LPC2134, LPC2136, LPC2138, and  LPC2194 devices only)
        /// 9|RDPSC Fix (LPC2129, LPC2131, LPC2132, LPC2134, LPC2136 and LPC2138 devices only)
        /// 
        /// For an LPC21isp no extra bits exist 
        /// Please refer to the NXP documentation for ore informations about the security bits meaning for the other devices</returns>
        public int[] ReadSecurityBits()
        {

            // Holds one int per status byte. Only the first 96 of the 128 data bytes are copied.
            int[] Bits = new int[96];

            IntPtr Res;
            Res = fm_read_security_bits();
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }

            // The bound must stay equal to the size of Bits.
            for (int i = 0; i < 96; i++)
            {
                Bits[i] = InternalResult.data[i];
            }

            return Bits;
        }

        /// <summary>
        /// Function to program device security bits. See #readsecuritybits for details
        /// </summary>
        /// <param name="Bits">Array of 96 values representing the security bits to program</param>
        public void ProgramSecurityBits(int[] Bits)
        {
            IntPtr Res;

            Res = fm_program_security_bits(Bits);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to check whether a flash area is erased
        /// If a block of flash is non-blank returns the first non-blank address
        /// </summary>
        /// <param name="Start">Start address</param>
        /// <param name="End">End address</param>
        /// <returns>The status of the Blank Check command containing the blank check status and in case the flash is not blank the address of the first non-blank location</returns>
        public BlankCheckResult BlankCheck(uint Start, uint End)
        {
            IntPtr Res;
            Res = fm_blank_check(Start, End);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            // A blank check succeeds with one of two codes, neither of which is FM_OK. Any other
            // code, including FM_OK itself, is treated as a failure here.
            if ((InternalResult.result != Errors.FM_OK_BLANK) && (InternalResult.result != Errors.FM_OK_NOTBLANK))
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }

            // When the area is blank, FirstNonBlankAddress is left at its default value.
            BlankCheckResult Result = new BlankCheckResult();

            if (InternalResult.result == Errors.FM_OK_BLANK)
            {
                Result.Status = BlankCheckStatus.BLANK;
            }
            else if (InternalResult.result == Errors.FM_OK_NOTBLANK)
            {
                Result.Status = BlankCheckStatus.NOTBLANK;
                // The first non-blank address is 24 bits taken from data[0..2], most significant
                // byte first. For example 0x01, 0x23, 0x45 gives 0x012345. The largest value it
                // can hold is 0xFFFFFF.
                Result.FirstNonBlankAddress = ((uint)InternalResult.data[0] << 16) + ((uint)InternalResult.data[1] << 8) + (uint)InternalResult.data[2];
            }

            return Result;
        }

        /// <summary>
        /// Function to read a specific memory region in the device
        /// </summary>
        /// <param name="Start">Start address</param>
        /// <param name="End">End address</param>
        /// <param name="Path">Path where to store the Intel Hex file</param>
        /// <param name="Progress">Call back function for progress</param>
        /// <param name="CallbackParam">Call back function parameter. Passed to the Progress function as is.</param>
        public void ReadData(uint Start, uint End, string Path, PROGRESSFUNC Progress, object CallbackParam)
        {

            IntPtr Res;
            ProgressCallbackHandler = Progress;
            this.CallbackParam = CallbackParam;

            Res = fm_read_data(Start, End, Path, new INTERNALPROGRESSFUNC(InternalProgressCallbackHandler), IntPtr.Zero);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to read the value of the boot vector and status byte after a block erase command
        /// </summary>
        /// <returns>The boot vector and status byte values</returns>
        public BootVectorStatusByte ReadBootVectorStatusByte()
        {

            IntPtr Res;
            Res = fm_read_boot_vector_status_byte();
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }

            // BootVector is 16 bits from data[0..1], most significant byte first; for example
            // 0x12, 0x34 gives 0x1234. StatusByte is taken from data[2] alone.
            return new BootVectorStatusByte()
            {
                BootVector = ((uint)InternalResult.data[0] << 8) + InternalResult.data[1],
                StatusByte = InternalResult.data[2]
            };
        }

        /// <summary>
        /// Function to erase the boot vector and status byte
        /// </summary>
        public void EraseBootVectorStatusByte()
        {
            IntPtr Res;
            Res = fm_erase_boot_vector_status_byte();
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to program the value of the boot vector. Normally the status byte is automatically programmed as 0x507f. 
        /// This feature is used where a write of 0x0000 to the status byte is required indicating the current boot block is inactive and the next boot block should be used
        /// </summary>
        /// <param name="Value">Boot vector value. Used for BlockChainingBootLoader boot block on LPC11xx and LPC13xx devices</param>
        public void ProgramBootVector(uint Value)
        {
            IntPtr Res;
            // The unchecked cast keeps the bit pattern, so values of 0x80000000 and above reach
            // the native side as negative ints.
            Res = fm_program_boot_vector((int)Value);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to program the value of the status byte
        /// </summary>
        /// <param name="Value">Value to program</param>
        public void ProgramStatusByte(byte Value)
        {
            IntPtr Res;
            Res = fm_program_status_byte(Value);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to read a specific memory region in the device to a memory buffer
        /// </summary>
        /// <param name="Start">Start address. Only used for devices that buffers data when reading. The length specified by the End address cannot exceed that size</param>
        /// <param name="End">End address</param>
        /// <param name="Buffer">Memory buffer</param>
        /// <param name="Progress">Call back function for progress</param>
        /// <param name="CallbackParam">Call back function parameter. Passed to the Progress function as is.</param>
        public void ReadDataToBuffer(uint Start, uint End, byte[] Buffer, PROGRESSFUNC Progress, object CallbackParam)
        {
            IntPtr Res;
            ProgressCallbackHandler = Progress;
            this.CallbackParam = CallbackParam;

            Res = fm_read_data_to_buffer(Start, End, Buffer,new INTERNALPROGRESSFUNC( InternalProgressCallbackHandler), IntPtr.Zero);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));
            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to start execution at a specific location in memory
        /// </summary>
        /// <param name="Type">Reset type</param>
        /// <param name="Address">Address to start execution at</param>
        /// <param name="Options">Reset options</param>
        /// <param name="CloseDelay">Delay after reset command in milliseconds</param>
        public void Reset(ResetTypes Type, uint Address, ResetOptions Options, ushort CloseDelay)
        {
            IntPtr Res;
            // Packs two values into one uint. Options goes in the low 16 bits and CloseDelay in
            // the high 16. For example Options 3 with CloseDelay 500 (0x01F4) gives 0x01F40003. A
            // ResetOptions value above 0xFFFF would add into the delay field.
            uint Options2 = (uint)Options + ((uint)CloseDelay << 16);
            Res = fm_reset(Type, Address, Options2);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to select a debug mode 
        /// </summary>
        /// <param name="Mode">Debug mode</param>
        /// <param name="Path">Directory where the trace.txt file must be created, only used in trace modes</param>
        public void SelectDebugMode(DebugModes Mode, string Path)
        {
            IntPtr Res;
            Res = fm_select_debug_mode(Mode, Path);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to start the ISP bootloader on a device
        /// </summary>
        /// <param name="ComPortName">Serial port for communication</param>
        /// <param name="Baudrate">Baudrate for communication</param>
        /// <param name="Command">Command to start the respective bootloader</param>
        /// <param name="HalfDuplex">Serial port is half duplex (True value) or full duplex (False value)?</param>
        /// <param name="Brk">Send break signal on Tx line (True value) or not (False value)?</param>
        /// <param name="InterfaceType">Communication interface to be used. If an interface other than the ddefault is used, ComPortName and Baudrate are ignored.
        /// The communication parameters are instead retrieved from the FlashMagicARMInterfaceParams global variable.</param>
        public void StartBootloader(string ComPortName, int Baudrate, string Command, int HalfDuplex, int Brk, Interfaces InterfaceType)
        {
            IntPtr Res;
            // The interface enum is sent to the native side as a plain int.
            Res = fm_start_bootloader(ComPortName, Baudrate, Command, HalfDuplex, Brk, (int)InterfaceType);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to read the device Clocks bit
        /// </summary>
        /// <returns>Clocks bit value</returns>
        public byte ReadClocksBit()
        {
            IntPtr Res;
            Res = fm_read_clocks_bit();
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
            // Only the first data byte carries the clocks bit value.
            return InternalResult.data[0];
        }

        /// <summary>
        /// Function to enable periperal clocks
        /// </summary>
        public void ProgramClocksBit()
        {
            IntPtr Res;
            Res = fm_program_clocks_bit();
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to read the device configuration
        /// </summary>
        /// <returns>Configuration value</returns>
        public uint ReadConfiguration()
        {
            IntPtr Res;
            Res = fm_read_configuration();
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));


            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
            // Builds the configuration from data[0..3], most significant byte first. For example
            // 0x00, 0x00, 0x01, 0x02 gives 0x00000102.
            return ((uint)InternalResult.data[0] << 24) + ((uint)InternalResult.data[1] << 16) + ((uint)InternalResult.data[2] << 8) + InternalResult.data[3];
        }

        /// <summary>
        /// Function to program the device configuration
        /// </summary>
        /// <param name="Configuration"></param>
        public void ProgramConfiguration(uint Configuration)
        {
            IntPtr Res;
            Res = fm_program_configuration(Configuration);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to clear the configuration register area so the configuration can be modified
        /// </summary>
        public void ClearConfigurationProtection()
        {
            IntPtr Res;
            Res = fm_clear_configuration_protection();
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to erase pages of an LPC2000 device or a specific flash block of an LPC1000 device. For details refer to the technical note 'LPC2000 ISP commands' for LPC2000 devices or 'LPC1000 ISP and IAP commands' for LPC1000 devices
        /// </summary>
        /// <param name="Pages">Page numbers to erase</param>
        /// <param name="ProtectISP">Should ISP be disabled (protected) after programming?</param>
        /// <param name="Progress">Call back function for progress</param>
        /// <param name="CallbackParam">Call back function parameter. Passed to the Progress function as is.</param>
        public void ErasePages(int[] Pages, int ProtectISP, PROGRESSFUNC Progress, object CallbackParam)
        {
            IntPtr Res;
            ProgressCallbackHandler = Progress;
            this.CallbackParam = CallbackParam;

            Res = fm_erase_pages(Pages, ProtectISP, new INTERNALPROGRESSFUNC(InternalProgressCallbackHandler), IntPtr.Zero);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to read the CRC value for the specified block of the device
        /// </summary>
        /// <param name="Block">Block number or EraseTypes.DEVICE value</param>
        /// <returns>CRC value</returns>
        public uint ReadCRC(uint Block)
        {
            IntPtr Res;
            Res = fm_read_crc(Block);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
            // Builds the block CRC from data[0..3], most significant byte first.
            return ((uint)InternalResult.data[0] << 24) + ((uint)InternalResult.data[1] << 16) + ((uint)InternalResult.data[2] << 8) + InternalResult.data[3];
        }

        /// <summary>
        /// Function to read the device CRC value
        /// </summary>
        /// <returns>CRC value</returns>
        public uint ReadCRC()
        {
            IntPtr Res;
            // The whole-device CRC is requested by passing EraseTypes.DEVICE as the block number.
            Res = fm_read_crc(Convert.ToUInt32(EraseTypes.DEVICE));
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }

            return ((uint)InternalResult.data[0] << 24) + ((uint)InternalResult.data[1] << 16) + ((uint)InternalResult.data[2] << 8) + InternalResult.data[3];
        }

        /// <summary>
        /// Function to read the MISR value to the specified block of the device
        /// </summary>
        /// <param name="Block">Block number or EraseTypes.DEVICE value</param>
        /// <returns>MISR value</returns>
        public byte[] ReadMISR(uint Block)
        {

            IntPtr Res;
            // Only the first 16 data bytes are returned, in the order they arrive.
            byte[] Val = new byte[16];
            Res = fm_read_misr(Block);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }

            for (int i = 0; i < 16; i++)
            {
                Val[i] = InternalResult.data[i];
            }

            return Val;
        }

        /// <summary>
        /// Function to read the device MISR value
        /// </summary>
        /// <returns>MISR value</returns>
        public byte[] ReadMISR()
        {

            IntPtr Res;
            byte[] Val = new byte[16];
            // The whole-device MISR is requested by passing EraseTypes.DEVICE as the block number.
            Res = fm_read_misr(Convert.ToUInt32(EraseTypes.DEVICE));
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }

            for (int i = 0; i < 16; i++)
            {
                Val[i] = InternalResult.data[i];
            }

            return Val;
        }


        /// <summary>
        /// Function to cancel device detection
        /// </summary>
        public void CancelAutobaud()
        {
            IntPtr Res;
            Res = fm_cancelautobaud();
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to program the device password
        /// </summary>
        /// <param name="Password">The memory with the password to program</param>
        /// <param name="PasswordLength">The length of the password</param>
        public void SetPassword(byte[] Password, int PasswordLength)
        {
            IntPtr Res;
            // PasswordLength is passed as given and is not checked here against Password.Length.
            Res = fm_set_password(Password, PasswordLength);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to setup the number of attempts which are made to connect to the device
        /// </summary>
        /// <param name="ReadTimeout">The time period in which the host waits for a response from the target after sending "?\n until restarting (milliseconds)</param>
        /// <param name="WriteTimeout">The time period in which the host waits after sending "?\n until restarting (milliseconds)</param>
        /// <param name="Retries">Number of attempts before giving up</param>
        public void SetAutobaudConfiguration(uint ReadTimeout, uint WriteTimeout, int Retries)
        {
            fm_set_autobaud_configuration(ReadTimeout, WriteTimeout, Retries);
        }

        /// <summary>
        /// Function to reset the device password
        /// </summary>
        public void ResetPassword()
        {
            IntPtr Res;
            Res = fm_reset_password();
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to verify the device password
        /// </summary>
        /// <param name="Password">The memory with the password to verify</param>
        /// <param name="PasswordLength">The length of the password</param>
        public void VerifyPassword(byte[] Password, int PasswordLength)
        {
            IntPtr Res;
            // PasswordLength is passed as given and is not checked here against Password.Length.
            Res = fm_verify_password(Password, PasswordLength);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to change the communication timeouts used during command execution
        /// </summary>
        /// <param name="ShortTimeout">Value to use for short timeout (milliseconds)</param>
        /// <param name="LongTimeout">Value to use for long timeout (milliseconds)</param>
        public void SetTimeouts(uint ShortTimeout, uint LongTimeout)
        {
            fm_set_timeouts(ShortTimeout, LongTimeout);
        }

        /// <summary>
        /// Function to reset the communication timeouts to their default values
        /// </summary>
        public void SetDefaultTimeouts()
        {
            fm_set_default_timeouts();
        }

        /// <summary>
        /// Function to enable NXP SoftICE
        /// </summary>
        public void EnableSoftICE()
        {
            IntPtr Res;
            Res = fm_enable_softice();
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to program additional security bits. This function is used to program the device CRP1, CRP2 and CRP3 bits, and the flash locked bit on flash devices
        /// </summary>
        /// <param name="Bits">Array with the bit values to program. The use depends by the actual device. Refer to Flash MAgic documentation for details</param>
        public void ProgramAdditionalSecurityBits(int[] Bits)
        {
            IntPtr Res;
            Res = fm_program_addl_security_bits(Bits);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to clear sector write protection bits
        /// </summary>
        public void EraseAdditionalSecurityBits()
        {
            IntPtr Res;
            Res = fm_erase_addl_security_bits();
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to read the status of the additional security bits
        /// </summary>
        /// <returns>An array with the bits status</returns>
        public int[] ReadAdditionalSecurityBits()
        {
            IntPtr Res;
            // Only data[0..2] are returned, one int per byte.
            int[] Bits = new int[3];

            Res = fm_read_addl_security_bits();
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }

            for (int i = 0; i < 3; i++)
            {
                Bits[i] = InternalResult.data[i];
            }

            return Bits;
        }

        /// <summary>
        /// Function to update the bootloader code of the target device
        /// The feature is supported only by the LPC17xx devices
        /// </summary>
        /// <param name="Path">Path of a valid HexEx hex file for the connected LPC17xx device</param>
        /// <param name="Progress">Call back function for progress</param>
        /// <param name="CallbackParam">Call back function parameter. Passed to the Progress function as is.</param>
        public void UpdateBootloader(string Path, PROGRESSFUNC Progress, object CallbackParam)
        {
            IntPtr Res;
            ProgressCallbackHandler = Progress;
            this.CallbackParam = CallbackParam;

            Res = fm_update_bootloader(Path, new INTERNALPROGRESSFUNC(InternalProgressCallbackHandler), IntPtr.Zero);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to setup the serial port for subsequent raw communication  functions
        /// </summary>
        /// <param name="ComPortName">Serial port for communication</param>
        /// <param name="Baudrate">Baudrate for communication</param>
        /// <param name="Configuration">Connection configuration</param>
        /// <param name="InterfaceType">Communication interface type to use</param>
        public void RawConnect(string ComPortName, int Baudrate, RawHardwareConfigurations Configuration, Interfaces InterfaceType)
        {
            IntPtr Res;

            Res = fm_raw_connect(ComPortName, Baudrate, Configuration, (int)InterfaceType);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to close the serial port used for communication
        /// </summary>
        public void RawDisconnect()
        {
            IntPtr Res;

            Res = fm_raw_disconnect();
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to write bytes to the device
        /// </summary>
        /// <param name="Buffer">Bytes to write to the device</param>
        /// <param name="BytesToWrite">Number of bytes to write</param>
        public void RawTransmit(byte[] Buffer, UInt32 BytesToWrite)
        {
            IntPtr Res;

            // BytesToWrite is passed as given and is not checked here against Buffer.Length.
            Res = fm_raw_transmit(Buffer, BytesToWrite);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to receive bytes from the device
        /// </summary>
        /// <param name="Buffer">Data read from the device</param>
        /// <param name="BytesToRead">Number of bytes to read from the device</param>
        /// <param name="BytesRead">Number of bytes read from the device</param>
        public void RawReceive(byte[] Buffer, UInt32 BytesToRead, out UInt32 BytesRead)
        {
            IntPtr Res;

            // BytesRead can be smaller than BytesToRead. Only that many leading bytes of Buffer
            // hold received data.
            Res = fm_raw_receive(Buffer, BytesToRead, out BytesRead);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to cancel the device reception
        /// </summary>
        public void RawCancelReceive()
        {
            IntPtr Res;
            Res = fm_raw_cancelreceive();
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to read the device bootloader version
        /// </summary>
        /// <returns>Bootloader version</returns>
        public string BootloaderVersion()
        {
            IntPtr Res;
            Res = fm_bootloader_version();
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }

            // The bootloader version text comes back in details.
            return InternalResult.details;
        }

        /// <summary>
        /// Function to read the device serial number
        /// </summary>
        /// <returns>Device serial number</returns>
        public string SerialNumber()
        {
            IntPtr Res;
            Res = fm_serial_number();
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }

            // The serial number text comes back in details.
            return InternalResult.details;
        }

        /// <summary>
        /// Function to read the device EEPROM security bits
        /// </summary>
        /// <returns>Array of 96 values</returns>
        public int[] ReadEEPROMSecurityBits()
        {
            // Holds one int per status byte, using the same 96-entry layout as ReadSecurityBits.
            int[] Bits = new int[96];

            IntPtr Res;
            Res = fm_read_eeprom_security_bits();
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }

            for (int i = 0; i < 96; i++)
            {
                Bits[i] = InternalResult.data[i];
            }

            return Bits;
        }


        /// <summary>
        /// Function to program device EEPROM security bits. See #readsecuritybits for details
        /// </summary>
        /// <param name="Bits">Array of 96 values representing the security bits to program</param>
        public void ProgramEEPROMSecurityBits(int[] Bits)
        {
            IntPtr Res;

            Res = fm_program_eeprom_security_bits(Bits);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to erase selected EEPROM pages
        /// </summary>
        /// <param name="Pages">Array with the page number to erase. If set to EraseTypes.DEVICE all EEPROM is erased</param>
        /// <param name="Progress">Call back function for progress</param>
        /// <param name="CallbackParam">Call back function parameter. Passed to the Progress function as is.</param>
        public void EraseEEPROMPages(int[] Pages, PROGRESSFUNC Progress, object CallbackParam)
        {

            IntPtr Res;
            ProgressCallbackHandler = Progress;
            this.CallbackParam = CallbackParam;
            Res = fm_erase_eeprom_pages(Pages, new INTERNALPROGRESSFUNC(InternalProgressCallbackHandler), IntPtr.Zero);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to read the CRC value for the specified page of the device EEPROM
        /// </summary>
        /// <param name="Page">Page number</param>
        /// <returns>CRC value</returns>
        public uint ReadEEPROMCRC(uint Page)
        {

            IntPtr Res;
            Res = fm_read_eeprom_crc(Page);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }

            // Builds the EEPROM page CRC from data[0..3], most significant byte first.
            return ((uint)InternalResult.data[0] << 24) + ((uint)InternalResult.data[1] << 16) + ((uint)InternalResult.data[2] << 8) + InternalResult.data[3];
        }

        /// <summary>
        /// Function to program the device EEPROM from an Intel Hex or binary file
        /// </summary>
        /// <param name="Path">String containing the path of the input file</param>
        /// <param name="Checksums">Overwrite Interrupt Vectors Checksum values?</param>
        /// <param name="Fill">Value to replace 0xFF (Flash Magic on devices that do not allow 0xFF as input value)</param>
        /// <param name="FillByte">Value used to fill unused gaps in the code data</param>
        /// <param name="JITCmd">Command to execute when Jump In Time is selected</param>
        /// <param name="JITOptions">Options to use when executing the command</param>
        /// <param name="JITTimeout">Value to use as JIT timeout</param>
        /// <param name="Progress">Call back function for progress</param>
        /// <param name="CallbackParam">Call back function parameter. Passed to the Progress function as is.</param>
        public void ProgramEEPROM(string Path, Int32 Checksums, Int32 Fill, byte FillByte,
            string JITCmd, string JITOptions, int JITTimeout, PROGRESSFUNC Progress, object CallbackParam)
        {
            IntPtr Res;
            ProgressCallbackHandler = Progress;
            this.CallbackParam = CallbackParam;

            Res = fm_program_eeprom(Path, Checksums, Fill, FillByte, JITCmd, JITOptions, JITTimeout, new INTERNALPROGRESSFUNC(InternalProgressCallbackHandler), IntPtr.Zero);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to activate the specified flash bank.
        /// </summary>
        /// <param name="FlashBank">Flash bank to activate</param>
        public void ActivateFlashBank(uint FlashBank)
        {
            IntPtr Res;
            // The unchecked cast keeps the bit pattern, so bank numbers of 0x80000000 and above
            // reach the native side as negative ints.
            Res = fm_activate_flash_bank((int)FlashBank);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }


        /// <summary>
        /// Function to program the device EEPROM writing from a buffer
        /// </summary>
        /// <param name="Buffer">Buffer with the data to write</param>
        /// <param name="EEPROMAddress">Start address in EEPROM to write to</param>
        /// <param name="Length">Length of the data</param>
        public void ProgramEEPROMFromBuffer(byte[] Buffer, uint EEPROMAddress, uint Length)
        {
            IntPtr Res;
            // Length is passed as given and is not checked here against Buffer.Length.
            Res = fm_program_eeprom_from_buffer(Buffer, EEPROMAddress, Length);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }


        /// <summary>
        /// Function to read a specific memory region in the device EEPROM to a memory buffer
        /// </summary>
        /// <param name="Buffer">Memory buffer</param>
        /// <param name="EEPROMAddress">Start address in EEPROM</param>
        /// <param name="Length">Length of the data</param>
        public void ReadEEPROMToBuffer(byte[] Buffer, uint EEPROMAddress, uint Length)
        {
            IntPtr Res;
            Res = fm_read_eeprom_to_buffer(Buffer, EEPROMAddress, Length);
            RESULTS InternalResult = (RESULTS)Marshal.PtrToStructure(Res, typeof(RESULTS));

            if (InternalResult.result != Errors.FM_OK)
            {
                LastError = new FMException(InternalResult.result, InternalResult.details);
                throw LastError;
            }
        }

        /// <summary>
        /// Function to get the last error occured
        /// </summary>
        /// <returns>The latest exception recorded</returns>
        public string GetLastError()
        {
            // Returns an empty string when nothing has failed yet. Otherwise it returns the
            // message of the most recent failure, even if later calls succeeded.
            if (LastError == null)
            {
                return "";
            }
            return LastError.Message;
        }
    }
}
