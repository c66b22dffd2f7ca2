/*
 * Reads PV records from the connected device one at a time, turns each into real voltage, current
 * and power values, and adds measured and mpp energy into a running efficiency figure. Two feature
 * types are handled, 15 and 13. device_en50530_efficiency_calculation drives the work: it reads
 * the record count, selects each new record by writing its index, reads the record back, and runs
 * fg_pv_set_parameter_for_mpp_uip_calculation before the theoretical mpp calculation. Progress
 * lives in shared fields such as en50530_sas_pv_record_next_index and the energy totals, so
 * repeated calls only process records added since the last call. The file also writes the present
 * settings to a 53-line profile file and validates such a file line by line; the line order in
 * save_settings_to_profile_file must match the ranges that check_profile_settings checks.
 */
namespace Easy_Power 
{
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using System.IO;
    using System.IO.Ports;
    using System.Threading;
    using System.Diagnostics;
    using System.Data.SqlClient;
    using System.Drawing.Drawing2D;
    using System.Net.Sockets;
    using System.Management;
    public partial class DeviceDetailInfo
{
    /// <summary>
    /// Reads every record from en50530_sas_pv_record_next_index up to the device's record count and
    /// stores each one in en50530_sas_pv_record_data_array and the result structs. It then adds the
    /// energy of the newly read records to the running totals and efficiency. With test_complete
    /// true it first writes 0 to coil 12018. After the energy pass it files the final efficiency
    /// into the static or dynamic result arrays (feature type 15) or sets
    /// en50530_efficiency_complete (feature type 13). Exceptions are caught and logged, and nothing
    /// is returned to the caller.
    /// </summary>
    private void device_en50530_efficiency_calculation(bool test_complete)
        {
            try
            {
                // 当SAS测试已经结束时;
                if (15 == _fg_feature_type)
                {
                    if (test_complete)
                    {
                        // Skips the call only when both the static setting index and the dynamic
                        // row index have run past the ends of their lists; if only one has,
                        // processing goes on.
                        if (     (en50530_sas_static_test_setting_list_index >= AllStaticTestSettingList.Count) 
                                && (en50530_sas_dynamic_test_row_number_list_index >= AllDynamicTestRowNumberList.Count))
                        {
                            Debug.WriteLine("### Device ### -------> SAS ignores efficiency calculation, for test is already stpped.");
                            return;
                        }
                    }
                }
                // Set while records are being read, and cleared on every exit from here on,
                // including the early returns and the catch block.
                _FgIsReadingRecords = true;

                byte[] read_command;
                byte[] recvBuf;
                byte[] record_bytes;
                int selected_index = 0;

                int device_record_index = 0;
                bool FgDeviceTxRxOK = true;

                bool FgDeviceTxToRxError = false;

                ushort readed_u_meas = 0;
                ushort readed_i_meas = 0;
                ushort readed_p_meas = 0;

                ushort readed_u_mpp = 0;
                ushort readed_i_mpp = 0;
                ushort readed_p_mpp = 0;


                double calc_u_meas = 0;
                double calc_i_meas = 0;
                double calc_p_meas = 0;
                double calc_u_mpp = 0;
                double calc_i_mpp = 0;
                double calc_p_mpp = 0;

                // A 30 ms pause comes before each device exchange in this method.
                System.Threading.Thread.Sleep(30);

                read_command = GlobalVar.ArabicNumStrToHexValue("00 03 2E F4 00 02 8D 00"); // MOD_ADDR_PV_RECORD_COUNT addr = 12020
                recvBuf = sendMOBUSCommand(read_command);
                // A null reply, or one whose second byte is above 0x10, counts as a failure. The
                // request is sent once more after 30 ms, and a second failure ends the call with
                // only the flag changed.
                if ((recvBuf == null) || (recvBuf[1] > 0x10))
                {
                    Debug.WriteLine("### Device ### -------> GET_FG_PV_RECORD_COUNT reply error 1!");
                    System.Threading.Thread.Sleep(30);
                    recvBuf = sendMOBUSCommand(read_command);
                    if ((recvBuf == null) || (recvBuf[1] > 0x10))
                    {
                        Debug.WriteLine("### Device ### -------> GET_FG_PV_RECORD_COUNT reply error 2!");
                        _FgIsReadingRecords = false;
                        return;
                    }

                }

                // The count is the four bytes after the three-byte reply header, most significant
                // first. Reversing them lets BitConverter read them on a little-endian machine:
                // bytes 00 00 01 2C give 300.
                byte[] record_count_bytes = new byte[4];
                for (int i = 0;  i < 4; i++)
                {
                    record_count_bytes[i] = recvBuf[3 + i];
                }
                Array.Reverse(record_count_bytes);
                en50530_sas_pv_record_count_all = BitConverter.ToInt32(record_count_bytes, 0);
                // The read_ok_count copied here still holds the previous call's value; the loop
                // below updates it record by record.
                fg_en50530_record_result_struct.pv_record_read_ok_count = (uint)(en50530_sas_pv_record_read_ok_count);
                fg_en50530_record_result_struct.pv_record_count_all = (uint)(en50530_sas_pv_record_count_all);
                fg_en50530_record_result_struct.pv_record_data_array = en50530_sas_pv_record_data_array;

                // With no records the call returns before touching the energy totals or
                // en50530_sas_pv_record_next_index.
                if (en50530_sas_pv_record_count_all == 0)
                {
                    Debug.WriteLine("### Device ### There is no pv record data in device!");
                    _FgIsReadingRecords = false;
                    return;
                }

                if (test_complete)
                {
                    System.Threading.Thread.Sleep(30);

                    //MOD_ADDR_PV_ACTIVATE_RECORD
                    ushort tempState = 0;
                    // Done only on the final call of a test. A failed write is logged, and the
                    // remaining records are still read.
                    FgDeviceTxRxOK = GlobalVar.write_single_coil(_index, tempState, 12018);
                    if (!FgDeviceTxRxOK)
                    {
                        Debug.WriteLine("### Device ### device_en50530_efficiency_calculation() MOD_ADDR_PV_ACTIVATE_RECORD reply error!");
                    }
                }

                // Record indexes are 1-based and the upper bound is inclusive. With next index 1
                // and a count of 300 this reads records 1 to 300; a later call then starts at 301
                // and reads only records the device has added since.
                for (int record_index = en50530_sas_pv_record_next_index; record_index <= en50530_sas_pv_record_count_all; record_index++)
                {
                    // Handles pending window messages between records so the form keeps responding
                    // during a long read; any handler that runs here sees partly updated fields.
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(30);

                    // The elapsed-time display is refreshed on about one record in ten, and only
                    // during a running, not yet complete test. selected_index still holds the
                    // previous index at this point, so the check lags by one record.
                    if ((selected_index % 10) == 5)
                    {
                        if (!test_complete)
                        {
                            if (en50530_sas_status_running) en50530_sas_refresh_time_elapsed();
                        }
                    }

                    selected_index = record_index;
                    // The device serves one record at a time: the wanted index is written as a
                    // 32-bit value to register 12022, and the read that follows returns that
                    // record. This write must therefore come before the read.
                    FgDeviceTxRxOK = device_write_multiple_register_data_uint32((uint)(selected_index), 12022);
                    if (!FgDeviceTxRxOK)
                    {
                        int retry;
                        // Only one extra write is tried before the loop gives up. Giving up stops
                        // the test with an error event and returns without advancing
                        // en50530_sas_pv_record_next_index. Records already read in this call stay
                        // in the array, but their energy is not added to the totals.
                        for (retry = 0; retry < 2; retry++)
                        {
                            if (retry == (2 - 1))
                            {
                                Debug.WriteLine("### Device ### !!! Set record index retry more than {0} times!", 2);

                                en50530_sas_set_state_event(GlobalVar.StateSAS.RUNNING, GlobalVar.EventSAS.STOP_BY_ERROR);
                                _FgIsReadingRecords = false;
                                return;
                            }
                            System.Threading.Thread.Sleep(30);
                            FgDeviceTxRxOK = device_write_multiple_register_data_uint32((uint)(selected_index), 12022);
                            if (!FgDeviceTxRxOK)
                            {

                            }
                            else
                            {
                                break;
                            }
                        }
                    }

                    System.Threading.Thread.Sleep(30);
                    // Cleared for each record so a failure on one record does not carry over to
                    // the next.
                    FgDeviceTxToRxError = false;
                    read_command = GlobalVar.ArabicNumStrToHexValue("00 03 2E F8 00 08 CD 04"); // MOD_ADDR_PV_RECORD_U_I_P start addr = 12024, count = 8
                    recvBuf = sendMOBUSCommand(read_command);
                    // The retry loop makes one more request. On a good retry it also checks that
                    // the echoed record index matches the one just set. A retry whose echoed index
                    // differs ends the loop with the error flag set.
                    if ((recvBuf == null) || (recvBuf[1] > 0x10))
                    {
                        int retry;
                        for (retry = 0; retry < 2; retry++)
                        {
                            if (retry == (2 - 1))
                            {
                                FgDeviceTxToRxError = true;
                                break;
                            }

                            System.Threading.Thread.Sleep(30);
                            recvBuf = sendMOBUSCommand(read_command);
                            if ((recvBuf == null) || (recvBuf[1] > 0x10))
                            {
                            }
                            else
                            {
                                // After the reversal, offset 12 holds the first two registers of
                                // the block as one 32-bit value, which is the device's copy of the
                                // record index.
                                record_bytes = new byte[16];
                                for (int i = 0; i < 16; i++)
                                {
                                    record_bytes[i] = recvBuf[3 + i];
                                }
                                Array.Reverse(record_bytes);
                                device_record_index = BitConverter.ToInt32(record_bytes, 12);
                                if (selected_index == device_record_index)
                                {
                                    break;
                                }
                            }
                        }

                    }


                    // On a failed read, read_ok_count is set to the record before the failed one
                    // and the loop stops. The energy pass then covers only the records that were
                    // read, and the next call resumes at the failed index. For example, a failure
                    // on record 57 leaves read_ok_count at 56 and the next index at 57.
                    if (FgDeviceTxToRxError)
                    {
                        Debug.WriteLine("### Device ### -------> Fail to read index {0}", record_index);
                        en50530_sas_pv_record_read_ok_count = record_index - 1;
                        fg_en50530_record_result_struct.pv_record_read_ok_count = (uint)(en50530_sas_pv_record_read_ok_count);

                        break;
                    }
                    else
                    {
                        // read_ok_count follows the last good record. Because records are read in
                        // order, it also equals the number of records read so far.
                        en50530_sas_pv_record_read_ok_count = record_index;
                        fg_en50530_record_result_struct.pv_record_read_ok_count = (uint)(en50530_sas_pv_record_read_ok_count);

                        // u i p
                        record_bytes = new byte[16];
                        for (int i = 0; i < 16; i++)
                        {
                            record_bytes[i] = recvBuf[3 + i];
                        }
                        Array.Reverse(record_bytes);
                        readed_u_meas = BitConverter.ToUInt16(record_bytes, 10);
                        readed_i_meas = BitConverter.ToUInt16(record_bytes, 8);
                        readed_p_meas = BitConverter.ToUInt16(record_bytes, 6);

                        readed_u_mpp = BitConverter.ToUInt16(record_bytes, 4);
                        readed_i_mpp = BitConverter.ToUInt16(record_bytes, 2);
                        readed_p_mpp = BitConverter.ToUInt16(record_bytes, 0);

                        device_record_index = BitConverter.ToInt32(record_bytes, 12);

                        // Each raw value is converted by GlobalVar.PercentValueToRealValue against
                        // the matching nominal voltage, current or power. These are the same
                        // nominals that save_settings_to_profile_file uses in the other direction.
                        calc_u_mpp = GlobalVar.PercentValueToRealValue(readed_u_mpp, _NominalVoltage);
                        calc_i_mpp = GlobalVar.PercentValueToRealValue(readed_i_mpp, _NominalCurrent);
                        calc_p_mpp = GlobalVar.PercentValueToRealValue(readed_p_mpp, _NominalPower);

                        calc_u_meas = GlobalVar.PercentValueToRealValue(readed_u_meas, _NominalVoltage);
                        calc_i_meas = GlobalVar.PercentValueToRealValue(readed_i_meas, _NominalCurrent);
                        calc_p_meas = GlobalVar.PercentValueToRealValue(readed_p_meas, _NominalPower);

                        float temp_u_meas = (float)(calc_u_meas);
                        float temp_i_meas = (float)(calc_i_meas);
                        float temp_p_meas = (float)(calc_p_meas);
                        float temp_u_mpp = (float)(calc_u_mpp);
                        float temp_i_mpp = (float)(calc_i_mpp);
                        float temp_p_mpp = (float)(calc_p_mpp);


                        // The slot is the 1-based record index minus one, so the array needs at
                        // least pv_record_count_all entries. Slots keep their values across calls,
                        // and the energy pass below reads them again.
                        en50530_sas_pv_record_data_array[selected_index - 1].index = (uint)(selected_index);
                        en50530_sas_pv_record_data_array[selected_index - 1].U_ist = temp_u_meas;
                        en50530_sas_pv_record_data_array[selected_index - 1].I_ist = temp_i_meas;
                        en50530_sas_pv_record_data_array[selected_index - 1].P_ist = temp_p_meas;
                        en50530_sas_pv_record_data_array[selected_index - 1].U_mpp = temp_u_mpp;
                        en50530_sas_pv_record_data_array[selected_index - 1].I_mpp = temp_i_mpp;
                        en50530_sas_pv_record_data_array[selected_index - 1].P_mpp = temp_p_mpp;

                        // These result structs hold only the most recent record; each record
                        // overwrites the one before.
                        fg_en50530_record_result_struct.u_ist = temp_u_meas;
                        fg_en50530_record_result_struct.i_ist = temp_i_meas;
                        fg_en50530_record_result_struct.p_ist = temp_p_meas;
                        fg_en50530_record_result_struct.u_mpp = temp_u_mpp;
                        fg_en50530_record_result_struct.i_mpp = temp_i_mpp;
                        fg_en50530_record_result_struct.p_mpp = temp_p_mpp;
                        // The _sw struct takes its measured values from the _Actual fields, not
                        // from the record just read. Its mpp values come from the calculation
                        // below.
                        fg_en50530_record_result_struct_sw.u_ist = _ActualVoltage;
                        fg_en50530_record_result_struct_sw.i_ist = _ActualCurrent;
                        fg_en50530_record_result_struct_sw.p_ist = _ActualPower;

                        // The parameters are loaded into fg_en50530_efficiency_calculate_struct
                        // first, then fg_pv_mpp_uip_calculation runs, and only after that are the
                        // throretical_mpp values copied.
                        fg_pv_set_parameter_for_mpp_uip_calculation();
                        fg_pv_mpp_uip_calculation();
                        fg_en50530_record_result_struct_sw.u_mpp = throretical_mpp_u;
                        fg_en50530_record_result_struct_sw.i_mpp = throretical_mpp_i;
                        fg_en50530_record_result_struct_sw.p_mpp = throretical_mpp_p;

                    }

                }

                // Every tenth array index adds an entry to the per-second arrays further down.
                int energy_collect_count_interval_max = 10;
                int temp_effi_interval = 0;
                int settle_record_count = 0;
                if (15 == _fg_feature_type)
                {
                    fg_sas_struct.user_select_static = en50530_sas_user_select_static_or_dynamic();
                    // The settle time is multiplied by 10 to give a record count: a static settle
                    // time of 3 gives 30, so array indexes 0 to 29 are skipped below. For any
                    // feature type other than 15 it stays 0 and no record is skipped.
                    if (fg_sas_struct.user_select_static) settle_record_count = (fg_sas_struct.settle_time_static) * 10;
                    else settle_record_count = (fg_sas_struct.settle_time_dynamic) * 10;
                }
                
                // Covers only the records read by this call, from the 0-based slot of the first
                // new record to the last one read successfully. This method never resets the
                // totals, so each call adds to the sums left by the previous call.
                for (int i = en50530_sas_pv_record_next_index - 1; i <= (en50530_sas_pv_record_read_ok_count - 1); i++)
                {
                    if (i < settle_record_count) continue; // 稳定时间到达后再参与计算;

                    // A record whose mpp power is zero adds nothing to either sum, but its slot
                    // still receives the running totals below.
                    if (en50530_sas_pv_record_data_array[i].P_mpp != 0.0f)
                    {
                        // Each record adds its power times en50530_sas_record_generating_period,
                        // divided by 3600. For instance, P_ist 190, P_mpp 200 and a period of 0.1
                        // add about 0.00528 and 0.00556.
                        en50530_sas_result_measure_energy = en50530_sas_result_measure_energy + (en50530_sas_pv_record_data_array[i].P_ist * en50530_sas_record_generating_period) / 3600.0f;
                        en50530_sas_result_calculate_energy = en50530_sas_result_calculate_energy + (en50530_sas_pv_record_data_array[i].P_mpp * en50530_sas_record_generating_period) / 3600.0f;
                    }

                    // Efficiency is the ratio of the two running sums in percent: 0.95 over 1.0
                    // gives 95. While the mpp sum is still 0, efficiency is set to 0 rather than
                    // dividing by zero.
                    if (0.0f == en50530_sas_result_calculate_energy) en50530_sas_result_efficiency = 0.0f;
                    else en50530_sas_result_efficiency = en50530_sas_result_measure_energy * 100.0f / en50530_sas_result_calculate_energy;

                    fg_en50530_record_result_struct.energy_ist = en50530_sas_result_measure_energy;
                    fg_en50530_record_result_struct.energy_mpp = en50530_sas_result_calculate_energy;
                    fg_en50530_record_result_struct.efficiency = en50530_sas_result_efficiency;
                    fg_en50530_record_result_struct_sw.energy_ist = en50530_sas_result_measure_energy;
                    fg_en50530_record_result_struct_sw.energy_mpp = en50530_sas_result_calculate_energy;
                    fg_en50530_record_result_struct_sw.efficiency = en50530_sas_result_efficiency;

                    // Each slot holds the cumulative totals as of that record, not that record's
                    // own share.
                    en50530_sas_pv_record_data_array[i].measured_energy = en50530_sas_result_measure_energy;
                    en50530_sas_pv_record_data_array[i].calculated_energy = en50530_sas_result_calculate_energy;
                    en50530_sas_pv_record_data_array[i].efficiency = en50530_sas_result_efficiency;

                    // Array indexes 0, 10, 20 and so on add a snapshot to the per-second arrays
                    // and advance en50530_sas_efficiency_every_sec_count, which carries over
                    // between calls. Skipped settle records add none, so with a settle count of 30
                    // the first snapshot is taken at index 30.
                    temp_effi_interval = i % energy_collect_count_interval_max;
                    if (temp_effi_interval == 0)
                    {
                        fg_sas_test_status_struct.energy_every_sec_array[en50530_sas_efficiency_every_sec_count] = en50530_sas_result_measure_energy;
                        fg_sas_test_status_struct.efficiency_every_sec_array[en50530_sas_efficiency_every_sec_count] = en50530_sas_result_efficiency;
                        en50530_sas_efficiency_every_sec_count++;
                        fg_sas_test_status_struct.efficiency_every_sec_count = en50530_sas_efficiency_every_sec_count;
                    }

                }


                // On the final pass of a test, the efficiency reached is filed as the result of
                // the current test step.
                if (test_complete)
                {

                    Debug.WriteLine("### Device ### Total read {0} OK records", en50530_sas_pv_record_read_ok_count);
                    Debug.WriteLine("### Device ### Test complete! last index = {0}, efficiency = {1}", en50530_sas_efficiency_every_sec_count, en50530_sas_result_efficiency);
                    Debug.WriteLine("### Device ### Measure energy = {0}, Calculate energy = {1}", en50530_sas_result_measure_energy, en50530_sas_result_calculate_energy);
                    // Feature type 15 files results per test step. Feature type 13 only raises
                    // en50530_efficiency_complete, which fg_get_en50530_efficiency_complete
                    // reports.
                    if (15 == _fg_feature_type)
                    {
                        if (fg_sas_struct.user_select_static)
                        {
                            // A static result goes into a 2D table, at the row and column stored
                            // with the current entry of AllStaticTestSettingList.
                            int tempRowIndex = AllStaticTestSettingList[en50530_sas_static_test_setting_list_index].row_index;
                            int tempColumnIndex = AllStaticTestSettingList[en50530_sas_static_test_setting_list_index].column_index;
                            en50530_sas_static_test_result_efficiency_array[tempRowIndex, tempColumnIndex] = en50530_sas_result_efficiency;
                            fg_sas_test_status_struct.static_test_result_efficiency_array[tempRowIndex, tempColumnIndex] = en50530_sas_result_efficiency;
                            Debug.WriteLine("### Device ### -------> row_index = {0}, column_index = {1}, efficiency = {2}", 
                                tempRowIndex, tempColumnIndex, en50530_sas_result_efficiency);
                            
                        }
                        else
                        {
                            // For a dynamic test, the current entry of AllDynamicTestRowNumberList
                            // selects the row, and both efficiency and measured energy are stored
                            // for that row.
                            int temp_row_number = AllDynamicTestRowNumberList[en50530_sas_dynamic_test_row_number_list_index];
                            en50530_sas_dynamic_test_result_efficiency_array[temp_row_number] = en50530_sas_result_efficiency;
                            en50530_sas_dynamic_test_result_energy_array[temp_row_number] = en50530_sas_result_measure_energy;
                            fg_sas_test_status_struct.dynamic_test_result_efficiency_array[temp_row_number] = en50530_sas_result_efficiency;
                            fg_sas_test_status_struct.dynamic_test_result_energy_array[temp_row_number] = en50530_sas_result_measure_energy;
                            Debug.WriteLine("### Device ### -------> dynamic_row_num = {0}, efficiency = {1}", temp_row_number, en50530_sas_result_efficiency);
                        }

                        // Raw data is saved only when save_raw_data is set, and only after the
                        // results above are filed.
                        if (fg_sas_struct.save_raw_data) en50530_sas_save_raw_data_handler();

                        // One more snapshot is added at the end, so the final efficiency appears
                        // in the per-second arrays even when the last record was not on a multiple
                        // of ten.
                        fg_sas_test_status_struct.energy_every_sec_array[en50530_sas_efficiency_every_sec_count] = en50530_sas_result_measure_energy;
                        fg_sas_test_status_struct.efficiency_every_sec_array[en50530_sas_efficiency_every_sec_count] = en50530_sas_result_efficiency;
                        en50530_sas_efficiency_every_sec_count++;
                        fg_sas_test_status_struct.efficiency_every_sec_count = en50530_sas_efficiency_every_sec_count;

                    }
                    else if (13 == _fg_feature_type)
                        en50530_efficiency_complete = true;

                }

                // Advanced on every pass that reaches this line, so the next call starts at the
                // first record not yet read. After a failed read it points at the record that
                // failed.
                en50530_sas_pv_record_next_index = en50530_sas_pv_record_read_ok_count + 1;


                // Runs while _FgIsReadingRecords is still true; the flag is cleared only
                // afterwards.
                device_read_status_actual();

                _FgIsReadingRecords = false;
            }
            catch
            {
                // Any exception ends the call with the flag cleared and
                // en50530_sas_pv_record_next_index unchanged, so the next call reads the same
                // range again.
                Debug.WriteLine("### Device ### device_en50530_efficiency_calculation() exception!");
                _FgIsReadingRecords = false;
            }
            return;
        }

