/*
 * Drives one device's PV function generator from a window. The constructor copies the device's
 * nominal values, support flags and stored Sandia sequence once, and a one-shot timer then fills
 * the controls. Starting sends remote on, coil 850 on and output on through GlobalVar's coil
 * helpers, and stopping sends output off and coil 850 off. fg_is_running is the shared state that
 * fg_set_input_mode_by_remote_and_status reads after every start or stop to lock or unlock the
 * inputs. The start button stays grey until fg_refresh_ui_after_loading reports a loaded table.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Easy_Power
{
    public partial class FunctionGen : System.Windows.Forms.Form
    {
        /// <summary>
        /// Index into GlobalVar.mDeviceInfo; every command and cached value of this window goes to
        /// this device.
        /// </summary>
        private int device_index;
        private FgSandiaStruct fg_sandia_struct;
        private FgEn50530Struct fg_en50530_struct;
        /// <summary>
        /// Copied once in the constructor; these bound the input checks, the decimals shown and the
        /// percent conversion of set values.
        /// </summary>
        private float fg_nominal_voltage;
        private float fg_nominal_current;
        private float fg_nominal_power;
        private float fg_nominal_resistance;
        private bool fg_psb_negative_support;
        private bool fg_resistance_support;
        /// <summary>
        /// Set only after all three start commands succeed and cleared by fg_stop_handler; it
        /// decides whether the inputs are editable.
        /// </summary>
        private bool fg_is_running = false;
        private bool timer1_first_tick = true;
        private string fg_sandia_user_save_csv_file_name = "";

        public FunctionGen(int device_index)
        {
            InitializeComponent();
            this.device_index = device_index;

            // The nominal values are read from the device record only here, so this window keeps
            // the values it saw when it opened.
            DeviceDetailInfo device = GlobalVar.mDeviceInfo.get_device(device_index);
            fg_nominal_voltage = device._NominalVoltage;
            fg_nominal_current = device._NominalCurrent;
            fg_nominal_power = device._NominalPower;
            fg_nominal_resistance = device._NominalResistanceMax;
            fg_psb_negative_support = device.device_support_struct.psb_negative;
            fg_resistance_support = device.device_support_struct.resistance;
            fg_en50530_struct = device.fg_en50530_struct;
            // The Sandia parameters come from the device's stored sequence, not from the device
            // record.
            fg_sandia_struct = GlobalVar.mDeviceInfo.fg_sandia_get_sequence(device_index);

            this.Text = "Function Generator - " + device._ModelName + " " + device._SerialNumber;
        }

        // The first tick fills the controls from the device's settings; UI events are ignored
        // until then.
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the handler run once, even if filling the controls throws.
            timer1.Stop();
            try
            {
                // A negative nominal resistance gives a maximum of 0.
                decimal r_max = (decimal)Math.Max(fg_nominal_resistance, 0);
                numericUpDown_preset_resistance.Maximum = r_max;
                numericUpDown_preset_resistance_psb_src.Maximum = r_max;
                numericUpDown_preset_resistance_psb_sink.Maximum = r_max;
                // All three resistance presets share the decimals of the nominal resistance, e.g.
                // a nominal 500 Ω gives 1 decimal.
                numericUpDown_preset_resistance.DecimalPlaces = GlobalVar.get_decimal_point(GlobalVar.Output_Type.Resistance, fg_nominal_resistance);
                numericUpDown_preset_resistance_psb_src.DecimalPlaces = numericUpDown_preset_resistance.DecimalPlaces;
                numericUpDown_preset_resistance_psb_sink.DecimalPlaces = numericUpDown_preset_resistance.DecimalPlaces;

                textBox_sandia_umpp.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, fg_nominal_voltage, fg_sandia_struct.umpp);
                textBox_sandia_impp.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, fg_nominal_current, fg_sandia_struct.impp);
                textBox_sandia_uoc.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, fg_nominal_voltage, fg_sandia_struct.uoc);
                textBox_sandia_isc.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, fg_nominal_current, fg_sandia_struct.isc);
                // FF and beta always show seven decimals; irradiance and temperature pass nominal
                // 0 because their decimals are fixed at 2 and 1.
                textBox_sandia_ff.Text = GlobalVar.get_string_with_specific_decimal_point(7, fg_sandia_struct.ff);
                textBox_sandia_beta.Text = GlobalVar.get_string_with_specific_decimal_point(7, fg_sandia_struct.beta);
                textBox_sandia_irradiance.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Energy, 0, fg_sandia_struct.irradiance);
                textBox_sandia_temperature.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0, fg_sandia_struct.temperature);
                textBox_sandia_irradiance_ref.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Energy, 0, fg_sandia_struct.irradiance_ref);
                textBox_sandia_temperature_ref.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0, fg_sandia_struct.temperature_ref);
                checkBox_sandia_use_ff.Checked = fg_sandia_struct.use_ff;
                checkBox_sandia_enable_advanced.Checked = fg_sandia_struct.enable_advanced;
                // Show and save follow the global flag of the last successful table calculation,
                // which outlives this window.
                btn_sandia_show.Enabled = GlobalVar.fg_table_calculate_OK_sandia;
                btn_sandia_save.Enabled = GlobalVar.fg_table_calculate_OK_sandia;
                // Start stays grey and disabled until fg_refresh_ui_after_loading enables it.
                pictureBox_sandia_start.Enabled = false;
                pictureBox_sandia_start.Image = global::Easy_Power.Properties.Resources.button_play_grey_x48;

                fg_set_input_mode_by_remote_and_status();
                fg_sandia_calculate_result();
            }
            catch { Debug.WriteLine("### FG ### timer1_Tick() exception!"); }
            // Cleared even after an exception, so UI events are handled from here on.
            timer1_first_tick = false;
        }

        // Inputs can be changed only while the function generator is not running; the resistance
        // presets are there only when the device supports resistance mode.
        private void fg_set_input_mode_by_remote_and_status()
        {
            bool editable = !fg_is_running;
            textBox_sandia_umpp.Enabled = editable;
            textBox_sandia_impp.Enabled = editable;
            checkBox_sandia_use_ff.Enabled = editable;
            checkBox_sandia_enable_advanced.Enabled = editable;
            btn_sandia_calculate.Enabled = editable;
            btn_sandia_load.Enabled = editable;
            // When editable, the two helpers decide which dependent fields open; while running,
            // all of them are locked.
            if (editable)
            {
                fg_sandia_enable_uoc_isc_ff();
                fg_sandia_enable_advanced_parameters();
            }
            else
            {
                textBox_sandia_uoc.Enabled = false;
                textBox_sandia_isc.Enabled = false;
                textBox_sandia_ff.Enabled = false;
                textBox_sandia_beta.Enabled = false;
                textBox_sandia_irradiance.Enabled = false;
                textBox_sandia_temperature.Enabled = false;
                textBox_sandia_irradiance_ref.Enabled = false;
                textBox_sandia_temperature_ref.Enabled = false;
            }
            // Visibility is reset from device support on every call, which undoes the hiding done
            // at start once the generator stops.
            fg_numericUpDown_set_resistance_text_visible(fg_resistance_support);
        }

        // The curve sets the current from the voltage, so the resistance presets stay hidden
        // while it runs.
        private void fg_hide_preset_for_specific_feature_while_running()
        {
            fg_numericUpDown_set_resistance_text_visible(false);
        }

        // Remote, the function generator (coil 850) and the output on; the inputs stay locked
        // until it is stopped.
        private void fg_start_handler()
        {
            try
            {
                // The && chain stops at the first failed command, so later commands are not sent
                // and fg_is_running stays false.
                bool send_flag = GlobalVar.send_remote_command(device_index, 0xFF00);
                send_flag = send_flag && GlobalVar.write_single_coil(device_index, 0xFF00, 850);
                send_flag = send_flag && GlobalVar.send_output_command(device_index, 1);
                if (!send_flag)
                {
                    Debug.WriteLine("### FG ### fg_start_handler() error!");
                    return;
                }
                // The flag is set before refreshing the inputs because that method reads it; the
                // presets are hidden after it because it would show them again.
                fg_is_running = true;
                fg_set_input_mode_by_remote_and_status();
                fg_hide_preset_for_specific_feature_while_running();
            }
            catch { Debug.WriteLine("### FG ### fg_start_handler() exception!"); }
        }

        // Output and function generator off.
        private void fg_stop_handler()
        {
            try
            {
                // Output off goes first; the coil write sits left of && so it is sent even when
                // output off failed.
                bool send_flag = GlobalVar.send_output_command(device_index, 0);
                send_flag = GlobalVar.write_single_coil(device_index, 0x0000, 850) && send_flag;
                if (!send_flag) Debug.WriteLine("### FG ### fg_stop_handler() error!");
                // Running is cleared even after a failed reply, so the inputs unlock; an exception
                // skips this and keeps them locked.
                fg_is_running = false;
                fg_set_input_mode_by_remote_and_status();
            }
            catch { Debug.WriteLine("### FG ### fg_stop_handler() exception!"); }
        }

        // A loaded table can be started: the start button turns green; otherwise it stays grey.
        private void fg_refresh_ui_after_loading(bool load_ok)
        {
            pictureBox_sandia_start.Enabled = load_ok;
            pictureBox_sandia_start.BackColor = System.Drawing.Color.ForestGreen;
            pictureBox_sandia_start.Image = load_ok ? null : global::Easy_Power.Properties.Resources.button_play_grey_x48;
            if (!load_ok) MessageBox.Show(GlobalVar.language_fg_error_parameter);
        }

        // Set voltage (register 500) of the device.
        private void fg_set_preset_voltage(float voltage)
        {
            try
            {
                byte[] SendData = new byte[16];
                // Function code 6 writes one register; the voltage goes as a percent of nominal,
                // e.g. 40 V on an 80 V device is 26214.
                int SendDataCount = GlobalVar.mDeviceInfo.createMOBUSCommand(0, 6, 500, GlobalVar.RealValueToPercentValue(voltage, fg_nominal_voltage), SendData);
                // The builder fills a 16-byte buffer and returns the length used; only that part
                // is sent.
                byte[] tmp_SendData = new byte[SendDataCount];
                Array.Copy(SendData, 0, tmp_SendData, 0, SendDataCount);
                byte[] ReceiveData = GlobalVar.mDeviceInfo.sendMOBUSCommand(device_index, tmp_SendData);
                // No reply, or a function byte above 0x10, counts as failure and leaves the cached
                // preset unchanged.
                if (ReceiveData == null || ReceiveData[1] > 0x10)
                {
                    Debug.WriteLine("### FG ### fg_set_preset_voltage() reply error!");
                    return;
                }
                // The cached preset changes only after the device accepted the value, so displays
                // show the value in effect.
                GlobalVar.mDeviceInfo.get_device(device_index)._PresetVoltage = voltage;
            }
            catch { Debug.WriteLine("### FG ### fg_set_preset_voltage() exception!"); }
        }
    }
}
