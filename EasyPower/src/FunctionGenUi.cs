/*
 * Runs the Sandia PV-curve panel of the function generator form, plus two general helpers: one
 * toggles the resistance controls and one re-applies the input mode when the window is restored.
 * Each Sandia text box commits on Enter or on Leave through fg_sandia_set_user_input, which
 * parses, validates through GlobalVar checks and stores into fg_sandia_struct. A changed value
 * then triggers fg_sandia_calculate_result, which derives the MPP, fill factor, Uoc and Isc
 * values, shows them and writes them into the device's sequence through GlobalVar.mDeviceInfo. The
 * calculate, show, save and load buttons then build the curve table from that state, display it,
 * write it to a CSV file and send the setup to the device. Most handlers return early while
 * timer1_first_tick is set, so form initialisation does not write to the device.
 */
using System;
using System.Windows.Forms;
using System.Data; //Dataset, ...
using System.Drawing.Drawing2D;
using System.Collections; //ArrayList
using System.Text.RegularExpressions; //split for reading the data
using System.Net; //IP|Web
using System.Net.NetworkInformation; //Ping
using System.Text; //StringBuilder for NumericUpDown, Big array[], ...
using System.Net.Sockets;
using System.IO;
using System.ComponentModel.Design.Serialization;
using System.Management;
using System.Diagnostics;

namespace Easy_Power
{
    public partial class FunctionGen : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shows or hides one group of resistance controls. fg_psb_negative_support is read at call
        /// time to choose between the source/sink group and the single-resistance group. Only the
        /// chosen group is changed, and the other keeps whatever visibility it already had.
        /// </summary>
        private void fg_numericUpDown_set_resistance_text_visible(bool this_resistance_visible)
        {
            // Devices with negative support have separate source and sink resistance controls. The
            // two groups are mutually exclusive.
            if (fg_psb_negative_support)
            {
                numericUpDown_preset_resistance_psb_src.Visible = this_resistance_visible;
                numericUpDown_preset_resistance_psb_sink.Visible = this_resistance_visible;
                label_Om_sink_psb.Visible = this_resistance_visible;
                label_Om_preset_psb.Visible = this_resistance_visible;
                labActualResistance_psb.Visible = this_resistance_visible;
                label_Om_actual_psb.Visible = this_resistance_visible;
                label_set_resistance_sink.Visible = this_resistance_visible;
                label_set_resistance_source.Visible = this_resistance_visible;
            }
            else
            {
                // The single-resistance layout is one preset box with its unit label, plus the
                // actual-value label with its unit.
                numericUpDown_preset_resistance.Visible = this_resistance_visible;
                label_Om_preset.Visible = this_resistance_visible;
                labActualResistance.Visible = this_resistance_visible;
                label_Om_actual.Visible = this_resistance_visible;
            }
        }

        /// <summary>
        /// Only the change to the Normal state does any work here. The Minimized and Maximized
        /// branches are left empty.
        /// </summary>
        private void FunctionGen_SizeChanged(object sender, EventArgs e)
        {
            // UI events are ignored until the first timer tick has initialised the form, so that
            // setting up the controls does not trigger device updates.
            if (timer1_first_tick)
                return;

            if (WindowState == FormWindowState.Minimized)
            {
                // This event is raised after FunctionGen.FunctionGen_Resize() event, and this portion do not need to change
            }
            else if (WindowState == FormWindowState.Normal)
            {
                // Normal
                fg_set_input_mode_by_remote_and_status();
                // The remote or status input mode restores the preset controls, so those that must
                // stay hidden while running are hidden again.
                if (fg_is_running)
                    fg_hide_preset_for_specific_feature_while_running();
            }
            else if (WindowState == FormWindowState.Maximized)
            {
                // This event is raised after FunctionGen.FunctionGen_Resize() event, and this portion do not need to change
            }
        }

        /// <summary>
        /// Sets the five advanced inputs (both references, irradiance, temperature and beta) from
        /// the stored flag, not from the check box. This way the boxes follow fg_sandia_struct
        /// whoever last set it.
        /// </summary>
        private void fg_sandia_enable_advanced_parameters()
        {
            textBox_sandia_irradiance_ref.Enabled = fg_sandia_struct.enable_advanced;
            textBox_sandia_temperature_ref.Enabled = fg_sandia_struct.enable_advanced;
            textBox_sandia_irradiance.Enabled = fg_sandia_struct.enable_advanced;
            textBox_sandia_temperature.Enabled = fg_sandia_struct.enable_advanced;
            textBox_sandia_beta.Enabled = fg_sandia_struct.enable_advanced;
        }

        private void checkBox_sandia_enable_advanced_CheckedChanged(object sender, EventArgs e)
        {
            // This skips the recalculation and the device write while the form is still
            // initialising.
            if (timer1_first_tick)
                return;

            // The flag is stored first because both the enable step and the recalculation read it
            // from fg_sandia_struct. Reversing the order would recalculate in the old mode.
            fg_sandia_struct.enable_advanced = checkBox_sandia_enable_advanced.Checked;
            fg_sandia_enable_advanced_parameters();
            fg_sandia_calculate_result();
            // Only the advanced flag is written here. The calculated values it changed have
            // already been written inside fg_sandia_calculate_result.
            GlobalVar.mDeviceInfo.fg_sandia_set_one_sequence_parameter(device_index, (int)GlobalVar.FgSandiaSequenceParaType.ADVANCED_PARAS, fg_sandia_struct);
        }

