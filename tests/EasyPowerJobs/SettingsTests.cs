/*
 * Tests the settings jobs of device 0. It covers logging to a CSV at a fixed interval, writing an
 * ini file with defaults, and saving the device's registers to a profile and checking it. It also
 * covers turning the PI configuration's raw values into scaled limits. Values go into the server's
 * registers as percent values of the device's nominal ratings before each job reads them.
 */
using System.IO;
using System.Threading;
using Easy_Power;
using Xunit;

namespace Tests.EasyPowerJobs
{
    [Collection("EasyPower")]
    public class SettingsTests : DeviceJobTest
    {
        [Fact]
        public void Logging_writes_a_line_per_interval_until_stopped()
        {
            device.device_seqlog_struct.log_folder_name = Path.Combine(folder, "log");
            device.device_seqlog_struct.log_file_name = "device.csv";
            device.device_seqlog_struct.log_file_overwrite = true;
            device.device_seqlog_struct.log_interval = 100;
            // These set values appear, formatted, in the log lines checked below.
            server.Registers[PowerSupply.Server.RegSetVoltage] = Percent(12, device._NominalVoltage);
            server.Registers[PowerSupply.Server.RegSetCurrent] = Percent(2, device._NominalCurrent);
            server.Registers[PowerSupply.Server.RegSetPower] = Percent(3000, device._NominalPower);
            server.Registers[PowerSupply.Server.RegSetResistance] = Percent(10, device._NominalResistanceMax);
            Assert.True(GlobalVar.send_output_command(0, 1));

            Assert.True(device.device_start_logging());
            // At 100 ms, two seconds give about 20 lines. The range 4 to 22 below leaves room for
            // a slow timer and the header line.
            Thread.Sleep(2000);
            device.device_stop_logging();
            Thread.Sleep(1000);

            // The file is read once and again 300 ms later; the same count shows no line is added
            // after the stop.
            string[] lines = File.ReadAllLines(Path.Combine(folder, "log", "device.csv"));
            Thread.Sleep(300);
            Assert.Equal(lines.Length, File.ReadAllLines(Path.Combine(folder, "log", "device.csv")).Length);
            Assert.InRange(lines.Length, 4, 22);
            string[] last = lines[lines.Length - 1].Split(';');
            // The last line has as many fields as the first, so it was written whole.
            Assert.Equal(lines[0].Split(';').Length, last.Length);
            // Voltage shows two decimals, current one, power none and resistance two, each
            // followed by its unit letter.
            Assert.Equal(new[] { "12.00V", "12.00V", "2.0A", "3000W", "10.00R" }, new[] { last[0], last[1], last[2], last[4], last[6] });
            Assert.Equal("On", last[9]);
            Assert.False(device.device_seqlog_struct.log_is_running);
        }

        [Fact]
        public void Ini_file_holds_the_sequencing_and_logging_settings()
        {
            // A non-default interval, so the ini line proves the value comes from the device's
            // settings.
            device.device_seqlog_struct.log_interval = 500;
            string ini = Path.Combine(folder, "default.ini");

            Assert.True(device.create_ini_with_default_setting(ini));

            string text = File.ReadAllText(ini);
            Assert.Contains("[Sequencing]", text);
            Assert.Contains("[Logging]", text);
            Assert.Contains("Logging_Interval_MS=500", text);
        }

        [Fact]
        public void Profile_saved_from_the_device_passes_the_check()
        {
            // A source/sink device ("PSB"): its set values (registers 500..503, sink 510..512) and
            // detection thresholds with their events (576..591) go to the profile lines given.
            server.Registers[PowerSupply.Server.RegModel] = 0x5053;
            server.Registers[PowerSupply.Server.RegModel + 1] = 0x4200;
            float u = device._NominalVoltage, i = device._NominalCurrent, p = device._NominalPower, r = device._NominalResistanceMax;
            // Each row is a register, the value put into it and the 1-based profile line that must
            // hold it. Rows with 1, 2 or 3 are event values written as they are, not percent
            // values.
            int[,] cases = {
                { 500, Percent(12, u), 1 }, { 501, Percent(2, i), 2 }, { 502, Percent(3000, p), 3 }, { 503, Percent(10, r), 4 },
                { 510, Percent(3, i), 6 }, { 511, Percent(2000, p), 7 }, { 512, Percent(5, r), 8 },
                { 576, Percent(10, u), 22 }, { 577, 1, 35 }, { 578, Percent(70, u), 23 }, { 579, 2, 36 },
                { 580, Percent(1, i), 24 }, { 581, 3, 37 }, { 582, Percent(100, i), 25 }, { 583, 1, 38 },
                { 584, Percent(4000, p), 26 }, { 585, 2, 39 },
                { 586, Percent(2, i), 29 }, { 587, 3, 42 }, { 588, Percent(90, i), 30 }, { 589, 1, 43 },
                { 590, Percent(4500, p), 31 }, { 591, 2, 44 } };
            for (int k = 0; k < cases.GetLength(0); k++)
                server.Registers[cases[k, 0]] = (ushort)cases[k, 1];
            // Connecting again after the model registers change lets the connection see the new
            // model.
            Assert.True(device.device_connect("127.0.0.1", server.Port));

            string profile = Path.Combine(folder, "profile.txt");
            Assert.True(device.save_settings_to_profile_file(profile));

            Assert.True(device.check_profile_settings(profile));
            // The check fills list_settings_uint32 with one value per profile line, 53 in all.
            Assert.Equal(53, device.list_settings_uint32.Count);
            Assert.Equal((uint)server.Registers[PowerSupply.Server.RegOvp], device.list_settings_uint32[18]);
            for (int k = 0; k < cases.GetLength(0); k++)
                Assert.Equal((uint)cases[k, 1], device.list_settings_uint32[cases[k, 2] - 1]);
        }

        [Fact]
        public void Profile_with_a_value_out_of_range_fails_the_check()
        {
            string profile = Path.Combine(folder, "profile.txt");
            Assert.True(device.save_settings_to_profile_file(profile));
            string[] lines = File.ReadAllLines(profile);
            // lines[18] is the same OVP line the previous test compares with list index 18.
            lines[18] = "60000;"; // OVP above 110 %
            File.WriteAllLines(profile, lines);

            Assert.False(device.check_profile_settings(profile));
        }

        [Fact]
        public void Pi_config_limits_follow_from_the_scale()
        {
            device.pi_config_p_max_uint = 500;
            device.pi_config_p_min_uint = 10;
            device.pi_config_p_default_uint = 100;
            device.pi_config_p_scale_uint = 100;
            device.pi_config_i_max_uint = 2000;
            device.pi_config_i_min_uint = 0;
            device.pi_config_i_default_uint = 50;
            device.pi_config_i_scale_uint = 1000;

            // Each float is the raw value over its scale: 500/100 = 5, 10/100 = 0.1, 100/100 = 1,
            // 2000/1000 = 2, 50/1000 = 0.05.
            device.pi_config_calculate_max_min_default();

            // The P value starts from the default raw value, 100.
            Assert.Equal(100u, device.pi_config_p_value_uint);
            Assert.Equal(new[] { 5f, 0.1f, 1f }, new[] { device.pi_config_p_max_f, device.pi_config_p_min_f, device.pi_config_p_default_f });
            Assert.Equal(new[] { 2f, 0f, 0.05f }, new[] { device.pi_config_i_max_f, device.pi_config_i_min_f, device.pi_config_i_default_f });
        }
    }
}
