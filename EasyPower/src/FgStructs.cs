using System;
using System.Diagnostics;
using System.Threading;

namespace Easy_Power
{
    /// <summary>
    /// One static EN50530 test: its percentage, MPP voltage and its cell in the static table.
    /// </summary>
    public class SasStaticPercentVoltIndex
    {
        public int percentage;
        public float ump;
        public int row_index;
        public int column_index;
    }

    /// <summary>
    /// Calls its delegate every interval_ms on a pool thread until stopped. A tick that comes while
    /// the previous one still runs is skipped.
    /// </summary>
    public class My_Timer
    {
        public delegate void ElapsedTimerDelegate();

        private readonly int timer_id;
        private readonly int interval_ms;
        private readonly ElapsedTimerDelegate elapsed;
        private Timer timer;
        private int busy;

        public My_Timer(int timer_id, int interval_ms, ElapsedTimerDelegate elapsed)
        {
            this.timer_id = timer_id;
            this.interval_ms = interval_ms;
            this.elapsed = elapsed;
        }

        public void Start()
        {
            Stop();
            timer = new Timer(timer_callback, null, interval_ms, interval_ms);
        }

        public void Stop()
        {
            Timer t = timer;
            timer = null;
            if (t != null) t.Dispose();
        }

        private void timer_callback(object state)
        {
            if (0 != Interlocked.Exchange(ref busy, 1)) return;
            try
            {
                elapsed();
            }
            catch
            {
                Debug.WriteLine("### Timer ### timer {0} callback exception!", timer_id);
            }
            finally
            {
                Interlocked.Exchange(ref busy, 0);
            }
        }
    }

    /// <summary>
    /// PV panel parameters of the Sandia curve and the values calculated from them.
    /// </summary>
    public struct FgSandiaStruct
    {
        public float umpp;
        public float impp;
        public float uoc;
        public float isc;
        public float ff;
        public float beta;
        public float irradiance;
        public float temperature;
        public float irradiance_ref;
        public float temperature_ref;
        public bool use_ff;
        public bool enable_advanced;
        public float calculated_umpp;
        public float calculated_impp;
        public float calculated_uoc;
        public float calculated_isc;
        public float calculated_pmpp;
        public float calculated_ff;
    }

    /// <summary>
    /// EN50530 panel model parameters and the simulation input.
    /// </summary>
    public struct FgEn50530Struct
    {
        public float input_umpp;
        public float input_impp;
        public float simulation_e;
        public float simulation_t;
        public float ffu;
        public float ffi;
        public float cu;
        public float cr;
        public float cg;
        public float alpha;
        public float beta;
        public int simulation_mode;
        public float simulation_up_percent_impp;
    }

    /// <summary>
    /// Inputs of the theoretical MPP calculation.
    /// </summary>
    public struct FgEn50530EfficiencyCalculateStruct
    {
        public float input_umpp;
        public float input_impp;
        public float input_pmpp;
        public float simulation_e;
        public float simulation_t;
        public float ffu;
        public float ffi;
        public float cu;
        public float cr;
        public float cg;
        public float alpha;
        public float beta;
    }

    /// <summary>
    /// One point of an EN50530 day profile (U/I, E/T or U/P, as the simulation mode uses it).
    /// </summary>
    public struct FgEn50530DayPoint
    {
        public float u;
        public float i;
        public float p;
        public float e;
        public float t;
    }

    /// <summary>
    /// One record of the device's PV log with the energies summed up to it.
    /// </summary>
    public struct FgEn50530PvRecord
    {
        public uint index;
        public float U_ist;
        public float I_ist;
        public float P_ist;
        public float U_mpp;
        public float I_mpp;
        public float P_mpp;
        public float measured_energy;
        public float calculated_energy;
        public float efficiency;
    }

    /// <summary>
    /// Last record read and the running result of an EN50530 test.
    /// </summary>
    public struct FgEn50530RecordResultStruct
    {
        public float u_ist;
        public float i_ist;
        public float p_ist;
        public float u_mpp;
        public float i_mpp;
        public float p_mpp;
        public float energy_ist;
        public float energy_mpp;
        public float efficiency;
        public uint pv_record_read_ok_count;
        public uint pv_record_count_all;
        public FgEn50530PvRecord[] pv_record_data_array;
    }

    /// <summary>
    /// Settings of the EN50530 solar-array (SAS) static and dynamic tests.
    /// </summary>
    public struct FgSasStruct
    {
        public bool user_select_static;
        public bool save_raw_data;
        // static: 8 percentage rows, 3 voltage columns (max, nom, min)
        public bool[] enable_percent_static;
        public bool enable_umpp_max_static;
        public bool enable_umpp_nom_static;
        public bool enable_umpp_min_static;
        public float umpp_max_static;
        public float umpp_nom_static;
        public float umpp_min_static;
        public float umpp_static;
        public float impp_static;
        public float ffu_static;
        public float ffi_static;
        public float cu_static;
        public float cr_static;
        public float cg_static;
        public float alpha_static;
        public float beta_static;
        public int settle_time_static;
        public int test_time_static;
        // dynamic: 50 rows
        public bool[] enable_test_dynamic;
        public float[] test_duration_dynamic;
        public float umpp_dynamic;
        public float impp_dynamic;
        public float ffu_dynamic;
        public float ffi_dynamic;
        public float cu_dynamic;
        public float cr_dynamic;
        public float cg_dynamic;
        public float alpha_dynamic;
        public float beta_dynamic;
        public int settle_time_dynamic;
    }

    /// <summary>
    /// Progress and results of the running EN50530 (SAS) tests, for the window that shows them.
    /// </summary>
    public struct FgSasTestStatusStruct
    {
        public int estimated_seconds_for_all_tests;
        public int elapsed_seconds_for_all_tests;
        public int estimated_seconds_for_current_test;
        public int elapsed_seconds_for_current_test;
        public int progress;
        public float irradiation;
        public float temperature;
        public bool is_stopped_by_error;
        public int efficiency_every_sec_count;
        public float[] energy_every_sec_array;
        public float[] efficiency_every_sec_array;
        public float[,] static_test_result_efficiency_array;
        public float[] dynamic_test_result_efficiency_array;
        public float[] dynamic_test_result_energy_array;
    }
}