        /// <summary>
        /// Asks the device info object to build the Sandia table for this device. On success it
        /// enables show and save, reads back Uoc/Isc in fill-factor mode, loads the result CSV and
        /// publishes the MPP, Uoc and Isc values into GlobalVar globals. A failed calculation and
        /// an exception both end with the parameter error message and the original caption.
        /// </summary>
        private void btn_sandia_calculate_Click(object sender, EventArgs e)
        {
            // The current caption is kept so it can be restored after the "calculating" text.
            string language_button_str = btn_sandia_calculate.Text;
            try
            {
                btn_sandia_calculate.Text = GlobalVar.language_general_calculating + "...";
                // The outcome is kept in a global flag rather than a local one, so its value stays
                // available after this handler returns.
                GlobalVar.fg_table_calculate_OK_sandia = GlobalVar.mDeviceInfo.fg_sandia_do_calculation(device_index);
                if (GlobalVar.fg_table_calculate_OK_sandia)
                {
                    btn_sandia_show.Enabled = true;
                    btn_sandia_save.Enabled = true;
                    // In fill-factor mode Uoc and Isc are not user inputs, so they are taken from
                    // the result file before the UMPP/IMPP/UOC/ISC globals are published below.
                    if (fg_sandia_struct.use_ff)
                        fg_sandia_get_uoc_isc_from_csv_file();
                    // A read failure is only logged, and the globals below are still overwritten
                    // with the calculated values.
                    bool read_ok = GlobalVar.fg_sandia_read_csv_file_for_data( GlobalVar.fg_sandia_calculate_result_csv_file_name, fg_nominal_current );
                    if (!read_ok) Debug.WriteLine("### FG ### fg_sandia_read_csv_file_for_data() error!");

                    // These four globals take the calculated values. In fill-factor mode these
                    // include the Uoc and Isc just written by fg_sandia_get_uoc_isc_from_csv_file.
                    GlobalVar.g_fg_pvTable_UMPP = fg_sandia_struct.calculated_umpp;
                    GlobalVar.g_fg_pvTable_IMPP = fg_sandia_struct.calculated_impp;
                    GlobalVar.g_fg_pvTable_UOC = fg_sandia_struct.calculated_uoc;
                    GlobalVar.g_fg_pvTable_ISC = fg_sandia_struct.calculated_isc;
                    MessageBox.Show(GlobalVar.language_fg_table_calculate_success);
                }
                else
                {
                    // A false result from the calculation keeps show and save in whatever state
                    // they were in before.
                    MessageBox.Show(GlobalVar.language_fg_error_parameter);
                }
                // The caption is restored on both the success and the failure branch of the try.
                btn_sandia_calculate.Text = language_button_str;
            }
            catch
            {
                // The exception path shows the same message as a failed calculation, so the user
                // sees the two cases alike. Only the debug log tells them apart.
                Debug.WriteLine("### FG ### btn_sandia_calculate_Click() exception!");
                btn_sandia_calculate.Text = language_button_str;
                MessageBox.Show(GlobalVar.language_fg_error_parameter);
            }
        }

        private void btn_sandia_show_Click(object sender, EventArgs e)
        {
            try
            {
                // The curve window receives the device index and the global Sandia table. The
                // second argument is passed as false.
                FrmXYZoomScroll curve_form = new FrmXYZoomScroll(device_index, false, GlobalVar.dTable_sandia);
                // Setting Owner keeps the curve window above this form and ties its minimising and
                // closing to this form.
                curve_form.Owner = this;
                // Show is modeless, so the Sandia inputs stay usable while the curve is open.
                curve_form.Show();
            }
            catch { Debug.WriteLine("### FG ### btn_fcTable_show_Click() exception!"); }
        }

