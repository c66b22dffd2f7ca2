/*
 * Drives an EN50530 SAS test run on one device as a set of state handlers, each of which ends by
 * recording the next state and event through en50530_sas_set_state_event. The check-setting step
 * turns the enabled table cells into a static queue and a dynamic queue. Load-setting prepares the
 * device and starts one test, and the monitor step tracks time and progress on each pass, then
 * moves on to the next queued test or to stop. The two queue indexes, the stopwatch and the status
 * struct are shared by all handlers, and static entries are always taken before dynamic ones.
 * Modbus helpers write coils and registers with one retry, and the device's nominal voltage,
 * current and power are read at the end.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Easy_Power
{
    public partial class DeviceDetailInfo
    {
        /// <summary>
        /// Builds both test queues from the user's settings and resets the progress counters. It
        /// must run before load-setting, because every later handler indexes
        /// AllStaticTestSettingList and AllDynamicTestRowNumberList with the two list indexes that
        /// are reset here.
        /// </summary>
        private void en50530_sas_check_setting_handler()
        {
            try
            {
                Debug.WriteLine("### Device ### -------> Flow 2 : CHECK_SETTING, index = {0}", _index);
                int percent = 0;
                int row = 0;
                int column = 0;
                AllStaticTestSettingList.Clear();
                en50530_sas_static_test_setting_list_index = 0;
                // Entries are added row by row: for each of the 8 percentage rows that is enabled,
                // one entry per enabled voltage column, max (column 0), nom (1) and min (2).
                // Example: rows 0 and 2 enabled with max and min enabled gives four entries (0,0),
                // (0,2), (2,0), (2,2), run in that order.
                for (int i = 0; i < 8; i++)
                {
                    row = i;
                    // The percentage is fetched for every row but is only used when that row is
                    // enabled.
                    percent = GlobalVar.multi_50530_sas_static_percentage_array[i];
                    if (fg_sas_struct.enable_percent_static[i])
                    {
                        if (fg_sas_struct.enable_umpp_max_static)
                        {
                            column = 0;
                            en50530_sas_static_add_setting(percent, fg_sas_struct.umpp_max_static, row, column);
                        }
                        if (fg_sas_struct.enable_umpp_nom_static)
                        {
                            column = 1;
                            en50530_sas_static_add_setting(percent, fg_sas_struct.umpp_nom_static, row, column);
                        }
                        if (fg_sas_struct.enable_umpp_min_static)
                        {
                            column = 2;
                            en50530_sas_static_add_setting(percent, fg_sas_struct.umpp_min_static, row, column);
                        }
                    }
                }

                AllDynamicTestRowNumberList.Clear();
                en50530_sas_dynamic_test_row_number_list_index = 0;
                // The dynamic queue holds row numbers, not values, so each later duration lookup
                // uses AllDynamicTestRowNumberList[k] as the row into test_duration_dynamic. An
                // empty queue is allowed and leaves only static tests to run.
                for (int i = 0; i < 50; i++)
                {
                    if (fg_sas_struct.enable_test_dynamic[i])
                    {
                        AllDynamicTestRowNumberList.Add(i);
                    }
                }

                // The total estimate counts the entries of both lists, so it must be computed
                // after both are filled. The elapsed total restarts at zero.
                en50530_sas_estimated_seconds_for_all_tests = en50530_sas_calculate_estimated_time_for_all_tests();
                en50530_sas_elapsed_seconds_for_all_tests = 0;
                fg_sas_test_status_struct.estimated_seconds_for_all_tests = en50530_sas_estimated_seconds_for_all_tests;
                fg_sas_test_status_struct.elapsed_seconds_for_all_tests = en50530_sas_elapsed_seconds_for_all_tests;

                //Internal flow, no need wait
                en50530_sas_set_state_event(GlobalVar.StateSAS.RUNNING, GlobalVar.EventSAS.LOAD_SETTING);
            }
            catch
            {
                // On an exception no new state or event is recorded, so the pair keeps whatever
                // values it had.
                Debug.WriteLine("### Device ### en50530_sas_check_setting_handler() exception!");
            }
        }
        
        /// <summary>
        /// Recomputes the elapsed seconds for the current test and for the whole run, plus the
        /// percentage, and copies them into fg_sas_test_status_struct. It is called at the start of
        /// each monitor pass.
        /// </summary>
        private void en50530_sas_refresh_time_elapsed()
        {
            try
            {
                TimeSpan ts = this.stopWatch_elapsed.Elapsed;
                // Whole seconds are built from the stopwatch's hour, minute and second parts,
                // dropping fractions. The result is then clamped to the current test's estimate,
                // so a test that overruns never counts more than its planned time.
                en50530_sas_elapsed_seconds_for_current_test = ts.Hours * 60 * 60;
                en50530_sas_elapsed_seconds_for_current_test += ts.Minutes * 60;
                en50530_sas_elapsed_seconds_for_current_test += ts.Seconds;
                if (en50530_sas_elapsed_seconds_for_current_test > en50530_sas_estimated_seconds_for_current_test) en50530_sas_elapsed_seconds_for_current_test = en50530_sas_estimated_seconds_for_current_test;
                fg_sas_test_status_struct.elapsed_seconds_for_current_test = en50530_sas_elapsed_seconds_for_current_test;
                

                int elapsed_static = (fg_sas_struct.settle_time_static + fg_sas_struct.test_time_static);
                // Finished static tests count as full settle plus test time, because the static
                // index equals the number already done. During the dynamic phase that index equals
                // the static count, so all statics are included.
                en50530_sas_elapsed_seconds_for_all_tests = en50530_sas_static_test_setting_list_index * elapsed_static + en50530_sas_elapsed_seconds_for_current_test;

                int elapsed_dynamic = 0;
                // Adds the planned durations of the dynamic tests already finished. The one
                // running now is covered by the current elapsed seconds.
                for (int i = 0; i < en50530_sas_dynamic_test_row_number_list_index; i++)
                {
                    elapsed_dynamic += (int)fg_sas_struct.test_duration_dynamic[AllDynamicTestRowNumberList[i]];
                }
                en50530_sas_elapsed_seconds_for_all_tests += elapsed_dynamic;
                // Gives an integer percentage. Example: 4 statics of 10+60 s (280) plus one
                // finished 300 s dynamic plus 150 s into the next gives 730, and with 1180
                // estimated, 730*100/1180 = 61. A zero estimate makes this division throw; the
                // catch logs it, and the run total and progress in the status struct keep their
                // previous values.
                en50530_sas_status_progress = (en50530_sas_elapsed_seconds_for_all_tests * 100) / en50530_sas_estimated_seconds_for_all_tests;
                if (en50530_sas_status_progress > 100) en50530_sas_status_progress = 100;
                fg_sas_test_status_struct.elapsed_seconds_for_all_tests = en50530_sas_elapsed_seconds_for_all_tests;
                fg_sas_test_status_struct.progress = en50530_sas_status_progress;
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_refresh_time_elapsed() exception!");
            }
        }

        /// <summary>
        /// Sums the planned seconds: each static entry costs settle plus test time, and each queued
        /// dynamic row costs its own duration. Example: 4 static entries at 10+60 s and dynamic
        /// rows of 300 and 600 s give 4*70+900 = 1180. Returns 0 on exception.
        /// </summary>
        private Int32 en50530_sas_calculate_estimated_time_for_all_tests()
        {
            try
            {
                Int32 estimated_all_tests = 0;
                Int32 estimated_static = (fg_sas_struct.settle_time_static + fg_sas_struct.test_time_static);
                estimated_all_tests = estimated_static * AllStaticTestSettingList.Count;
                Int32 estimated_dynamic = 0;
                for (int i = 0; i < AllDynamicTestRowNumberList.Count; i++)
                {
                    estimated_dynamic += (Int32)fg_sas_struct.test_duration_dynamic[AllDynamicTestRowNumberList[i]];
                }
                estimated_all_tests += estimated_dynamic;
            
                return estimated_all_tests;

            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_calculate_estimated_time_for_all_tests() exception!");
                return 0;
            }
        }

        /// <summary>
        /// Returns the planned length of the test about to run, chosen by queue phase. Static tests
        /// share one fixed length; a dynamic test uses its own row's duration. As a side effect it
        /// refreshes fg_sas_struct.user_select_static, which getEN50530SasCurrentTestingRowIndex
        /// reads.
        /// </summary>
        private Int32 en50530_sas_calculate_estimated_time_for_current_test()
        {
            try
            {
                Int32 estimated_current_test = 0;
                fg_sas_struct.user_select_static = en50530_sas_user_select_static_or_dynamic();
                if (fg_sas_struct.user_select_static) //running static test
                {
                    estimated_current_test = (fg_sas_struct.settle_time_static + fg_sas_struct.test_time_static);
                }
                else //running dynamic test
                {
                    // The index is in range whenever a dynamic test remains. If neither queue has
                    // entries left, this lookup throws and the catch returns 0.
                    Int32 i = AllDynamicTestRowNumberList[en50530_sas_dynamic_test_row_number_list_index];
                    estimated_current_test = (Int32)fg_sas_struct.test_duration_dynamic[i];
                }
                return estimated_current_test;
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_calculate_estimated_time_for_current_test() exception!");
                return 0;
            }
        }

        /// <summary>
        /// Decides the phase from the two queue positions: true while any static entry remains, and
        /// false once the statics are done and a dynamic row remains. When both queues are used up
        /// it returns the flag's previous value unchanged, and on exception it returns true.
        /// </summary>
        private bool en50530_sas_user_select_static_or_dynamic()
        {
            try
            {
                bool ret = fg_sas_struct.user_select_static;
                if (en50530_sas_static_test_setting_list_index < AllStaticTestSettingList.Count) ret = true;
                else if (en50530_sas_dynamic_test_row_number_list_index < AllDynamicTestRowNumberList.Count) ret = false;
                return ret;
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_running_static_or_dynamic() exception!");
                return true;
            }
        }

        /// <summary>
        /// Appends one static queue entry holding its percentage, the voltage to apply, and its
        /// table row and column. The row_index stored here is what
        /// getEN50530SasCurrentTestingRowIndex reports.
        /// </summary>
        private void en50530_sas_static_add_setting(int this_percent, float this_ump, int row_index, int column_index)
        {
            try
            {
                SasStaticPercentVoltIndex s = new SasStaticPercentVoltIndex();
                s.percentage = this_percent;
                s.ump = this_ump;
                s.row_index = row_index;
                s.column_index = column_index;
                AllStaticTestSettingList.Add(s);
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_static_add_setting() exception!");
            }
        }
        
        /// <summary>
        /// Only stores the pair and does nothing else; acting on it is left to whatever reads these
        /// two fields.
        /// </summary>
        private void en50530_sas_set_state_event(GlobalVar.StateSAS new_state, GlobalVar.EventSAS new_event)
        {
            en50530_sas_start_stop_state = new_state;
            en50530_sas_start_stop_event = new_event;
        }

        /// <summary>
        /// Prepares the device and starts the next queued test, then hands over to the monitor.
        /// Failures of remote-on, output-off or the mode reset are only logged and the sequence
        /// continues. A failure loading the setup or starting coil 12000 ends the run with
        /// STOP_BY_ERROR.
        /// </summary>
        private void en50530_sas_load_setting_handler()
        {
            bool send_flag = true;
            ushort data16 = 0;
            
            try
            {
                Debug.WriteLine("### Device ### -------> Flow 3 : LOAD_SETTING, index = {0}", _index);
                
                //Remote ON
                send_flag = GlobalVar.send_remote_command(_index, 0xFF00);
                if (!send_flag) Debug.WriteLine("### Device ### en50530_sas_load_new_handler(REMOTE_ON) reply error!, index = {0}", _index);
                Thread.Sleep(20);

                // The output is switched off only when the cached _Output flag shows it on.
                if (this._Output)
                {
                    //output off
                    send_flag = GlobalVar.send_output_command(_index, 0); //0 == DC_OUTPUT_OFF
                    if (!send_flag) Debug.WriteLine("### Device ### en50530_sas_load_new_handler(DC_OUTPUT_OFF) reply error!, index = {0}", _index);
                    Thread.Sleep(20);
                }

                send_flag = en50530_sas_set_all_mode_off();
                if (!send_flag) Debug.WriteLine("### Device ### en50530_sas_set_all_mode_off() error!, index = {0}", _index);
                
                send_flag = en50530_sas_load_setup_to_device();
                if (!send_flag)
                {
                    Debug.WriteLine("### Device ### en50530_sas_load_setup_to_device() error!, index = {0}", _index);
                    en50530_sas_set_state_event(GlobalVar.StateSAS.RUNNING, GlobalVar.EventSAS.STOP_BY_ERROR);
                    return;
                }

                //V2 only
                data16 = 0xFF00; //EN50530 -> SAS
                // Writes 0xFF00 to coil 12000 with Modbus function 5, the standard value for
                // switching a coil on. The monitor later writes 0x0000 to the same coil to end a
                // static test, and polls it to detect the end of a dynamic test.
                send_flag = device_write_single_coil(data16, 12000);
                if (!send_flag)
                {
                    Debug.WriteLine("### Device ### en50530_sas_load_setting_handler() MOD_ADDR_PV_START error!, index = {0}", _index);
                    en50530_sas_set_state_event(GlobalVar.StateSAS.RUNNING, GlobalVar.EventSAS.STOP_BY_ERROR);
                    return;
                }

                // Start resumes the stopwatch; it counts from zero because the monitor resets it
                // when each test ends, before load-setting runs again.
                stopWatch_elapsed.Start();

                // The queue index has already been advanced by
                // en50530_sas_check_if_more_test_to_do, so this estimate matches the test now
                // starting.
                en50530_sas_estimated_seconds_for_current_test = en50530_sas_calculate_estimated_time_for_current_test();
                fg_sas_test_status_struct.estimated_seconds_for_current_test = en50530_sas_estimated_seconds_for_current_test;

                // Per-test accumulators are cleared so energy and efficiency start fresh for each
                // queued test.
                en50530_sas_result_measure_energy = 0;
                en50530_sas_result_calculate_energy = 0;
                en50530_sas_result_efficiency = 0;
                en50530_sas_efficiency_every_sec_count = 0;
                fg_sas_test_status_struct.efficiency_every_sec_count = en50530_sas_efficiency_every_sec_count;
                

                // Record counters restart: the next record to fetch is number 1 and none have been
                // read yet. The read count is what en50530_sas_save_raw_data_handler later loops
                // up to.
                en50530_sas_pv_record_next_index = 1;
                en50530_sas_pv_record_read_ok_count = 0;
                
                fg_en50530_record_result_struct.energy_ist = 0;
                fg_en50530_record_result_struct.energy_mpp = 0;
                fg_en50530_record_result_struct.efficiency = 0;
                fg_en50530_record_result_struct_sw.energy_ist = 0;
                fg_en50530_record_result_struct_sw.energy_mpp = 0;
                fg_en50530_record_result_struct_sw.efficiency = 0;

                // Only reached when both the setup load and the coil write succeeded.
                en50530_sas_set_state_event(GlobalVar.StateSAS.RUNNING, GlobalVar.EventSAS.DEVICE_MONITOR);
            }
            catch
            {
                // An exception leaves the state and event unchanged.
                Debug.WriteLine("### Device ### en50530_sas_load_new_handler() exception!");
            }
        }
        
        /// <summary>
        /// Runs once per monitor pass: it updates the timing, checks that the device is enabled,
        /// polls coil 12000 and decides whether the current test is finished. Static tests end by
        /// time, while dynamic tests end when the coil reads off.
        /// </summary>
        private void en50530_sas_device_monitor_handler()
        {
            try
            {
                en50530_sas_refresh_time_elapsed();//update every second
                Debug.WriteLine("### Device ### -------> Flow 4 : MONITOR elapsed sec = {0}", en50530_sas_elapsed_seconds_for_current_test);

                bool read_ok = true;
                // A disabled device stops the whole run with STOP_BY_ERROR before any Modbus
                // traffic.
                if (!this._Enable) //device itself disable
                {
                    en50530_sas_set_state_event(GlobalVar.StateSAS.RUNNING, GlobalVar.EventSAS.STOP_BY_ERROR);
                    Debug.WriteLine("### Device ### en50530_sas_device_monitor_handler() detects disconnect!");
                    return;
                }

                //V2 only
                byte[] SendData = new byte[512];
                ushort ReadQuantity = 1;
                // Builds a Modbus read-coils request (function 1) for one coil at address 12000,
                // then copies the frame into an array of exactly SendDataCount bytes before
                // sending.
                int SendDataCount = GlobalVar.mDeviceInfo.createMOBUSCommand( 0, //Device slave node address
                                                                                1, //function code
                                                                                12000, //Internal Modbus Address
                                                                                ReadQuantity,
                                                                                SendData);
                byte[] tmp_SendData0 = new byte[SendDataCount];
                Array.Copy(SendData, 0, tmp_SendData0, 0, SendDataCount);
                byte[] ReceiveData = sendMOBUSCommand(tmp_SendData0);
                // A null reply, or a function byte above 0x10, counts as a failed read and leaves
                // read_ok at its initial true. So only a reply whose data byte at index 3 is not
                // 0xFF marks the coil off.
                if (ReceiveData == null || ReceiveData[1] > 0x10)
                {
                    Debug.WriteLine("### Device ### en50530_sas_device_monitor_handler() MOD_ADDR_PV_START CMD error!");
                }
                else
                {
                    if (0xFF == ReceiveData[3]) read_ok = true;
                    else read_ok = false;
                }

                // In demo mode the coil state is ignored.
                if (GlobalVar.boolDemoMode) read_ok = true;

                // The efficiency update runs on every pass with false;
                // en50530_sas_check_if_more_test_to_do calls it with true once at the end of each
                // test.
                device_en50530_efficiency_calculation(false);

                fg_sas_struct.user_select_static = en50530_sas_user_select_static_or_dynamic();
                if (fg_sas_struct.user_select_static)
                {
                    // For static tests the coil must stay on, so a read showing it off aborts the
                    // run.
                    if (!read_ok)
                    {
                        en50530_sas_set_state_event(GlobalVar.StateSAS.RUNNING, GlobalVar.EventSAS.STOP_BY_ERROR);
                        Debug.WriteLine("### Device ### en50530_sas_device_monitor_handler() PV status error!");
                        return;
                    }
                    
                    // Ends the test by time: once the clamped elapsed seconds reach the estimate,
                    // the coil is switched off, the stopwatch reset and the queue advanced.
                    // Example: settle 10 + test 60 ends on the first pass with 70 or more seconds
                    // elapsed. A failed coil-off write is only logged.
                    if (en50530_sas_elapsed_seconds_for_current_test >= en50530_sas_estimated_seconds_for_current_test)
                    {
                        ushort data16 = 0x0000; //coil off
                        bool send_flag = device_write_single_coil(data16, 12000);
                        if (!send_flag) Debug.WriteLine("### Device ### en50530_sas_device_monitor_handler() MOD_ADDR_PV_START cmd error!");
                        stopWatch_elapsed.Reset();
                        en50530_sas_check_if_more_test_to_do();
                    }
                }
                else
                {
                    // For dynamic tests a coil reading off means the test has ended, so the queue
                    // advances here rather than by time.
                    if (!read_ok)
                    {
                        stopWatch_elapsed.Reset();
                        en50530_sas_check_if_more_test_to_do();
                        return;
                    }
                    Thread.Sleep(20);
                    byte[] SendBuffer = null;
                    byte[] ReceiveBuffer = null;
                    byte[] ReceiveBuffer1 = null; //V2 UINT16 buffer

                    // A fixed, pre-built request frame, sent as it is through the global device
                    // info with this device's _index.
                    SendBuffer = GlobalVar.ArabicNumStrToHexValue("00 03 2F 15 00 01 9C CB");

                    ReceiveBuffer = GlobalVar.mDeviceInfo.sendMOBUSCommand(_index, SendBuffer);
                    if (ReceiveBuffer == null || ReceiveBuffer[1] > 0x10)
                    {
                        // On a failed read the previous irradiation value stays in the status
                        // struct.
                        Debug.WriteLine("### Device ### GET_FG_PV_IRRADIATION reply error!");
                    }
                    else
                    {
                        //FG_PV_E begin
                        ReceiveBuffer1 = new byte[2];
                        // The register value arrives high byte first at indexes 3 and 4. Reversing
                        // it puts it in the order BitConverter reads on a little-endian host,
                        // before it is converted to float.
                        ReceiveBuffer1[0] = ReceiveBuffer[3];
                        ReceiveBuffer1[1] = ReceiveBuffer[4];
                        Array.Reverse(ReceiveBuffer1);
                        ushort tmp_ushort = BitConverter.ToUInt16(ReceiveBuffer1, 0);
                        en50530_sas_irradiation = GlobalVar.Uint16ToFloat_FG_PV_E(tmp_ushort);
                        
                        fg_sas_test_status_struct.irradiation = en50530_sas_irradiation;
                    }

                }

            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_device_monitor_handler() exception!");
            }
        }
        
        /// <summary>
        /// Ends the current test and chooses the next step. It runs the final efficiency
        /// computation, advances the index of whichever queue is active, then records LOAD_SETTING
        /// if an entry remains in either queue, else STOP_TEST. Example: with 2 statics and 1
        /// dynamic, after the third call both indexes equal their counts and the run stops.
        /// </summary>
        private void en50530_sas_check_if_more_test_to_do()
        {
            try
            {
                device_en50530_efficiency_calculation(true);

                // The phase is read before the increment, so after the last static entry the next
                // call sees the static queue used up and moves to dynamic.
                fg_sas_struct.user_select_static = en50530_sas_user_select_static_or_dynamic();
                if (fg_sas_struct.user_select_static) //running static test
                    en50530_sas_static_test_setting_list_index++;
                else //running dynamic test
                    en50530_sas_dynamic_test_row_number_list_index++;

                if ((en50530_sas_static_test_setting_list_index >= AllStaticTestSettingList.Count)
                        && (en50530_sas_dynamic_test_row_number_list_index >= AllDynamicTestRowNumberList.Count))
                {
                    en50530_sas_set_state_event(GlobalVar.StateSAS.RUNNING, GlobalVar.EventSAS.STOP_TEST);
                }
                else
                {
                    en50530_sas_set_state_event(GlobalVar.StateSAS.RUNNING, GlobalVar.EventSAS.LOAD_SETTING);
                }
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_check_if_more_test_to_do() exception!");
            }
        }
        
        //EN50530 calculate behind
        private void fg_pv_mpp_uip_calculation()
        {
            try
            {
                // Recomputes the theoretical maximum power point only when input_umpp, input_impp,
                // simulation_e or simulation_t differs from the values cached at the end of the
                // last complete run. Otherwise throretical_mpp_p, _u and _i keep their values.
                bool need_to_calc = false;
                if (input_umpp_previous != fg_en50530_efficiency_calculate_struct.input_umpp)
                    need_to_calc = true;
                if (input_impp_previous != fg_en50530_efficiency_calculate_struct.input_impp)
                    need_to_calc = true;
                if (input_irradiation_previous != fg_en50530_efficiency_calculate_struct.simulation_e)
                    need_to_calc = true;
                if (input_temperature_previous != fg_en50530_efficiency_calculate_struct.simulation_t)
                    need_to_calc = true;
                if (!need_to_calc) return;

                double max_power_temp = 0;
                double umi, pri, pii;

                /*1. read input data*/
                double ffu = fg_en50530_efficiency_calculate_struct.ffu;
                double ffi = fg_en50530_efficiency_calculate_struct.ffi;
                double alpha = fg_en50530_efficiency_calculate_struct.alpha;
                double beta = fg_en50530_efficiency_calculate_struct.beta;
                double cg = fg_en50530_efficiency_calculate_struct.cg;
                double cu = fg_en50530_efficiency_calculate_struct.cu;
                double cr = fg_en50530_efficiency_calculate_struct.cr;

                /*2. update simulation environment*/
                double e0 = 1000;//W/m^2
                double t0 = 25;//degC
                double e1 = fg_en50530_efficiency_calculate_struct.simulation_e;
                double t1 = fg_en50530_efficiency_calculate_struct.simulation_t;

                /*3. calculate u0, i0, i_sat, i1*/
                double u0 = fg_en50530_efficiency_calculate_struct.input_umpp / ffu;
                double i0 = fg_en50530_efficiency_calculate_struct.input_impp / ffi;
                // Scales the model terms to irradiance e1 relative to 1000, and for i1 and u1_2 to
                // temperature t1 relative to 25. With ffu 0.8 and ffi 0.9, i_sat is i0 * 0.1^5 *
                // e1/1000, i.e. 1e-5*i0 at e1 = 1000.
                double i_sat = i0 * Math.Pow(1 - ffi, 1 / (1 - ffu)) * e1 / e0;
                double i1 = i0 * (e1 / e0) * (1 + alpha * (t1 - t0));

                double irradiance_factor = Math.Log(e1 / cg + 1) * cu - cr * e1;
                double u1_2 = u0 * (1 + beta * (t1 - t0)) * irradiance_factor;
                // With ffu 0.8 and ffi 0.9, n = -0.2 / ln(0.1) ≈ 0.087.
                double n = (ffu - 1) / Math.Log(1 - ffi);
                // The starting point is the given MPP product. Because max_power_temp starts at 0,
                // the first sweep point with positive power replaces it.
                throretical_mpp_p = fg_en50530_efficiency_calculate_struct.input_umpp * fg_en50530_efficiency_calculate_struct.input_impp; //intial with microinverter provieded
                throretical_mpp_u = fg_en50530_efficiency_calculate_struct.input_umpp;
                throretical_mpp_i = fg_en50530_efficiency_calculate_struct.input_impp;
                // Sweeps 4096 voltage steps of 1.25*u0/4096, from 0 up to just under 1.25*u0, and
                // computes the model current at each. The current is capped at i0, and below 0.22%
                // of i0 it is raised to 0.23% of i0. The point with the highest voltage times
                // current is kept.
                for (int i = 0; i < 4096; i++)
                {
                    umi = 1.25 * u0 / 4096 * i;
                    pri = i_sat * (Math.Exp(umi / (u1_2 * n)) - 1);
                    pii = (float)(i1 - pri);
                    if (pii > i0) pii = i0;
                    else if (pii < (i0 * 0.0022)) pii = i0 * 0.0023;

                    if ((umi * pii) > max_power_temp)
                    {
                        max_power_temp = umi * pii;
                        throretical_mpp_p = (float)(umi * pii);
                        throretical_mpp_u = (float)umi;
                        throretical_mpp_i = (float)pii;
                    }
                }
                // The cache is updated only after a full sweep, so an exception skips it and the
                // next call recomputes.
                input_umpp_previous = fg_en50530_efficiency_calculate_struct.input_umpp;
                input_impp_previous = fg_en50530_efficiency_calculate_struct.input_impp;
                input_irradiation_previous = fg_en50530_efficiency_calculate_struct.simulation_e;
                input_temperature_previous = fg_en50530_efficiency_calculate_struct.simulation_t;
            }
            catch
            {
                Debug.WriteLine("### Device ### fg_pv_mpp_uip_calculation() exception!");
            }
        }

        /// <summary>
        /// Writes one CSV per finished test under USER_PUBLIC_DOC\function_gen. The name is
        /// SAS_Raw_ plus Static_Percent&lt;n&gt; or Dynamic_Index&lt;row&gt;, taken from the entry
        /// at the current queue index, then the serial number and a ddMMyyyy_HHmmss timestamp.
        /// Running energy and efficiency are recomputed from the stored records, skipping the
        /// settling part, with one row per record.
        /// </summary>
        private void en50530_sas_save_raw_data_handler()
        {
            try
            {
                /* save once per every test */
                float p_ist = 0;
                float p_mpp = 0;
                String str_dynamic_static = "";
                fg_sas_struct.user_select_static = en50530_sas_user_select_static_or_dynamic();
                if (fg_sas_struct.user_select_static)
                {
                    SasStaticPercentVoltIndex s = AllStaticTestSettingList[en50530_sas_static_test_setting_list_index];
                    string percentage = s.percentage.ToString();
                    str_dynamic_static = "Static_Percent" + percentage;
                }
                else
                {
                    string index = AllDynamicTestRowNumberList[en50530_sas_dynamic_test_row_number_list_index].ToString();
                    str_dynamic_static = "Dynamic_Index" + index;
                }

                DateTime nowTime = DateTime.Now;
                string strTime = string.Format("{0:ddMMyyyy_HHmmss}", nowTime);
                string PathFileName = GlobalVar.USER_PUBLIC_DOC + "\\function_gen\\SAS_Raw_" + str_dynamic_static + "_" + this._SerialNumber + "_" + strTime + ".csv";
                // Creates or truncates the file before the StreamWriter opens it.
                File.Create(PathFileName).Dispose();

                String strOutput = "", u_ist_str = "", i_ist_str = "", p_ist_str = "", u_mpp_str = "", i_mpp_str = "", p_mpp_str = "", e_ist_str = "", e_mpp_str = "", eff_str = "";
                using (TextWriter writer = new StreamWriter(PathFileName))
                {
                    int i;
                    // The start index skips settle_time * 10 records; e.g. a 5 s static settle
                    // time starts at record 50. If that is at or beyond read_ok_count, only the
                    // header line is written.
                    if (fg_sas_struct.user_select_static) i = fg_sas_struct.settle_time_static * 10;
                    else i = fg_sas_struct.settle_time_dynamic * 10;

                    strOutput = "Index; U actual; I actual; P actual; U mpp; I mpp; P mpp; E actual; E mpp; Efficiency";
                    if (GlobalVar.config_separate_symbol == ",") strOutput = strOutput.Replace(";", ",");
                    writer.WriteLine(strOutput);

                    fg_pv_record_measure_energy = 0;
                    fg_pv_record_calculate_energy = 0;
                    fg_pv_record_efficiency = 0;
                    // Record N is stored at slot N-1, so the records read are in slots
                    // 0 .. read_ok_count - 1.
                    for (; i < (en50530_sas_pv_record_read_ok_count); i++) //remove the settle time, remove the first 10 second
                    {
                        p_ist = en50530_sas_pv_record_data_array[i].P_ist;
                        p_mpp = en50530_sas_pv_record_data_array[i].P_mpp;
                        // The cap keeps each record's share of the measured energy no larger than
                        // its share of the theoretical energy.
                        if (p_ist > p_mpp) p_ist = p_mpp;
                        // Energies add power times en50530_sas_record_generating_period over 3600.
                        // With the period in seconds, 200 W over 0.1 s adds about 0.0056 Wh.
                        // Efficiency is the running ratio, and stays 0 while the theoretical
                        // energy is still 0.
                        fg_pv_record_measure_energy += (p_ist * en50530_sas_record_generating_period) / 3600; //Wh
                        fg_pv_record_calculate_energy += (p_mpp * en50530_sas_record_generating_period) / 3600; //Wh
                        if (0 == fg_pv_record_calculate_energy) fg_pv_record_efficiency = 0;
                        else fg_pv_record_efficiency = (fg_pv_record_measure_energy * 100) / fg_pv_record_calculate_energy;

                        // Each value goes through GlobalVar.get_string_with_right_digit_point with
                        // its output type and the matching nominal value read by
                        // device_read_nominal_value. Energies and efficiency pass 0 and always get
                        // Wh or % appended.
                        u_ist_str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, _NominalVoltage, en50530_sas_pv_record_data_array[i].U_ist);
                        i_ist_str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, _NominalCurrent, en50530_sas_pv_record_data_array[i].I_ist);
                        p_ist_str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power_Raw, _NominalPower, en50530_sas_pv_record_data_array[i].P_ist);
                        u_mpp_str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, _NominalVoltage, en50530_sas_pv_record_data_array[i].U_mpp);
                        i_mpp_str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, _NominalCurrent, en50530_sas_pv_record_data_array[i].I_mpp);
                        p_mpp_str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power_Raw, _NominalPower, en50530_sas_pv_record_data_array[i].P_mpp);
                        e_ist_str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Energy_Raw, 0, fg_pv_record_measure_energy) + "Wh";
                        e_mpp_str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Energy_Raw, 0, fg_pv_record_calculate_energy) + "Wh";
                        eff_str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Energy, 0, fg_pv_record_efficiency) + "%";
                        /* To add 'unit' data when unit is True */
                        if (GlobalVar.config_unit_show)
                        {
                            u_ist_str += GlobalVar.language_general_v;
                            u_mpp_str += GlobalVar.language_general_v;
                            i_ist_str += "A";
                            i_mpp_str += "A";
                            p_ist_str += GlobalVar.language_general_w;
                            p_mpp_str += GlobalVar.language_general_w;
                        }
                        // The index column is the record slot, so the first data row shows the
                        // number of skipped records rather than 0.
                        strOutput = i.ToString() + ";" + u_ist_str + ";" + i_ist_str + ";" + p_ist_str + ";"
                                   + u_mpp_str + ";" + i_mpp_str + ";" + p_mpp_str + ";" + e_ist_str + ";" + e_mpp_str + ";" + eff_str;
                        // When comma is the chosen separator, every semicolon is swapped, as in
                        // the header.
                        if (GlobalVar.config_separate_symbol == ",") strOutput = strOutput.Replace(";", ",");
                        writer.WriteLine(strOutput);
                    }
                    writer.Close();
                }
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_save_raw_data_handler() exception!");
            }
        }
        
        /// <summary>
        /// Normal end of the run: calls Stop_SAS, then records STOPPED with STOP_TEST.
        /// </summary>
        private void en50530_sas_stop_handler()
        {
            try
            {
                Debug.WriteLine("### Device ### -------> SAS Flow 5 : STOP_TEST");
                Stop_SAS();
                en50530_sas_set_state_event(GlobalVar.StateSAS.STOPPED, GlobalVar.EventSAS.STOP_TEST);
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_stop_handler() exception!");
            }
        }

        /// <summary>
        /// Error end of the run: the same stop, plus is_stopped_by_error set and copied into the
        /// status struct. Nothing here clears that flag.
        /// </summary>
        private void en50530_sas_stop_by_error_handler()
        {
            try
            {
                Debug.WriteLine("### Device ### -------> SAS Flow 6 : STOP_BY_ERROR");
                Stop_SAS();
                en50530_sas_set_state_event(GlobalVar.StateSAS.STOPPED, GlobalVar.EventSAS.STOP_BY_ERROR);
                en50530_sas_is_stopped_by_error = true;
                fg_sas_test_status_struct.is_stopped_by_error = en50530_sas_is_stopped_by_error;
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_stop_by_error_handler() exception!");
            }
        }

        /// <summary>
        /// Writes one coil with Modbus function 5 to modbus_addr. It sleeps 30 ms first, builds the
        /// frame in a spare buffer and copies out exactly SendDataCount bytes. A null reply or a
        /// function byte above 0x10 triggers one retry after 30 ms; a second failure or any
        /// exception returns false.
        /// </summary>
        private bool device_write_single_coil(ushort data16, ushort modbus_addr)
        {
            try
            {
                //V2 only
                Thread.Sleep(30);
                byte[] SendData = new byte[1024];
                int SendDataCount = GlobalVar.mDeviceInfo.createMOBUSCommand( 0, //Device slave node address
                                                                              5, //function code
                                                                              modbus_addr, //Internal Modbus Address
                                                                              data16,
                                                                              SendData);
                byte[] tmp_SendData = new byte[SendDataCount];
                Array.Copy(SendData, 0, tmp_SendData, 0, SendDataCount);
                byte[] ReceiveData = sendMOBUSCommand(tmp_SendData);
                if (ReceiveData == null || ReceiveData[1] > 0x10)
                {
                    Thread.Sleep(30);
                    ReceiveData = sendMOBUSCommand(tmp_SendData); //try again
                    if (ReceiveData == null || ReceiveData[1] > 0x10)
                    {
                        Debug.WriteLine("### Device ### device_write_single_coil() reply error! Modbus address = {0}", modbus_addr);
                        return false;
                    }
                }
                return true;
            }
            catch
            {
                Debug.WriteLine("### Device ### device_write_single_coil() exception!");
                return false;
            }
        }

        //Register data type : UINT16
        private bool device_write_single_register(ushort data16, ushort modbus_addr)
        {
            // Follows the same pattern as device_write_single_coil, but uses Modbus function 6 to
            // write data16 as one 16-bit register, after a 20 ms lead pause.
            try
            {
                //V2 only
                Thread.Sleep(20);
                byte[] SendData = new byte[1024];
                int SendDataCount = GlobalVar.mDeviceInfo.createMOBUSCommand(0, //Device slave node address
                                                                              6, //function code
                                                                              modbus_addr, //Internal Modbus Address
                                                                              data16,
                                                                              SendData);
                byte[] tmp_SendData = new byte[SendDataCount];
                Array.Copy(SendData, 0, tmp_SendData, 0, SendDataCount);
                byte[] ReceiveData = sendMOBUSCommand(tmp_SendData);
                if (ReceiveData == null || ReceiveData[1] > 0x10)
                {
                    Thread.Sleep(30);
                    ReceiveData = sendMOBUSCommand(tmp_SendData); //try again
                    if (ReceiveData == null || ReceiveData[1] > 0x10)
                    {
                        Debug.WriteLine("### Device ### device_write_single_register() reply error! Modbus address = {0}", modbus_addr);
                        return false;
                    }
                }
                return true;
            }
            catch
            {
                Debug.WriteLine("### Device ### device_write_single_register() exception!");
                return false;
            }
        }

        //Register data type : UINT32
        private bool device_write_multiple_register_data_uint32(UInt32 data32, ushort modbus_addr)
        {
            // Follows the same send-and-retry pattern with function 16 (write multiple registers)
            // through createMOBUSCommand_0x10. The UINT32 value spans two 16-bit registers, four
            // bytes.
            try
            {
                //V2 only
                Thread.Sleep(20);
                byte[] SendData = new byte[1024];
                int SendDataCount = GlobalVar.mDeviceInfo.createMOBUSCommand_0x10(0, //Device slave node address
                                                                                  16, //function code
                                                                                  modbus_addr,
                                                                                  4,
                                                                                  2,
                                                                                  data32,
                                                                                  SendData);
                byte[] tmp_SendData = new byte[SendDataCount];
                Array.Copy(SendData, 0, tmp_SendData, 0, SendDataCount);
                byte[] ReceiveData = sendMOBUSCommand(tmp_SendData);
                if (ReceiveData == null || ReceiveData[1] > 0x10)
                {
                    Thread.Sleep(30);
                    ReceiveData = sendMOBUSCommand(tmp_SendData); //try again
                    if (ReceiveData == null || ReceiveData[1] > 0x10)
                    {
                        Debug.WriteLine("### Device ### device_write_multiple_register_data_uint32() reply error! Modbus address = {0}", modbus_addr);
                        return false;
                    }
                }
                return true;
            }
            catch
            {
                Debug.WriteLine("### Device ### device_write_multiple_register_data_uint32() exception!");
                return false;
            }
        }

        /// <summary>
        /// Returns the table row of the current test for the phase in
        /// fg_sas_struct.user_select_static. It returns -1 when that phase's queue is empty and 0
        /// on exception. The index is clamped to the last entry, so after the final increment it
        /// still reports the last row; e.g. with 4 static entries and index 4, it returns row_index
        /// of entry 3.
        /// </summary>
        public int getEN50530SasCurrentTestingRowIndex()
        {
            int current_testing_row = 0;
            int MAX_ROW_INDEX = 0;
            try
            {
                if (fg_sas_struct.user_select_static)
                {
                    if (AllStaticTestSettingList.Count == 0)
                    {
                        Debug.WriteLine("### Device ### AllStaticTestSettingList.Count = 0!");
                        current_testing_row = -1;
                    }
                    else
                    {
                        MAX_ROW_INDEX = AllStaticTestSettingList.Count - 1;
                        if (en50530_sas_static_test_setting_list_index >= MAX_ROW_INDEX)
                            current_testing_row = AllStaticTestSettingList[MAX_ROW_INDEX].row_index;
                        else
                            current_testing_row = AllStaticTestSettingList[en50530_sas_static_test_setting_list_index].row_index;
                    }
                }
                else
                {
                    if (AllDynamicTestRowNumberList.Count == 0)
                    {
                        Debug.WriteLine("### Device ### AllDynamicTestRowNumberList.Count = 0!");
                        current_testing_row = -1;
                    }
                    else
                    {
                        MAX_ROW_INDEX = AllDynamicTestRowNumberList.Count - 1;
                        if (en50530_sas_dynamic_test_row_number_list_index >= MAX_ROW_INDEX)
                            current_testing_row = AllDynamicTestRowNumberList[MAX_ROW_INDEX];
                        else
                            current_testing_row = AllDynamicTestRowNumberList[en50530_sas_dynamic_test_row_number_list_index];
                    }
                }
            }
            catch
            {
                Debug.WriteLine("### Device ### getEN50530SasCurrentTestingRowIndex() exception!");
            }
            return current_testing_row;
        }

        /// <summary>
        /// Reads nominal voltage, current and power into _NominalVoltage, _NominalCurrent and
        /// _NominalPower, which the CSV export formats with. In demo mode it returns true without
        /// any reads; a failed nominal read or an exception returns false. When
        /// device_support_struct.master_slave_advance is set, it first reads the control bit, the
        /// master-slave role and the init status, and these decide which frame fetches the
        /// nominals.
        /// </summary>
        public bool device_read_nominal_value()
        {
            if (GlobalVar.boolDemoMode)
                return true;
            try
            {
                byte[] tmp_SendBuffer = null;
                byte[] tmp_ReceiveBuffer = null;

                // Cleared on each call so an init status left from an earlier read cannot pick the
                // alternate frame.
                _Master_Slave_Init_Status = 0;

                //For firmware advance PM function
                if (device_support_struct.master_slave_advance)
                {
                    Thread.Sleep(10);
                    tmp_SendBuffer = GlobalVar.ArabicNumStrToHexValue("00 03 01 90 00 02 C4 0B");
                    tmp_ReceiveBuffer = sendMOBUSCommand(tmp_SendBuffer);
                    if (tmp_ReceiveBuffer == null || tmp_ReceiveBuffer[1] > 0x10)
                    {
                        Debug.WriteLine("### Device ### GET_CONTROL reply error!");
                    }
                    else
                    {
                        // Bit 0 of reply byte 4 turns master-slave on.
                        if (1 == (tmp_ReceiveBuffer[4] & 1)) // 00 03 01 90, operation 0x0001
                        {
                            _Master_Slave_Enable = true;

                            Thread.Sleep(10);
                            tmp_SendBuffer = GlobalVar.ArabicNumStrToHexValue("00 01 02 8A 00 01 DC 49");
                            tmp_ReceiveBuffer = sendMOBUSCommand(tmp_SendBuffer);
                            if (tmp_ReceiveBuffer == null || tmp_ReceiveBuffer[1] > 0x10)
                                Debug.WriteLine("### Device ### GET_MASTER_SLAVE reply error!");
                            else
                            {
                                if (0xFF == tmp_ReceiveBuffer[3]) this._Master_Slave = true; // 00 01 02 8A, operationmode_masterslave
                                else this._Master_Slave = false;
                            }

                            if (_Master_Slave_Enable) //Enable
                            {
                                // _Off_Master_Slave holds 0 for off, 1 for master and 2 for slave.
                                if (_Master_Slave) _Off_Master_Slave = 1; //Master
                                else _Off_Master_Slave = 2; //Slave
                            }
                            else _Off_Master_Slave = 0; //Master Off

                            if (_Master_Slave_Enable && (this._Master_Slave)) //Enable && Master
                            {
                                Thread.Sleep(10);
                                tmp_SendBuffer = GlobalVar.ArabicNumStrToHexValue("00 03 02 8F 00 01 B5 88");
                                tmp_ReceiveBuffer = sendMOBUSCommand(tmp_SendBuffer);
                                // The init status is read only by an enabled master, and 0xFFFF is
                                // the value that later changes behaviour.
                                this._Master_Slave_Init_Status = GlobalVar.get_ushort_value(tmp_ReceiveBuffer); //00 03 02 8F => 0xFFFF => init = 1
                                Debug.WriteLine("### Device ### _Master_Slave_Init_Status = 0x{0:X}", _Master_Slave_Init_Status);
                            }
                        }
                    }
                }
                // With init status 0xFFFF the slave number is read and the nominals come from the
                // second fixed frame; otherwise the default frame is used. A slave number above 64
                // is only logged.
                if (0xFFFF == this._Master_Slave_Init_Status) device_read_master_slave_slave_number_662();
                if (_Slave_Number > 64)
                    Debug.WriteLine("### Device ### _Slave_Number > SLAVE_NUMBER_MAXIMUM!");

                Thread.Sleep(10);
                string str_send_FE = "00 03 00 79 00 06 15 C0";
                if (0xFFFF == this._Master_Slave_Init_Status) str_send_FE = "00 03 02 90 00 06 C5 8C";
                tmp_SendBuffer = GlobalVar.ArabicNumStrToHexValue(str_send_FE);
                tmp_ReceiveBuffer = sendMOBUSCommand(tmp_SendBuffer);
                if (tmp_ReceiveBuffer == null || tmp_ReceiveBuffer[1] > 0x10)
                {
                    Debug.WriteLine("### Device ### device_read_nominal_value() error!");
                    return false;
                }

                //*************** floating point conversion begin ***************//
                byte[] tmp_NominalBuffer = new byte[12]; //Endian swap
                // Copies the 12 data bytes that follow the 3-byte reply header: bytes 0-3 are
                // voltage, 4-7 current and 8-11 power, each a float sent high byte first. A
                // shorter reply throws here, and the catch returns false.
                for (int i = 0; i < 12; i++)
                    tmp_NominalBuffer[i] = tmp_ReceiveBuffer[3 + i];


                byte[] tmp_NominalBufferU = new byte[4];
                byte[] tmp_NominalBufferI = new byte[4];
                byte[] tmp_NominalBufferP = new byte[4];

                for (int i = 0; i < 4; i++)
                    tmp_NominalBufferU[i] = tmp_NominalBuffer[0 + i];
                for (int i = 0; i < 4; i++)
                    tmp_NominalBufferI[i] = tmp_NominalBuffer[4 + i];
                for (int i = 0; i < 4; i++)
                    tmp_NominalBufferP[i] = tmp_NominalBuffer[8 + i];

                //------------ for Voltage float ----------
                Array.Reverse(tmp_NominalBufferU);
                // Each 4-byte group was reversed first so BitConverter reads it correctly on a
                // little-endian host.
                float tmp_single = BitConverter.ToSingle(tmp_NominalBufferU, 0);
                _NominalVoltage = tmp_single;
                //------------ for Amps float ----------
                Array.Reverse(tmp_NominalBufferI);
                tmp_single = BitConverter.ToSingle(tmp_NominalBufferI, 0);
                _NominalCurrent = tmp_single;
                //------------ for Power float ----------
                Array.Reverse(tmp_NominalBufferP);
                tmp_single = BitConverter.ToSingle(tmp_NominalBufferP, 0);
                _NominalPower = tmp_single;
                //*************** floating point converstion end ***************//
                return true;
            }
            catch
            {
                Debug.WriteLine("### Device ### device_read_nominal_value() exception!");
                return false;
            }
        }
    }
}
