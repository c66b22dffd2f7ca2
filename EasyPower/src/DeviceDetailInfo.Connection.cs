/*
 * Keeps the full state of one power device and talks to it in Modbus RTU frames carried over a TCP
 * socket. device_connect opens the socket and reads identity and nominal values; only if both
 * succeed does it go on to read limits, protection, detection and network settings. Every exchange
 * goes through sendMOBUSCommand under modbus_lock, which device_disconnect also takes, so frames
 * from different callers never interleave on the stream. Replies are decoded by register index
 * into the public fields, which the other parts of this partial class read and update.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Easy_Power
{
    public partial class DeviceDetailInfo
    {
        // identity
        public int _index;
        /// <summary>
        /// Set true once the socket is open; cleared by device_disconnect, or by read_exact when
        /// the device closes the connection. The logging tick checks it when log_stop_on_error is
        /// set.
        /// </summary>
        public bool _Enable;
        public int _ClassID;
        /// <summary>
        /// Filled from registers 1..20 by device_read_identity; it starts as an empty string, so
        /// the StartsWith call there never sees null even when the text read fails.
        /// </summary>
        public string _ModelName = "";
        public string _SerialNumber = "";
        public string _UserText = "";
        /// <summary>
        /// Flags set by device_read_identity; psb_negative decides whether the status and detection
        /// reads also fetch the sink registers.
        /// </summary>
        public DeviceSupportFlag device_support_struct;
        public SeqLogParameter device_seqlog_struct;

        // ratings
        public float _NominalVoltage;
        /// <summary>
        /// Nominal values scale every percent register, since each register is converted to a real
        /// value against the nominal value of its own quantity.
        /// </summary>
        public float _NominalCurrent;
        public float _NominalPower;
        /// <summary>
        /// Read as a float from registers 127..128; a value of zero or below turns resistance
        /// support off.
        /// </summary>
        public float _NominalResistanceMax;

        // presets
        public float _PresetVoltage;
        public float _PresetCurrent;
        public float _PresetPower;
        public float _PresetResistance;
        /// <summary>
        /// The sink set values come from registers 510..512 and are refreshed only on psb_negative
        /// devices; otherwise they keep their last value.
        /// </summary>
        public float _PresetCurrent_sink;
        public float _PresetPower_sink;
        public float _PresetResistance_sink;

        // actual values and state
        public float _ActualVoltage;
        /// <summary>
        /// Refreshed by device_read_status_actual from registers 507..509, converted without
        /// decimal truncation.
        /// </summary>
        public float _ActualCurrent;
        public float _ActualPower;
        /// <summary>
        /// Bit 1 of the 32-bit status word built from registers 505 and 506.
        /// </summary>
        public bool _Output;
        public bool _Alarm;
        public int _Regulation_Mode;            // 0 CV, 1 CR, 2 CP, 3 CC
        public bool _Operation_Mode;            // resistance mode on
        public bool _Operation_Mode_sink;

        // limits
        public float _Umax;
        public float _Umin;
        public float _Imax;
        public float _Imin;
        public float _Pmax;
        public float _Rmax;
        public float _Umax_output_2;
        public float _Imax_output_2;
        public float _Imin_sink;
        public float _Imax_sink;
        public float _Pmax_sink;
        public float _Rmax_sink;

        // protection and detection thresholds
        public float _OVP;
        public float _OCP;
        public float _OPP;
        public float _OVP_output_2;
        public float _OCP_output_2;
        public float _OCP_sink;
        public float _OPP_sink;
        /// <summary>
        /// Detection thresholds in real units, read from every second register from 576 on; each
        /// pairs with the _adjust field of the same name, which holds the register that follows it.
        /// </summary>
        public float _UVD;
        public float _OVD;
        public float _UCD;
        public float _OCD;
        public float _OPD;
        public float _UCD_sink;
        public float _OCD_sink;
        public float _OPD_sink;
        public ushort _UVD_adjust;
        public ushort _OVD_adjust;
        public ushort _UCD_adjust;
        public ushort _OCD_adjust;
        public ushort _OPD_adjust;
        public ushort _UCD_adjust_sink;
        public ushort _OCD_adjust_sink;
        public ushort _OPD_adjust_sink;

        // configuration
        public bool _AnalogRem;
        public bool _AnalogRemAct;
        public bool _VrefAnalog;
        public bool _Voltage_Control_Speed;
        public bool _OutputAfterPFAlarm;
        public bool _OutputAfterOTAlarm;
        public bool _OutputAfterRemote;
        public bool _OutputAfterPowerOn;
        public bool _Semi_F47;
        public int _controller_speed;
        public int _AnalogPin14;
        public int _AnalogPin6;
        public int _AnalogPin15;
        public int _AnalogPin_9_10;
        public bool _Master_Slave;
        public bool _Master_Slave_Enable;
        public bool _Master_Slave_Share_Bus;
        public ushort _Master_Slave_Init_Status;
        public int _Off_Master_Slave;             // 0 off, 1 master, 2 slave
        public int _Slave_Number;

        // network
        public string _IPAddr = "";
        public int _Port;
        public string _NetMask = "";
        public string _Gateway = "";
        public bool _DHCP;
        public string _DNSAddr = "";
        public string _HostName = "";
        public string _DomainName = "";
        public int _ethernet_connect_timeout;
        public int anyBus_connection_speed_port1;
        public int anyBus_connection_speed_port2;
        public string _IPAddr_internal = "";
        public int _Port_internal;
        public string _NetMask_internal = "";
        public string _Gateway_internal = "";
        public bool _DHCP_internal;
        public string _DNSAddr_internal = "";
        public string _HostName_internal = "";
        public string _DomainName_internal = "";
        public int _ethernet_connect_timeout_internal;

        // function generator, EN50530 and SAS
        public int _fg_feature_type;
        public bool _FgIsReadingRecords;
        public FgEn50530Struct fg_en50530_struct;
        public FgEn50530EfficiencyCalculateStruct fg_en50530_efficiency_calculate_struct;
        public FgEn50530RecordResultStruct fg_en50530_record_result_struct;
        public FgEn50530RecordResultStruct fg_en50530_record_result_struct_sw;
        public FgSasStruct fg_sas_struct;
        public FgSasTestStatusStruct fg_sas_test_status_struct;
        public FgEn50530DayPoint[] array_fg_din_en_50530_simulation_day_ui = new FgEn50530DayPoint[1440];
        public FgEn50530DayPoint[] array_fg_din_en_50530_simulation_day_et = new FgEn50530DayPoint[1440];
        public FgEn50530DayPoint[] array_fg_din_en_50530_simulation_day_up = new FgEn50530DayPoint[1440];
        public uint fg_din_en_50530_day_ui_data_index_from_device;
        public uint fg_din_en_50530_day_et_data_index_from_device;
        public uint fg_din_en_50530_day_up_data_index_from_device;
        public bool en50530_efficiency_complete;
        public float input_umpp_previous;
        public float input_impp_previous;
        public float input_irradiation_previous;
        public float input_temperature_previous;
        public float throretical_mpp_u;
        public float throretical_mpp_i;
        public float throretical_mpp_p;

        /// <summary>
        /// Position of the SAS state machine polled by timer_sas_callback. It starts at STOPPED
        /// with STOP_TEST, an event the STOPPED state does not handle, so nothing runs until
        /// Start_SAS sets CHECK_SETTING.
        /// </summary>
        public GlobalVar.StateSAS en50530_sas_start_stop_state = GlobalVar.StateSAS.STOPPED;
        public GlobalVar.EventSAS en50530_sas_start_stop_event = GlobalVar.EventSAS.STOP_TEST;
        public bool en50530_sas_status_running;
        public bool en50530_sas_is_stopped_by_error;
        public int en50530_sas_status_progress;
        public float en50530_sas_irradiation;
        /// <summary>
        /// Static tests to run, indexed by en50530_sas_static_test_setting_list_index; each entry's
        /// ump and percentage set the curve in en50530_sas_load_setup_to_device.
        /// </summary>
        public List<SasStaticPercentVoltIndex> AllStaticTestSettingList = new List<SasStaticPercentVoltIndex>();
        /// <summary>
        /// Row numbers into fg_sas_struct.test_duration_dynamic, indexed by
        /// en50530_sas_dynamic_test_row_number_list_index.
        /// </summary>
        public List<int> AllDynamicTestRowNumberList = new List<int>();
        public int en50530_sas_static_test_setting_list_index;
        public int en50530_sas_dynamic_test_row_number_list_index;
        public Int32 en50530_sas_estimated_seconds_for_all_tests;
        public Int32 en50530_sas_elapsed_seconds_for_all_tests;
        public Int32 en50530_sas_estimated_seconds_for_current_test;
        public Int32 en50530_sas_elapsed_seconds_for_current_test;
        /// <summary>
        /// Reset by both Start_SAS and Stop_SAS.
        /// </summary>
        public Stopwatch stopWatch_elapsed = new Stopwatch();
        /// <summary>
        /// Fixed capacity of 100000 records, allocated once for each device object.
        /// </summary>
        public FgEn50530PvRecord[] en50530_sas_pv_record_data_array = new FgEn50530PvRecord[100000];
        public int en50530_sas_pv_record_count_all;
        public int en50530_sas_pv_record_next_index;
        public int en50530_sas_pv_record_read_ok_count;
        /// <summary>
        /// Set to 0.1 s by Start_SAS.
        /// </summary>
        public float en50530_sas_record_generating_period;
        public float en50530_sas_result_measure_energy;
        public float en50530_sas_result_calculate_energy;
        public float en50530_sas_result_efficiency;
        public int en50530_sas_efficiency_every_sec_count;
        /// <summary>
        /// The 8 rows match the 8 static percentage slots in fg_sas_struct.enable_percent_static,
        /// and the 50-entry arrays below match its 50 dynamic slots.
        /// </summary>
        public float[,] en50530_sas_static_test_result_efficiency_array = new float[8, 3];
        public float[] en50530_sas_dynamic_test_result_efficiency_array = new float[50];
        public float[] en50530_sas_dynamic_test_result_energy_array = new float[50];
        public float fg_pv_record_measure_energy;
        public float fg_pv_record_calculate_energy;
        public float fg_pv_record_efficiency;

        // battery simulation
        public GlobalVar.StateBatterySimu battery_simu_start_stop_state = GlobalVar.StateBatterySimu.STOPPED;
        public GlobalVar.EventBatterySimu battery_simu_start_stop_event = GlobalVar.EventBatterySimu.STOP_TEST;
        public bool battery_simu_status_running;
        public My_Timer timer_battery_simu;
        public data_t device_battery_simu_data;
        public double[] device_battery_simu_results = new double[4];
        public bool device_battery_simu_init_ok;
        public int device_battery_simu_time = 1000;    // ms per model step
        public bool device_battery_simu_capacity_en;
        public float device_battery_simu_capacity;
        public int device_battery_simu_parallel_number = 1;
        public int device_battery_simu_series_number = 1;
        public float device_battery_simu_initial_temp = 25;
        public float device_battery_simu_ambient_temp = 25;
        public float device_battery_simu_soc = 50;
        public int device_battery_simu_type;
        public bool device_battery_simu_internal_resistance_en;
        public float device_battery_simu_internal_resistance;
        public float device_battery_simu_soh = 100;
        public bool device_battery_simu_fast;
        public bool device_battery_simu_charging;
        public bool device_battery_simu_target_check;
        public float device_battery_simu_user_target_soc;
        public float device_battery_simu_user_current;
        public float device_battery_simu_soc_from_dll;
        public float device_battery_simu_voltage_from_dll;
        public float device_battery_simu_temperature_from_dll;
        public float device_battery_simu_internal_resistance_from_dll;
        public int device_battery_simu_calculation_counter;
        public int device_battery_simu_calculation_total_ms;
        public int device_battery_simu_calculation_counter_test_mode;
        public int device_battery_simu_calculation_total_ms_test_mode;

        // PI config
        public uint pi_config_p_value_uint;
        public uint pi_config_p_default_uint;
        public uint pi_config_p_max_uint;
        public uint pi_config_p_min_uint;
        public uint pi_config_p_scale_uint = 1;
        public float pi_config_p_max_f;
        public float pi_config_p_min_f;
        public float pi_config_p_default_f;
        public uint pi_config_i_value_uint;
        public uint pi_config_i_default_uint;
        public uint pi_config_i_max_uint;
        public uint pi_config_i_min_uint;
        public uint pi_config_i_scale_uint = 1;
        public float pi_config_i_max_f;
        public float pi_config_i_min_f;
        public float pi_config_i_default_f;

        // profile
        public List<string> list_settings_string = new List<string>();
        public List<uint> list_settings_uint32 = new List<uint>();

        // connection
        private const int modbus_timeout_ms = 1000;
        /// <summary>
        /// Both fields are null while disconnected; device_connect sets them together and
        /// device_disconnect clears them together under modbus_lock.
        /// </summary>
        private TcpClient tcp_client;
        private NetworkStream network_stream;
        /// <summary>
        /// Guards a whole request and its reply, as well as disconnects, so one caller can never
        /// read a reply meant for another.
        /// </summary>
        private readonly object modbus_lock = new object();

        /// <summary>
        /// Gives the SAS structures their fixed-size arrays: 8 static slots, 50 dynamic slots,
        /// 36000 per-second entries for energy and efficiency, and the 8 by 3 and 50-entry result
        /// arrays.
        /// </summary>
        public DeviceDetailInfo(int index)
        {
            _index = index;
            device_support_struct = new DeviceSupportFlag();
            device_seqlog_struct = new SeqLogParameter();
            fg_sas_struct.enable_percent_static = new bool[8];
            fg_sas_struct.enable_test_dynamic = new bool[50];
            fg_sas_struct.test_duration_dynamic = new float[50];
            fg_sas_test_status_struct.energy_every_sec_array = new float[36000];
            fg_sas_test_status_struct.efficiency_every_sec_array = new float[36000];
            fg_sas_test_status_struct.static_test_result_efficiency_array = new float[8, 3];
            fg_sas_test_status_struct.dynamic_test_result_efficiency_array = new float[50];
            fg_sas_test_status_struct.dynamic_test_result_energy_array = new float[50];
            // This assigns the same array object, not a copy, because arrays are reference types;
            // records stored through either name are visible through the other.
            fg_en50530_record_result_struct.pv_record_data_array = en50530_sas_pv_record_data_array;
        }

        /// <summary>
        /// Opens the TCP connection to the device at host:port and reads its identity, nominal
        /// values, limits, protection thresholds and network settings. False when the device cannot
        /// be reached or does not answer the nominal value request.
        /// </summary>
        public bool device_connect(string host, int port)
        {
            try
            {
                // Drops any earlier socket first, so a second call reconnects instead of leaving
                // the old connection open.
                device_disconnect();
                tcp_client = new TcpClient();
                // BeginConnect with a wait limits the connect to 3000 ms, three times
                // modbus_timeout_ms, which a plain Connect call does not allow.
                IAsyncResult ar = tcp_client.BeginConnect(host, port, null, null);
                if (!ar.AsyncWaitHandle.WaitOne(modbus_timeout_ms * 3))
                {
                    Debug.WriteLine("### Device ### device_connect() time-out, {0}:{1}", host, port);
                    device_disconnect();
                    return false;
                }
                // EndConnect throws if the connect failed; the catch then disconnects and returns
                // false.
                tcp_client.EndConnect(ar);
                // Disables Nagle's algorithm so each short frame is sent at once instead of being
                // held back and merged.
                tcp_client.NoDelay = true;
                network_stream = tcp_client.GetStream();
                // A read that waits longer than 1000 ms throws; sendMOBUSCommand catches this and
                // returns null.
                network_stream.ReadTimeout = modbus_timeout_ms;
                // Set before the reads so the flag matches the open socket; read_exact clears it
                // again if the device closes.
                _Enable = true;

                // Short-circuit evaluation reads the nominal values only after the identity read
                // succeeds, and only these two reads decide the result.
                if (!device_read_identity() || !device_read_nominal_value())
                {
                    Debug.WriteLine("### Device ### device_connect() no device at {0}:{1}", host, port);
                    device_disconnect();
                    return false;
                }
                // The results of these four reads are not checked, so connect returns true even if
                // some of them fail.
                device_read_limit();
                device_read_OXP();
                device_read_detection();
                device_read_TCPIP(device_support_struct.anybus);
                return true;
            }
            catch
            {
                Debug.WriteLine("### Device ### device_connect() exception!");
                device_disconnect();
                return false;
            }
        }

        public void device_disconnect()
        {
            // Waits for any exchange that is running to finish before the stream is closed under
            // it.
            lock (modbus_lock)
            {
                _Enable = false;
                // The stream is closed before the client, and both fields are nulled so later
                // sendMOBUSCommand calls return null at once.
                if (network_stream != null) network_stream.Close();
                if (tcp_client != null) tcp_client.Close();
                network_stream = null;
                tcp_client = null;
            }
        }

        /// <summary>
        /// Writes one Modbus RTU frame to the device and returns its reply frame, CRC included. The
        /// reply length follows from its function code (exception replies are 5 bytes). Null on
        /// time-out, broken connection or bad CRC.
        /// </summary>
        public byte[] sendMOBUSCommand(byte[] frame)
        {
            lock (modbus_lock)
            {
                try
                {
                    // Null before the first connect and after a disconnect.
                    if (network_stream == null) return null;

                    // drop what a timed-out exchange left behind
                    byte[] stale = new byte[256];
                    while (tcp_client.Available > 0)
                        network_stream.Read(stale, 0, Math.Min(stale.Length, tcp_client.Available));

                    // The caller's frame is sent as it is; this method adds nothing to it.
                    network_stream.Write(frame, 0, frame.Length);

                    // The first three bytes are the slave address, the function code and, for
                    // reads, the byte count, which is enough to size the rest of the reply.
                    byte[] head = new byte[3];
                    if (!read_exact(head, 0, 3)) return null;
                    int length;
                    // Modbus sets the top bit of the function code in an exception reply, which is
                    // address, code, exception code and 2 CRC bytes: 5 bytes in all.
                    if ((head[1] & 0x80) != 0)
                        length = 5;
                    else
                    {
                        switch (head[1])
                        {
                            // A read reply is 3 header bytes, head[2] data bytes and 2 CRC bytes,
                            // e.g. 10 registers give a byte count of 20 and a 25-byte reply.
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                                length = 5 + head[2];
                                break;
                            // A write reply echoes the address, function, start address and value
                            // or quantity, then the CRC: 8 bytes.
                            case 5:
                            case 6:
                            case 15:
                            case 16:
                                length = 8;
                                break;
                            // Returns with the rest of that reply still unread; the drain at the
                            // start of the next call discards it.
                            default:
                                Debug.WriteLine("### Device ### sendMOBUSCommand() unknown function code 0x{0:X2}!", head[1]);
                                return null;
                        }
                    }

                    byte[] reply = new byte[length];
                    // The header is copied in so the whole frame sits in one buffer for the CRC
                    // check.
                    Array.Copy(head, reply, 3);
                    if (!read_exact(reply, 3, length - 3)) return null;

                    // The CRC covers every byte except the last two, which carry it low byte
                    // first.
                    ushort crc = DeviceInfo.calculate_crc16(reply, length - 2);
                    if ((reply[length - 2] != (byte)(crc & 0xFF)) || (reply[length - 1] != (byte)(crc >> 8)))
                    {
                        Debug.WriteLine("### Device ### sendMOBUSCommand() CRC error!");
                        return null;
                    }
                    return reply;
                }
                catch
                {
                    // Read time-outs and socket errors end up here; the lock statement still
                    // releases modbus_lock.
                    Debug.WriteLine("### Device ### sendMOBUSCommand() exception!");
                    return null;
                }
            }
        }

        // False on time-out (the read throws) or when the device closed the connection.
        private bool read_exact(byte[] buffer, int offset, int count)
        {
            // Loops because a single Read may return fewer bytes than asked for, e.g. a 25-byte
            // reply arriving as 3 and then 22 bytes, or in more pieces.
            while (count > 0)
            {
                int n = network_stream.Read(buffer, offset, count);
                // Read returns 0 only when the device has closed its side of the connection.
                if (n <= 0)
                {
                    Debug.WriteLine("### Device ### connection closed by the device!");
                    // Only the flag is cleared here; the socket fields stay set until
                    // device_disconnect runs.
                    _Enable = false;
                    return false;
                }
                offset += n;
                count -= n;
            }
            return true;
        }

        // The first register of a read reply as a real value of this nominal value.
        private float get_ushort_to_float_value(byte[] reply, float nominal)
        {
            return GlobalVar.PercentValueToRealValue(GlobalVar.get_ushort_value(reply), nominal);
        }

        // Function code 3 for count registers from modbus_addr; null on no or an error reply.
        private byte[] device_read_registers(ushort modbus_addr, ushort count)
        {
            // The 8 bytes hold a function 3 request: address, function, start register, count and
            // CRC.
            byte[] SendData = new byte[8];
            GlobalVar.mDeviceInfo.createMOBUSCommand(0, 3, modbus_addr, count, SendData);
            byte[] ReceiveData = sendMOBUSCommand(SendData);
            // Function codes above 0x10 include every exception reply, because those have the top
            // bit set, so callers only ever see normal replies.
            if (ReceiveData == null || ReceiveData[1] > 0x10) return null;
            return ReceiveData;
        }

        // Zero-padded ASCII text of count registers.
        private string device_read_text(ushort modbus_addr, ushort count)
        {
            byte[] rbRecData = device_read_registers(modbus_addr, count);
            if (rbRecData == null) return null;
            int index = GlobalVar.find_zero_byte_index(rbRecData);
            // The index is a position in the whole reply, so subtracting the 3 header bytes gives
            // the number of characters.
            return Encoding.ASCII.GetString(rbRecData, 3, index - 3);
        }

        /// <summary>
        /// Reads device class (register 0), model (1), serial number (21) and the
        /// nominal resistance (127, float), and sets what the device supports from them.
        /// </summary>
        private bool device_read_identity()
        {
            // In demo mode no I/O is done and the fields keep their defaults, so _ModelName stays
            // empty and psb_negative is left as it was.
            if (GlobalVar.boolDemoMode) return true;

            try
            {
                // Only a failed class ID read fails the method; failed model or serial reads keep
                // the previous text.
                byte[] rbRecData = device_read_registers(0, 1);
                if (rbRecData == null)
                {
                    Debug.WriteLine("### Device ### device_read_identity(GET_CLASS_ID) reply error!");
                    return false;
                }
                _ClassID = GlobalVar.get_ushort_value(rbRecData);

                string text = device_read_text(1, 20);
                if (text != null) _ModelName = text;
                text = device_read_text(21, 20);
                if (text != null) _SerialNumber = text;

                // A failed resistance read is only logged; _NominalResistanceMax keeps its old
                // value, zero on a new object, which turns resistance support off below.
                rbRecData = device_read_registers(127, 2);
                if (rbRecData == null)
                {
                    Debug.WriteLine("### Device ### device_read_identity(GET_NOMINAL_RESISTANCE) reply error!");
                }
                else
                {
                    byte[] tmp_buffer = new byte[4];
                    Array.Copy(rbRecData, 3, tmp_buffer, 0, 4);
                    // BitConverter uses the machine's byte order, little-endian on x86 and x64,
                    // while the reply carries the float big-endian.
                    Array.Reverse(tmp_buffer);
                    _NominalResistanceMax = BitConverter.ToSingle(tmp_buffer, 0);
                }

                device_support_struct.limit = true;
                device_support_struct.resistance = (_NominalResistanceMax > 0);
                device_support_struct.resistance_actual = device_support_struct.resistance;
                // Decided from the model name prefix alone; an empty name gives false.
                device_support_struct.psb_negative = _ModelName.StartsWith("PSB");
                return true;
            }
            catch
            {
                Debug.WriteLine("### Device ### device_read_identity() exception!");
                return false;
            }
        }
    }
}
