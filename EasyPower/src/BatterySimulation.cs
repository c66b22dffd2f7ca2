using System;
using System.Runtime.InteropServices;

namespace Easy_Power
{
    public partial class DeviceDetailInfo
    {
        // Native battery model. init = true takes the parameters in data and starts a new
        // battery; init = false advances it one time step with data.inputs. results receives
        // SOC (fraction), voltage, temperature and internal resistance.
        [DllImport("BatterySimulation.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool battery_simulation_calculate([MarshalAs(UnmanagedType.I1)] bool init, ref data_t data, [In, Out] double[] results);
    }

    // Parameters and inputs of the native battery model, laid out as its C struct.
    [StructLayout(LayoutKind.Sequential)]
    public struct data_t
    {
        public int time_ms;                   // time step in ms
        public int capacity_en;               // 1 = capacity given, 0 = from the cell type
        public double capacity_mah;           // capacity of one cell in mAh
        public int parallel;                  // cells in parallel
        public int series;                    // cells in series
        public double initial_temperature;    // degC
        public double initial_soc;            // percent
        public int type;                      // cell type
        public int internal_resistance_en;    // 1 = internal resistance given, 0 = from the cell type
        public double internal_resistance;    // ohm, of the whole battery
        public double soh;                    // state of health in percent
        public inputs_t inputs;

        [StructLayout(LayoutKind.Sequential)]
        public struct inputs_t
        {
            public double current;                // A, positive charges
            public double ambient_temperature;    // degC
        }

        public static data_t create(int time_ms, bool capacity_en, double capacity_mah, int parallel, int series, double initial_temperature,
            double initial_soc, int type, bool internal_resistance_en, double internal_resistance, double soh)
        {
            data_t data = new data_t();
            data.time_ms = time_ms;
            data.capacity_en = capacity_en ? 1 : 0;
            data.capacity_mah = capacity_mah;
            data.parallel = parallel;
            data.series = series;
            data.initial_temperature = initial_temperature;
            data.initial_soc = initial_soc;
            data.type = type;
            data.internal_resistance_en = internal_resistance_en ? 1 : 0;
            data.internal_resistance = internal_resistance;
            data.soh = soh;
            data.inputs.ambient_temperature = initial_temperature;
            return data;
        }
    }
}
