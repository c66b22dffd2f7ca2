/*
 * Tests the battery simulation job of device 0 against the server. The constructor sets ten 2.5 Ah
 * cells at half charge, a 10 A load and the output on. Each test starts the run, polls device
 * fields that the job changes until a condition holds, then checks how the run ended.
 */
using Easy_Power;
using Xunit;

namespace Tests.EasyPowerJobs
{
    [Collection("EasyPower")]
    public class BatterySimulationTests : DeviceJobTest
    {
        public BatterySimulationTests()
        {
            // 10 Li-ion cells of 2.5 Ah in series at 50 %, a step of 200 ms; the device's output
            // is on and a load draws 10 A.
            device.device_battery_simu_capacity_en = true;
            device.device_battery_simu_capacity = 2.5f;
            device.device_battery_simu_series_number = 10;
            device.device_battery_simu_time = 200;
            // The set current register carries the load's 10 A as a percent value of the nominal
            // current.
            server.Registers[PowerSupply.Server.RegSetCurrent] = Percent(10, device._NominalCurrent);
            Assert.True(GlobalVar.send_output_command(0, 1));
        }

        [Fact]
        public void Simulation_sets_the_device_voltage_until_stopped_from_the_ui()
        {
            Assert.True(device.battery_simu_init());
            // 36–38 V over 10 cells is 3.6–3.8 V per cell.
            Assert.InRange(device.battery_simu_device_get_first_voltage(), 36f, 38f);

            Assert.True(device.Start_Battery_Simu());
            WaitFor(() => device.device_battery_simu_calculation_counter >= 3, 10);
            // The voltage register is converted back to volts against the device's nominal
            // voltage.
            float set_voltage = GlobalVar.PercentValueToRealValue(server.Registers[PowerSupply.Server.RegSetVoltage], device._NominalVoltage);
            Assert.InRange(set_voltage, 31f, 33f);
            // Drawing current lowers the charge below the starting 50 %.
            Assert.True(device.device_battery_simu_soc_from_dll < 0.5f);

            device.device_stop_battery_simu_from_ui();
            WaitFor(Stopped, 10);
            Assert.Equal(GlobalVar.EventBatterySimu.STOP_TEST, device.battery_simu_start_stop_event);
        }

        [Fact]
        public void Charging_in_test_mode_stops_at_the_target_soc()
        {
            GlobalVar.battery_simu_test_mode = true;
            try
            {
                // 0.1 Ah is 360 A·s, so the 5 % from 50 % to 55 % is 18 A·s, under two seconds at
                // 10 A.
                device.device_battery_simu_capacity = 0.1f;
                device.device_battery_simu_time = 1000;
                device.device_battery_simu_fast = true;
                device.device_battery_simu_user_current = 10;
                device.device_battery_simu_target_check = true;
                device.device_battery_simu_user_target_soc = 55;
                Assert.True(device.battery_simu_init());

                Assert.True(device.Start_Battery_Simu());
                WaitFor(Stopped, 10);

                Assert.Equal(GlobalVar.EventBatterySimu.STOP_TEST, device.battery_simu_start_stop_event);
                // The band from 55 to 60 % leaves room for the run to stop a step past the target.
                Assert.InRange(device.device_battery_simu_soc_from_dll * 100, 55f, 60f);
            }
            finally
            {
                // The flag is static, so it is reset even when an assert fails, before other tests
                // of the collection run.
                GlobalVar.battery_simu_test_mode = false;
            }
        }

        [Fact]
        public void A_device_that_stops_answering_stops_the_simulation_by_error()
        {
            Assert.True(device.battery_simu_init());
            Assert.True(device.Start_Battery_Simu());
            WaitFor(() => device.device_battery_simu_calculation_counter >= 1, 10);

            // Closing the server cuts the device's connection in the middle of the run.
            server.Dispose();
            WaitFor(Stopped, 10);

            Assert.Equal(GlobalVar.EventBatterySimu.STOP_BY_ERROR, device.battery_simu_start_stop_event);
            // The error stop also leaves the device disabled.
            Assert.False(device._Enable);
        }

        // The stop handler sets the state after the run has ended.
        private bool Stopped()
        {
            // Requiring both the running flag and the STOPPED state makes WaitFor return only
            // after the handler has run, so the event read next is final.
            return !device.battery_simu_status_running && device.battery_simu_start_stop_state == GlobalVar.StateBatterySimu.STOPPED;
        }
    }
}
