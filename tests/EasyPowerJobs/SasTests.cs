/*
 * Tests the SAS job of device 0. The constructor sets one static test and the dynamic panel
 * values. One test runs to the end and reads the efficiencies, energy and raw data files the job
 * leaves. The other ends a running static test from the device side to reach the error path.
 */
using System.IO;
using Easy_Power;
using Xunit;

namespace Tests.EasyPowerJobs
{
    [Collection("EasyPower")]
    public class SasTests : DeviceJobTest
    {
        public SasTests()
        {
            // A 40 V / 8 A panel; the 100 % static test at the nominal MPP voltage, dynamic row 3.
            device.fg_sas_struct.enable_percent_static[7] = true;
            device.fg_sas_struct.enable_umpp_nom_static = true;
            device.fg_sas_struct.umpp_nom_static = 40;
            device.fg_sas_struct.umpp_static = 40;
            device.fg_sas_struct.impp_static = 8;
            device.fg_sas_struct.ffu_static = 0.8f;
            device.fg_sas_struct.ffi_static = 0.9f;
            device.fg_sas_struct.test_time_static = 2;
            device.fg_sas_struct.umpp_dynamic = 40;
            device.fg_sas_struct.impp_dynamic = 8;
            device.fg_sas_struct.ffu_dynamic = 0.8f;
            device.fg_sas_struct.ffi_dynamic = 0.9f;
            device.fg_sas_struct.save_raw_data = true;
            // The inverter under test works at 36 V.
            server.Registers[PowerSupply.Server.RegSetVoltage] = Percent(36, device._NominalVoltage);
        }

        [Fact]
        public void Static_and_dynamic_tests_give_efficiencies_and_raw_data()
        {
            // Dynamic row 3 runs for 2, alongside the static test set in the constructor.
            device.fg_sas_struct.enable_test_dynamic[3] = true;
            device.fg_sas_struct.test_duration_dynamic[3] = 2;

            // The raw files are written with this separator. The finally puts ';' back because the
            // setting is static and shared with later tests.
            GlobalVar.config_separate_symbol = ",";
            try
            {
                Assert.True(device.Start_SAS());
                // 60 s covers the 2 s static test and the 2 s dynamic test plus setup.
                WaitFor(Stopped, 60);
            }
            finally { GlobalVar.config_separate_symbol = ";"; }

            Assert.Equal(GlobalVar.StateSAS.STOPPED, device.en50530_sas_start_stop_state);
            Assert.Equal(GlobalVar.EventSAS.STOP_TEST, device.en50530_sas_start_stop_event);
            // The coil the run drives is off again once it has ended.
            Assert.False(server.Coils[PowerSupply.Server.CoilSasStart]);
            // Results are read from the same index 7 and row 3 that were enabled.
            float static_efficiency = device.fg_sas_test_status_struct.static_test_result_efficiency_array[7, 1];
            float dynamic_efficiency = device.fg_sas_test_status_struct.dynamic_test_result_efficiency_array[3];
            Assert.InRange(static_efficiency, 80f, 100f);
            Assert.InRange(dynamic_efficiency, 80f, 100f);
            // A positive energy shows the dynamic row ran.
            Assert.True(device.fg_sas_test_status_struct.dynamic_test_result_energy_array[3] > 0);

            // Searched recursively because the files sit below USER_PUBLIC_DOC inside the folder;
            // the two files match the two enabled tests.
            string[] raw = Directory.GetFiles(folder, "*SAS_Raw_*", SearchOption.AllDirectories);
            Assert.Equal(2, raw.Length);
            foreach (string file in raw)
            {
                // the header has as many comma-separated columns as the records
                string[] lines = File.ReadAllLines(file);
                Assert.True(lines.Length > 10);
                // Splitting on ',' only gives equal counts when the separator set above was used
                // for both header and records.
                Assert.Equal(lines[1].Split(',').Length, lines[0].Split(',').Length);
            }
        }

        [Fact]
        public void A_static_test_ended_by_the_device_stops_by_error()
        {
            // 60 s keeps the static test running while the test interferes with it.
            device.fg_sas_struct.test_time_static = 60;
            Assert.True(device.Start_SAS());
            // Once the event reads DEVICE_MONITOR, the run is under way, so the coil change below
            // hits a running static test.
            WaitFor(() => device.en50530_sas_start_stop_event == GlobalVar.EventSAS.DEVICE_MONITOR, 10);

            // Clearing the coil on the server is the device ending the test on its own.
            server.Coils[PowerSupply.Server.CoilSasStart] = false;
            // Waits on the error flag rather than on Stopped, since the error flag is what this
            // test checks.
            WaitFor(() => device.fg_sas_test_status_struct.is_stopped_by_error, 10);

            Assert.Equal(GlobalVar.EventSAS.STOP_BY_ERROR, device.en50530_sas_start_stop_event);
            Assert.False(device.en50530_sas_status_running);
        }

        // The stop handler sets the state after the run has ended.
        private bool Stopped()
        {
            return !device.en50530_sas_status_running && device.en50530_sas_start_stop_state == GlobalVar.StateSAS.STOPPED;
        }
    }
}
