using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Easy_Power
{
    /// <summary>
    /// The connected devices by index, the Modbus RTU frames sent to them and each device's
    /// function generator settings.
    /// </summary>
    public class DeviceInfo
    {
        private readonly Dictionary<int, DeviceDetailInfo> device_list = new Dictionary<int, DeviceDetailInfo>();
        private readonly Dictionary<int, FgSandiaStruct> fg_sandia_sequence_list = new Dictionary<int, FgSandiaStruct>();

        public void add_device(DeviceDetailInfo device)
        {
            device_list[device._index] = device;
        }

        public DeviceDetailInfo get_device(int index)
        {
            DeviceDetailInfo device;
            device_list.TryGetValue(index, out device);
            return device;
        }

        /// <summary>
        /// CRC-16/Modbus (polynomial 0xA001, start 0xFFFF) over the first count bytes.
        /// </summary>
        public static ushort calculate_crc16(byte[] data, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((crc & 1) != 0) crc = (ushort)((crc >> 1) ^ 0xA001);
                    else crc = (ushort)(crc >> 1);
                }
            }
            return crc;
        }

        // The CRC goes after the first count bytes, low byte first. Returns the frame length.
        private static int append_crc16(byte[] frame, int count)
        {
            ushort crc = calculate_crc16(frame, count);
            frame[count] = (byte)(crc & 0xFF);
            frame[count + 1] = (byte)(crc >> 8);
            return count + 2;
        }

        /// <summary>
        /// Function codes 1, 3 (address, quantity), 5 (address, coil value) and 6 (address,
        /// register value): slave, function, address, data, CRC = 8 bytes written into send_data.
        /// Returns the frame length.
        /// </summary>
        public int createMOBUSCommand(byte slave_address, byte function_code, ushort modbus_addr, ushort data16, byte[] send_data)
        {
            send_data[0] = slave_address;
            send_data[1] = function_code;
            send_data[2] = (byte)(modbus_addr >> 8);
            send_data[3] = (byte)(modbus_addr & 0xFF);
            send_data[4] = (byte)(data16 >> 8);
            send_data[5] = (byte)(data16 & 0xFF);
            return append_crc16(send_data, 6);
        }

        /// <summary>
        /// Function code 16 with one value of byte_count bytes (2 or 4) over register_count
        /// registers, high word first. Returns the frame length.
        /// </summary>
        public int createMOBUSCommand_0x10(byte slave_address, byte function_code, ushort modbus_addr, byte byte_count, ushort register_count, UInt32 data32, byte[] send_data)
        {
            send_data[0] = slave_address;
            send_data[1] = function_code;
            send_data[2] = (byte)(modbus_addr >> 8);
            send_data[3] = (byte)(modbus_addr & 0xFF);
            send_data[4] = (byte)(register_count >> 8);
            send_data[5] = (byte)(register_count & 0xFF);
            send_data[6] = byte_count;
            for (int i = 0; i < byte_count; i++)
                send_data[7 + i] = (byte)(data32 >> (8 * (byte_count - 1 - i)));
            return append_crc16(send_data, 7 + byte_count);
        }

        /// <summary>
        /// Sends a frame to the device of this index; null when there is no such device or no
        /// good reply.
        /// </summary>
        public byte[] sendMOBUSCommand(int index, byte[] frame)
        {
            try
            {
                DeviceDetailInfo device = get_device(index);
                if (device == null)
                {
                    Debug.WriteLine("### DeviceInfo ### sendMOBUSCommand() no device {0}!", index);
                    return null;
                }
                return device.sendMOBUSCommand(frame);
            }
            catch
            {
                Debug.WriteLine("### DeviceInfo ### sendMOBUSCommand() exception!");
                return null;
            }
        }

        /// <summary>
        /// The Sandia settings kept for this device, with defaults from its nominal values the
        /// first time.
        /// </summary>
        public FgSandiaStruct fg_sandia_get_sequence(int index)
        {
            FgSandiaStruct s;
            if (fg_sandia_sequence_list.TryGetValue(index, out s)) return s;

            DeviceDetailInfo device = get_device(index);
            float nominal_voltage = (device == null) ? 0 : device._NominalVoltage;
            float nominal_current = (device == null) ? 0 : device._NominalCurrent;
            s.uoc = nominal_voltage * 0.8f;
            s.umpp = nominal_voltage * 0.64f;
            s.isc = nominal_current * 0.5f;
            s.impp = nominal_current * 0.45f;
            s.ff = 0.72f;
            s.beta = -0.4f;
            s.irradiance = 1000;
            s.irradiance_ref = 1000;
            s.temperature = 25;
            s.temperature_ref = 25;
            fg_sandia_sequence_list[index] = s;
            return s;
        }

        /// <summary>
        /// Stores one parameter (FgSandiaSequenceParaType) of the form's Sandia settings for this
        /// device.
        /// </summary>
        public void fg_sandia_set_one_sequence_parameter(int index, int para_type, FgSandiaStruct source)
        {
            try
            {
                FgSandiaStruct s = fg_sandia_get_sequence(index);
                switch ((GlobalVar.FgSandiaSequenceParaType)para_type)
                {
                    case GlobalVar.FgSandiaSequenceParaType.UMPP: s.umpp = source.umpp; break;
                    case GlobalVar.FgSandiaSequenceParaType.IMPP: s.impp = source.impp; break;
                    case GlobalVar.FgSandiaSequenceParaType.UOC: s.uoc = source.uoc; break;
                    case GlobalVar.FgSandiaSequenceParaType.ISC: s.isc = source.isc; break;
                    case GlobalVar.FgSandiaSequenceParaType.FF: s.ff = source.ff; break;
                    case GlobalVar.FgSandiaSequenceParaType.BETA: s.beta = source.beta; break;
                    case GlobalVar.FgSandiaSequenceParaType.IRRAD: s.irradiance = source.irradiance; break;
                    case GlobalVar.FgSandiaSequenceParaType.TEMPERA: s.temperature = source.temperature; break;
                    case GlobalVar.FgSandiaSequenceParaType.IRRAD_REF: s.irradiance_ref = source.irradiance_ref; break;
                    case GlobalVar.FgSandiaSequenceParaType.TEMPERA_REF: s.temperature_ref = source.temperature_ref; break;
                    case GlobalVar.FgSandiaSequenceParaType.USE_FF: s.use_ff = source.use_ff; break;
                    case GlobalVar.FgSandiaSequenceParaType.ADVANCED_PARAS: s.enable_advanced = source.enable_advanced; break;
                    case GlobalVar.FgSandiaSequenceParaType.CALCULATED_UMPP: s.calculated_umpp = source.calculated_umpp; break;
                    case GlobalVar.FgSandiaSequenceParaType.CALCULATED_IMPP: s.calculated_impp = source.calculated_impp; break;
                    case GlobalVar.FgSandiaSequenceParaType.CALCULATED_UOC: s.calculated_uoc = source.calculated_uoc; break;
                    case GlobalVar.FgSandiaSequenceParaType.CALCULATED_ISC: s.calculated_isc = source.calculated_isc; break;
                    case GlobalVar.FgSandiaSequenceParaType.CALCULATED_PMPP: s.calculated_pmpp = source.calculated_pmpp; break;
                    case GlobalVar.FgSandiaSequenceParaType.CALCULATED_FF: s.calculated_ff = source.calculated_ff; break;
                    default:
                        Debug.WriteLine("### DeviceInfo ### fg_sandia_set_one_sequence_parameter() type error!");
                        break;
                }
                fg_sandia_sequence_list[index] = s;
            }
            catch
            {
                Debug.WriteLine("### DeviceInfo ### fg_sandia_set_one_sequence_parameter() exception!");
            }
        }

        /// <summary>
        /// Calculates the PV curve of this device's Sandia settings: the current at 4096 equal
        /// voltage steps from 0 V to Uoc, one value a line into the result file, Isc first.
        /// Advanced mode takes the Umpp and Impp calculated for irradiance and temperature. In fill
        /// factor mode Uoc = Umpp / sqrt(FF) and Isc = Impp / sqrt(FF), so that FF = Pmpp / (Uoc *
        /// Isc). False when the parameters give no curve within the device's nominal values.
        /// </summary>
        public bool fg_sandia_do_calculation(int index)
        {
            try
            {
                FgSandiaStruct s = fg_sandia_get_sequence(index);
                DeviceDetailInfo device = get_device(index);
                double umpp = s.enable_advanced ? s.calculated_umpp : s.umpp;
                double impp = s.enable_advanced ? s.calculated_impp : s.impp;
                double uoc = s.use_ff ? umpp / Math.Sqrt(s.ff) : s.uoc;
                double isc = s.use_ff ? impp / Math.Sqrt(s.ff) : s.isc;
                // The curve bulges above the straight line from (0, Isc) to (Uoc, 0) only when
                // Umpp / Uoc + Impp / Isc > 1.
                if (device == null || !(umpp > 0 && umpp < uoc && uoc <= device._NominalVoltage && impp > 0 && impp < isc && isc <= device._NominalCurrent && (umpp / uoc + impp / isc) > 1))
                {
                    Debug.WriteLine("### DeviceInfo ### fg_sandia_do_calculation() parameter error!");
                    return false;
                }

                // I = Isc * (1 - (exp(U / (n * Uoc)) - 1) / (exp(1 / n) - 1)): Isc at 0 V and 0 A at
                // Uoc; n is found by bisection so that the curve runs through (Umpp, Impp).
                double n = 1, n_low = 1e-6, n_high = 1e6;
                for (int i = 0; i < 100; i++)
                {
                    n = Math.Sqrt(n_low * n_high);
                    if (fg_sandia_relative_current(umpp / uoc, n) < impp / isc) n_high = n;
                    else n_low = n;
                }
                string[] lines = new string[4096];
                for (int k = 0; k < 4096; k++)
                    lines[k] = GlobalVar.get_string_with_specific_decimal_point(6, (float)(isc * fg_sandia_relative_current(k / 4095.0, n)));
                Directory.CreateDirectory(Path.GetDirectoryName(GlobalVar.fg_sandia_calculate_result_csv_file_name));
                File.WriteAllLines(GlobalVar.fg_sandia_calculate_result_csv_file_name, lines);
                return true;
            }
            catch
            {
                Debug.WriteLine("### DeviceInfo ### fg_sandia_do_calculation() exception!");
                return false;
            }
        }

        // Current over Isc at voltage x = U / Uoc, written with exponents <= 0 so that a small n
        // does not overflow.
        private static double fg_sandia_relative_current(double x, double n)
        {
            return 1 - (Math.Exp((x - 1) / n) - Math.Exp(-1 / n)) / (1 - Math.Exp(-1 / n));
        }

        /// <summary>
        /// Writes the calculated table into the device: Uoc as the voltage of its last point
        /// (register 19999) and the 4096 currents (registers 20000..24095), two a frame.
        /// </summary>
        public bool fg_load_setup_to_device(int index)
        {
            try
            {
                DeviceDetailInfo device = get_device(index);
                if (device == null || !GlobalVar.fg_table_calculate_OK_sandia) return false;
                byte[] SendData = new byte[16];
                int SendDataCount = createMOBUSCommand_0x10(0, 16, 19999, 2, 1, GlobalVar.RealValueToPercentValue(GlobalVar.g_fg_pvTable_UOC, device._NominalVoltage), SendData);
                bool send_flag = fg_send_frame(index, SendData, SendDataCount);
                for (int k = 0; send_flag && (k < 4096); k += 2)
                {
                    UInt32 data32 = ((UInt32)GlobalVar.RealValueToPercentValue((float)GlobalVar.dTable_sandia[k], device._NominalCurrent) << 16)
                        | GlobalVar.RealValueToPercentValue((float)GlobalVar.dTable_sandia[k + 1], device._NominalCurrent);
                    SendDataCount = createMOBUSCommand_0x10(0, 16, (ushort)(20000 + k), 4, 2, data32, SendData);
                    send_flag = fg_send_frame(index, SendData, SendDataCount);
                }
                if (!send_flag) Debug.WriteLine("### DeviceInfo ### fg_load_setup_to_device() reply error!");
                return send_flag;
            }
            catch
            {
                Debug.WriteLine("### DeviceInfo ### fg_load_setup_to_device() exception!");
                return false;
            }
        }

        // The first count bytes of the frame to the device; false on no reply or an exception reply.
        private bool fg_send_frame(int index, byte[] frame, int count)
        {
            byte[] tmp_SendData = new byte[count];
            Array.Copy(frame, 0, tmp_SendData, 0, count);
            byte[] ReceiveData = sendMOBUSCommand(index, tmp_SendData);
            return (ReceiveData != null) && (ReceiveData[1] <= 0x10);
        }
    }
}