        /// <summary>
        /// Reports whether device_en50530_efficiency_calculation has set the completion flag at the
        /// end of a feature type 13 run.
        /// </summary>
        public bool fg_get_en50530_efficiency_complete()
        {
            return en50530_efficiency_complete;
        }


        /// <summary>
        /// Sets the completion flag directly. device_en50530_efficiency_calculation itself only
        /// ever sets it to true.
        /// </summary>
        public void fg_set_en50530_efficiency_complete(bool b)
        {
            en50530_efficiency_complete = b;
        }


        /// <summary>
        /// Loads the inputs for the theoretical mpp calculation into
        /// fg_en50530_efficiency_calculate_struct. Feature type 15 copies the static or dynamic set
        /// from fg_sas_struct, plus irradiation and temperature from fg_sas_test_status_struct.
        /// Feature type 13 copies fg_en50530_struct and then, depending on simulation_mode,
        /// replaces some values with a day-profile entry at the position the device reports. Any
        /// other feature type leaves the struct unchanged. Exceptions are logged and swallowed.
        /// </summary>
        private void fg_pv_set_parameter_for_mpp_uip_calculation()
        {
            try
            {
                if (15 == _fg_feature_type)
                {
                    // The static or dynamic choice is checked again each time this runs, which is
                    // once per record read.
                    fg_sas_struct.user_select_static = en50530_sas_user_select_static_or_dynamic();
                    if (fg_sas_struct.user_select_static)
                    {
                        fg_en50530_efficiency_calculate_struct.input_umpp = fg_sas_struct.umpp_static;
                        fg_en50530_efficiency_calculate_struct.input_impp = fg_sas_struct.impp_static;
                        fg_en50530_efficiency_calculate_struct.simulation_e = fg_sas_test_status_struct.irradiation;
                        fg_en50530_efficiency_calculate_struct.simulation_t = fg_sas_test_status_struct.temperature;
                        fg_en50530_efficiency_calculate_struct.ffu = fg_sas_struct.ffu_static;
                        fg_en50530_efficiency_calculate_struct.ffi = fg_sas_struct.ffi_static;
                        fg_en50530_efficiency_calculate_struct.cu = fg_sas_struct.cu_static;
                        fg_en50530_efficiency_calculate_struct.cr = fg_sas_struct.cr_static;
                        fg_en50530_efficiency_calculate_struct.cg = fg_sas_struct.cg_static;
                        fg_en50530_efficiency_calculate_struct.alpha = fg_sas_struct.alpha_static;
                        fg_en50530_efficiency_calculate_struct.beta = fg_sas_struct.beta_static;
                    }
                    else
                    {
                        fg_en50530_efficiency_calculate_struct.input_umpp = fg_sas_struct.umpp_dynamic;
                        fg_en50530_efficiency_calculate_struct.input_impp = fg_sas_struct.impp_dynamic;
                        fg_en50530_efficiency_calculate_struct.simulation_e = fg_sas_test_status_struct.irradiation;
                        fg_en50530_efficiency_calculate_struct.simulation_t = fg_sas_test_status_struct.temperature;
                        fg_en50530_efficiency_calculate_struct.ffu = fg_sas_struct.ffu_dynamic;
                        fg_en50530_efficiency_calculate_struct.ffi = fg_sas_struct.ffi_dynamic;
                        fg_en50530_efficiency_calculate_struct.cu = fg_sas_struct.cu_dynamic;
                        fg_en50530_efficiency_calculate_struct.cr = fg_sas_struct.cr_dynamic;
                        fg_en50530_efficiency_calculate_struct.cg = fg_sas_struct.cg_dynamic;
                        fg_en50530_efficiency_calculate_struct.alpha = fg_sas_struct.alpha_dynamic;
                        fg_en50530_efficiency_calculate_struct.beta = fg_sas_struct.beta_dynamic;
                    }
                }

                else if (13 == _fg_feature_type)
                {
                    // The base values come from fg_en50530_struct. Simulation modes 2 to 5
                    // override some of them below, and any other mode keeps them as they are.
                    fg_en50530_efficiency_calculate_struct.input_umpp = fg_en50530_struct.input_umpp;
                    fg_en50530_efficiency_calculate_struct.input_impp = fg_en50530_struct.input_impp;
                    fg_en50530_efficiency_calculate_struct.simulation_e = fg_en50530_struct.simulation_e;
                    fg_en50530_efficiency_calculate_struct.simulation_t = fg_en50530_struct.simulation_t;
                    fg_en50530_efficiency_calculate_struct.ffu = fg_en50530_struct.ffu;
                    fg_en50530_efficiency_calculate_struct.ffi = fg_en50530_struct.ffi;
                    fg_en50530_efficiency_calculate_struct.cu = fg_en50530_struct.cu;
                    fg_en50530_efficiency_calculate_struct.cr = fg_en50530_struct.cr;
                    fg_en50530_efficiency_calculate_struct.cg = fg_en50530_struct.cg;
                    fg_en50530_efficiency_calculate_struct.alpha = fg_en50530_struct.alpha;
                    fg_en50530_efficiency_calculate_struct.beta = fg_en50530_struct.beta;

                    int profile_index = 0;
                    if (fg_en50530_struct.simulation_mode == 3)
                    {
                        // The device reports a 1-based profile position; subtracting one gives the
                        // array slot, and a reported 0 is clamped to slot 0. For example, a
                        // reported 12 reads slot 11.
                        profile_index = (int)fg_din_en_50530_day_ui_data_index_from_device - 1;
                        if (profile_index < 0) profile_index = 0;
                        fg_en50530_efficiency_calculate_struct.input_umpp = array_fg_din_en_50530_simulation_day_ui[profile_index].u;
                        fg_en50530_efficiency_calculate_struct.input_impp = array_fg_din_en_50530_simulation_day_ui[profile_index].i;
                    }
                    else if (fg_en50530_struct.simulation_mode == 2)
                    {
                        // Mode 2 keeps the base umpp and impp and takes irradiation and
                        // temperature from the day_et profile.
                        profile_index = (int)fg_din_en_50530_day_et_data_index_from_device - 1;
                        if (profile_index < 0) profile_index = 0;
                        fg_en50530_efficiency_calculate_struct.simulation_e = array_fg_din_en_50530_simulation_day_et[profile_index].e;
                        fg_en50530_efficiency_calculate_struct.simulation_t = array_fg_din_en_50530_simulation_day_et[profile_index].t;
                    }
                    else if (fg_en50530_struct.simulation_mode == 5)
                    {
                        profile_index = (int)fg_din_en_50530_day_up_data_index_from_device - 1;
                        if (profile_index < 0) profile_index = 0;
                        fg_en50530_efficiency_calculate_struct.input_umpp = array_fg_din_en_50530_simulation_day_up[profile_index].u;
                        float temp_impp = 0.0f;
                        // Mode 5 derives impp as p over u from the day_up profile, so 300 over 30
                        // gives 10. A zero u gives an impp of 0.
                        if (array_fg_din_en_50530_simulation_day_up[profile_index].u != 0.0f)
                            temp_impp = array_fg_din_en_50530_simulation_day_up[profile_index].p / array_fg_din_en_50530_simulation_day_up[profile_index].u;
                        fg_en50530_efficiency_calculate_struct.input_impp = temp_impp;
                    }
                    else if (fg_en50530_struct.simulation_mode == 4)
                    {
                        // Mode 4 keeps the base umpp and uses simulation_up_percent_impp as impp.
                        fg_en50530_efficiency_calculate_struct.input_umpp = fg_en50530_struct.input_umpp;
                        fg_en50530_efficiency_calculate_struct.input_impp = fg_en50530_struct.simulation_up_percent_impp;
                    }

                    

                    // Pmpp is the product after any override, so 30 times 10 gives 300. The
                    // feature type 15 branch does not set input_pmpp, so there it keeps whatever
                    // value it had before.
                    fg_en50530_efficiency_calculate_struct.input_pmpp = fg_en50530_efficiency_calculate_struct.input_umpp * fg_en50530_efficiency_calculate_struct.input_impp;
                }


            }
            catch
            {
                Debug.WriteLine("### Device ### fg_pv_set_parameter_for_mpp_uip_calculation() exception!");
            }
            return;
        }
        /// <summary>
        /// Writes the device's current settings to profile_filename as 53 lines, each a number
        /// followed by a semicolon, in the fixed order that check_profile_settings validates. Set
        /// and limit values are stored as GlobalVar.RealValueToPercentValue of the real value
        /// against the matching nominal. Configuration flags are packed into two bitfields, and
        /// fields not configured here are written as 0. Returns true once the file is written, and
        /// false on any exception, such as an unwritable path.
        /// </summary>
        public bool save_settings_to_profile_file(string profile_filename)
        {
            try
            {
                // The set values are read with the status; the other values are read at connect.
                device_read_status_actual();

                ushort number_percent_preset_u_set;
                ushort number_percent_preset_i_set;
                ushort number_percent_preset_i_set_4q;
                ushort number_percent_preset_p_set;
                ushort number_percent_preset_p_set_4q;
                ushort number_percent_preset_r_set;
                ushort number_percent_preset_r_set_4q;
                ushort number_percent_protect_u_min;
                ushort number_percent_protect_u_max;
                ushort number_percent_protect_i_min;
                ushort number_percent_protect_i_max;
                ushort number_percent_protect_p_max;
                ushort number_percent_protect_r_max;
                ushort number_percent_protect_i_min_4q;
                ushort number_percent_protect_i_max_4q;
                ushort number_percent_protect_p_max_4q;
                ushort number_percent_protect_r_max_4q;
                ushort number_percent_ovp;
                ushort number_percent_ocp;
                ushort number_percent_opp;
                ushort number_percent_uvd;
                ushort number_percent_ovd;
                ushort number_percent_ucd;
                ushort number_percent_ocd;
                ushort number_percent_opd;
                ushort number_percent_ocp_4q;
                ushort number_percent_opp_4q;
                ushort number_percent_ucd_4q;
                ushort number_percent_ocd_4q;
                ushort number_percent_opd_4q;

                // The sink-side values (the _sink fields, written on the _4q lines) use the same
                // nominal as their source-side counterparts. All resistance values use
                // _NominalResistanceMax.
                number_percent_preset_u_set    = GlobalVar.RealValueToPercentValue(_PresetVoltage   , _NominalVoltage        );
                number_percent_preset_i_set    = GlobalVar.RealValueToPercentValue(_PresetCurrent    , _NominalCurrent        );
                number_percent_preset_i_set_4q = GlobalVar.RealValueToPercentValue(_PresetCurrent_sink, _NominalCurrent        );
                number_percent_preset_p_set    = GlobalVar.RealValueToPercentValue(_PresetPower      , _NominalPower          );
                number_percent_preset_p_set_4q = GlobalVar.RealValueToPercentValue(_PresetPower_sink , _NominalPower          );
                number_percent_preset_r_set    = GlobalVar.RealValueToPercentValue(_PresetResistance , _NominalResistanceMax  );
                number_percent_preset_r_set_4q = GlobalVar.RealValueToPercentValue(_PresetResistance_sink, _NominalResistanceMax);

                number_percent_protect_u_min  = GlobalVar.RealValueToPercentValue(_Umin         , _NominalVoltage       );
                number_percent_protect_u_max  = GlobalVar.RealValueToPercentValue(_Umax         , _NominalVoltage       );
                number_percent_protect_i_min  = GlobalVar.RealValueToPercentValue(_Imin         , _NominalCurrent       );
                number_percent_protect_i_max  = GlobalVar.RealValueToPercentValue(_Imax         , _NominalCurrent       );
                number_percent_protect_p_max  = GlobalVar.RealValueToPercentValue(_Pmax         , _NominalPower         );
                number_percent_protect_r_max  = GlobalVar.RealValueToPercentValue(_Rmax         , _NominalResistanceMax );
                number_percent_protect_i_min_4q = GlobalVar.RealValueToPercentValue(_Imin_sink   , _NominalCurrent       );
                number_percent_protect_i_max_4q = GlobalVar.RealValueToPercentValue(_Imax_sink   , _NominalCurrent       );
                number_percent_protect_p_max_4q = GlobalVar.RealValueToPercentValue(_Pmax_sink   , _NominalPower         );
                number_percent_protect_r_max_4q = GlobalVar.RealValueToPercentValue(_Rmax_sink   , _NominalResistanceMax );

                number_percent_ovp = GlobalVar.RealValueToPercentValue(_OVP    , _NominalVoltage       );
                number_percent_ovd = GlobalVar.RealValueToPercentValue(_OVD    , _NominalVoltage       );
                number_percent_uvd = GlobalVar.RealValueToPercentValue(_UVD    , _NominalVoltage       );
                number_percent_ocp = GlobalVar.RealValueToPercentValue(_OCP    , _NominalCurrent       );
                number_percent_ocd = GlobalVar.RealValueToPercentValue(_OCD    , _NominalCurrent       );
                number_percent_ucd = GlobalVar.RealValueToPercentValue(_UCD    , _NominalCurrent       );
                number_percent_opp = GlobalVar.RealValueToPercentValue(_OPP    , _NominalPower         );
                number_percent_opd = GlobalVar.RealValueToPercentValue(_OPD    , _NominalPower         );
                number_percent_ocp_4q = GlobalVar.RealValueToPercentValue(_OCP_sink    , _NominalCurrent       );
                number_percent_opp_4q = GlobalVar.RealValueToPercentValue(_OPP_sink    , _NominalPower         );
                number_percent_ucd_4q = GlobalVar.RealValueToPercentValue(_UCD_sink    , _NominalCurrent       );
                number_percent_ocd_4q = GlobalVar.RealValueToPercentValue(_OCD_sink    , _NominalCurrent       );
                number_percent_opd_4q = GlobalVar.RealValueToPercentValue(_OPD_sink    , _NominalPower         );

                // The adjust values are written exactly as stored, with no conversion.
                ushort number_vad_u_add_percent = _UVD_adjust;
                ushort number_vad_o_add_percent = _OVD_adjust;
                ushort number_vad_uc_add_percent = _UCD_adjust;
                ushort number_vad_oc_add_percent = _OCD_adjust;
                ushort number_vad_op_add_percent = _OPD_adjust;
                ushort number_vad_uc_add_percent_4q = _UCD_adjust_sink;
                ushort number_vad_oc_add_percent_4q = _OCD_adjust_sink;
                ushort number_vad_op_add_percent_4q = _OPD_adjust_sink;

                uint number_Config_Format;
                number_Config_Format = 0x0;

                if (_Operation_Mode) number_Config_Format = GlobalVar.SetBitTo1(number_Config_Format, 0);

                // Each language value maps to its own pattern over positions 2 to 4: 2 sets {2}, 3
                // sets {3}, 1 sets {2,3}, 4 sets {4}, 5 sets {2,4} and 6 sets {3,4}. Value 0 and
                // any unknown value leave all three clear, the unknown value also writing a log
                // line.
                switch (GlobalVar.enumLanguage)
                {
                    case 0:
                        break;
                    case 2:
                        number_Config_Format = GlobalVar.SetBitTo1(number_Config_Format, 2);
                        break;
                    case 3:
                        number_Config_Format = GlobalVar.SetBitTo1(number_Config_Format, 3);
                        break;
                    case 1:
                        number_Config_Format = GlobalVar.SetBitTo1(number_Config_Format, 2);
                        number_Config_Format = GlobalVar.SetBitTo1(number_Config_Format, 3);
                        break;
                    case 4:
                        number_Config_Format = GlobalVar.SetBitTo1(number_Config_Format, 4);
                        break;
                    case 5:
                        number_Config_Format = GlobalVar.SetBitTo1(number_Config_Format, 2);
                        number_Config_Format = GlobalVar.SetBitTo1(number_Config_Format, 4);
                        break;
                    case 6:
                        number_Config_Format = GlobalVar.SetBitTo1(number_Config_Format, 3);
                        number_Config_Format = GlobalVar.SetBitTo1(number_Config_Format, 4);
                        break;
                    default:
                        Debug.WriteLine("### Device ### save_settings_to_profile_file() enumLanguage error!");
                        break;
                }

                // Value 2 sets position 11 and value 1 sets position 12; 0 sets neither.
                switch (_Off_Master_Slave)
                {
                    case 0:
                        break;
                    case 2:
                        number_Config_Format = GlobalVar.SetBitTo1(number_Config_Format, 11);
                        break;
                    case 1:
                        number_Config_Format = GlobalVar.SetBitTo1(number_Config_Format, 12);
                        break;
                    default:
                        Debug.WriteLine("### Device ### save_settings_to_profile_file() _Off_Master_Slave error!");
                        break;
                }

                // Positions 14 to 18 each mirror one of five boolean settings.
                if (_AnalogRem) number_Config_Format = GlobalVar.SetBitTo1(number_Config_Format, 14);
                if (_Voltage_Control_Speed) number_Config_Format = GlobalVar.SetBitTo1(number_Config_Format, 15);
                if (_VrefAnalog) number_Config_Format = GlobalVar.SetBitTo1(number_Config_Format, 16);
                if (_AnalogRemAct) number_Config_Format = GlobalVar.SetBitTo1(number_Config_Format, 17);
                if (_OutputAfterPFAlarm) number_Config_Format = GlobalVar.SetBitTo1(number_Config_Format, 18);

                // Position 24 is set when config_format_us is true or config_unit_show is false.
                // Position 30 follows _OutputAfterRemote.
                if (GlobalVar.config_format_us) number_Config_Format = GlobalVar.SetBitTo1(number_Config_Format, 24);

                if (_OutputAfterRemote) number_Config_Format = GlobalVar.SetBitTo1(number_Config_Format, 30);


                if (!GlobalVar.config_unit_show) number_Config_Format = GlobalVar.SetBitTo1(number_Config_Format, 24);


                uint number_Config_MasterSlave;
                number_Config_MasterSlave = 0x0;

                if (_Master_Slave_Share_Bus) number_Config_MasterSlave = GlobalVar.SetBitTo1(number_Config_MasterSlave, 0);
                if (_Master_Slave_Enable) number_Config_MasterSlave = GlobalVar.SetBitTo1(number_Config_MasterSlave, 1);
                if (_Master_Slave) number_Config_MasterSlave = GlobalVar.SetBitTo1(number_Config_MasterSlave, 2);
                if (_Semi_F47) number_Config_MasterSlave = GlobalVar.SetBitTo1(number_Config_MasterSlave, 10);

                switch (_controller_speed)
                {
                    case 0:
                        break;
                    case 1:
                        number_Config_MasterSlave = GlobalVar.SetBitTo1(number_Config_MasterSlave, 12);
                        break;
                    case 2:
                        number_Config_MasterSlave = GlobalVar.SetBitTo1(number_Config_MasterSlave, 13);
                        break;
                    default:
                        Debug.WriteLine("### Device ### save_settings_to_profile_file() _Off_Master_Slave error!");
                        break;
                }

                ushort number_Output_Delay_Time;
                number_Output_Delay_Time = 0xffff;
                if (_OutputAfterPowerOn) number_Output_Delay_Time = 0xfffe;

                ushort number_Self_Define_Ramp_Post_Time;
                // The ramp post time is always written as 100; no setting supplies it.
                number_Self_Define_Ramp_Post_Time = 100;

                ushort number_AnalogPin14;
                // The analog pin selections are written as their values cast to ushort.
                number_AnalogPin14 = (ushort)(_AnalogPin14);

                ushort number_AnalogPin6;
                number_AnalogPin6 = (ushort)(_AnalogPin6);


                ushort number_AnalogPin15;
                number_AnalogPin15 = (ushort)(_AnalogPin15);


                ushort number_OutputAfterOTAlarm;
                number_OutputAfterOTAlarm = 0;
                if (_OutputAfterOTAlarm) number_OutputAfterOTAlarm = 1;


                ushort number_AnalogPin_9_10;
                number_AnalogPin_9_10 = (ushort)(_AnalogPin_9_10);

                
                // StreamWriter creates the file, or overwrites an existing file of the same name.
                using (TextWriter tw = new StreamWriter(profile_filename))            // generate config file
                {
                    tw.WriteLine(number_percent_preset_u_set.ToString() + ";");        // 1
                    tw.WriteLine(number_percent_preset_i_set.ToString() + ";");        // 2
                    tw.WriteLine(number_percent_preset_p_set.ToString() + ";");        // 3
                    tw.WriteLine(number_percent_preset_r_set.ToString() + ";");        // 4
                    tw.WriteLine("0" + ";");        // 5    // FRQ no config
                    tw.WriteLine(number_percent_preset_i_set_4q.ToString() + ";"); // 6
                    tw.WriteLine(number_percent_preset_p_set_4q.ToString() + ";");        // 7
                    tw.WriteLine(number_percent_preset_r_set_4q.ToString() + ";");        // 8
                    tw.WriteLine(number_percent_protect_u_min.ToString() + ";");          // 9
                    tw.WriteLine(number_percent_protect_u_max.ToString() + ";");          // 10
                    tw.WriteLine(number_percent_protect_i_min.ToString() + ";");          // 11
                    tw.WriteLine(number_percent_protect_i_max.ToString() + ";");          // 12
                    tw.WriteLine(number_percent_protect_p_max.ToString() + ";");          // 13
                    tw.WriteLine(number_percent_protect_r_max.ToString() + ";");          // 14
                    tw.WriteLine(number_percent_protect_i_min_4q.ToString() + ";");          // 15
                    tw.WriteLine(number_percent_protect_i_max_4q.ToString() + ";");          // 16
                    tw.WriteLine(number_percent_protect_p_max_4q.ToString() + ";");          // 17
                    tw.WriteLine(number_percent_protect_r_max_4q.ToString() + ";");          // 18
                    tw.WriteLine(number_percent_ovp.ToString() + ";");                        // 19
                    tw.WriteLine(number_percent_ocp.ToString() + ";");                        // 20
                    tw.WriteLine(number_percent_opp.ToString() + ";");                        // 21
                    tw.WriteLine(number_percent_uvd.ToString() + ";");                        // 22
                    tw.WriteLine(number_percent_ovd.ToString() + ";");                        // 23
                    tw.WriteLine(number_percent_ucd.ToString() + ";");                        // 24
                    tw.WriteLine(number_percent_ocd.ToString() + ";");                        // 25
                    tw.WriteLine(number_percent_opd.ToString() + ";");                        // 26
                    tw.WriteLine(number_percent_ocp_4q.ToString() + ";");                        // 27
                    tw.WriteLine(number_percent_opp_4q.ToString() + ";");                        // 28
                    tw.WriteLine(number_percent_ucd_4q.ToString() + ";");                        // 29
                    tw.WriteLine(number_percent_ocd_4q.ToString() + ";");                        // 30
                    tw.WriteLine(number_percent_opd_4q.ToString() + ";");                        // 31
                    tw.WriteLine("0" + ";");                        // 32    // Device ID no config
                    tw.WriteLine("0" + ";");                        // 33    // Bits rate no config
                    tw.WriteLine("0" + ";");                        // 34    // Device main and sub address no config
                    tw.WriteLine(number_vad_u_add_percent.ToString() + ";");   // 35        
                    tw.WriteLine(number_vad_o_add_percent.ToString() + ";");   // 36
                    tw.WriteLine(number_vad_uc_add_percent.ToString() + ";");   // 37
                    tw.WriteLine(number_vad_oc_add_percent.ToString() + ";");   // 38
                    tw.WriteLine(number_vad_op_add_percent.ToString() + ";");   // 39
                    tw.WriteLine("0" + ";");                        // 40    // reserved
                    tw.WriteLine("0" + ";");                        // 41    // reserved
                    tw.WriteLine(number_vad_uc_add_percent_4q.ToString() + ";"); // 42
                    tw.WriteLine(number_vad_oc_add_percent_4q.ToString() + ";"); // 43
                    tw.WriteLine(number_vad_op_add_percent_4q.ToString() + ";"); // 44
                    tw.WriteLine(number_Config_Format.ToString() + ";"); // 45
                    tw.WriteLine(number_Config_MasterSlave.ToString() + ";");   //   46
                    tw.WriteLine(number_Output_Delay_Time.ToString() + ";");   //   47
                    tw.WriteLine(number_Self_Define_Ramp_Post_Time.ToString() + ";"); // 48
                    tw.WriteLine(number_AnalogPin14.ToString() + ";"); // 49
                    tw.WriteLine(number_AnalogPin6.ToString() + ";");  // 50
                    tw.WriteLine(number_AnalogPin15.ToString() + ";"); // 51
                    tw.WriteLine(number_OutputAfterOTAlarm.ToString() + ";"); // 52
                    tw.WriteLine(number_AnalogPin_9_10.ToString() + ";"); // 53
                    tw.Close();
                    return true;
                }

            }
            catch
            {
                // Any exception, whether from the status read, a value conversion or the file,
                // makes the method return false.
                Debug.WriteLine("### Device ### save_settings_to_profile_file() exception!");
                return false;
            }
        }
        /// <summary>
        /// Reads a profile file in the format written by save_settings_to_profile_file. Each line
        /// is stored both as text in list_settings_string and as a number in list_settings_uint32,
        /// and each value is checked according to its line number. Returns false when the file is
        /// missing, a line fails to parse, or a check fails. Returns true once every line has
        /// passed, up to the end of the file or the first empty line.
        /// </summary>
        public bool check_profile_settings(string file_name)
        {
            int line_number_in_file;
            uint number_decimal;
            bool write_ok;

            line_number_in_file = 0;
            number_decimal = 0;
            write_ok = true;

            // A missing file returns before the lists are cleared, so they keep their previous
            // contents.
            if (!File.Exists(file_name))
            {
                Debug.WriteLine("### Device ### Profile file does not exist!");
                return false;
            }

            // Both lists are cleared before reading, so after a failure they hold whatever was
            // read before it.
            list_settings_string.Clear();
            list_settings_uint32.Clear();

            try
            {
                using (StreamReader sr = new StreamReader(File.OpenRead(file_name)))
                {
                    do
                    {
                        // ReadLine returns null at end of stream. A null line would throw on
                        // Replace and land in the catch block, which the EndOfStream check
                        // prevents except on the first read of an empty file.
                        string readed_string = sr.ReadLine();

                        line_number_in_file++;
                        // An empty line ends reading early. The result is then true if all earlier
                        // lines passed, so a valid file may hold fewer than 53 lines.
                        if (readed_string == "")
                        {
                            Debug.WriteLine("### Device ### Profile read empty line, break!");
                            break;
                        }

                        // The trailing semicolon is removed, so "512;" becomes "512". Even after
                        // the decimal point replacement, a value with a fractional part still
                        // fails the base-10 parse and returns false through the catch block.
                        readed_string = readed_string.Replace(";", "");
                        readed_string = readed_string.Replace(GlobalVar.os_wrong_decimal_point, GlobalVar.os_right_decimal_point);

                        list_settings_string.Add(readed_string);

                        // Only plain base-10 unsigned integers parse; anything else throws, and
                        // the method returns false.
                        number_decimal = Convert.ToUInt32(readed_string, 10);
                        list_settings_uint32.Add(number_decimal);
                        if ((line_number_in_file >= 32) && (line_number_in_file <= 44)) write_ok = profile_check_event(number_decimal);
                        else if ((line_number_in_file == 45) || (line_number_in_file == 46) || (line_number_in_file == 47)) { }
                        else write_ok = profile_check_nominal(number_decimal);

                        // The first failed check ends reading and returns false, leaving the rest
                        // of the file unread.
                        if (!write_ok)
                        {
                            return false;
                        }

                    } while (!sr.EndOfStream);
                    sr.Close();
                }

                // The loop body always runs at least once, so this counter is never 0 here. An
                // empty file gives a null first line, which throws on Replace and returns false
                // from the catch block.
                if (line_number_in_file == 0)
                {
                    Debug.WriteLine("### Device ### No settings in the profile file!");
                    return false;
                }

                return true;
            }
            catch
            {
                Debug.WriteLine("### Device #### check_profile_settings() exception!");
                return false;
            }
        }
    }    
}
