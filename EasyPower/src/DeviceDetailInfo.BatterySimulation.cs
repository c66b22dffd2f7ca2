using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Runtime.Remoting;
using System.Security.Cryptography;

namespace Easy_Power
{
    public partial class DeviceDetailInfo
    {
        /// <summary>
        /// Returns one record whose fields are separated by semicolons, or by commas if that is
        /// configured. The standard layout has 13 fields: 8 values, operation mode, output, device
        /// mode, error and date-time. The psb_negative layout has 16 fields, because it has 11
        /// values. Two more fields follow when all devices log to one file. Any exception is
        /// swallowed and the text appended so far is returned, which is empty if the throw comes
        /// before the first append.
        /// </summary>
        private string make_a_logging_record_line()
        {
            string result = "";

            try
            {
                // get operation mode
                if (device_support_struct.resistance)
                {
                    byte[] send_get_op_mode = null;
                    byte[] receive = null;

                    send_get_op_mode = GlobalVar.ArabicNumStrToHexValue("00 01 01 99 00 01 2D C8");
                    receive = sendMOBUSCommand(send_get_op_mode);
                    // A null reply, or a reply whose second byte is above 16, is only logged. The
                    // record is still built with the old mode.
                    if ((null == receive) || (receive[1] > 16))
                    {
                        Debug.WriteLine("### Device ### make_a_logging_record_line(GET_OPERATION_MODE) error!");
                    }
                    else
                    {
                        // Only 0xFF in the fourth reply byte means on; any other value there means
                        // off.
                        if (255 == receive[3]) // 0xFF
                            _Operation_Mode = true;
                        else
                            _Operation_Mode = false;
                    }
                }

                // 0
                string preset_v_value_name_str;
                // Each standard field is the GlobalVar text for this device index plus a unit. V
                // and W use language-dependent unit strings; A and Ω are fixed.
                preset_v_value_name_str = GlobalVar.get_preset_voltage_string(_index) + GlobalVar.language_general_v;

                // 1
                string actual_v_value_name_str;
                actual_v_value_name_str = GlobalVar.get_actual_voltage_string(_index) + GlobalVar.language_general_v;

                // 2
                string preset_a_value_name_str;
                preset_a_value_name_str = GlobalVar.get_preset_current_string(_index) + "A";

                // 3
                string actual_a_value_name_str;
                actual_a_value_name_str = GlobalVar.get_actual_current_string(_index) + "A";

                // 4
                string preset_w_value_name_str;
                preset_w_value_name_str = GlobalVar.get_preset_power_string(_index) + GlobalVar.language_general_w;

                // 5
                string actual_w_value_name_str;
                actual_w_value_name_str = GlobalVar.get_actual_power_string(_index) + GlobalVar.language_general_w;

                // 6
                string preset_r_value_name_str;
                preset_r_value_name_str = GlobalVar.get_preset_resistance_string(_index) + "Ω";

                // 7
                string actual_r_value_name_str;
                // The field stays N/A unless the device reports actual resistance.
                actual_r_value_name_str = "N/A";
                if (device_support_struct.resistance_actual)
                    actual_r_value_name_str = GlobalVar.get_actual_resistance_string(_index) + "Ω";

                // Any actual resistance text containing INF becomes plain INF, which drops the
                // unit and any digits.
                if (actual_r_value_name_str.Contains("INF"))
                    actual_r_value_name_str = "INF";

                // ---------- only for ELPS ----------
                string preset_v_psb_value_name_str;
                string actual_v_psb_value_name_str;
                string preset_a_psb_value_name_str;
                string actual_a_psb_value_name_str;
                string preset_w_psb_value_name_str;
                string actual_w_psb_value_name_str;
                string preset_r_psb_value_name_str;
                string actual_r_psb_value_name_str;
                string preset_a_psb_sink_value_name_str;
                string preset_w_psb_sink_value_name_str;
                string preset_r_psb_sink_value_name_str;

                // These start empty because C# definite assignment needs a value before the later
                // psb_negative-guarded uses. The compiler does not link those separate conditions
                // to the branch that assigns them.
                preset_v_psb_value_name_str = "";
                actual_v_psb_value_name_str = "";
                preset_a_psb_value_name_str = "";
                actual_a_psb_value_name_str = "";
                preset_w_psb_value_name_str = "";
                actual_w_psb_value_name_str = "";
                preset_r_psb_value_name_str = "";
                actual_r_psb_value_name_str = "";
                preset_a_psb_sink_value_name_str = "";
                preset_w_psb_sink_value_name_str = "";
                preset_r_psb_sink_value_name_str = "";

                string psb_operation_mode_value_name_str;
                // These four status fields default to N/A. The operation mode keeps that default
                // on devices without resistance support.
                psb_operation_mode_value_name_str = "N/A";

                string psb_output_value_name_str;
                psb_output_value_name_str = "N/A";

                string device_mode_value_name_str;
                device_mode_value_name_str = "N/A";

                string device_error_value_name_str;
                device_error_value_name_str = "N/A";

                // The PSB layout reuses the standard voltage and source preset getters. Actual
                // current and power come from the psb getters. Separate sink presets for current,
                // power and resistance add three extra columns.
                if (device_support_struct.psb_negative)
                {
                    preset_v_psb_value_name_str = GlobalVar.get_preset_voltage_string(_index) + GlobalVar.language_general_v;
                    actual_v_psb_value_name_str = GlobalVar.get_actual_voltage_string(_index) + GlobalVar.language_general_v;
                    preset_a_psb_value_name_str = GlobalVar.get_preset_current_string(_index) + "A";
                    actual_a_psb_value_name_str = GlobalVar.get_actual_current_psb_string(_index) + "A";
                    preset_w_psb_value_name_str = GlobalVar.get_preset_power_string(_index) + GlobalVar.language_general_w;
                    actual_w_psb_value_name_str = GlobalVar.get_actual_power_psb_string(_index) + GlobalVar.language_general_w;
                    // Resistance fields start as N/A and are replaced only when the matching
                    // support flag is set.
                    preset_r_psb_value_name_str = "N/A";
                    actual_r_psb_value_name_str = "N/A";

                    preset_a_psb_sink_value_name_str = GlobalVar.get_preset_current_psb_sink_string(_index) + "A";
                    preset_w_psb_sink_value_name_str = GlobalVar.get_preset_power_psb_sink_string(_index) + GlobalVar.language_general_w;
                    preset_r_psb_sink_value_name_str = "N/A";

                    if (device_support_struct.resistance)
                        preset_r_psb_value_name_str = GlobalVar.get_preset_resistance_string(_index) + "Ω";

                    if (device_support_struct.resistance)
                        preset_r_psb_sink_value_name_str = GlobalVar.get_preset_resistance_psb_sink_string(_index) + "Ω";

                    if (device_support_struct.resistance_actual)
                        actual_r_psb_value_name_str = GlobalVar.get_actual_resistance_psb_string(_index) + "Ω";

                    // If a getter's text contains N/A, the appended Ω is dropped so the field
                    // reads exactly N/A. For example, "N/AΩ" becomes "N/A".
                    if (preset_r_psb_value_name_str.Contains("N/A"))
                        preset_r_psb_value_name_str = "N/A";

                    if (actual_r_psb_value_name_str.Contains("N/A"))
                        actual_r_psb_value_name_str = "N/A";

                    if (preset_r_psb_sink_value_name_str.Contains("N/A"))
                        preset_r_psb_sink_value_name_str = "N/A";
                }
                // ---------- only for ELPS ----------

                if (!GlobalVar.config_unit_show) // unit is hidden
                {
                    // With units hidden, unit text is removed only from the set of strings that
                    // will be written (PSB or standard). This happens before the decimal point and
                    // Ω handling below, so those steps see bare numbers.
                    if (device_support_struct.psb_negative)
                    {
                        preset_v_psb_value_name_str = preset_v_psb_value_name_str.Replace(GlobalVar.language_general_v, "");
                        actual_v_psb_value_name_str = actual_v_psb_value_name_str.Replace(GlobalVar.language_general_v, "");
                        preset_a_psb_value_name_str = preset_a_psb_value_name_str.Replace("A", "");
                        actual_a_psb_value_name_str = actual_a_psb_value_name_str.Replace("A", "");
                        preset_w_psb_value_name_str = preset_w_psb_value_name_str.Replace(GlobalVar.language_general_w, "");
                        actual_w_psb_value_name_str = actual_w_psb_value_name_str.Replace(GlobalVar.language_general_w, "");
                        preset_r_psb_value_name_str = preset_r_psb_value_name_str.Replace("Ω", "");
                        actual_r_psb_value_name_str = actual_r_psb_value_name_str.Replace("Ω", "");

                        preset_a_psb_sink_value_name_str = preset_a_psb_sink_value_name_str.Replace("A", "");
                        preset_w_psb_sink_value_name_str = preset_w_psb_sink_value_name_str.Replace(GlobalVar.language_general_w, "");
                        preset_r_psb_sink_value_name_str = preset_r_psb_sink_value_name_str.Replace("Ω", "");
                    }
                    else
                    {
                        preset_v_value_name_str = preset_v_value_name_str.Replace(GlobalVar.language_general_v, "");
                        actual_v_value_name_str = actual_v_value_name_str.Replace(GlobalVar.language_general_v, "");
                        preset_a_value_name_str = preset_a_value_name_str.Replace("A", "");
                        actual_a_value_name_str = actual_a_value_name_str.Replace("A", "");
                        preset_w_value_name_str = preset_w_value_name_str.Replace(GlobalVar.language_general_w, "");
                        actual_w_value_name_str = actual_w_value_name_str.Replace(GlobalVar.language_general_w, "");
                        preset_r_value_name_str = preset_r_value_name_str.Replace("Ω", "");
                        actual_r_value_name_str = actual_r_value_name_str.Replace("Ω", "");
                    }                    
                }

                // Every occurrence of the configured wrong decimal point is replaced with the
                // right one, in the same set of strings chosen by psb_negative.
                if (device_support_struct.psb_negative)
                {
                    preset_v_psb_value_name_str = preset_v_psb_value_name_str.Replace(GlobalVar.config_wrong_decimal_point, GlobalVar.config_right_decimal_point);
                    actual_v_psb_value_name_str = actual_v_psb_value_name_str.Replace(GlobalVar.config_wrong_decimal_point, GlobalVar.config_right_decimal_point);
                    preset_a_psb_value_name_str = preset_a_psb_value_name_str.Replace(GlobalVar.config_wrong_decimal_point, GlobalVar.config_right_decimal_point);
                    actual_a_psb_value_name_str = actual_a_psb_value_name_str.Replace(GlobalVar.config_wrong_decimal_point, GlobalVar.config_right_decimal_point);
                    preset_w_psb_value_name_str = preset_w_psb_value_name_str.Replace(GlobalVar.config_wrong_decimal_point, GlobalVar.config_right_decimal_point);
                    actual_w_psb_value_name_str = actual_w_psb_value_name_str.Replace(GlobalVar.config_wrong_decimal_point, GlobalVar.config_right_decimal_point);
                    preset_r_psb_value_name_str = preset_r_psb_value_name_str.Replace(GlobalVar.config_wrong_decimal_point, GlobalVar.config_right_decimal_point);
                    actual_r_psb_value_name_str = actual_r_psb_value_name_str.Replace(GlobalVar.config_wrong_decimal_point, GlobalVar.config_right_decimal_point);

                    preset_a_psb_sink_value_name_str = preset_a_psb_sink_value_name_str.Replace(GlobalVar.config_wrong_decimal_point, GlobalVar.config_right_decimal_point);
                    preset_w_psb_sink_value_name_str = preset_w_psb_sink_value_name_str.Replace(GlobalVar.config_wrong_decimal_point, GlobalVar.config_right_decimal_point);
                    preset_r_psb_sink_value_name_str = preset_r_psb_sink_value_name_str.Replace(GlobalVar.config_wrong_decimal_point, GlobalVar.config_right_decimal_point);
                }
                else
                {
                    preset_v_value_name_str = preset_v_value_name_str.Replace(GlobalVar.config_wrong_decimal_point, GlobalVar.config_right_decimal_point);
                    actual_v_value_name_str = actual_v_value_name_str.Replace(GlobalVar.config_wrong_decimal_point, GlobalVar.config_right_decimal_point);
                    preset_a_value_name_str = preset_a_value_name_str.Replace(GlobalVar.config_wrong_decimal_point, GlobalVar.config_right_decimal_point);
                    actual_a_value_name_str = actual_a_value_name_str.Replace(GlobalVar.config_wrong_decimal_point, GlobalVar.config_right_decimal_point);
                    preset_w_value_name_str = preset_w_value_name_str.Replace(GlobalVar.config_wrong_decimal_point, GlobalVar.config_right_decimal_point);
                    actual_w_value_name_str = actual_w_value_name_str.Replace(GlobalVar.config_wrong_decimal_point, GlobalVar.config_right_decimal_point);
                    preset_r_value_name_str = preset_r_value_name_str.Replace(GlobalVar.config_wrong_decimal_point, GlobalVar.config_right_decimal_point);
                    actual_r_value_name_str = actual_r_value_name_str.Replace(GlobalVar.config_wrong_decimal_point, GlobalVar.config_right_decimal_point);
                }                

                // Any Ω left, which happens only when units are shown, becomes R, so the record
                // never holds Ω. For example, "12.5Ω" becomes "12.5R". The N/A and INF collapses
                // repeat afterwards so they also cover the R form.
                if (device_support_struct.psb_negative)
                {
                    preset_r_psb_value_name_str = preset_r_psb_value_name_str.Replace("Ω", "R");
                    actual_r_psb_value_name_str = actual_r_psb_value_name_str.Replace("Ω", "R");
                    preset_r_psb_sink_value_name_str = preset_r_psb_sink_value_name_str.Replace("Ω", "R");

                    if (preset_r_psb_value_name_str.Contains("N/A"))
                        preset_r_psb_value_name_str = "N/A";

                    if (actual_r_psb_value_name_str.Contains("N/A"))
                        actual_r_psb_value_name_str = "N/A";

                    if (preset_r_psb_sink_value_name_str.Contains("N/A"))
                        preset_r_psb_sink_value_name_str = "N/A";

                    // This is the only INF collapse for the PSB actual resistance; the earlier one
                    // covered just the standard field.
                    if (actual_r_psb_value_name_str.Contains("INF"))
                        actual_r_psb_value_name_str = "INF";
                }
                else
                {
                    preset_r_value_name_str = preset_r_value_name_str.Replace("Ω", "R");
                    actual_r_value_name_str = actual_r_value_name_str.Replace("Ω", "R");

                    if (preset_r_value_name_str.Contains("N/A"))
                        preset_r_value_name_str = "N/A";

                    if (actual_r_value_name_str.Contains("N/A"))
                        actual_r_value_name_str = "N/A";

                    if (actual_r_value_name_str.Contains("INF"))
                        actual_r_value_name_str = "INF";
                }

                // Mode and error text come from GlobalVar for this index. The localized words for
                // off, alarm and none are compared exactly and swapped for fixed English words;
                // any other text is written as returned.
                device_mode_value_name_str = GlobalVar.get_device_mode(_index);
                device_error_value_name_str = GlobalVar.get_device_error(_index);

                if (GlobalVar.language_general_off == device_mode_value_name_str)
                    device_mode_value_name_str = "Off"; // fixed
                if (GlobalVar.language_general_alarm == device_error_value_name_str)
                    device_error_value_name_str = "Alarm"; // fixed
                if (GlobalVar.language_general_none == device_error_value_name_str)
                    device_error_value_name_str = "None"; // fixed

                // Output state comes from the _Output field held on this instance, not from a new
                // device read.
                if (_Output)
                    psb_output_value_name_str = "On";
                else
                    psb_output_value_name_str = "Off";

                // The operation mode uses _Operation_Mode from the query at the top, or its
                // earlier value if that query failed.
                if (device_support_struct.resistance)
                {
                    if (_Operation_Mode)
                        psb_operation_mode_value_name_str = "On";
                    else
                        psb_operation_mode_value_name_str = "Off";
                }

                // In the PSB layout, the sink preset comes before the source preset for current,
                // power and resistance, and each is followed by its actual value where one exists.
                if (device_support_struct.psb_negative)
                {
                    result = result + preset_v_psb_value_name_str + ";";
                    result = result + actual_v_psb_value_name_str + ";";
                    result = result + preset_a_psb_sink_value_name_str + ";";
                    result = result + preset_a_psb_value_name_str + ";";
                    result = result + actual_a_psb_value_name_str + ";";
                    result = result + preset_w_psb_sink_value_name_str + ";";
                    result = result + preset_w_psb_value_name_str + ";";
                    result = result + actual_w_psb_value_name_str + ";";
                    result = result + preset_r_psb_sink_value_name_str + ";";
                    result = result + preset_r_psb_value_name_str + ";";
                    result = result + actual_r_psb_value_name_str + ";";                    
                }
                else
                {
                    // The standard layout writes preset and actual pairs for V, A, W and R in that
                    // order.
                    result = result + preset_v_value_name_str + ";";
                    result = result + actual_v_value_name_str + ";";
                    result = result + preset_a_value_name_str + ";";
                    result = result + actual_a_value_name_str + ";";
                    result = result + preset_w_value_name_str + ";";
                    result = result + actual_w_value_name_str + ";";
                    result = result + preset_r_value_name_str + ";";
                    result = result + actual_r_value_name_str + ";";                    
                }

                result = result + psb_operation_mode_value_name_str + ";";

                result = result + psb_output_value_name_str + ";";

                result = result + device_mode_value_name_str + ";";
                result = result + device_error_value_name_str + ";";
                // Date and time are joined by a space into one field. This is the last field
                // unless the shared-file option adds two more.
                result = result + GlobalVar.get_date() + " " + GlobalVar.get_time();

                // In a single shared log file, the serial number and the user header text let each
                // row be traced back to its device.
                if (device_seqlog_struct.log_one_file_for_all)
                {
                    result = result + ";" + _SerialNumber;
                    result = result + ";" + GlobalVar.get_user_text_for_app_header(_index);
                }

                // The separator is swapped last, on the whole line, so every semicolon becomes a
                // comma, including any inside the value text.
                if (GlobalVar.config_separate_symbol == ",")
                    result = result.Replace(";", ",");
            }
            catch
            {
                Debug.WriteLine("### Device ### make_a_logging_record_line() exception!");
            }

            return result;
        }

