/*
 * Runs the longer jobs of one device on timers and decodes its periodic block reads. A SAS test is
 * a state machine: Start_SAS arms it, and a 1000 ms timer calls timer_sas_callback, which sends
 * the current state and event to a handler. en50530_sas_load_setup_to_device computes the PV curve
 * for the current test and writes it to the device. device_read_status_actual and
 * device_read_detection each decode one block read into the shared fields, and the logging timer
 * calls the first of them and appends a line on every tick. The profile checks test raw values
 * against their allowed ranges.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Easy_Power
{
    public partial class DeviceDetailInfo
    {
        /// <summary>
        /// A new timer is created on each Start_SAS call; Stop_SAS stops the one created last.
        /// </summary>
        private My_Timer timer_sas;
        private My_Timer timer_logging;
        /// <summary>
        /// Set by device_start_logging and read on every logging tick.
        /// </summary>
        private string log_file_path_name = "";

        #region EN50530 SAS
        // ---------- sas timer ----------
        private void timer_sas_callback()
        {
            try
            {
                // Polled once per second, like the battery simulation's state machine. Each handler
                // sets the next state and event.
                switch (en50530_sas_start_stop_state)
                {
                    // STOPPED accepts only CHECK_SETTING; any other event is logged and left
                    // unchanged, so the next tick logs it again.
                    case GlobalVar.StateSAS.STOPPED:
                        switch (en50530_sas_start_stop_event)
                        {
                            case GlobalVar.EventSAS.CHECK_SETTING:
                                en50530_sas_check_setting_handler();
                                break;
                            default:
                                Debug.WriteLine("### Device ### SAS state STOPPED event error!");
                                break;
                        }
                        break;

                    // Four events are handled here; any other event leaves both state and event
                    // unchanged.
                    case GlobalVar.StateSAS.RUNNING:
                        switch (en50530_sas_start_stop_event)
                        {
                            case GlobalVar.EventSAS.LOAD_SETTING:
                                en50530_sas_load_setting_handler();
                                break;
                            case GlobalVar.EventSAS.DEVICE_MONITOR:
                                en50530_sas_device_monitor_handler();
                                break;
                            case GlobalVar.EventSAS.STOP_TEST:
                                en50530_sas_stop_handler();
                                break;
                            case GlobalVar.EventSAS.STOP_BY_ERROR:
                                en50530_sas_stop_by_error_handler();
                                break;
                            default:
                                Debug.WriteLine("### Device ### SAS state RUNNING event error!");
                                break;
                        }
                        break;
                    default:
                        Debug.WriteLine("### Device ### en50530_sas_start_stop_state error!");
                        break;
                }
            }
            catch
            {
                // Exceptions are swallowed so none escapes the callback, and the state and event
                // stay as they were for the next tick.
                Debug.WriteLine("### Device ### timer_sas_callback() exception!");
            }
        }

        /// <summary>
        /// Runs the selected static tests, then the selected dynamic ones, from fg_sas_struct. The
        /// progress and results are in fg_sas_test_status_struct.
        /// </summary>
        public bool Start_SAS()
        {
            try
            {
                Debug.WriteLine("### Device ### -------> SAS Flow 1 : START, index = {0}", _index);
                _fg_feature_type = 15;
                // The device adds one record every 100 ms, 10 per second of test.
                en50530_sas_record_generating_period = 0.1f;
                // Both error flags are cleared so an earlier stop by error does not show on the
                // new run.
                en50530_sas_is_stopped_by_error = false;
                fg_sas_test_status_struct.is_stopped_by_error = false;
                stopWatch_elapsed.Reset();
                // CreateDirectory does nothing if the folder already exists.
                Directory.CreateDirectory(Path.Combine(GlobalVar.USER_PUBLIC_DOC, "function_gen")); // for the raw data files

                // State and event are set before the timer starts, so the first tick already finds
                // CHECK_SETTING.
                en50530_sas_set_state_event(GlobalVar.StateSAS.STOPPED, GlobalVar.EventSAS.CHECK_SETTING);
                // Ticks every 1000 ms.
                timer_sas = new My_Timer(2, 1000, new My_Timer.ElapsedTimerDelegate(timer_sas_callback));
                timer_sas.Start();
                // The running flag is set only after the timer has started; the catch clears it
                // again.
                en50530_sas_status_running = true;
                return true;
            }
            catch
            {
                Debug.WriteLine("### Device ### Start_SAS() exception!");
                if (timer_sas != null)
                    timer_sas.Stop();
                en50530_sas_status_running = false;
                return false;
            }
        }

        private void Stop_SAS()
        {
            try
            {
                // The timer is stopped first so no tick runs while the device is being switched
                // off.
                if (timer_sas != null)
                    timer_sas.Stop();
                stopWatch_elapsed.Reset();

                // 0x0000 is the Modbus coil-off value; 0xFF00, used elsewhere in this class, is
                // the on value.
                if (!device_write_single_coil(0x0000, 12000)) //MOD_ADDR_PV_START off
                    Debug.WriteLine("### Device ### Stop_SAS() MOD_ADDR_PV_START error!, index = {0}", _index);
                // Cleared even if the coil write failed.
                en50530_sas_status_running = false;
            }
            catch
            {
                Debug.WriteLine("### Device ### Stop_SAS() exception!");
                en50530_sas_status_running = false;
            }
        }

        // Function generator (coil 850) and SAS (coil 12000) off.
        private bool en50530_sas_set_all_mode_off()
        {
            // Both writes run before the && is evaluated, so the SAS coil is switched off even
            // when the function generator write fails.
            bool fg_off = device_write_single_coil(0x0000, 850);
            bool sas_off = device_write_single_coil(0x0000, 12000);
            return fg_off && sas_off;
        }

        /// <summary>
        /// Loads the curve of the current test into the device: the EN50530 curve of
        /// fg_pv_mpp_uip_calculation with Uoc = Umpp / FFu and Isc = Impp / FFi, without the
        /// irradiance and temperature factors, as 4096 currents from 0 V to Uoc (registers
        /// 20000.., Uoc in 19999). A static test takes
        /// its percentage of the panel's MPP power at its MPP voltage. A dynamic test ends on the
        /// device after its duration (register 12016). Recording and the output are switched on.
        /// </summary>
        private bool en50530_sas_load_setup_to_device()
        {
            try
            {
                float umpp, impp, ffu, ffi;
                ushort run_seconds = 0;
                // The choice is stored in fg_sas_struct.user_select_static and decides which
                // fields below are used.
                fg_sas_struct.user_select_static = en50530_sas_user_select_static_or_dynamic();
                if (fg_sas_struct.user_select_static)
                {
                    SasStaticPercentVoltIndex s = AllStaticTestSettingList[en50530_sas_static_test_setting_list_index];
                    umpp = s.ump;
                    // The current is the chosen percentage of MPP power divided by the test
                    // voltage, e.g. 30 V × 8 A = 240 W; at 50 % and an ump of 28 V that gives 120
                    // / 28 ≈ 4.29 A.
                    impp = fg_sas_struct.umpp_static * fg_sas_struct.impp_static * s.percentage / 100.0f / s.ump;
                    ffu = fg_sas_struct.ffu_static;
                    ffi = fg_sas_struct.ffi_static;
                }
                else
                {
                    umpp = fg_sas_struct.umpp_dynamic;
                    impp = fg_sas_struct.impp_dynamic;
                    ffu = fg_sas_struct.ffu_dynamic;
                    ffi = fg_sas_struct.ffi_dynamic;
                    // The cast truncates the duration to whole seconds; static tests leave
                    // run_seconds at 0.
                    run_seconds = (ushort)fg_sas_struct.test_duration_dynamic[AllDynamicTestRowNumberList[en50530_sas_dynamic_test_row_number_list_index]];
                }

                // Scales the MPP point to open-circuit voltage and short-circuit current, e.g.
                // umpp 30 V with ffu 0.8 gives 37.5 V, and impp 8 A with ffi 0.9 gives about 8.89
                // A.
                double uoc = umpp / ffu;
                double isc = impp / ffi;
                // n and i_sat make the exponential pass through (0, Isc), (Umpp, Impp) and (Uoc,
                // about 0). With ffu 0.8 and ffi 0.9, n ≈ 0.0869 and i_sat = Isc × 0.1^5, so at
                // 0.8 of Uoc the current is Isc × (1 − 1e-5 × (1e4 − 1)) ≈ 0.9 Isc = Impp. The
                // formula needs ffi below 1 and ffu different from 1.
                double n = (ffu - 1) / Math.Log(1 - ffi);
                double i_sat = isc * Math.Pow(1 - ffi, 1 / (1 - ffu));
                ushort[] curve = new ushort[4096];
                for (int k = 0; k < 4096; k++)
                {
                    // Point k lies at k / 4095 of Uoc, so k = 0 is 0 V and k = 4095 is Uoc.
                    double i = isc - i_sat * (Math.Exp((double)k / 4095 / n) - 1);
                    // Currents that fall below zero near Uoc are clamped to 0 before they are
                    // converted to a percentage of _NominalCurrent.
                    curve[k] = GlobalVar.RealValueToPercentValue((float)Math.Max(0, i), _NominalCurrent);
                }

                // Uoc is written to register 19999 first; if that fails, send_flag skips the loop
                // and every later write.
                bool send_flag = device_write_single_register(GlobalVar.RealValueToPercentValue((float)uoc, _NominalVoltage), 19999);
                // The 13 bytes hold a function 16 request for two registers: address, function,
                // start, quantity, byte count 4, four data bytes and CRC.
                byte[] SendData = new byte[13];
                for (int k = 0; send_flag && (k < 4096); k += 2)
                {
                    // Two points go in each frame: curve[k] in the high word lands in register
                    // 20000 + k, and curve[k + 1] in the next register; 2048 frames in all.
                    GlobalVar.mDeviceInfo.createMOBUSCommand_0x10(0, 16, (ushort)(20000 + k), 4, 2, ((UInt32)curve[k] << 16) | curve[k + 1], SendData);
                    byte[] ReceiveData = sendMOBUSCommand(SendData);
                    send_flag = (ReceiveData != null) && (ReceiveData[1] <= 0x10);
                }
                // Each later step runs only if every earlier one succeeded, so the output is
                // switched on only after the whole setup has loaded.
                send_flag = send_flag && device_write_single_register(run_seconds, 12016);
                send_flag = send_flag && device_write_single_coil(0xFF00, 12018); //MOD_ADDR_PV_ACTIVATE_RECORD
                send_flag = send_flag && GlobalVar.send_output_command(_index, 1);
                return send_flag;
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_load_setup_to_device() exception!");
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Set voltage, current, power and resistance (registers 500..503), status word (505, 506),
        /// actual voltage, current and power (507..509) and, on a device with sink values, the sink
        /// set current, power and resistance (510..512). When the device closed the connection,
        /// sendMOBUSCommand has cleared _Enable.
        /// </summary>
        public bool device_read_status_actual()
        {
            if (GlobalVar.boolDemoMode) return true;
            try
            {
                // The reply is 5 + 2 × count bytes: 31 bytes with the three sink registers, 25
                // without them.
                byte[] rbRecData = device_read_registers(500, (ushort)(device_support_struct.psb_negative ? 13 : 10));
                if (rbRecData == null)
                {
                    Debug.WriteLine("### Device ### device_read_status_actual() reply error!");
                    return false;
                }
                _PresetVoltage = get_register_value(rbRecData, 0, GlobalVar.Output_Type.Voltage, _NominalVoltage);
                _PresetCurrent = get_register_value(rbRecData, 1, GlobalVar.Output_Type.Current, _NominalCurrent);
                _PresetPower = get_register_value(rbRecData, 2, GlobalVar.Output_Type.Power, _NominalPower);
                _PresetResistance = get_register_value(rbRecData, 3, GlobalVar.Output_Type.Resistance, _NominalResistanceMax);
                // Registers 505 and 506 form one 32-bit word with 505 as the high half. E.g.
                // 0x0106 gives output on (bit 1), regulation mode (0x106 >> 2) & 3 = 1, no alarm
                // bits, and bit 8 set, so _Operation_Mode is true.
                uint status = ((uint)get_register(rbRecData, 5) << 16) | get_register(rbRecData, 6);
                _Output = (status & 0x02) != 0;
                _Regulation_Mode = (int)((status >> 2) & 0x03);
                _Alarm = (status & 0x70) != 0; // OV, OC, OP
                _Operation_Mode = (status & 0x100) != 0;
                // Actual values are converted without the decimal truncation applied to the set
                // values above.
                _ActualVoltage = GlobalVar.PercentValueToRealValue(get_register(rbRecData, 7), _NominalVoltage);
                _ActualCurrent = GlobalVar.PercentValueToRealValue(get_register(rbRecData, 8), _NominalCurrent);
                _ActualPower = GlobalVar.PercentValueToRealValue(get_register(rbRecData, 9), _NominalPower);
                if (device_support_struct.psb_negative)
                {
                    _PresetCurrent_sink = get_register_value(rbRecData, 10, GlobalVar.Output_Type.Current, _NominalCurrent);
                    _PresetPower_sink = get_register_value(rbRecData, 11, GlobalVar.Output_Type.Power, _NominalPower);
                    _PresetResistance_sink = get_register_value(rbRecData, 12, GlobalVar.Output_Type.Resistance, _NominalResistanceMax);
                }
                return true;
            }
            catch
            {
                Debug.WriteLine("### Device ### device_read_status_actual() exception!");
                return false;
            }
        }

        /// <summary>
        /// Detection thresholds UVD, OVD, UCD, OCD, OPD (registers 576, 578, .. 584) and, on a device
        /// with sink values, UCD, OCD, OPD sink (586, 588, 590); each is followed by its event
        /// register (the _adjust value: 0 none, 1 signal, 2 warning, 3 alarm).
        /// </summary>
        private bool device_read_detection()
        {
            if (GlobalVar.boolDemoMode) return true;
            try
            {
                // 16 registers on psb_negative devices, else 10; a failed read leaves every
                // threshold field unchanged.
                byte[] rbRecData = device_read_registers(576, (ushort)(device_support_struct.psb_negative ? 16 : 10));
                if (rbRecData == null)
                {
                    Debug.WriteLine("### Device ### device_read_detection(GET_UVD..GET_OPD) reply error!");
                    return false;
                }
                _UVD = get_register_value(rbRecData, 0, GlobalVar.Output_Type.Voltage, _NominalVoltage);
                _UVD_adjust = get_register(rbRecData, 1);
                _OVD = get_register_value(rbRecData, 2, GlobalVar.Output_Type.Voltage, _NominalVoltage);
                _OVD_adjust = get_register(rbRecData, 3);
                _UCD = get_register_value(rbRecData, 4, GlobalVar.Output_Type.Current, _NominalCurrent);
                _UCD_adjust = get_register(rbRecData, 5);
                _OCD = get_register_value(rbRecData, 6, GlobalVar.Output_Type.Current, _NominalCurrent);
                _OCD_adjust = get_register(rbRecData, 7);
                _OPD = get_register_value(rbRecData, 8, GlobalVar.Output_Type.Power, _NominalPower);
                _OPD_adjust = get_register(rbRecData, 9);
                if (device_support_struct.psb_negative)
                {
                    _UCD_sink = get_register_value(rbRecData, 10, GlobalVar.Output_Type.Current, _NominalCurrent);
                    _UCD_adjust_sink = get_register(rbRecData, 11);
                    _OCD_sink = get_register_value(rbRecData, 12, GlobalVar.Output_Type.Current, _NominalCurrent);
                    _OCD_adjust_sink = get_register(rbRecData, 13);
                    _OPD_sink = get_register_value(rbRecData, 14, GlobalVar.Output_Type.Power, _NominalPower);
                    _OPD_adjust_sink = get_register(rbRecData, 15);
                }
                return true;
            }
            catch
            {
                Debug.WriteLine("### Device ### device_read_detection() exception!");
                return false;
            }
        }

        // Register k of a read reply.
        private static ushort get_register(byte[] reply, int k)
        {
            // Big-endian: register k sits at bytes 3 + 2k and 4 + 2k, after the 3-byte header,
            // e.g. k = 2 reads bytes 7 and 8.
            return (ushort)((reply[3 + 2 * k] << 8) | reply[4 + 2 * k]);
        }

        // Register k of a read reply as a real value of this nominal value, with the decimals it is shown with.
        private float get_register_value(byte[] reply, int k, GlobalVar.Output_Type type, float nominal)
        {
            return truncate_unnecessary_decimal(GlobalVar.PercentValueToRealValue(get_register(reply, k), nominal), type, nominal);
        }

        // Number of slaves of an initialised master (register 662).
        private void device_read_master_slave_slave_number_662()
        {
            // On a failed read _Slave_Number keeps its previous value.
            byte[] rbRecData = device_read_registers(662, 1);
            if (rbRecData == null)
                Debug.WriteLine("### Device ### GET_SLAVE_NUMBER reply error!");
            else
                _Slave_Number = GlobalVar.get_ushort_value(rbRecData);
        }

        #region logging
        /// <summary>
        /// Logs a line every device_seqlog_struct.log_interval ms into log_file_name in
        /// log_folder_name, appending unless log_file_overwrite is set, until
        /// device_stop_logging.
        /// </summary>
        public bool device_start_logging()
        {
            try
            {
                Directory.CreateDirectory(device_seqlog_struct.log_folder_name);
                log_file_path_name = Path.Combine(device_seqlog_struct.log_folder_name, device_seqlog_struct.log_file_name);
                // Overwrite empties the file once, at start; every tick after that appends.
                if (device_seqlog_struct.log_file_overwrite)
                    File.WriteAllText(log_file_path_name, "");

                timer_logging = new My_Timer(4, device_seqlog_struct.log_interval, new My_Timer.ElapsedTimerDelegate(timer_logging_callback));
                // The flag is set before Start so the first tick does not return early.
                device_seqlog_struct.log_is_running = true;
                timer_logging.Start();
                return true;
            }
            catch
            {
                Debug.WriteLine("### Device ### device_start_logging() exception!");
                device_seqlog_struct.log_is_running = false;
                return false;
            }
        }

        public void device_stop_logging()
        {
            // The flag is cleared before the timer stops, so any tick that starts after this
            // returns at once.
            device_seqlog_struct.log_is_running = false;
            if (timer_logging != null)
                timer_logging.Stop();
        }

        private void timer_logging_callback()
        {
            try
            {
                if (!device_seqlog_struct.log_is_running) return;
                // The return value is ignored, so after a failed read the line is written with the
                // last values.
                device_read_status_actual();
                File.AppendAllText(log_file_path_name, make_a_logging_record_line() + Environment.NewLine);
                // Logging stops on an alarm bit or when the connection is gone, since read_exact
                // clears _Enable when the device closes.
                if (device_seqlog_struct.log_stop_on_error && (_Alarm || !_Enable))
                    device_stop_logging();
            }
            catch
            {
                Debug.WriteLine("### Device ### timer_logging_callback() exception!");
            }
        }
        #endregion

        #region profile
        // Lines 32..44: device ID, bit rate and address (0) and the detection events, 0 none,
        // 1 signal, 2 warning, 3 alarm.
        private bool profile_check_event(uint value)
        {
            // The value is a uint, so only 0 to 3 pass.
            if (value <= 3) return true;
            Debug.WriteLine("### Device ### profile_check_event() {0} out of range!", value);
            return false;
        }

        // Set values, limits and thresholds in percent of the nominal value: at most 110 % (0xE147).
        private bool profile_check_nominal(uint value)
        {
            // 0xE147 is 57671; anything above it is rejected.
            if (value <= 0xE147) return true;
            Debug.WriteLine("### Device ### profile_check_nominal() {0} out of range!", value);
            return false;
        }
        #endregion
    }
}
