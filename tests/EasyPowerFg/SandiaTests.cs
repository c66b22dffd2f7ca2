/*
 * Tests the Sandia curve job of device 0 against a PowerSupply.Server on loopback. Each test
 * stores panel values through Set and runs the calculation, which writes a 4096-line CSV to a
 * per-test temp path. Tests then read the CSV back into GlobalVar.dTable_sandia, and one test also
 * loads it into the server's registers. The constructor and Dispose swap shared GlobalVar state
 * and the thread culture. The EasyPower collection therefore keeps these tests from running
 * alongside others that touch the same globals.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Easy_Power;
using Xunit;

namespace Tests.EasyPowerFg
{
    // The Sandia jobs of the FunctionGen window on device 0, connected to a stand-in (80 V, 120 A).
    [Collection("EasyPower")]
    public class SandiaTests : IDisposable
    {
        private readonly PowerSupply.Server server = PowerSupply.Server.Start(0);
        private readonly DeviceDetailInfo device = new DeviceDetailInfo(0);
        /// <summary>
        /// A fresh folder per test instance keeps runs apart. Dispose removes the whole folder, and
        /// only when the result file exists.
        /// </summary>
        private readonly string file_name = Path.Combine(Path.GetTempPath(), "EasyPowerFg_" + Guid.NewGuid().ToString("N"), "sandia_result.csv");
        /// <summary>
        /// Captured before the constructor changes the culture, so Dispose can put it back.
        /// </summary>
        private readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;

        public SandiaTests()
        {
            // Makes float.Parse in the fill factor test read '.' as the decimal point, whatever
            // the machine's culture is.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // The global device list is replaced for every test, so device 0 is always this test's
            // device.
            GlobalVar.mDeviceInfo = new DeviceInfo();
            GlobalVar.mDeviceInfo.add_device(device);
            Assert.True(device.device_connect("127.0.0.1", server.Port));
            // The calculation writes its result to this path, and the tests read it from there.
            GlobalVar.fg_sandia_calculate_result_csv_file_name = file_name;
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = culture;
            device.device_disconnect();
            server.Dispose();
            if (File.Exists(file_name)) Directory.Delete(Path.GetDirectoryName(file_name), true);
        }

        // The form's settings of one panel, stored the way the form stores them.
        private void Set(float umpp, float impp, float uoc, float isc, float ff, bool use_ff)
        {
            // One struct carries all six values, and the loop passes it once per parameter type
            // for device 0.
            FgSandiaStruct s = new FgSandiaStruct { umpp = umpp, impp = impp, uoc = uoc, isc = isc, ff = ff, use_ff = use_ff };
            foreach (GlobalVar.FgSandiaSequenceParaType t in new[] { GlobalVar.FgSandiaSequenceParaType.UMPP, GlobalVar.FgSandiaSequenceParaType.IMPP,
                GlobalVar.FgSandiaSequenceParaType.UOC, GlobalVar.FgSandiaSequenceParaType.ISC, GlobalVar.FgSandiaSequenceParaType.FF, GlobalVar.FgSandiaSequenceParaType.USE_FF })
                GlobalVar.mDeviceInfo.fg_sandia_set_one_sequence_parameter(0, (int)t, s);
        }

        [Fact]
        public void Calculation_writes_the_curve_from_Isc_to_Uoc_and_reads_back()
        {
            Set(30, 8, 37, 9, 0, false);
            Assert.True(GlobalVar.mDeviceInfo.fg_sandia_do_calculation(0));
            // One line per table point.
            Assert.Equal(4096, File.ReadAllLines(file_name).Length);
            Assert.True(GlobalVar.fg_sandia_read_csv_file_for_data(file_name, 120));

            // Point 0 is the short-circuit end: 9 A at 0 V.
            Assert.Equal(9.0, GlobalVar.dTable_sandia[0], 5);
            // Points run evenly from 0 V to Uoc, so the MPP voltage lands at round(30 / 37 × 4095)
            // = round(3320.27) = 3320, where the current must be Impp, 8 A.
            Assert.InRange(GlobalVar.dTable_sandia[(int)Math.Round(30.0 / 37 * 4095)], 7.99, 8.01);
            Assert.Equal(0.0, GlobalVar.dTable_sandia[4095], 5);
            // The current never rises as the index, and so the voltage, increases.
            for (int k = 1; k < 4096; k++) Assert.True(GlobalVar.dTable_sandia[k] <= GlobalVar.dTable_sandia[k - 1]);

            // On the straight line from (0 V, 9 A) to (37 V, 0 A), 15 V gives 9 × (1 − 15/37) ≈
            // 5.35 A. 4 A lies under that, and the calculation refuses.
            Set(15, 4, 37, 9, 0, false);                                        // below the straight line
            Assert.False(GlobalVar.mDeviceInfo.fg_sandia_do_calculation(0));
            Assert.False(GlobalVar.fg_sandia_read_csv_file_for_data(file_name, 5));  // the 9 A table above 5 A
        }

        [Fact]
        public void Fill_factor_mode_gives_Isc_and_Uoc_from_FF()
        {
            // Uoc and Isc are left at 0; with use_ff set, they are derived from FF.
            Set(30, 8, 0, 0, 0.64f, true);
            Assert.True(GlobalVar.mDeviceInfo.fg_sandia_do_calculation(0));
            // The first line is the point at 0 V, which holds Isc.
            float isc = float.Parse(File.ReadAllLines(file_name)[0]);
            // 8 / sqrt(0.64) = 8 / 0.8 = 10 A.
            Assert.Equal(10f, isc, 4);                                          // Impp / sqrt(FF)
            // 30 × 8 / 10 / 0.64 = 240 / 6.4 = 37.5 V.
            Assert.Equal(37.5f, 30 * 8 / isc / 0.64f, 3);                       // Uoc as the form back-solves it
        }

        [Fact]
        public void Load_writes_Uoc_and_the_table_into_the_device()
        {
            Set(30, 8, 37, 9, 0, false);
            Assert.True(GlobalVar.mDeviceInfo.fg_sandia_do_calculation(0));
            Assert.True(GlobalVar.fg_sandia_read_csv_file_for_data(file_name, 120));
            // The load takes Uoc and the ready flag from these globals, so both are set before it
            // runs.
            GlobalVar.g_fg_pvTable_UOC = 37;
            GlobalVar.fg_table_calculate_OK_sandia = true;

            Assert.True(GlobalVar.mDeviceInfo.fg_load_setup_to_device(0));
            // The span register holds Uoc as a percent value of the 80 V nominal voltage.
            Assert.Equal(GlobalVar.RealValueToPercentValue(37, 80), server.Registers[PowerSupply.Server.RegCurveSpan]);
            // Each table point goes to its own register from RegCurve on, as a percent value of
            // the 120 A nominal current.
            for (int k = 0; k < 4096; k++)
                Assert.Equal(GlobalVar.RealValueToPercentValue((float)GlobalVar.dTable_sandia[k], 120), server.Registers[PowerSupply.Server.RegCurve + k]);
        }

        [Fact]
        public void Input_checks_accept_panels_within_the_nominal_values_and_reject_the_rest()
        {
            // Each pair shows one accepted and one rejected value. Umpp 38 V is above the given
            // Uoc of 37 V, and Impp 121 A is above the 120 A nominal.
            Assert.True(GlobalVar.fg_sandia_check_user_input_umpp(30, 80, 37, false));
            Assert.False(GlobalVar.fg_sandia_check_user_input_umpp(38, 80, 37, false));
            Assert.True(GlobalVar.fg_sandia_check_user_input_impp(8, 120, 9, false));
            Assert.False(GlobalVar.fg_sandia_check_user_input_impp(121, 120, 130, true));
            Assert.True(GlobalVar.fg_sandia_check_user_input_uoc(37, 80, 30));
            Assert.False(GlobalVar.fg_sandia_check_user_input_uoc(81, 80, 30));
            Assert.True(GlobalVar.fg_sandia_check_user_input_isc(9, 120, 8));
            // Isc 7 A is below the given Impp of 8 A.
            Assert.False(GlobalVar.fg_sandia_check_user_input_isc(7, 120, 8));
            Assert.True(GlobalVar.fg_sandia_check_user_input_irradiance(800, 1000));
            // 1100 is above the given 1000.
            Assert.False(GlobalVar.fg_sandia_check_user_input_irradiance(1100, 1000));
            Assert.True(GlobalVar.fg_din_en_50530_check_manually_input(GlobalVar.DinEn50530UserInputType.FFu, 0.72f));
            Assert.False(GlobalVar.fg_din_en_50530_check_manually_input(GlobalVar.DinEn50530UserInputType.FFu, 1.2f));
            Assert.True(GlobalVar.fg_din_en_50530_check_manually_input(GlobalVar.DinEn50530UserInputType.Beta, -0.4f));
            Assert.False(GlobalVar.fg_din_en_50530_check_manually_input(GlobalVar.DinEn50530UserInputType.Beta, -4f));

            // The simulation checks below run against these fields of device 0, so they are set
            // first.
            device.fg_en50530_struct.input_umpp = 60;                           // Uoc 75 V at 25 °C
            device.fg_en50530_struct.input_impp = 90;                           // Isc 100 A at 1000 W/m²
            device.fg_en50530_struct.beta = -0.004f;
            // Only the first numeric argument changes between each accepted and rejected call:
            // 1000 against 1300, and 25 against −20.
            Assert.True(GlobalVar.fg_din_en_50530_check_simulation(GlobalVar.DinEn50530UserInputType.Simulation_day_et_e, 1000, 0.8f, 0.9f, 0));
            Assert.False(GlobalVar.fg_din_en_50530_check_simulation(GlobalVar.DinEn50530UserInputType.Simulation_day_et_e, 1300, 0.8f, 0.9f, 0));
            Assert.True(GlobalVar.fg_din_en_50530_check_simulation(GlobalVar.DinEn50530UserInputType.Simulation_day_et_t, 25, 0.8f, 0.9f, 0));
            Assert.False(GlobalVar.fg_din_en_50530_check_simulation(GlobalVar.DinEn50530UserInputType.Simulation_day_et_t, -20, 0.8f, 0.9f, 0));
        }
    }
}