        /// <summary>
        /// Writes a [Sequencing] and a [Logging] section from the current device_seqlog_struct
        /// values, with each boolean written as 1 or 0. Returns false if the fixed ini folder
        /// cannot be created or if the file cannot be written. The folder created is always
        /// USER_PUBLIC_DOC\seqlog\ini, whatever folder file_path_name points to.
        /// </summary>
        public bool create_ini_with_default_setting(string file_path_name)
        {
            string path_sequencing_str;
            // The example sequence file path depends on psb_negative: PSB devices get the _psb
            // variant.
            if (device_support_struct.psb_negative)
                path_sequencing_str = GlobalVar.USER_PUBLIC_DOC + "\\seqlog\\Example_sequence_file_psb.csv";
            else
                path_sequencing_str = GlobalVar.USER_PUBLIC_DOC + "\\seqlog\\Example_sequence_file.csv";

            string name_sequencing_str = "[Sequencing]";
            string item_0_str = "Sequencing_Path=" + path_sequencing_str;
            // Creation time and date are taken when this method runs, so each call stamps the file
            // anew.
            string item_1_str = "File_Creating_Time=" + GlobalVar.get_time();
            string item_2_str = "File_Creating_Date=" + GlobalVar.get_date();

            string num_str = "0";
            if (device_seqlog_struct.seq_repeat)
                num_str = "1";
            string item_3_str = "Sequencing_Repetition=" + num_str;

            // The repetition count is written as its ToString form, independent of the
            // Sequencing_Repetition flag above.
            num_str = device_seqlog_struct.seq_repeat_number.ToString();
            string item_4_str = "Number_Of_Repetition=" + num_str;

            num_str = "0";
            if (device_seqlog_struct.seq_endless_loop)
                num_str = "1";
            string item_5_str = "Sequencing_Endless_Loop=" + num_str;

            string name_logging_str = "[Logging]";

            // Logging_Path is always written with an empty value.
            string item_6_str = "Logging_Path=";

            // The interval is written unchanged in milliseconds, as the key name states.
            num_str = device_seqlog_struct.log_interval.ToString();
            string item_7_str = "Logging_Interval_MS=" + num_str;

            num_str = "0";
            if (device_seqlog_struct.log_file_overwrite)
                num_str = "1";
            string item_8_str = "Logging_File_Overwrite=" + num_str;

            num_str = "0";
            if (device_seqlog_struct.log_start_with_seq)
                num_str = "1";
            string item_9_str = "Start_Log_With_Seq=" + num_str;

            num_str = "0";
            if (device_seqlog_struct.log_stop_with_seq)
                num_str = "1";
            string item_10_str = "Stop_Log_With_Seq=" + num_str;

            num_str = "0";
            if (device_seqlog_struct.log_stop_on_error)
                num_str = "1";
            string item_11_str = "Stop_Log_On_Error=" + num_str;

            num_str = "0";
            if (device_seqlog_struct.log_start_with_fg)
                num_str = "1";
            // These two function-generator keys are written after Stop_Log_On_Error, at the end of
            // the [Logging] section.
            string item_16_str = "Start_Log_With_Fg=" + num_str;

            num_str = "0";
            if (device_seqlog_struct.log_stop_with_fg)
                num_str = "1";
            string item_17_str = "Stop_Log_With_Fg=" + num_str;            

            // check if the folder has existed.
            try
            {
                string ini_folder = GlobalVar.USER_PUBLIC_DOC + "\\seqlog\\ini";
                // An existing folder is only logged. An exception from the check or the create
                // returns false before any file is touched.
                if (System.IO.Directory.Exists(ini_folder))
                {
                    Debug.WriteLine("### Device ### That ini folder exists already.");
                }
                else
                {
                    System.IO.Directory.CreateDirectory(ini_folder);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("### Device ### ini_folder_path exception! {0}", ex.ToString());

                return false;
            }
            
            try
            {
                // File.Create creates or truncates the file, and its handle is disposed at once so
                // the StreamWriter can open the same path. If that handle stayed open, the second
                // open would fail with a sharing error.
                System.IO.File.Create(file_path_name).Dispose();
                using (System.IO.TextWriter tw = new System.IO.StreamWriter(file_path_name))
                {
                    tw.WriteLine(name_sequencing_str);
                    tw.WriteLine(item_0_str);
                    tw.WriteLine(item_1_str);
                    tw.WriteLine(item_2_str);
                    tw.WriteLine(item_3_str);
                    tw.WriteLine(item_4_str);
                    tw.WriteLine(item_5_str);
                    // Blank lines follow each section.
                    tw.WriteLine("");
                    tw.WriteLine(name_logging_str);
                    tw.WriteLine(item_6_str);
                    tw.WriteLine(item_7_str);
                    tw.WriteLine(item_8_str);
                    tw.WriteLine(item_9_str);
                    tw.WriteLine(item_10_str);
                    tw.WriteLine(item_11_str);
                    tw.WriteLine(item_16_str);
                    tw.WriteLine(item_17_str);
                    tw.WriteLine("");

                    tw.Close();
                }
            }
            catch
            {
                Debug.WriteLine("### Device ### create_ini_with_default_setting() exception!");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Packs the battery_simu settings into device_battery_simu_data and runs the calculation
        /// once with its first argument true; every other call in this file passes false. Capacity
        /// is multiplied by 1000 before packing, so 2.5 becomes 2500. The result is stored in
        /// device_battery_simu_init_ok. An exception returns false but leaves that field unchanged.
        /// </summary>
        public bool battery_simu_init()
        {
            try
            {
                device_battery_simu_data = data_t.create(device_battery_simu_time, device_battery_simu_capacity_en, device_battery_simu_capacity * 1000,
                    device_battery_simu_parallel_number, device_battery_simu_series_number, device_battery_simu_initial_temp, device_battery_simu_soc,
                    device_battery_simu_type, device_battery_simu_internal_resistance_en, device_battery_simu_internal_resistance, device_battery_simu_soh);

                // The log arguments list SOC before temperature, the reverse of the order passed
                // to data_t.create.
                Debug.WriteLine("### Device ### simu_time = {0}, parallel = {1}, series = {2}, initial_soc = {3}, initial_temp = {4}, capacity_en = {5}, capacity = {6}, cell type = {7}, internal_r_en = {8}, internal_r = {9}, initial_soh = {10}",
                    device_battery_simu_time, device_battery_simu_parallel_number, device_battery_simu_series_number, device_battery_simu_soc,
                    device_battery_simu_initial_temp, device_battery_simu_capacity_en, device_battery_simu_capacity, device_battery_simu_type,
                    device_battery_simu_internal_resistance_en, device_battery_simu_internal_resistance, device_battery_simu_soh);

                // device_battery_simu_data is passed by ref, so the calculation can update it.
                // Every later tick calculates on this same instance.
                device_battery_simu_init_ok = battery_simulation_calculate(true, ref device_battery_simu_data, device_battery_simu_results);

                Debug.WriteLine("### Device ### device_battery_simu_init_ok = {0}", device_battery_simu_init_ok);

                return device_battery_simu_init_ok;
            }
            catch
            {
                Debug.WriteLine("### Device ### battery_simu_init() exception!");
                return false;
            }
        }

        /// <summary>
        /// Runs one calculation on whatever inputs device_battery_simu_data already holds and
        /// returns the voltage. Unlike the monitor handler, it does not set the current first. It
        /// also refreshes the cached SOC, temperature and internal resistance, and returns 0 on an
        /// exception.
        /// </summary>
        public float battery_simu_device_get_first_voltage()
        {
            try
            {
                battery_simulation_calculate(false, ref device_battery_simu_data, device_battery_simu_results);

                // The results layout, by field name, is: index 0 SOC as a fraction, 1 voltage, 2
                // temperature, 3 internal resistance.
                device_battery_simu_soc_from_dll = (float)device_battery_simu_results[0];
                device_battery_simu_voltage_from_dll = (float)device_battery_simu_results[1];
                device_battery_simu_temperature_from_dll = (float)device_battery_simu_results[2];
                device_battery_simu_internal_resistance_from_dll = (float)device_battery_simu_results[3];

                return device_battery_simu_voltage_from_dll;
                
            }
            catch
            {
                Debug.WriteLine("### Device ### battery_simu_device_get_first_voltage() exception!");
                return 0;
            }

        }

        /// <summary>
        /// Flow 1 only moves to RUNNING/DEVICE_MONITOR. The first device read and calculation
        /// happen on the next tick.
        /// </summary>
        private void battery_simu_start_test_handler()
        {
            try
            {
                Debug.WriteLine("### Device ### -------> Flow 1 : Start");

                battery_simu_set_state_event(GlobalVar.StateBatterySimu.RUNNING, GlobalVar.EventBatterySimu.DEVICE_MONITOR);
            }
            catch
            {
                Debug.WriteLine("### Device ### battery_simu_start_test_handler() exception!");
            }
        }

        /// <summary>
        /// The timer is stopped before the state returns to STOPPED. In STOPPED only START_TEST is
        /// handled, so a tick already in progress can only log an event error.
        /// </summary>
        private void battery_simu_stop_handler()
        {
            try
            {
                Debug.WriteLine("### Device ### -------> Flow 3 : Stop");

                // Elapsed time is logged and the timer stopped before the state changes.
                device_stop_battery_simu();
                battery_simu_set_state_event(GlobalVar.StateBatterySimu.STOPPED, GlobalVar.EventBatterySimu.STOP_TEST);
            }
            catch
            {
                Debug.WriteLine("### Device ### battery_simu_stop_handler() exception!");
            }
        }

        /// <summary>
        /// Same as the normal stop, but the STOP_BY_ERROR event stays in the shared field, so it
        /// still shows the run ended on an error.
        /// </summary>
        private void battery_simu_stop_by_error_handler()
        {
            try
            {
                Debug.WriteLine("### Device ### -------> Flow 4 : Stop by error");

                device_stop_battery_simu();
                battery_simu_set_state_event(GlobalVar.StateBatterySimu.STOPPED, GlobalVar.EventBatterySimu.STOP_BY_ERROR);
            }
            catch
            {
                Debug.WriteLine("### Device ### battery_simu_stop_by_error_handler() exception!");
            }
        }

        /// <summary>
        /// One simulation step: it reads the device current, feeds it to the calculation and writes
        /// the resulting voltage back. Any failure sets STOP_BY_ERROR, which the next tick handles.
        /// </summary>
        private void battery_simu_device_monitor_handler()
        {
            try
            {
                // A disabled device requests an error stop and skips the calculation, so no
                // voltage is sent for this tick.
                if (!_Enable)
                {
                    battery_simu_set_state_event(GlobalVar.StateBatterySimu.RUNNING, GlobalVar.EventBatterySimu.STOP_BY_ERROR);
                    Debug.WriteLine("### Device ### battery_simu_device_monitor_handler() detects disconnect!");
                    return;
                }

                // Refreshes the actual readings before the current is read below.
                device_read_status_actual();

                float actual_a = 0;
                
                // Positive current means charging. Model names containing EL use the reading as
                // is, and this test comes before psb_negative. PSB devices negate the reading
                // unless in sink mode, and all others negate it. For example, a PSB in source mode
                // reading 2 A gives -2, which is discharging.
                if (_ModelName.Contains("EL")) // reverse
                    actual_a = _ActualCurrent;
                else if (device_support_struct.psb_negative)
                {
                    if (_Operation_Mode_sink)
                        actual_a = _ActualCurrent;
                    else
                        actual_a = -_ActualCurrent;
                }
                else
                    actual_a = -_ActualCurrent;

                // In test mode the measured current is ignored and the user-entered current drives
                // the model.
                if (GlobalVar.battery_simu_test_mode)
                    actual_a = device_battery_simu_user_current;

                // The current must be set before each calculation. Otherwise the model would
                // integrate the previous tick's value.
                device_battery_simu_data.inputs.current = actual_a; // ! IMPORTANT

                device_battery_simu_data.inputs.ambient_temperature = device_battery_simu_ambient_temp;

                // Zero current counts as charging, which affects which SOC target test applies
                // below.
                if (actual_a >= 0) // check charging status
                    device_battery_simu_charging = true;
                else
                    device_battery_simu_charging = false;

                // The calculation updates device_battery_simu_data through ref and writes SOC,
                // voltage, temperature and resistance into device_battery_simu_results.
                battery_simulation_calculate(false, ref device_battery_simu_data, device_battery_simu_results);

                device_battery_simu_soc_from_dll = (float)device_battery_simu_results[0];
                device_battery_simu_voltage_from_dll = (float)device_battery_simu_results[1];
                device_battery_simu_temperature_from_dll = (float)device_battery_simu_results[2];
                device_battery_simu_internal_resistance_from_dll = (float)device_battery_simu_results[3];

                // The counter is multiplied by the timer interval at stop to give the total run
                // time.
                device_battery_simu_calculation_counter++;

                // Test Mode
                if (GlobalVar.battery_simu_test_mode)
                {
                    // The separate test-mode counter lets the first test iteration be logged once,
                    // with SOC scaled to percent.
                    device_battery_simu_calculation_counter_test_mode++;

                    if (1 == device_battery_simu_calculation_counter_test_mode)
                    {
                        Debug.WriteLine("### Device ### 1 SOC = {0}, V = {1}, R = {2}, T = {3}, A = {4}", device_battery_simu_soc_from_dll * 100, device_battery_simu_voltage_from_dll,
                                    device_battery_simu_internal_resistance_from_dll, device_battery_simu_temperature_from_dll, device_battery_simu_user_current);
                    }

                    bool test_isdone = false;
                    string str_extra = "";

                    // The SOC fraction is scaled to percent and compared with the target percent.
                    // For example, 0.8 becomes 80, which meets a target of 80 while charging.
                    // Discharging stops at or below the target. On a hit, the handler returns
                    // before sending a voltage for this tick.
                    if (device_battery_simu_target_check)
                    {
                        if ((device_battery_simu_soc_from_dll * 100) >= device_battery_simu_user_target_soc && device_battery_simu_charging)
                        {
                            test_isdone = true;
                            str_extra = " Charging reaches target SOC!";
                        }
                        else if ((device_battery_simu_soc_from_dll * 100) <= device_battery_simu_user_target_soc && !device_battery_simu_charging)
                        {
                            test_isdone = true;
                            str_extra = " Discharging reaches target SOC!";
                        }

                        if (test_isdone)
                        {
                            // STOP_TEST is set with the RUNNING state, so the next tick runs the
                            // normal stop handler.
                            battery_simu_set_state_event(GlobalVar.StateBatterySimu.RUNNING, GlobalVar.EventBatterySimu.STOP_TEST);
                            Debug.WriteLine("### Device ### " + GlobalVar.language_bs_stop_by_soc + str_extra);
                            return;
                        }
                    }
                }

                byte[] cmd_list;

                UInt16 reg_addr;
                UInt16 voltage_percent;
                int cmd_length;

                cmd_list = new byte[512];
                reg_addr = 0;

                reg_addr = 500;

                // The calculated voltage is converted to a percent value of _NominalVoltage, which
                // is written to register 500.
                voltage_percent = GlobalVar.RealValueToPercentValue(device_battery_simu_voltage_from_dll, _NominalVoltage);

                // The command is assembled in a 512 byte scratch buffer. Only the first
                // cmd_length bytes are valid, and only those are copied and sent.
                cmd_length = GlobalVar.mDeviceInfo.createMOBUSCommand(0, 6, reg_addr, voltage_percent, cmd_list);

                byte[] reply;
                byte[] cmds_written_to_dev;
                // Only the bytes the builder reports as valid are copied, so the full 512-byte
                // buffer is never sent.
                cmds_written_to_dev = new byte[cmd_length];
                Array.Copy(cmd_list, 0, cmds_written_to_dev, 0, cmd_length);

                // The command goes through GlobalVar.mDeviceInfo with this device's index. A bad
                // or missing reply is only logged, and the loop continues on the next tick.
                reply = GlobalVar.mDeviceInfo.sendMOBUSCommand(_index, cmds_written_to_dev);
                if ((null == reply) || (reply[1] > 16))
                    Debug.WriteLine("### Device ### Battery simu set new voltage reply error!");

                {
                    // If the instance's _Output flag shows the output off, an error stop is
                    // requested.
                    if (!_Output)
                    {
                        battery_simu_set_state_event(GlobalVar.StateBatterySimu.RUNNING, GlobalVar.EventBatterySimu.STOP_BY_ERROR);
                        Debug.WriteLine("### Device ### battery_simu_device_monitor_handler() detect output off!");
                        return;
                    }
                }
            }
            catch
            {
                // Any exception in the step requests an error stop instead of retrying silently.
                Debug.WriteLine("### Device ### battery_simu_device_monitor_handler() exception!");
                battery_simu_set_state_event(GlobalVar.StateBatterySimu.RUNNING, GlobalVar.EventBatterySimu.STOP_BY_ERROR);
            }
        }

        // --------------------------------------------------
        private void battery_simu_set_state_event(GlobalVar.StateBatterySimu new_state, GlobalVar.EventBatterySimu new_event)
        {
            // Only records the pair, with no lock. It takes effect when the next timer tick reads
            // both fields.
            battery_simu_start_stop_state = new_state;
            battery_simu_start_stop_event = new_event;
        }

        #region timer
        // ---------- dll timer and others ----------
        private void timer_battery_simu_callback()
        {
            // The outer catch keeps an exception from a handler from escaping the timer callback;
            // it is only logged.
            try
            {
                // This state machine is polled on every timer tick, which runs the handler for the
                // current state and event.
                switch (battery_simu_start_stop_state)
                {
                    // STOPPED reacts only to START_TEST. Any other event, including a finished
                    // stop, just logs an error on each tick.
                    case GlobalVar.StateBatterySimu.STOPPED:
                        switch (battery_simu_start_stop_event)
                        {
                            case GlobalVar.EventBatterySimu.START_TEST:
                                // Flow 1
                                battery_simu_start_test_handler();
                                break;
                            default:
                                Debug.WriteLine("### Device ### State STOPPED event error!");
                                break;
                        }
                        break;

                    // the first iteration state is stopped, the next is running for the rest of iterations.
                    case GlobalVar.StateBatterySimu.RUNNING:
                        // RUNNING routes the two stop events to their handlers, and routes
                        // DEVICE_MONITOR to one simulation step per tick.
                        switch (battery_simu_start_stop_event)
                        {
                            case GlobalVar.EventBatterySimu.STOP_TEST:
                                battery_simu_stop_handler();
                                break;
                            case GlobalVar.EventBatterySimu.STOP_BY_ERROR:
                                battery_simu_stop_by_error_handler();
                                break;
                            case GlobalVar.EventBatterySimu.DEVICE_MONITOR:
                                battery_simu_device_monitor_handler();
                                break;
                            default:
                                Debug.WriteLine("### Device ### State RUNNING event error!");
                                break;
                        }
                        break;
                    default:
                        Debug.WriteLine("### Device ### battery_simu_start_stop_state error!");
                        break;
                }
            }
            catch
            {
                Debug.WriteLine("### Device ### timer_battery_simu_callback() exception!");
            }
        }
        #endregion

        /// <summary>
        /// Resets all counters, creates a new timer, and sets STOPPED/START_TEST before starting
        /// it. It returns true once the timer is started. Call battery_simu_init first, because
        /// each tick calculates on device_battery_simu_data.
        /// </summary>
        public bool Start_Battery_Simu()
        {
            try
            {
                device_battery_simu_calculation_counter = 0;
                device_battery_simu_calculation_total_ms = 0;

                device_battery_simu_calculation_counter_test_mode = 0;
                device_battery_simu_calculation_total_ms_test_mode = 0;

                My_Timer.ElapsedTimerDelegate timer_battery_simu_delegate = new My_Timer.ElapsedTimerDelegate(timer_battery_simu_callback);

                // Fast test mode ticks every 10 instead of every device_battery_simu_time. Elapsed
                // totals are still computed with device_battery_simu_time, so they report
                // simulated time rather than wall time.
                if (GlobalVar.battery_simu_test_mode && device_battery_simu_fast)
                {
                    timer_battery_simu = new My_Timer(3, 10, timer_battery_simu_delegate);
                }
                else
                {
                    timer_battery_simu = new My_Timer(3, device_battery_simu_time, timer_battery_simu_delegate);
                }                

                // The state and event are set before the timer is started, so the first tick
                // cannot see a stop request left from the previous run.
                battery_simu_set_state_event(GlobalVar.StateBatterySimu.STOPPED, GlobalVar.EventBatterySimu.START_TEST);

                timer_battery_simu.Start();
                battery_simu_status_running = true;

                // This logs device_battery_simu_time even when the fast 10 interval is in use.
                Debug.WriteLine("### Device ### Start_Battery_Simu() : timer interval = {0}", device_battery_simu_time);

                return true;
            }
            catch
            {
                Debug.WriteLine("### Device ### Start_Battery_Simu() exception!");

                // On failure, a timer that was already created is stopped and the running flag is
                // cleared.
                if (timer_battery_simu != null)
                    timer_battery_simu.Stop();

                battery_simu_status_running = false;

                return false;
            }
        }

        /// <summary>
        /// Logs the run totals, then stops the timer and clears battery_simu_status_running. For
        /// example, an interval of 100 and a counter of 50 give 5000 ms. If no timer exists, it
        /// returns early and leaves the running flag as it was.
        /// </summary>
        private void device_stop_battery_simu()
        {
            try
            {
                device_battery_simu_calculation_total_ms = device_battery_simu_time * device_battery_simu_calculation_counter;
                Debug.WriteLine("### Device ### Simulation stop: Counter = {0}, Total ms = {1}", device_battery_simu_calculation_counter, device_battery_simu_calculation_total_ms);

                if (GlobalVar.battery_simu_test_mode)
                {
                    // The test-mode total uses its own counter and is formatted through
                    // convert_ms_to_time_string for the log.
                    device_battery_simu_calculation_total_ms_test_mode = device_battery_simu_time * device_battery_simu_calculation_counter_test_mode;
                    string str_time = GlobalVar.convert_ms_to_time_string(device_battery_simu_calculation_total_ms_test_mode);
                    Debug.WriteLine("### Device ### Test mode elapsed time (hh:mm:ss,ms): " + str_time);
                }

                if (timer_battery_simu == null)
                {
                    Debug.WriteLine("### Device ### device_stop_battery_simu() null == Timer_Battery_Simu!!");
                    return;
                }

                timer_battery_simu.Stop();
                battery_simu_status_running = false;
            }
            catch
            {
                Debug.WriteLine("### Device ### device_stop_battery_simu() exception!");
                if (timer_battery_simu != null)
                    timer_battery_simu.Stop();
                battery_simu_status_running = false;
            }
        }

        /// <summary>
        /// Only requests a stop. RUNNING is forced so the dispatcher sends STOP_TEST to the stop
        /// handler on the next tick, even if that tick would otherwise have been the first start
        /// tick.
        /// </summary>
        public void device_stop_battery_simu_from_ui()
        {
            try
            {
                battery_simu_set_state_event(GlobalVar.StateBatterySimu.RUNNING, GlobalVar.EventBatterySimu.STOP_TEST);
            }
            catch
            {
                Debug.WriteLine("### Device ### device_stop_battery_simu_from_ui() exception!");
            }
        }

        // --------------------------------------------------
        public void pi_config_calculate_max_min_default()
        {
            try
            {
                // P
                pi_config_p_value_uint = pi_config_p_default_uint;
                pi_config_p_max_f = ((float)pi_config_p_max_uint) / ((float)pi_config_p_scale_uint);
                pi_config_p_min_f = ((float)pi_config_p_min_uint) / ((float)pi_config_p_scale_uint);
                pi_config_p_default_f = ((float)pi_config_p_default_uint) / ((float)pi_config_p_scale_uint);
                Debug.WriteLine("### Device ### P max = {0},  min = {1} , default = {2}", pi_config_p_max_f, pi_config_p_min_f, pi_config_p_default_f);

                // I
                pi_config_i_value_uint = pi_config_i_default_uint;
                pi_config_i_max_f = ((float)pi_config_i_max_uint) / ((float)pi_config_i_scale_uint);
                pi_config_i_min_f = ((float)pi_config_i_min_uint) / ((float)pi_config_i_scale_uint);
                pi_config_i_default_f = ((float)pi_config_i_default_uint) / ((float)pi_config_i_scale_uint);
                Debug.WriteLine("### Device ### I max = {0},  min = {1} , default = {2}", pi_config_i_max_f, pi_config_i_min_f, pi_config_i_default_f);
            }
            catch
            {
                Debug.WriteLine("### Device ### pi_config_calculate_max_min_default() exception!");
            }; 
        }
    }
}
