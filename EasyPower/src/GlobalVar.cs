/*
 * Holds static state and helpers for all windows: display and culture settings, user texts, the
 * function generator tables, conversion between real units and device percent registers, number
 * and time formatting, and Modbus coil writes through mDeviceInfo. The string getters read cached
 * values of a device record and format them with get_decimal_point, which picks decimals from the
 * output type and nominal value. The Sandia and EN50530 checks test user input against the
 * device's nominal values before tables are calculated or loaded. mDeviceInfo has to be set before
 * any device helper or coil write is called.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace Easy_Power
{
    /// <summary>
    /// Settings, texts, tables and helpers shared by every window and every device.
    /// </summary>
    public static class GlobalVar
    {
        /// <summary>
        /// Selects decimals in get_decimal_point: the first four by nominal value, Power_Raw one
        /// more, Energy 2, Energy_Raw 4 and Temperature 1.
        /// </summary>
        public enum Output_Type
        {
            Voltage,
            Current,
            Power,
            Resistance,
            Energy,
            Energy_Raw,
            Power_Raw,
            Temperature
        }

        public enum StateSAS
        {
            STOPPED,
            RUNNING
        }

        public enum EventSAS
        {
            CHECK_SETTING,
            LOAD_SETTING,
            DEVICE_MONITOR,
            STOP_TEST,
            STOP_BY_ERROR
        }

        public enum StateBatterySimu
        {
            STOPPED,
            RUNNING
        }

        public enum EventBatterySimu
        {
            START_TEST,
            DEVICE_MONITOR,
            STOP_TEST,
            STOP_BY_ERROR
        }

        // The order is the sequence parameter index, see FgSandiaSequenceParaType.
        public enum FgSandiaUserInputType
        {
            UMPP,
            IMPP,
            UOC,
            ISC,
            FF,
            BETA,
            IRRAD,
            TEMPERA,
            IRRAD_REF,
            TEMPERA_REF
        }

        // The first ten members take the values of FgSandiaUserInputType.
        public enum FgSandiaSequenceParaType
        {
            UMPP,
            IMPP,
            UOC,
            ISC,
            FF,
            BETA,
            IRRAD,
            TEMPERA,
            IRRAD_REF,
            TEMPERA_REF,
            USE_FF,
            ADVANCED_PARAS,
            CALCULATED_UMPP,
            CALCULATED_IMPP,
            CALCULATED_UOC,
            CALCULATED_ISC,
            CALCULATED_PMPP,
            CALCULATED_FF
        }

        public enum DinEn50530UserInputType
        {
            FFu,
            Beta,
            Simulation_day_et_e,
            Simulation_day_et_t
        }

        // 0xCCCC is 100 % of the nominal value in the device's percent registers.
        public const float PERCENT_VALUE_100 = 52428;

        /// <summary>
        /// Every device getter, check and coil write here goes through this list.
        /// </summary>
        public static DeviceInfo mDeviceInfo;

        /// <summary>
        /// In demo mode coil writes report success without sending anything.
        /// </summary>
        public static bool boolDemoMode = false;
        public static bool battery_simu_test_mode = false;

        // display settings
        public static int enumLanguage = 0;
        public static bool config_format_us = true;
        public static bool config_unit_show = true;
        public static string config_separate_symbol = ";";
        public static string config_right_decimal_point = ".";
        public static string config_wrong_decimal_point = ",";
        /// <summary>
        /// Read once at type initialisation from the current culture; the wrong separator is
        /// whichever of '.' and ',' the culture does not use, e.g. '.' on a German system.
        /// </summary>
        public static string os_right_decimal_point = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        public static string os_wrong_decimal_point = ("," == CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator) ? "." : ",";

        // The public documents folder; systems without one (Mono on Linux) use the user's documents.
        public static string USER_PUBLIC_DOC = Path.Combine(("" != Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments))
            ? Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) : Environment.GetFolderPath(Environment.SpecialFolder.Personal), "EasyPower");

        // texts
        public static string language_general_v = "V";
        public static string language_general_w = "W";
        public static string language_general_off = "Off";
        public static string language_general_alarm = "Alarm";
        public static string language_general_none = "None";
        public static string language_general_calculating = "Calculating";
        public static string language_bs_stop_by_soc = "Battery simulation stopped by SOC.";
        public static string language_fg_error_parameter = "Parameter error!";
        public static string language_fg_load_file_err = "Loading file error!";
        public static string language_fg_table_calculate_success = "Table calculated successfully.";

        // function generator tables
        public static int[] multi_50530_sas_static_percentage_array = new int[8] { 5, 10, 20, 25, 30, 50, 75, 100 };
        /// <summary>
        /// Replaced by fg_sandia_read_csv_file_for_data only after all 4096 values pass the check,
        /// so a failed load keeps the previous table.
        /// </summary>
        public static double[] dTable_sandia = new double[4096];
        /// <summary>
        /// Enables the show and save buttons of the function generator window.
        /// </summary>
        public static bool fg_table_calculate_OK_sandia = false;
        /// <summary>
        /// Built from USER_PUBLIC_DOC once, at type initialisation.
        /// </summary>
        public static string fg_sandia_calculate_result_csv_file_name = Path.Combine(USER_PUBLIC_DOC, "function_gen", "sandia_result.csv");
        public static float g_fg_pvTable_UMPP;
        public static float g_fg_pvTable_IMPP;
        public static float g_fg_pvTable_UOC;
        public static float g_fg_pvTable_ISC;

        // "00 03 00 79 00 06 15 C0" -> { 0x00, 0x03, 0x00, 0x79, 0x00, 0x06, 0x15, 0xC0 }
        public static byte[] ArabicNumStrToHexValue(string hex)
        {
            // Empty entries are dropped, so repeated spaces are fine; a part that is not hex, or
            // is above FF, throws.
            string[] parts = hex.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            byte[] result = new byte[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                result[i] = Convert.ToByte(parts[i], 16);
            return result;
        }

        public static float PercentValueToRealValue(ushort percent_value, float nominal)
        {
            // Reverse of RealValueToPercentValue: 26214 with nominal 80 V gives 40 V.
            return percent_value * nominal / PERCENT_VALUE_100;
        }

        public static ushort RealValueToPercentValue(float real_value, float nominal)
        {
            try
            {
                // A zero or negative nominal value gives 0 instead of dividing by it.
                if (nominal <= 0) return 0;
                // E.g. 40 V on 80 V: 40 * 52428 / 80 = 26214; 120 V gives 78642, clamped to 65535,
                // and negative values give 0.
                double percent_value = Math.Round(real_value * PERCENT_VALUE_100 / nominal);
                if (percent_value < 0) percent_value = 0;
                if (percent_value > 0xFFFF) percent_value = 0xFFFF;
                return (ushort)percent_value;
            }
            catch
            {
                Debug.WriteLine("### GlobalVar ### RealValueToPercentValue() exception!");
                return 0;
            }
        }

        // Irradiation register of the PV function generator, in W/m².
        public static float Uint16ToFloat_FG_PV_E(ushort value)
        {
            return value;
        }

        public static uint SetBitTo1(uint value, int bit)
        {
            // E.g. value 0x01 with bit 3 gives 0x09; C# takes the shift count modulo 32, so bit 32
            // sets bit 0.
            return value | (1u << bit);
        }

        // The first register of a read reply, big-endian.
        public static ushort get_ushort_value(byte[] reply)
        {
            // Bytes 0 to 2 of a Modbus read reply are address, function and byte count, so the
            // first data word is bytes 3 and 4: 0x12, 0x34 gives 0x1234.
            return (ushort)((reply[3] << 8) | reply[4]);
        }

        // Index of the first zero byte of the reply data, or the end of the data (before the CRC).
        public static int find_zero_byte_index(byte[] reply)
        {
            // The last two bytes are the Modbus CRC; e.g. a 10-byte reply with no zero data byte
            // returns 8.
            int end = reply.Length - 2;
            for (int i = 3; i < end; i++)
            {
                if (0 == reply[i]) return i;
            }
            return end;
        }

        // Four significant digits: 80 V -> 2 decimals, 120 A -> 1, 5000 W -> 0, 5 A -> 3.
        public static int get_decimal_point(Output_Type type, float nominal)
        {
            switch (type)
            {
                case Output_Type.Voltage:
                case Output_Type.Current:
                case Output_Type.Power:
                case Output_Type.Resistance:
                    return get_decimal_point_by_nominal(nominal);
                case Output_Type.Power_Raw:
                    // Raw power gets one extra decimal, capped at 4: 5000 W gives 1, 5 W gives 4.
                    return Math.Min(4, get_decimal_point_by_nominal(nominal) + 1);
                case Output_Type.Energy:
                    return 2;
                case Output_Type.Energy_Raw:
                    return 4;
                case Output_Type.Temperature:
                    return 1;
                default:
                    Debug.WriteLine("### GlobalVar ### get_decimal_point() type error!");
                    return 2;
            }
        }

        private static int get_decimal_point_by_nominal(float nominal)
        {
            // Boundaries belong to the higher range: exactly 10 gives 2 decimals, exactly 100
            // gives 1.
            if (nominal < 10) return 3;
            if (nominal < 100) return 2;
            if (nominal < 1000) return 1;
            return 0;
        }

        // The value with the decimals of its type and nominal value, in the format of the system.
        public static string get_string_with_right_digit_point(Output_Type type, float nominal, float value)
        {
            return get_string_with_specific_decimal_point(get_decimal_point(type, nominal), value);
        }

        public static string get_string_with_specific_decimal_point(int decimal_point, float value)
        {
            // Fixed-point format in the current culture, e.g. 12.5 with 2 decimals gives "12.50",
            // or "12,50" on a comma culture.
            return value.ToString("F" + decimal_point.ToString(), CultureInfo.CurrentCulture);
        }

        public static string get_date()
        {
            // The invariant culture keeps '/' and ':' literal; the current culture could replace
            // them with its own separators.
            return DateTime.Now.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
        }

        public static string get_time()
        {
            return DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
        }

        // 3723004 -> "01:02:03,004"
        public static string convert_ms_to_time_string(long ms)
        {
            TimeSpan ts = TimeSpan.FromMilliseconds(ms);
            // Hours come from TotalHours, so they run past 24: 90000000 ms gives "25:00:00,000".
            return string.Format("{0:00}:{1:00}:{2:00},{3:000}", (int)ts.TotalHours, ts.Minutes, ts.Seconds, ts.Milliseconds);
        }

        private static DeviceDetailInfo get_device(int index)
        {
            return mDeviceInfo.get_device(index);
        }

        public static string get_preset_voltage_string(int index)
        {
            DeviceDetailInfo d = get_device(index);
            return get_string_with_right_digit_point(Output_Type.Voltage, d._NominalVoltage, d._PresetVoltage);
        }

        public static string get_actual_voltage_string(int index)
        {
            DeviceDetailInfo d = get_device(index);
            return get_string_with_right_digit_point(Output_Type.Voltage, d._NominalVoltage, d._ActualVoltage);
        }

        public static string get_preset_current_string(int index)
        {
            DeviceDetailInfo d = get_device(index);
            return get_string_with_right_digit_point(Output_Type.Current, d._NominalCurrent, d._PresetCurrent);
        }

        public static string get_actual_current_string(int index)
        {
            DeviceDetailInfo d = get_device(index);
            return get_string_with_right_digit_point(Output_Type.Current, d._NominalCurrent, d._ActualCurrent);
        }

        public static string get_preset_power_string(int index)
        {
            DeviceDetailInfo d = get_device(index);
            return get_string_with_right_digit_point(Output_Type.Power, d._NominalPower, d._PresetPower);
        }

        public static string get_actual_power_string(int index)
        {
            DeviceDetailInfo d = get_device(index);
            return get_string_with_right_digit_point(Output_Type.Power, d._NominalPower, d._ActualPower);
        }

        public static string get_preset_resistance_string(int index)
        {
            DeviceDetailInfo d = get_device(index);
            // Devices without resistance mode show N/A instead of a value.
            if (!d.device_support_struct.resistance) return "N/A";
            return get_string_with_right_digit_point(Output_Type.Resistance, d._NominalResistanceMax, d._PresetResistance);
        }

        // Actual resistance is actual voltage over actual current; no current reads as INF.
        public static string get_actual_resistance_string(int index)
        {
            DeviceDetailInfo d = get_device(index);
            // E.g. 48 V at 2 A shows 24 Ω with the decimals of the nominal resistance.
            if (0 == d._ActualCurrent) return "INF";
            return get_string_with_right_digit_point(Output_Type.Resistance, d._NominalResistanceMax, d._ActualVoltage / d._ActualCurrent);
        }

        // Bidirectional units show the sink current and power as negative values.
        public static string get_actual_current_psb_string(int index)
        {
            DeviceDetailInfo d = get_device(index);
            // E.g. 10 A in sink mode on a 60 A unit shows "-10.00".
            float value = d._Operation_Mode_sink ? -d._ActualCurrent : d._ActualCurrent;
            return get_string_with_right_digit_point(Output_Type.Current, d._NominalCurrent, value);
        }

        public static string get_actual_power_psb_string(int index)
        {
            DeviceDetailInfo d = get_device(index);
            float value = d._Operation_Mode_sink ? -d._ActualPower : d._ActualPower;
            return get_string_with_right_digit_point(Output_Type.Power, d._NominalPower, value);
        }

        public static string get_actual_resistance_psb_string(int index)
        {
            // Resistance keeps no sign in sink mode, so it is the same string as for other units.
            return get_actual_resistance_string(index);
        }

        public static string get_preset_current_psb_sink_string(int index)
        {
            DeviceDetailInfo d = get_device(index);
            return get_string_with_right_digit_point(Output_Type.Current, d._NominalCurrent, d._PresetCurrent_sink);
        }

        public static string get_preset_power_psb_sink_string(int index)
        {
            DeviceDetailInfo d = get_device(index);
            return get_string_with_right_digit_point(Output_Type.Power, d._NominalPower, d._PresetPower_sink);
        }

        public static string get_preset_resistance_psb_sink_string(int index)
        {
            DeviceDetailInfo d = get_device(index);
            if (!d.device_support_struct.resistance) return "N/A";
            return get_string_with_right_digit_point(Output_Type.Resistance, d._NominalResistanceMax, d._PresetResistance_sink);
        }

        // Regulation mode while the output is on: CV, CC, CP or CR.
        public static string get_device_mode(int index)
        {
            DeviceDetailInfo d = get_device(index);
            if (!d._Output) return language_general_off;
            // Only 1, 2 and 3 are mapped; 0 or any other value reads as CV.
            switch (d._Regulation_Mode)
            {
                case 1: return "CR";
                case 2: return "CP";
                case 3: return "CC";
                default: return "CV";
            }
        }

        public static string get_device_error(int index)
        {
            DeviceDetailInfo d = get_device(index);
            // Only the alarm flag is read; no alarm code or text from the device is shown.
            if (d._Alarm) return language_general_alarm;
            return language_general_none;
        }

        public static string get_user_text_for_app_header(int index)
        {
            return get_device(index)._UserText;
        }

        // Coil 402: remote control on (0xFF00) or off (0x0000).
        public static bool send_remote_command(int index, ushort data16)
        {
            return write_single_coil(index, data16, 402);
        }

        // Coil 405: DC output, 0 == off, anything else == on.
        public static bool send_output_command(int index, int on_off)
        {
            // Any nonzero on_off means on.
            ushort data16 = (ushort)((0 == on_off) ? 0x0000 : 0xFF00);
            return write_single_coil(index, data16, 405);
        }

        // Function code 5 to the device of this index; 0 writes the coil off, anything else on.
        public static bool write_single_coil(int index, ushort data16, ushort modbus_addr)
        {
            try
            {
                // Demo mode returns success without building or sending a frame, so callers such
                // as fg_start_handler go on as if the device had answered.
                if (boolDemoMode) return true;
                // Modbus takes only 0xFF00 or 0x0000 for a coil, so any nonzero value becomes
                // 0xFF00.
                if (0 != data16) data16 = 0xFF00;
                byte[] SendData = new byte[16];
                // Function code 5 writes a single coil; the builder fills the 16-byte buffer and
                // returns the frame length, and only that part is sent.
                int SendDataCount = mDeviceInfo.createMOBUSCommand(0, 5, modbus_addr, data16, SendData);
                byte[] tmp_SendData = new byte[SendDataCount];
                Array.Copy(SendData, 0, tmp_SendData, 0, SendDataCount);
                byte[] ReceiveData = mDeviceInfo.sendMOBUSCommand(index, tmp_SendData);
                // No reply, or a function byte above 0x10 (Modbus exception replies set the high
                // bit), counts as failure.
                if (ReceiveData == null || ReceiveData[1] > 0x10)
                {
                    Debug.WriteLine("### GlobalVar ### write_single_coil() reply error! Modbus address = {0}", modbus_addr);
                    return false;
                }
                return true;
            }
            catch
            {
                Debug.WriteLine("### GlobalVar ### write_single_coil() exception!");
                return false;
            }
        }

        // The field separator of a CSV line: true for ",", false for ";".
        public static bool get_config_file_format(string line)
        {
            // A semicolon anywhere wins, and a null line also means ';'.
            if (line == null || line.Contains(";")) return false;
            // A line with commas counts as comma-separated only when the system's decimal
            // separator is not a comma; on a comma-decimal system the result is ';'.
            return line.Contains(",") && ("," != os_right_decimal_point);
        }

        // 0 < Umpp <= nominal voltage, and below Uoc unless Uoc follows from FF.
        public static bool fg_sandia_check_user_input_umpp(float umpp, float nominal_voltage, float uoc, bool use_ff)
        {
            // E.g. nominal 80 V with Uoc 36 V: Umpp 30 passes and 36 fails; with use_ff only 0 <
            // Umpp <= 80 is checked.
            if ((umpp <= 0) || (umpp > nominal_voltage) || (!use_ff && (umpp >= uoc)))
            {
                Debug.WriteLine("### GlobalVar ### fg_sandia_check_user_input_umpp() out of range!");
                return false;
            }
            return true;
        }

        // 0 < Impp <= nominal current, and below Isc unless Isc follows from FF.
        public static bool fg_sandia_check_user_input_impp(float impp, float nominal_current, float isc, bool use_ff)
        {
            // Same rule for current: with nominal 10 A and Isc 9 A, Impp 8 passes and 9 fails
            // unless use_ff is set.
            if ((impp <= 0) || (impp > nominal_current) || (!use_ff && (impp >= isc)))
            {
                Debug.WriteLine("### GlobalVar ### fg_sandia_check_user_input_impp() out of range!");
                return false;
            }
            return true;
        }

        // Umpp < Uoc <= nominal voltage.
        public static bool fg_sandia_check_user_input_uoc(float uoc, float nominal_voltage, float umpp)
        {
            // A value equal to Umpp fails; one equal to the nominal value passes.
            if ((uoc <= umpp) || (uoc > nominal_voltage))
            {
                Debug.WriteLine("### GlobalVar ### fg_sandia_check_user_input_uoc() out of range!");
                return false;
            }
            return true;
        }

        // Impp < Isc <= nominal current.
        public static bool fg_sandia_check_user_input_isc(float isc, float nominal_current, float impp)
        {
            // A value equal to Impp fails; one equal to the nominal current passes.
            if ((isc <= impp) || (isc > nominal_current))
            {
                Debug.WriteLine("### GlobalVar ### fg_sandia_check_user_input_isc() out of range!");
                return false;
            }
            return true;
        }

        // 1 W/m² < irradiance <= reference irradiance: Umpp scales with ln(E) / ln(Eref), so a
        // lower irradiance keeps the calculated Umpp and Impp below the panel's.
        public static bool fg_sandia_check_user_input_irradiance(float irradiance, float irradiance_ref)
        {
            // E.g. with reference 1000: 1 fails, 1000 passes and 1200 fails.
            if ((irradiance <= 1) || (irradiance > irradiance_ref))
            {
                Debug.WriteLine("### GlobalVar ### fg_sandia_check_user_input_irradiance() out of range!");
                return false;
            }
            return true;
        }

        // FFu between 0 and 1, beta within -1 .. 1, irradiance 0 .. 1500 W/m², temperature -40 .. 100 °C.
        public static bool fg_din_en_50530_check_manually_input(DinEn50530UserInputType type, float value)
        {
            bool in_range;
            switch (type)
            {
                // FFu excludes 0 and 1; beta, irradiance and temperature include their bounds. The
                // default branch is the temperature input.
                case DinEn50530UserInputType.FFu: in_range = (value > 0) && (value < 1); break;
                case DinEn50530UserInputType.Beta: in_range = (value >= -1) && (value <= 1); break;
                case DinEn50530UserInputType.Simulation_day_et_e: in_range = (value >= 0) && (value <= 1500); break;
                default: in_range = (value >= -40) && (value <= 100); break;
            }
            if (!in_range) Debug.WriteLine("### GlobalVar ### fg_din_en_50530_check_manually_input() {0} out of range!", type);
            return in_range;
        }

        // The range of the input, and the device's EN50530 panel at this irradiance (Isc = Impp /
        // FFi * E / 1000) or temperature (Uoc = Umpp / FFu * (1 + beta * (T - 25))) within the
        // device's nominal values. A panel without fill factors is not checked.
        public static bool fg_din_en_50530_check_simulation(DinEn50530UserInputType type, float value, float ffu, float ffi, int device_index)
        {
            try
            {
                // The plain range check runs first, so an out-of-range value never reaches the
                // panel calculation.
                if (!fg_din_en_50530_check_manually_input(type, value)) return false;
                DeviceDetailInfo d = get_device(device_index);
                // Stays true for the FFu and Beta inputs, which get only the range check.
                bool in_range = true;
                // FFu and FFi are arguments; Impp, Umpp and beta come from the device's EN50530
                // record. E.g. Impp 8 A, FFi 0.8, E 1000 W/m²: 8 / 0.8 * 1000 / 1000 = 10 A. Umpp
                // 30 V, FFu 0.8, beta -0.004, T 75 °C: 37.5 * (1 - 0.2) = 30 V.
                if ((DinEn50530UserInputType.Simulation_day_et_e == type) && (ffi > 0))
                    in_range = d.fg_en50530_struct.input_impp / ffi * value / 1000 <= d._NominalCurrent;
                else if ((DinEn50530UserInputType.Simulation_day_et_t == type) && (ffu > 0))
                    in_range = d.fg_en50530_struct.input_umpp / ffu * (1 + d.fg_en50530_struct.beta * (value - 25)) <= d._NominalVoltage;
                if (!in_range) Debug.WriteLine("### GlobalVar ### fg_din_en_50530_check_simulation() {0} above the nominal value!", type);
                return in_range;
            }
            catch
            {
                Debug.WriteLine("### GlobalVar ### fg_din_en_50530_check_simulation() exception!");
                return false;
            }
        }

        // The 4096 currents of a table file (first field of each line) into dTable_sandia. False
        // when the file is short or a current is outside 0 .. nominal current.
        public static bool fg_sandia_read_csv_file_for_data(string file_name, float nominal_current)
        {
            try
            {
                // The whole file is read at once; a missing file or a parse failure ends in the
                // catch and returns false.
                string[] lines = File.ReadAllLines(file_name);
                // Lines past 4096 are ignored.
                if (lines.Length < 4096) return false;
                // The separator comes from the first line only and is used for every line.
                char[] separator = (get_config_file_format(lines[0]) ? "," : ";").ToCharArray();
                double[] table = new double[4096];
                for (int i = 0; i < 4096; i++)
                {
                    // Only the first field is parsed, in the current culture, so its decimal
                    // separator has to match the system's.
                    table[i] = double.Parse(lines[i].Split(separator)[0]);
                    if ((table[i] < 0) || (table[i] > nominal_current)) return false;
                }
                // The global table is overwritten only after every value passed, so a failure
                // keeps the previous table.
                Array.Copy(table, dTable_sandia, 4096);
                return true;
            }
            catch
            {
                Debug.WriteLine("### GlobalVar ### fg_sandia_read_csv_file_for_data() exception!");
                return false;
            }
        }
    }
}