        /// <summary>
        /// Reads Isc as the first field of the first line of the calculation result file. It
        /// back-solves Uoc from the calculated Umpp, Impp and FF, and stores both values as inputs
        /// and as calculated values, then refreshes the Uoc/Isc boxes and labels. Returns false
        /// when the file is missing (after showing a message) or on any exception. An empty file
        /// leaves line null, and the exception that follows is caught.
        /// </summary>
        private bool fg_sandia_get_uoc_isc_from_csv_file()
        {
            bool separator_checked = false;
            string field_separator = "";
            try
            {
                // Only a missing file is reported to the user. Every other failure below is
                // written to the debug log only.
                if (!File.Exists(GlobalVar.fg_sandia_calculate_result_csv_file_name))
                {
                    MessageBox.Show(GlobalVar.language_fg_load_file_err);
                    return false;
                }

                string line;
                // Only one line is read, and the reader is disposed before any parsing starts.
                using (StreamReader rdr = new StreamReader(File.OpenRead(GlobalVar.fg_sandia_calculate_result_csv_file_name)))
                {
                    line = rdr.ReadLine();
                }
                // separator_checked was set to false just above, so this block always runs.
                // It picks the field separator from the format of the first line.
                if ( !separator_checked )
                {
                    separator_checked = true;
                    if ( GlobalVar.get_config_file_format(line) )
                        field_separator = ",";
                    else
                        field_separator = ";";

                }
                // Only the first token of the first line is used and is taken as Isc. The
                // separator depends on get_config_file_format, so a file written with the other
                // separator yields one token holding the whole line, and float.Parse fails into
                // the catch.
                var tokens = line.Split( field_separator.ToCharArray() );

                // float.Parse uses the current culture, so the decimal mark in the file has to
                // match the operating system setting.
                fg_sandia_struct.isc = float.Parse(tokens[0]);
                // Uoc is back-solved from FF = Umpp*Impp/(Uoc*Isc), so the stored Uoc stays
                // consistent with the calculated fill factor and the Isc just read. Example: Umpp
                // 30, Impp 8, Isc 9, FF 0.75 gives Uoc = 240/9/0.75 = 35.56. An Isc or FF of zero
                // divides by zero and makes the value infinite or NaN rather than throwing.
                fg_sandia_struct.uoc = fg_sandia_struct.calculated_umpp * fg_sandia_struct.calculated_impp / fg_sandia_struct.isc / fg_sandia_struct.calculated_ff;
                // The calculated Uoc and Isc are set equal to the inputs so that the labels and
                // the globals published by the caller agree with the boxes.
                fg_sandia_struct.calculated_uoc = fg_sandia_struct.uoc;
                fg_sandia_struct.calculated_isc = fg_sandia_struct.isc;

                string string_to_show = GlobalVar.get_string_with_right_digit_point( GlobalVar.Output_Type.Voltage, fg_nominal_voltage, fg_sandia_struct.uoc );
                // This box is disabled in fill-factor mode, which is the only mode that reaches
                // this method from the calculate button. Here it only displays the back-solved
                // value.
                textBox_sandia_uoc.Text = string_to_show;
                string_to_show = GlobalVar.get_string_with_right_digit_point( GlobalVar.Output_Type.Current, fg_nominal_current, fg_sandia_struct.isc );
                textBox_sandia_isc.Text = string_to_show;
                string_to_show = GlobalVar.get_string_with_right_digit_point( GlobalVar.Output_Type.Voltage, fg_nominal_voltage, fg_sandia_struct.calculated_uoc );
                // The calculated labels are written here as well because
                // fg_sandia_calculate_result does not run again after the read-back.
                label_sandia_uoc_calculated.Text = string_to_show;
                string_to_show = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, fg_nominal_current, fg_sandia_struct.calculated_isc);
                label_sandia_isc_calculated.Text = string_to_show;

                return true;
            }
            catch 
            {
                Debug.WriteLine("### FG ### fg_sandia_get_uoc_isc_from_csv_file() exception!");
                return false;
            }
        }


        /// <summary>
        /// This parses, validates and applies one Sandia text box. On a parse failure the box is
        /// reset to the stored value and nothing else happens. When the check rejects the value,
        /// the box still shows the old stored value afterwards.
        /// </summary>
        private void fg_sandia_set_user_input(GlobalVar.FgSandiaUserInputType type)
        {
            string tempStr = "";
            string inputBuffer = "";
            // This starts true, so the default case, which checks nothing, still counts as
            // success. An unknown type therefore reaches both the recalculation and the device
            // write below.
            bool bCheckSuccess = true;
            float fConvert = 0;
            // This stays false for an unknown type, so the recalculation below also runs in that
            // case.
            bool sameValue = false;
            string back_to_ori = "";

            try
            {
                switch (type)
                {
                    case GlobalVar.FgSandiaUserInputType.UMPP:
                        inputBuffer = textBox_sandia_umpp.Text;
                        tempStr = inputBuffer.Replace(GlobalVar.os_wrong_decimal_point, GlobalVar.os_right_decimal_point);
                        try
                        {
                            fConvert = (float)Convert.ToDouble(tempStr);
                        }
                        catch
                        {
                            // The restored text uses the same formatting as an accepted edit, so a
                            // rejected parse leaves the box looking as it did before.
                            back_to_ori = GlobalVar.get_string_with_right_digit_point( GlobalVar.Output_Type.Voltage, fg_nominal_voltage, fg_sandia_struct.umpp );
                            textBox_sandia_umpp.Text = back_to_ori;
                            return;
                        }

                        // An unchanged value skips the recalculation below but is still written to
                        // the device sequence.
                        if ( fConvert == fg_sandia_struct.umpp )
                            sameValue = true;

                        // Umpp is checked against the nominal voltage and the stored Uoc, with the
                        // fill-factor flag passed in. The effect of that flag is decided inside
                        // the GlobalVar check.
                        bCheckSuccess = GlobalVar.fg_sandia_check_user_input_umpp( fConvert, fg_nominal_voltage, fg_sandia_struct.uoc, fg_sandia_struct.use_ff );
                        if ( bCheckSuccess )
                            fg_sandia_struct.umpp = fConvert;

                        // The box is rewritten from the stored value in both outcomes. An accepted
                        // value shows in normalised form and a rejected one reverts to the
                        // previous value.
                        back_to_ori = GlobalVar.get_string_with_right_digit_point( GlobalVar.Output_Type.Voltage, fg_nominal_voltage, fg_sandia_struct.umpp );
                        textBox_sandia_umpp.Text = back_to_ori;
                        break;
                    case GlobalVar.FgSandiaUserInputType.IMPP:
                        inputBuffer = textBox_sandia_impp.Text;
                        tempStr = inputBuffer.Replace(GlobalVar.os_wrong_decimal_point, GlobalVar.os_right_decimal_point);
                        try
                        {
                            fConvert = (float)Convert.ToDouble(tempStr);
                        }
                        catch
                        {
                            back_to_ori = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, fg_nominal_current, fg_sandia_struct.impp);
                            textBox_sandia_impp.Text = back_to_ori;
                            return;
                        }

                        if (fConvert == fg_sandia_struct.impp)
                            sameValue = true;

                        // Impp follows the same pattern as Umpp, using the nominal current and the
                        // stored Isc.
                        bCheckSuccess = GlobalVar.fg_sandia_check_user_input_impp(fConvert, fg_nominal_current, fg_sandia_struct.isc, fg_sandia_struct.use_ff);
                        if (bCheckSuccess)
                            fg_sandia_struct.impp = fConvert;

                        back_to_ori = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, fg_nominal_current, fg_sandia_struct.impp);
                        textBox_sandia_impp.Text = back_to_ori;
                        break;
                    case GlobalVar.FgSandiaUserInputType.UOC:
                        inputBuffer = textBox_sandia_uoc.Text;
                        tempStr = inputBuffer.Replace(GlobalVar.os_wrong_decimal_point, GlobalVar.os_right_decimal_point);
                        try
                        {
                            fConvert = (float)Convert.ToDouble(tempStr);
                        }
                        catch
                        {
                            back_to_ori = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, fg_nominal_voltage, fg_sandia_struct.uoc);
                            textBox_sandia_uoc.Text = back_to_ori;
                            return;
                        }

                        if (fConvert == fg_sandia_struct.uoc)
                            sameValue = true;

                        // The check receives the stored Umpp, so whether a Uoc is accepted depends
                        // on the Umpp already entered.
                        bCheckSuccess = GlobalVar.fg_sandia_check_user_input_uoc(fConvert, fg_nominal_voltage, fg_sandia_struct.umpp);
                        if (bCheckSuccess)
                            fg_sandia_struct.uoc = fConvert;

                        back_to_ori = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, fg_nominal_voltage, fg_sandia_struct.uoc);
                        textBox_sandia_uoc.Text = back_to_ori;
                        break;
                    case GlobalVar.FgSandiaUserInputType.ISC:
                        inputBuffer = textBox_sandia_isc.Text;
                        tempStr = inputBuffer.Replace(GlobalVar.os_wrong_decimal_point, GlobalVar.os_right_decimal_point);
                        try
                        {
                            fConvert = (float)Convert.ToDouble(tempStr);
                        }
                        catch
                        {
                            back_to_ori = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, fg_nominal_current, fg_sandia_struct.isc);
                            textBox_sandia_isc.Text = back_to_ori;
                            return;
                        }

                        if (fConvert == fg_sandia_struct.isc)
                            sameValue = true;

                        // Likewise, whether an Isc is accepted depends on the Impp already stored.
                        bCheckSuccess = GlobalVar.fg_sandia_check_user_input_isc(fConvert, fg_nominal_current, fg_sandia_struct.impp);
                        if (bCheckSuccess)
                            fg_sandia_struct.isc = fConvert;

                        back_to_ori = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, fg_nominal_current, fg_sandia_struct.isc);
                        textBox_sandia_isc.Text = back_to_ori;
                        break;
                    case GlobalVar.FgSandiaUserInputType.FF:
                        inputBuffer = textBox_sandia_ff.Text;
                        tempStr = inputBuffer.Replace(GlobalVar.os_wrong_decimal_point, GlobalVar.os_right_decimal_point);
                        try
                        {
                            fConvert = (float)Convert.ToDouble(tempStr);
                        }
                        catch
                        {
                            // FF and beta are formatted with a fixed seven decimals instead of a
                            // precision taken from a nominal value.
                            back_to_ori = GlobalVar.get_string_with_specific_decimal_point(7, fg_sandia_struct.ff);
                            textBox_sandia_ff.Text = back_to_ori;
                            return;
                        }

                        if (fConvert == fg_sandia_struct.ff)
                            sameValue = true;

                        // The fill factor is validated with the DIN EN 50530 FFu rule, so it gets
                        // the same limits as that panel's fill factor.
                        bCheckSuccess = GlobalVar.fg_din_en_50530_check_manually_input(GlobalVar.DinEn50530UserInputType.FFu, fConvert);
                        if (bCheckSuccess)
                            fg_sandia_struct.ff = fConvert;

                        back_to_ori = GlobalVar.get_string_with_specific_decimal_point(7, fg_sandia_struct.ff);
                        textBox_sandia_ff.Text = back_to_ori;
                        break;
                    case GlobalVar.FgSandiaUserInputType.BETA:
                        inputBuffer = textBox_sandia_beta.Text;
                        tempStr = inputBuffer.Replace(GlobalVar.os_wrong_decimal_point, GlobalVar.os_right_decimal_point);
                        try
                        {
                            fConvert = (float)Convert.ToDouble(tempStr);
                        }
                        catch
                        {
                            back_to_ori = GlobalVar.get_string_with_specific_decimal_point(7, fg_sandia_struct.beta);
                            textBox_sandia_beta.Text = back_to_ori;
                            return;
                        }

                        if (fConvert == fg_sandia_struct.beta)
                            sameValue = true;

                        // Beta is validated with the DIN EN 50530 beta rule.
                        bCheckSuccess = GlobalVar.fg_din_en_50530_check_manually_input( GlobalVar.DinEn50530UserInputType.Beta, fConvert );
                        if ( bCheckSuccess )
                            fg_sandia_struct.beta = fConvert;

                        back_to_ori = GlobalVar.get_string_with_specific_decimal_point(7, fg_sandia_struct.beta);
                        textBox_sandia_beta.Text = back_to_ori;
                        break;
                    case GlobalVar.FgSandiaUserInputType.IRRAD:
                        inputBuffer = textBox_sandia_irradiance.Text;
                        tempStr = inputBuffer.Replace(GlobalVar.os_wrong_decimal_point, GlobalVar.os_right_decimal_point);
                        try
                        {
                            fConvert = (float)Convert.ToDouble(tempStr);
                        }
                        catch
                        {
                            // Irradiance values are formatted as the Energy output type with a
                            // nominal value of 0.
                            back_to_ori = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Energy, 0, fg_sandia_struct.irradiance);
                            textBox_sandia_irradiance.Text = back_to_ori;
                            return;
                        }

                        if (fConvert == fg_sandia_struct.irradiance)
                            sameValue = true;

                        // The irradiance is checked against the stored reference irradiance, so
                        // changing the reference first can change which irradiance values pass.
                        bCheckSuccess = GlobalVar.fg_sandia_check_user_input_irradiance(fConvert, fg_sandia_struct.irradiance_ref);
                        if ( bCheckSuccess )
                            fg_sandia_struct.irradiance = fConvert;

                        back_to_ori = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Energy, 0, fg_sandia_struct.irradiance);
                        textBox_sandia_irradiance.Text = back_to_ori;
                        break;
                    case GlobalVar.FgSandiaUserInputType.TEMPERA:
                        inputBuffer = textBox_sandia_temperature.Text;
                        tempStr = inputBuffer.Replace(GlobalVar.os_wrong_decimal_point, GlobalVar.os_right_decimal_point);
                        try
                        {
                            fConvert = (float)Convert.ToDouble(tempStr);
                        }
                        catch
                        {
                            back_to_ori = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0, fg_sandia_struct.temperature );
                            textBox_sandia_temperature.Text = back_to_ori;
                            return;
                        }

                        if (fConvert == fg_sandia_struct.temperature)
                            sameValue = true;

                        // The temperature and both references are validated through the DIN EN
                        // 50530 simulation checks with the EN 50530 fill factors, not with the
                        // Sandia values.
                        bCheckSuccess = GlobalVar.fg_din_en_50530_check_simulation(GlobalVar.DinEn50530UserInputType.Simulation_day_et_t, fConvert, fg_en50530_struct.ffu, fg_en50530_struct.ffi, device_index);
                        if ( bCheckSuccess )
                            fg_sandia_struct.temperature = fConvert;

                        back_to_ori = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0, fg_sandia_struct.temperature );
                        textBox_sandia_temperature.Text = back_to_ori;
                        break;
                    case GlobalVar.FgSandiaUserInputType.IRRAD_REF:
                        inputBuffer = textBox_sandia_irradiance_ref.Text;
                        tempStr = inputBuffer.Replace(GlobalVar.os_wrong_decimal_point, GlobalVar.os_right_decimal_point);
                        try
                        {
                            fConvert = (float)Convert.ToDouble(tempStr);
                        }
                        catch
                        {
                            back_to_ori = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Energy, 0, fg_sandia_struct.irradiance_ref);
                            textBox_sandia_irradiance_ref.Text = back_to_ori;
                            return;
                        }

                        if (fConvert == fg_sandia_struct.irradiance_ref)
                            sameValue = true;

                        // The reference irradiance uses the Simulation_day_et_e check and the EN
                        // 50530 fill factors.
                        bCheckSuccess = GlobalVar.fg_din_en_50530_check_simulation(GlobalVar.DinEn50530UserInputType.Simulation_day_et_e, fConvert, fg_en50530_struct.ffu, fg_en50530_struct.ffi, device_index);
                        if ( bCheckSuccess)
                            fg_sandia_struct.irradiance_ref = fConvert;

                        back_to_ori = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Energy, 0, fg_sandia_struct.irradiance_ref);
                        textBox_sandia_irradiance_ref.Text = back_to_ori;
                        break;
                    case GlobalVar.FgSandiaUserInputType.TEMPERA_REF:
                        inputBuffer = textBox_sandia_temperature_ref.Text;
                        tempStr = inputBuffer.Replace(GlobalVar.os_wrong_decimal_point, GlobalVar.os_right_decimal_point);
                        try
                        {
                            fConvert = (float)Convert.ToDouble(tempStr);
                        }
                        catch
                        {
                            back_to_ori = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0, fg_sandia_struct.temperature_ref );
                            textBox_sandia_temperature_ref.Text = back_to_ori;
                            return;
                        }

                        if (fConvert == fg_sandia_struct.temperature_ref)
                            sameValue = true;

                        // The reference temperature goes through the same check type as the
                        // working temperature.
                        bCheckSuccess = GlobalVar.fg_din_en_50530_check_simulation(GlobalVar.DinEn50530UserInputType.Simulation_day_et_t, fConvert, fg_en50530_struct.ffu, fg_en50530_struct.ffi, device_index);
                        if ( bCheckSuccess )
                            fg_sandia_struct.temperature_ref = fConvert;

                        back_to_ori = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0, fg_sandia_struct.temperature_ref);
                        textBox_sandia_temperature_ref.Text = back_to_ori;
                        break;
                    default:
                        // An unknown type is only logged here. The flags above still let it reach
                        // the recalculation and device write.
                        Debug.WriteLine("### FG ### fg_sandia_set_user_input() error!");
                        break;
                }

                // A changed value makes any loaded curve stale, so the start button is greyed out
                // until the table is loaded again.
                if ( bCheckSuccess && !sameValue )
                {
                    pictureBox_sandia_start.Enabled = false;
                    pictureBox_sandia_start.Image = global::Easy_Power.Properties.Resources.button_play_grey_x48;
                    // fg_sandia_calculate_result also writes the six calculated values to the
                    // device sequence. A changed input therefore updates those before the input
                    // itself is written below.
                    fg_sandia_calculate_result();
                }

                // (int)type is passed as the sequence parameter index, so the order of
                // FgSandiaUserInputType has to match the parameter indices that
                // fg_sandia_set_one_sequence_parameter expects.
                if ( bCheckSuccess )
                    GlobalVar.mDeviceInfo.fg_sandia_set_one_sequence_parameter(device_index, (int)type, fg_sandia_struct);
            }
            catch { Debug.WriteLine("### FG ### fg_sandia_set_user_input() exception!"); }
        }


        private void textBox_sandia_umpp_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits, control keys and either decimal mark are allowed, so negative values
            // cannot be typed. The beta handler also allows '-'.
            if ( !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.' && e.KeyChar != ',' )    //only allow double value
                e.Handled = true;
        }

        private void textBox_sandia_beta_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ( !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.' && e.KeyChar != ',' && e.KeyChar != '-' )
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Enter commits at once. When focus later moves, the Leave handler calls the same method
        /// again, and it re-parses the text already rewritten from the stored value.
        /// </summary>
        private void textBox_sandia_umpp_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // SuppressKeyPress stops the Enter key from beeping or reaching the form's default
                // button.
                e.Handled = true;
                e.SuppressKeyPress = true;
                fg_sandia_set_user_input(GlobalVar.FgSandiaUserInputType.UMPP);
            }
        }

        /// <summary>
        /// Leaving the box also commits, so clicking elsewhere applies a typed value without Enter.
        /// </summary>
        private void textBox_sandia_umpp_Leave(object sender, EventArgs e)
        {
            fg_sandia_set_user_input(GlobalVar.FgSandiaUserInputType.UMPP);
        }

        /// <summary>
        /// Same Enter-commit pattern as Umpp, for Impp.
        /// </summary>
        private void textBox_sandia_impp_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                fg_sandia_set_user_input(GlobalVar.FgSandiaUserInputType.IMPP);
            }
        }

        private void textBox_sandia_impp_Leave(object sender, EventArgs e)
        {
            fg_sandia_set_user_input(GlobalVar.FgSandiaUserInputType.IMPP);
        }


        /// <summary>
        /// Key events only reach this box while it can take focus. fg_sandia_enable_uoc_isc_ff
        /// enables it only when use_ff is false.
        /// </summary>
        private void textBox_sandia_uoc_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                fg_sandia_set_user_input(GlobalVar.FgSandiaUserInputType.UOC);
            }
        }

        private void textBox_sandia_uoc_Leave(object sender, EventArgs e)
        {
            fg_sandia_set_user_input(GlobalVar.FgSandiaUserInputType.UOC);
        }

        /// <summary>
        /// Isc is enabled under the same rule as Uoc, so it is only editable outside fill-factor
        /// mode.
        /// </summary>
        private void textBox_sandia_isc_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                fg_sandia_set_user_input(GlobalVar.FgSandiaUserInputType.ISC);
            }
        }

        private void textBox_sandia_isc_Leave(object sender, EventArgs e)
        {
            fg_sandia_set_user_input(GlobalVar.FgSandiaUserInputType.ISC);
        }

        /// <summary>
        /// The FF box follows the opposite rule to Uoc and Isc: it is editable only in fill-factor
        /// mode.
        /// </summary>
        private void textBox_sandia_ff_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                fg_sandia_set_user_input(GlobalVar.FgSandiaUserInputType.FF);
            }
        }

        private void textBox_sandia_ff_Leave(object sender, EventArgs e)
        {
            fg_sandia_set_user_input(GlobalVar.FgSandiaUserInputType.FF);
        }

        /// <summary>
        /// Beta belongs to the advanced group, which fg_sandia_enable_advanced_parameters enables
        /// only when enable_advanced is set.
        /// </summary>
        private void textBox_sandia_beta_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                fg_sandia_set_user_input(GlobalVar.FgSandiaUserInputType.BETA);
            }
        }

        private void textBox_sandia_beta_Leave(object sender, EventArgs e)
        {
            fg_sandia_set_user_input(GlobalVar.FgSandiaUserInputType.BETA);
        }

        /// <summary>
        /// Irradiance is part of the advanced group as well.
        /// </summary>
        private void textBox_sandia_irradiance_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                fg_sandia_set_user_input(GlobalVar.FgSandiaUserInputType.IRRAD);
            }
        }

        private void textBox_sandia_irradiance_Leave(object sender, EventArgs e)
        {
            fg_sandia_set_user_input(GlobalVar.FgSandiaUserInputType.IRRAD);
        }

        /// <summary>
        /// Temperature is part of the advanced group as well.
        /// </summary>
        private void textBox_sandia_temperature_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                fg_sandia_set_user_input(GlobalVar.FgSandiaUserInputType.TEMPERA);
            }
        }

        private void textBox_sandia_temperature_Leave(object sender, EventArgs e)
        {
            fg_sandia_set_user_input(GlobalVar.FgSandiaUserInputType.TEMPERA);
        }

        /// <summary>
        /// The irradiance reference is part of the advanced group.
        /// </summary>
        private void textBox_sandia_irradiance_ref_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                fg_sandia_set_user_input(GlobalVar.FgSandiaUserInputType.IRRAD_REF);
            }
        }

        private void textBox_sandia_irradiance_ref_Leave(object sender, EventArgs e)
        {
            fg_sandia_set_user_input(GlobalVar.FgSandiaUserInputType.IRRAD_REF);
        }

        /// <summary>
        /// The temperature reference is part of the advanced group.
        /// </summary>
        private void textBox_sandia_temperature_ref_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                fg_sandia_set_user_input(GlobalVar.FgSandiaUserInputType.TEMPERA_REF);
            }
        }

        private void textBox_sandia_temperature_ref_Leave(object sender, EventArgs e)
        {
            fg_sandia_set_user_input(GlobalVar.FgSandiaUserInputType.TEMPERA_REF);
        }

        private void checkBox_sandia_use_ff_CheckedChanged(object sender, EventArgs e)
        {
            if ( timer1_first_tick )
                return;

            // The flag is stored before the enable step and the recalculation, because both read
            // it from fg_sandia_struct.
            fg_sandia_struct.use_ff = checkBox_sandia_use_ff.Checked;
            // Fill-factor mode swaps which inputs can be edited: the FF box, or the Uoc and Isc
            // boxes.
            fg_sandia_enable_uoc_isc_ff();
            // After the switch, fill-factor mode keeps the entered FF, while the other mode
            // derives FF from the stored Uoc and Isc.
            fg_sandia_calculate_result();
            // Only USE_FF is written here. The recalculation just above has already written the
            // calculated values.
            GlobalVar.mDeviceInfo.fg_sandia_set_one_sequence_parameter(device_index, (int)GlobalVar.FgSandiaSequenceParaType.USE_FF, fg_sandia_struct);
        }

        /// <summary>
        /// Derives the calculated Umpp, Impp, Pmpp, FF, Uoc and Isc from fg_sandia_struct, shows
        /// them in the labels and writes each one to the device sequence. It does not build the
        /// curve table. Any exception is only logged, so a failure partway keeps the fields set
        /// before it.
        /// </summary>
        private void fg_sandia_calculate_result()
        {
            try
            {
                double beta_sandia = Convert.ToDouble(fg_sandia_struct.beta);
                double irradiance_ref_sandia = Convert.ToDouble(fg_sandia_struct.irradiance_ref);
                double temperature_ref_sandia = Convert.ToDouble(fg_sandia_struct.temperature_ref);
                double irradiance_sandia = Convert.ToDouble(fg_sandia_struct.irradiance);
                double temperature_sandia = Convert.ToDouble(fg_sandia_struct.temperature);
                double umpp_sandia = Convert.ToDouble(fg_sandia_struct.umpp);
                double impp_sandia = Convert.ToDouble(fg_sandia_struct.impp);
                double uoc_sandia, isc_sandia, ff_sandia;
                // Pmpp comes from the entered values before any scaling. For example, Umpp 30 and
                // Impp 8 give 240 W.
                double pmpp = umpp_sandia * impp_sandia;
                // FF starts as the entered value and is replaced only when fill-factor mode is
                // off.
                ff_sandia = Convert.ToDouble(fg_sandia_struct.ff);
                double pmpp_calc, impp_calc, umpp_calc;
                if (fg_sandia_struct.enable_advanced)
                {
                    // Advanced mode scales power linearly with irradiance and by beta percent per
                    // degree away from the reference temperature. Example: Pmpp 240 W at 800/1000
                    // W/m² and 35 °C against 25 °C with beta -0.4 gives 240*0.8*(1-0.04) = 184.32
                    // W.
                    pmpp_calc = Math.Round(pmpp * irradiance_sandia / irradiance_ref_sandia * (1 + beta_sandia / 100 * (temperature_sandia - temperature_ref_sandia)), 3);
                    // Umpp scales with the ratio of the logarithms of irradiance and gets the same
                    // temperature factor. A reference irradiance of 1 makes the log zero and the
                    // result infinite, and an irradiance of zero or below gives -infinity or NaN.
                    // None of these throw, so the values are stored as they are.
                    umpp_calc = Math.Round((umpp_sandia * Math.Log(irradiance_sandia)) / Math.Log(irradiance_ref_sandia) * (1 + beta_sandia / 100 * (temperature_sandia - temperature_ref_sandia)), 3);
                    // Impp is derived from power and voltage rather than scaled by itself, so Pmpp
                    // = Umpp * Impp holds after rounding to three decimals.
                    impp_calc = Math.Round(pmpp_calc / umpp_calc, 3);
                }
                else
                {
                    // Without advanced mode the entered MPP values pass through unrounded.
                    pmpp_calc = pmpp;
                    impp_calc = impp_sandia;
                    umpp_calc = umpp_sandia;
                }
                // Without fill-factor mode, FF is derived from the entered Uoc and Isc. With it,
                // the entered FF is kept and Uoc/Isc stay as stored until the table calculation
                // back-solves them.
                if (!fg_sandia_struct.use_ff)
                {
                    uoc_sandia = Convert.ToDouble(fg_sandia_struct.uoc);
                    isc_sandia = Convert.ToDouble(fg_sandia_struct.isc);
                    // Example: a Pmpp of 184.32 with Uoc 37 and Isc 8.5 gives FF 0.5861, rounded
                    // to four places.
                    ff_sandia = Math.Round(pmpp_calc / (uoc_sandia * isc_sandia), 4);
                }
                // The results are narrowed to float for storage in the struct.
                fg_sandia_struct.calculated_umpp = (float)umpp_calc;
                fg_sandia_struct.calculated_impp = (float)impp_calc;
                fg_sandia_struct.calculated_pmpp = (float)pmpp_calc;
                fg_sandia_struct.calculated_ff = (float)ff_sandia;
                // The calculated Uoc and Isc are always the stored inputs here. They change only
                // when a table calculation reads them back from the result file.
                fg_sandia_struct.calculated_uoc = fg_sandia_struct.uoc;
                fg_sandia_struct.calculated_isc = fg_sandia_struct.isc;


                string string_to_show = GlobalVar.get_string_with_right_digit_point( GlobalVar.Output_Type.Voltage, fg_nominal_voltage, fg_sandia_struct.calculated_umpp );
                // The labels use the same digit rules as the input boxes for the same quantity.
                label_sandia_umpp_calculated.Text = string_to_show;
                string_to_show = GlobalVar.get_string_with_right_digit_point( GlobalVar.Output_Type.Current, fg_nominal_current, fg_sandia_struct.calculated_impp );
                label_sandia_impp_calculated.Text = string_to_show;
                string_to_show = GlobalVar.get_string_with_right_digit_point( GlobalVar.Output_Type.Power, fg_nominal_power, fg_sandia_struct.calculated_pmpp );
                label_sandia_pmpp_calculated.Text = string_to_show;
                // The FF label uses seven decimals, like the FF input box.
                string_to_show = GlobalVar.get_string_with_specific_decimal_point(7, fg_sandia_struct.calculated_ff);
                label_sandia_ff_calculated.Text = string_to_show;
                string_to_show = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, fg_nominal_voltage, fg_sandia_struct.calculated_uoc);
                label_sandia_uoc_calculated.Text = string_to_show;
                string_to_show = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, fg_nominal_current, fg_sandia_struct.calculated_isc);
                label_sandia_isc_calculated.Text = string_to_show;

                // Each calculated value is pushed one at a time so that the per-device sequence
                // copy matches what the labels show.
                GlobalVar.mDeviceInfo.fg_sandia_set_one_sequence_parameter(device_index, (int)GlobalVar.FgSandiaSequenceParaType.CALCULATED_UMPP, fg_sandia_struct);
                GlobalVar.mDeviceInfo.fg_sandia_set_one_sequence_parameter(device_index, (int)GlobalVar.FgSandiaSequenceParaType.CALCULATED_IMPP, fg_sandia_struct);
                GlobalVar.mDeviceInfo.fg_sandia_set_one_sequence_parameter(device_index, (int)GlobalVar.FgSandiaSequenceParaType.CALCULATED_UOC, fg_sandia_struct);
                GlobalVar.mDeviceInfo.fg_sandia_set_one_sequence_parameter(device_index, (int)GlobalVar.FgSandiaSequenceParaType.CALCULATED_ISC, fg_sandia_struct);
                GlobalVar.mDeviceInfo.fg_sandia_set_one_sequence_parameter(device_index, (int)GlobalVar.FgSandiaSequenceParaType.CALCULATED_PMPP, fg_sandia_struct);
                GlobalVar.mDeviceInfo.fg_sandia_set_one_sequence_parameter(device_index, (int)GlobalVar.FgSandiaSequenceParaType.CALCULATED_FF, fg_sandia_struct);
            }
            catch { Debug.WriteLine("### FG ### fg_sandia_calculate_result() exception!"); }
        }

        /// <summary>
        /// Enables either the Uoc/Isc pair or the FF box, never both.
        /// </summary>
        private void fg_sandia_enable_uoc_isc_ff()
        {
            textBox_sandia_uoc.Enabled = !fg_sandia_struct.use_ff;
            textBox_sandia_isc.Enabled = !fg_sandia_struct.use_ff;
            textBox_sandia_ff.Enabled = fg_sandia_struct.use_ff;
        }

        /// <summary>
        /// Starting and stopping go through the form's common handlers, with no extra steps for the
        /// Sandia panel.
        /// </summary>
        private void pictureBox_sandia_start_Click(object sender, EventArgs e)
        {
            fg_start_handler();
        }

        private void pictureBox_sandia_stop_Click(object sender, EventArgs e)
        {
            fg_stop_handler();
        }

        private void btn_sandia_load_Click(object sender, EventArgs e)
        {
            // The button is disabled while loading so that a second click cannot start another
            // load.
            btn_sandia_load.Enabled = false;
            // The load runs synchronously in this handler. Its result drives the UI refresh in
            // both outcomes.
            bool load_ok = GlobalVar.mDeviceInfo.fg_load_setup_to_device( device_index );
            fg_refresh_ui_after_loading( load_ok );
            // After a successful load the preset voltage is set to Uoc, the open-circuit end of
            // the curve.
            if (load_ok)
                fg_set_preset_voltage(fg_sandia_struct.uoc);
            // The button is enabled again once the load and refresh have returned.
            btn_sandia_load.Enabled = true;
        }

        private void btn_sandia_save_Click(object sender, EventArgs e)
        {
            try
            {
                // Saving does nothing in demo mode.
                if (GlobalVar.boolDemoMode)
                    return;
                // The dialog starts in the public documents folder the first time, and after that
                // in the folder of the last saved file.
                if ("" == fg_sandia_user_save_csv_file_name)
                {
                    // With no remembered file, the dialog opens in the public documents folder
                    // with an empty name.
                    saveFileDialog_arbitrary.InitialDirectory = GlobalVar.USER_PUBLIC_DOC;
                    saveFileDialog_arbitrary.FileName = "";
                }
                else if (File.Exists(fg_sandia_user_save_csv_file_name))
                {
                    // A remembered file that still exists is offered again, with its folder and
                    // name prefilled.
                    saveFileDialog_arbitrary.InitialDirectory = Path.GetDirectoryName(fg_sandia_user_save_csv_file_name);
                    saveFileDialog_arbitrary.FileName = Path.GetFileName(fg_sandia_user_save_csv_file_name);
                }
                else
                {
                    // If the remembered file is gone, only its folder is reused and the name is
                    // cleared.
                    saveFileDialog_arbitrary.InitialDirectory = Path.GetDirectoryName(fg_sandia_user_save_csv_file_name);
                    saveFileDialog_arbitrary.FileName = "";
                }
                if (saveFileDialog_arbitrary.ShowDialog() == DialogResult.OK)
                {
                    Stream myStream;
                    // The stream from OpenFile is closed at once, since the file is opened again
                    // below by its path.
                    if ((myStream = saveFileDialog_arbitrary.OpenFile()) != null)
                        myStream.Close();
                    else
                        Debug.WriteLine("### FG ### Sandia save file error!");
                    // The name is remembered before writing, so the next dialog starts here even
                    // if the write fails.
                    fg_sandia_user_save_csv_file_name = saveFileDialog_arbitrary.FileName;
                    // File.Create truncates the file before the writer opens it, so an older
                    // longer file leaves no trailing lines.
                    File.Create(saveFileDialog_arbitrary.FileName).Dispose();
                    using (TextWriter writer = new StreamWriter(saveFileDialog_arbitrary.FileName))
                    {
                        // The table is always written as 4096 lines, one current value per point,
                        // and needs dTable_sandia to hold at least that many entries.
                        for (int point = 0; point < 4096; ++point)
                        {
                            // Each point is cast to float and formatted as a current with the
                            // nominal current, so the file uses the same digits as the current
                            // labels.
                            writer.WriteLine(GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, fg_nominal_current, (float)GlobalVar.dTable_sandia[point]));
                        }
                        writer.Close();
                    }
                }
            }
            catch { Debug.WriteLine("### FG ### btn_sandia_save_Click() exception!"); }
        }
    }
}
