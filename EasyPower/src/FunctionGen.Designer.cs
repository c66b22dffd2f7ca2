namespace Easy_Power
{
    partial class FunctionGen
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label_caption_input = new System.Windows.Forms.Label();
            this.label_caption_calculated = new System.Windows.Forms.Label();
            this.label_caption_0 = new System.Windows.Forms.Label();
            this.textBox_sandia_umpp = new System.Windows.Forms.TextBox();
            this.label_unit_0 = new System.Windows.Forms.Label();
            this.label_sandia_umpp_calculated = new System.Windows.Forms.Label();
            this.label_caption_1 = new System.Windows.Forms.Label();
            this.textBox_sandia_impp = new System.Windows.Forms.TextBox();
            this.label_unit_1 = new System.Windows.Forms.Label();
            this.label_sandia_impp_calculated = new System.Windows.Forms.Label();
            this.label_caption_2 = new System.Windows.Forms.Label();
            this.textBox_sandia_uoc = new System.Windows.Forms.TextBox();
            this.label_unit_2 = new System.Windows.Forms.Label();
            this.label_sandia_uoc_calculated = new System.Windows.Forms.Label();
            this.label_caption_3 = new System.Windows.Forms.Label();
            this.textBox_sandia_isc = new System.Windows.Forms.TextBox();
            this.label_unit_3 = new System.Windows.Forms.Label();
            this.label_sandia_isc_calculated = new System.Windows.Forms.Label();
            this.label_caption_4 = new System.Windows.Forms.Label();
            this.textBox_sandia_ff = new System.Windows.Forms.TextBox();
            this.label_unit_4 = new System.Windows.Forms.Label();
            this.label_sandia_ff_calculated = new System.Windows.Forms.Label();
            this.label_caption_5 = new System.Windows.Forms.Label();
            this.label_unit_5 = new System.Windows.Forms.Label();
            this.label_sandia_pmpp_calculated = new System.Windows.Forms.Label();
            this.label_caption_6 = new System.Windows.Forms.Label();
            this.textBox_sandia_beta = new System.Windows.Forms.TextBox();
            this.label_unit_6 = new System.Windows.Forms.Label();
            this.label_caption_7 = new System.Windows.Forms.Label();
            this.textBox_sandia_irradiance = new System.Windows.Forms.TextBox();
            this.label_unit_7 = new System.Windows.Forms.Label();
            this.label_caption_8 = new System.Windows.Forms.Label();
            this.textBox_sandia_temperature = new System.Windows.Forms.TextBox();
            this.label_unit_8 = new System.Windows.Forms.Label();
            this.label_caption_9 = new System.Windows.Forms.Label();
            this.textBox_sandia_irradiance_ref = new System.Windows.Forms.TextBox();
            this.label_unit_9 = new System.Windows.Forms.Label();
            this.label_caption_10 = new System.Windows.Forms.Label();
            this.textBox_sandia_temperature_ref = new System.Windows.Forms.TextBox();
            this.label_unit_10 = new System.Windows.Forms.Label();
            this.checkBox_sandia_use_ff = new System.Windows.Forms.CheckBox();
            this.checkBox_sandia_enable_advanced = new System.Windows.Forms.CheckBox();
            this.btn_sandia_calculate = new System.Windows.Forms.Button();
            this.btn_sandia_show = new System.Windows.Forms.Button();
            this.btn_sandia_save = new System.Windows.Forms.Button();
            this.btn_sandia_load = new System.Windows.Forms.Button();
            this.pictureBox_sandia_start = new System.Windows.Forms.PictureBox();
            this.pictureBox_sandia_stop = new System.Windows.Forms.PictureBox();
            this.label_set_resistance_source = new System.Windows.Forms.Label();
            this.numericUpDown_preset_resistance_psb_src = new System.Windows.Forms.NumericUpDown();
            this.label_Om_preset_psb = new System.Windows.Forms.Label();
            this.label_set_resistance_sink = new System.Windows.Forms.Label();
            this.numericUpDown_preset_resistance_psb_sink = new System.Windows.Forms.NumericUpDown();
            this.label_Om_sink_psb = new System.Windows.Forms.Label();
            this.labActualResistance_psb = new System.Windows.Forms.Label();
            this.label_Om_actual_psb = new System.Windows.Forms.Label();
            this.numericUpDown_preset_resistance = new System.Windows.Forms.NumericUpDown();
            this.label_Om_preset = new System.Windows.Forms.Label();
            this.labActualResistance = new System.Windows.Forms.Label();
            this.label_Om_actual = new System.Windows.Forms.Label();
            this.saveFileDialog_arbitrary = new System.Windows.Forms.SaveFileDialog();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // label_caption_input
            this.label_caption_input.Location = new System.Drawing.Point(130, 14);
            this.label_caption_input.Name = "label_caption_input";
            this.label_caption_input.Size = new System.Drawing.Size(90, 20);
            this.label_caption_input.Text = "Input";
            this.Controls.Add(this.label_caption_input);
            // label_caption_calculated
            this.label_caption_calculated.Location = new System.Drawing.Point(280, 14);
            this.label_caption_calculated.Name = "label_caption_calculated";
            this.label_caption_calculated.Size = new System.Drawing.Size(90, 20);
            this.label_caption_calculated.Text = "Calculated";
            this.Controls.Add(this.label_caption_calculated);
            // label_caption_0
            this.label_caption_0.Location = new System.Drawing.Point(12, 43);
            this.label_caption_0.Name = "label_caption_0";
            this.label_caption_0.Size = new System.Drawing.Size(115, 20);
            this.label_caption_0.Text = "Umpp";
            this.Controls.Add(this.label_caption_0);
            // textBox_sandia_umpp
            this.textBox_sandia_umpp.Location = new System.Drawing.Point(130, 40);
            this.textBox_sandia_umpp.Name = "textBox_sandia_umpp";
            this.textBox_sandia_umpp.Size = new System.Drawing.Size(90, 23);
            this.textBox_sandia_umpp.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_sandia_umpp_KeyDown);
            this.textBox_sandia_umpp.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_sandia_umpp_KeyPress);
            this.textBox_sandia_umpp.Leave += new System.EventHandler(this.textBox_sandia_umpp_Leave);
            this.Controls.Add(this.textBox_sandia_umpp);
            // label_unit_0
            this.label_unit_0.Location = new System.Drawing.Point(225, 43);
            this.label_unit_0.Name = "label_unit_0";
            this.label_unit_0.Size = new System.Drawing.Size(50, 20);
            this.label_unit_0.Text = "V";
            this.Controls.Add(this.label_unit_0);
            // label_sandia_umpp_calculated
            this.label_sandia_umpp_calculated.Location = new System.Drawing.Point(280, 43);
            this.label_sandia_umpp_calculated.Name = "label_sandia_umpp_calculated";
            this.label_sandia_umpp_calculated.Size = new System.Drawing.Size(90, 20);
            this.label_sandia_umpp_calculated.Text = "-";
            this.label_sandia_umpp_calculated.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.label_sandia_umpp_calculated);
            // label_caption_1
            this.label_caption_1.Location = new System.Drawing.Point(12, 70);
            this.label_caption_1.Name = "label_caption_1";
            this.label_caption_1.Size = new System.Drawing.Size(115, 20);
            this.label_caption_1.Text = "Impp";
            this.Controls.Add(this.label_caption_1);
            // textBox_sandia_impp
            this.textBox_sandia_impp.Location = new System.Drawing.Point(130, 67);
            this.textBox_sandia_impp.Name = "textBox_sandia_impp";
            this.textBox_sandia_impp.Size = new System.Drawing.Size(90, 23);
            this.textBox_sandia_impp.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_sandia_impp_KeyDown);
            this.textBox_sandia_impp.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_sandia_umpp_KeyPress);
            this.textBox_sandia_impp.Leave += new System.EventHandler(this.textBox_sandia_impp_Leave);
            this.Controls.Add(this.textBox_sandia_impp);
            // label_unit_1
            this.label_unit_1.Location = new System.Drawing.Point(225, 70);
            this.label_unit_1.Name = "label_unit_1";
            this.label_unit_1.Size = new System.Drawing.Size(50, 20);
            this.label_unit_1.Text = "A";
            this.Controls.Add(this.label_unit_1);
            // label_sandia_impp_calculated
            this.label_sandia_impp_calculated.Location = new System.Drawing.Point(280, 70);
            this.label_sandia_impp_calculated.Name = "label_sandia_impp_calculated";
            this.label_sandia_impp_calculated.Size = new System.Drawing.Size(90, 20);
            this.label_sandia_impp_calculated.Text = "-";
            this.label_sandia_impp_calculated.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.label_sandia_impp_calculated);
            // label_caption_2
            this.label_caption_2.Location = new System.Drawing.Point(12, 97);
            this.label_caption_2.Name = "label_caption_2";
            this.label_caption_2.Size = new System.Drawing.Size(115, 20);
            this.label_caption_2.Text = "Uoc";
            this.Controls.Add(this.label_caption_2);
            // textBox_sandia_uoc
            this.textBox_sandia_uoc.Location = new System.Drawing.Point(130, 94);
            this.textBox_sandia_uoc.Name = "textBox_sandia_uoc";
            this.textBox_sandia_uoc.Size = new System.Drawing.Size(90, 23);
            this.textBox_sandia_uoc.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_sandia_uoc_KeyDown);
            this.textBox_sandia_uoc.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_sandia_umpp_KeyPress);
            this.textBox_sandia_uoc.Leave += new System.EventHandler(this.textBox_sandia_uoc_Leave);
            this.Controls.Add(this.textBox_sandia_uoc);
            // label_unit_2
            this.label_unit_2.Location = new System.Drawing.Point(225, 97);
            this.label_unit_2.Name = "label_unit_2";
            this.label_unit_2.Size = new System.Drawing.Size(50, 20);
            this.label_unit_2.Text = "V";
            this.Controls.Add(this.label_unit_2);
            // label_sandia_uoc_calculated
            this.label_sandia_uoc_calculated.Location = new System.Drawing.Point(280, 97);
            this.label_sandia_uoc_calculated.Name = "label_sandia_uoc_calculated";
            this.label_sandia_uoc_calculated.Size = new System.Drawing.Size(90, 20);
            this.label_sandia_uoc_calculated.Text = "-";
            this.label_sandia_uoc_calculated.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.label_sandia_uoc_calculated);
            // label_caption_3
            this.label_caption_3.Location = new System.Drawing.Point(12, 124);
            this.label_caption_3.Name = "label_caption_3";
            this.label_caption_3.Size = new System.Drawing.Size(115, 20);
            this.label_caption_3.Text = "Isc";
            this.Controls.Add(this.label_caption_3);
            // textBox_sandia_isc
            this.textBox_sandia_isc.Location = new System.Drawing.Point(130, 121);
            this.textBox_sandia_isc.Name = "textBox_sandia_isc";
            this.textBox_sandia_isc.Size = new System.Drawing.Size(90, 23);
            this.textBox_sandia_isc.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_sandia_isc_KeyDown);
            this.textBox_sandia_isc.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_sandia_umpp_KeyPress);
            this.textBox_sandia_isc.Leave += new System.EventHandler(this.textBox_sandia_isc_Leave);
            this.Controls.Add(this.textBox_sandia_isc);
            // label_unit_3
            this.label_unit_3.Location = new System.Drawing.Point(225, 124);
            this.label_unit_3.Name = "label_unit_3";
            this.label_unit_3.Size = new System.Drawing.Size(50, 20);
            this.label_unit_3.Text = "A";
            this.Controls.Add(this.label_unit_3);
            // label_sandia_isc_calculated
            this.label_sandia_isc_calculated.Location = new System.Drawing.Point(280, 124);
            this.label_sandia_isc_calculated.Name = "label_sandia_isc_calculated";
            this.label_sandia_isc_calculated.Size = new System.Drawing.Size(90, 20);
            this.label_sandia_isc_calculated.Text = "-";
            this.label_sandia_isc_calculated.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.label_sandia_isc_calculated);
            // label_caption_4
            this.label_caption_4.Location = new System.Drawing.Point(12, 151);
            this.label_caption_4.Name = "label_caption_4";
            this.label_caption_4.Size = new System.Drawing.Size(115, 20);
            this.label_caption_4.Text = "FF";
            this.Controls.Add(this.label_caption_4);
            // textBox_sandia_ff
            this.textBox_sandia_ff.Location = new System.Drawing.Point(130, 148);
            this.textBox_sandia_ff.Name = "textBox_sandia_ff";
            this.textBox_sandia_ff.Size = new System.Drawing.Size(90, 23);
            this.textBox_sandia_ff.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_sandia_ff_KeyDown);
            this.textBox_sandia_ff.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_sandia_umpp_KeyPress);
            this.textBox_sandia_ff.Leave += new System.EventHandler(this.textBox_sandia_ff_Leave);
            this.Controls.Add(this.textBox_sandia_ff);
            // label_unit_4
            this.label_unit_4.Location = new System.Drawing.Point(225, 151);
            this.label_unit_4.Name = "label_unit_4";
            this.label_unit_4.Size = new System.Drawing.Size(50, 20);
            this.label_unit_4.Text = "";
            this.Controls.Add(this.label_unit_4);
            // label_sandia_ff_calculated
            this.label_sandia_ff_calculated.Location = new System.Drawing.Point(280, 151);
            this.label_sandia_ff_calculated.Name = "label_sandia_ff_calculated";
            this.label_sandia_ff_calculated.Size = new System.Drawing.Size(90, 20);
            this.label_sandia_ff_calculated.Text = "-";
            this.label_sandia_ff_calculated.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.label_sandia_ff_calculated);
            // label_caption_5
            this.label_caption_5.Location = new System.Drawing.Point(12, 178);
            this.label_caption_5.Name = "label_caption_5";
            this.label_caption_5.Size = new System.Drawing.Size(115, 20);
            this.label_caption_5.Text = "Pmpp";
            this.Controls.Add(this.label_caption_5);
            // label_unit_5
            this.label_unit_5.Location = new System.Drawing.Point(225, 178);
            this.label_unit_5.Name = "label_unit_5";
            this.label_unit_5.Size = new System.Drawing.Size(50, 20);
            this.label_unit_5.Text = "W";
            this.Controls.Add(this.label_unit_5);
            // label_sandia_pmpp_calculated
            this.label_sandia_pmpp_calculated.Location = new System.Drawing.Point(280, 178);
            this.label_sandia_pmpp_calculated.Name = "label_sandia_pmpp_calculated";
            this.label_sandia_pmpp_calculated.Size = new System.Drawing.Size(90, 20);
            this.label_sandia_pmpp_calculated.Text = "-";
            this.label_sandia_pmpp_calculated.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.label_sandia_pmpp_calculated);
            // label_caption_6
            this.label_caption_6.Location = new System.Drawing.Point(12, 205);
            this.label_caption_6.Name = "label_caption_6";
            this.label_caption_6.Size = new System.Drawing.Size(115, 20);
            this.label_caption_6.Text = "Beta";
            this.Controls.Add(this.label_caption_6);
            // textBox_sandia_beta
            this.textBox_sandia_beta.Location = new System.Drawing.Point(130, 202);
            this.textBox_sandia_beta.Name = "textBox_sandia_beta";
            this.textBox_sandia_beta.Size = new System.Drawing.Size(90, 23);
            this.textBox_sandia_beta.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_sandia_beta_KeyDown);
            this.textBox_sandia_beta.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_sandia_beta_KeyPress);
            this.textBox_sandia_beta.Leave += new System.EventHandler(this.textBox_sandia_beta_Leave);
            this.Controls.Add(this.textBox_sandia_beta);
            // label_unit_6
            this.label_unit_6.Location = new System.Drawing.Point(225, 205);
            this.label_unit_6.Name = "label_unit_6";
            this.label_unit_6.Size = new System.Drawing.Size(50, 20);
            this.label_unit_6.Text = "%/°C";
            this.Controls.Add(this.label_unit_6);
            // label_caption_7
            this.label_caption_7.Location = new System.Drawing.Point(12, 232);
            this.label_caption_7.Name = "label_caption_7";
            this.label_caption_7.Size = new System.Drawing.Size(115, 20);
            this.label_caption_7.Text = "Irradiance";
            this.Controls.Add(this.label_caption_7);
            // textBox_sandia_irradiance
            this.textBox_sandia_irradiance.Location = new System.Drawing.Point(130, 229);
            this.textBox_sandia_irradiance.Name = "textBox_sandia_irradiance";
            this.textBox_sandia_irradiance.Size = new System.Drawing.Size(90, 23);
            this.textBox_sandia_irradiance.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_sandia_irradiance_KeyDown);
            this.textBox_sandia_irradiance.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_sandia_umpp_KeyPress);
            this.textBox_sandia_irradiance.Leave += new System.EventHandler(this.textBox_sandia_irradiance_Leave);
            this.Controls.Add(this.textBox_sandia_irradiance);
            // label_unit_7
            this.label_unit_7.Location = new System.Drawing.Point(225, 232);
            this.label_unit_7.Name = "label_unit_7";
            this.label_unit_7.Size = new System.Drawing.Size(50, 20);
            this.label_unit_7.Text = "W/m²";
            this.Controls.Add(this.label_unit_7);
            // label_caption_8
            this.label_caption_8.Location = new System.Drawing.Point(12, 259);
            this.label_caption_8.Name = "label_caption_8";
            this.label_caption_8.Size = new System.Drawing.Size(115, 20);
            this.label_caption_8.Text = "Temperature";
            this.Controls.Add(this.label_caption_8);
            // textBox_sandia_temperature
            this.textBox_sandia_temperature.Location = new System.Drawing.Point(130, 256);
            this.textBox_sandia_temperature.Name = "textBox_sandia_temperature";
            this.textBox_sandia_temperature.Size = new System.Drawing.Size(90, 23);
            this.textBox_sandia_temperature.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_sandia_temperature_KeyDown);
            this.textBox_sandia_temperature.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_sandia_umpp_KeyPress);
            this.textBox_sandia_temperature.Leave += new System.EventHandler(this.textBox_sandia_temperature_Leave);
            this.Controls.Add(this.textBox_sandia_temperature);
            // label_unit_8
            this.label_unit_8.Location = new System.Drawing.Point(225, 259);
            this.label_unit_8.Name = "label_unit_8";
            this.label_unit_8.Size = new System.Drawing.Size(50, 20);
            this.label_unit_8.Text = "°C";
            this.Controls.Add(this.label_unit_8);
            // label_caption_9
            this.label_caption_9.Location = new System.Drawing.Point(12, 286);
            this.label_caption_9.Name = "label_caption_9";
            this.label_caption_9.Size = new System.Drawing.Size(115, 20);
            this.label_caption_9.Text = "Irradiance ref.";
            this.Controls.Add(this.label_caption_9);
            // textBox_sandia_irradiance_ref
            this.textBox_sandia_irradiance_ref.Location = new System.Drawing.Point(130, 283);
            this.textBox_sandia_irradiance_ref.Name = "textBox_sandia_irradiance_ref";
            this.textBox_sandia_irradiance_ref.Size = new System.Drawing.Size(90, 23);
            this.textBox_sandia_irradiance_ref.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_sandia_irradiance_ref_KeyDown);
            this.textBox_sandia_irradiance_ref.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_sandia_umpp_KeyPress);
            this.textBox_sandia_irradiance_ref.Leave += new System.EventHandler(this.textBox_sandia_irradiance_ref_Leave);
            this.Controls.Add(this.textBox_sandia_irradiance_ref);
            // label_unit_9
            this.label_unit_9.Location = new System.Drawing.Point(225, 286);
            this.label_unit_9.Name = "label_unit_9";
            this.label_unit_9.Size = new System.Drawing.Size(50, 20);
            this.label_unit_9.Text = "W/m²";
            this.Controls.Add(this.label_unit_9);
            // label_caption_10
            this.label_caption_10.Location = new System.Drawing.Point(12, 313);
            this.label_caption_10.Name = "label_caption_10";
            this.label_caption_10.Size = new System.Drawing.Size(115, 20);
            this.label_caption_10.Text = "Temperature ref.";
            this.Controls.Add(this.label_caption_10);
            // textBox_sandia_temperature_ref
            this.textBox_sandia_temperature_ref.Location = new System.Drawing.Point(130, 310);
            this.textBox_sandia_temperature_ref.Name = "textBox_sandia_temperature_ref";
            this.textBox_sandia_temperature_ref.Size = new System.Drawing.Size(90, 23);
            this.textBox_sandia_temperature_ref.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_sandia_temperature_ref_KeyDown);
            this.textBox_sandia_temperature_ref.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_sandia_umpp_KeyPress);
            this.textBox_sandia_temperature_ref.Leave += new System.EventHandler(this.textBox_sandia_temperature_ref_Leave);
            this.Controls.Add(this.textBox_sandia_temperature_ref);
            // label_unit_10
            this.label_unit_10.Location = new System.Drawing.Point(225, 313);
            this.label_unit_10.Name = "label_unit_10";
            this.label_unit_10.Size = new System.Drawing.Size(50, 20);
            this.label_unit_10.Text = "°C";
            this.Controls.Add(this.label_unit_10);
            // checkBox_sandia_use_ff
            this.checkBox_sandia_use_ff.Location = new System.Drawing.Point(12, 341);
            this.checkBox_sandia_use_ff.Name = "checkBox_sandia_use_ff";
            this.checkBox_sandia_use_ff.Size = new System.Drawing.Size(110, 24);
            this.checkBox_sandia_use_ff.Text = "Use FF";
            this.checkBox_sandia_use_ff.CheckedChanged += new System.EventHandler(this.checkBox_sandia_use_ff_CheckedChanged);
            this.Controls.Add(this.checkBox_sandia_use_ff);
            // checkBox_sandia_enable_advanced
            this.checkBox_sandia_enable_advanced.Location = new System.Drawing.Point(130, 341);
            this.checkBox_sandia_enable_advanced.Name = "checkBox_sandia_enable_advanced";
            this.checkBox_sandia_enable_advanced.Size = new System.Drawing.Size(140, 24);
            this.checkBox_sandia_enable_advanced.Text = "Advanced";
            this.checkBox_sandia_enable_advanced.CheckedChanged += new System.EventHandler(this.checkBox_sandia_enable_advanced_CheckedChanged);
            this.Controls.Add(this.checkBox_sandia_enable_advanced);
            // btn_sandia_calculate
            this.btn_sandia_calculate.Location = new System.Drawing.Point(12, 375);
            this.btn_sandia_calculate.Name = "btn_sandia_calculate";
            this.btn_sandia_calculate.Size = new System.Drawing.Size(84, 28);
            this.btn_sandia_calculate.Text = "Calculate";
            this.btn_sandia_calculate.Click += new System.EventHandler(this.btn_sandia_calculate_Click);
            this.Controls.Add(this.btn_sandia_calculate);
            // btn_sandia_show
            this.btn_sandia_show.Location = new System.Drawing.Point(102, 375);
            this.btn_sandia_show.Name = "btn_sandia_show";
            this.btn_sandia_show.Size = new System.Drawing.Size(84, 28);
            this.btn_sandia_show.Text = "Show";
            this.btn_sandia_show.Click += new System.EventHandler(this.btn_sandia_show_Click);
            this.Controls.Add(this.btn_sandia_show);
            // btn_sandia_save
            this.btn_sandia_save.Location = new System.Drawing.Point(192, 375);
            this.btn_sandia_save.Name = "btn_sandia_save";
            this.btn_sandia_save.Size = new System.Drawing.Size(84, 28);
            this.btn_sandia_save.Text = "Save";
            this.btn_sandia_save.Click += new System.EventHandler(this.btn_sandia_save_Click);
            this.Controls.Add(this.btn_sandia_save);
            // btn_sandia_load
            this.btn_sandia_load.Location = new System.Drawing.Point(282, 375);
            this.btn_sandia_load.Name = "btn_sandia_load";
            this.btn_sandia_load.Size = new System.Drawing.Size(84, 28);
            this.btn_sandia_load.Text = "Load";
            this.btn_sandia_load.Click += new System.EventHandler(this.btn_sandia_load_Click);
            this.Controls.Add(this.btn_sandia_load);
            // pictureBox_sandia_start
            this.pictureBox_sandia_start.Location = new System.Drawing.Point(400, 40);
            this.pictureBox_sandia_start.Name = "pictureBox_sandia_start";
            this.pictureBox_sandia_start.Size = new System.Drawing.Size(48, 48);
            this.pictureBox_sandia_start.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox_sandia_start.Click += new System.EventHandler(this.pictureBox_sandia_start_Click);
            this.Controls.Add(this.pictureBox_sandia_start);
            // pictureBox_sandia_stop
            this.pictureBox_sandia_stop.Location = new System.Drawing.Point(460, 40);
            this.pictureBox_sandia_stop.Name = "pictureBox_sandia_stop";
            this.pictureBox_sandia_stop.Size = new System.Drawing.Size(48, 48);
            this.pictureBox_sandia_stop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox_sandia_stop.BackColor = System.Drawing.Color.Firebrick;
            this.pictureBox_sandia_stop.Click += new System.EventHandler(this.pictureBox_sandia_stop_Click);
            this.Controls.Add(this.pictureBox_sandia_stop);
            // label_set_resistance_source
            this.label_set_resistance_source.Location = new System.Drawing.Point(400, 113);
            this.label_set_resistance_source.Name = "label_set_resistance_source";
            this.label_set_resistance_source.Size = new System.Drawing.Size(80, 20);
            this.label_set_resistance_source.Text = "R source";
            this.label_set_resistance_source.Visible = false;
            this.Controls.Add(this.label_set_resistance_source);
            // numericUpDown_preset_resistance_psb_src
            this.numericUpDown_preset_resistance_psb_src.Location = new System.Drawing.Point(480, 110);
            this.numericUpDown_preset_resistance_psb_src.Name = "numericUpDown_preset_resistance_psb_src";
            this.numericUpDown_preset_resistance_psb_src.Size = new System.Drawing.Size(90, 23);
            this.numericUpDown_preset_resistance_psb_src.Visible = false;
            this.Controls.Add(this.numericUpDown_preset_resistance_psb_src);
            // label_Om_preset_psb
            this.label_Om_preset_psb.Location = new System.Drawing.Point(575, 113);
            this.label_Om_preset_psb.Name = "label_Om_preset_psb";
            this.label_Om_preset_psb.Size = new System.Drawing.Size(30, 20);
            this.label_Om_preset_psb.Text = "Ω";
            this.label_Om_preset_psb.Visible = false;
            this.Controls.Add(this.label_Om_preset_psb);
            // label_set_resistance_sink
            this.label_set_resistance_sink.Location = new System.Drawing.Point(400, 141);
            this.label_set_resistance_sink.Name = "label_set_resistance_sink";
            this.label_set_resistance_sink.Size = new System.Drawing.Size(80, 20);
            this.label_set_resistance_sink.Text = "R sink";
            this.label_set_resistance_sink.Visible = false;
            this.Controls.Add(this.label_set_resistance_sink);
            // numericUpDown_preset_resistance_psb_sink
            this.numericUpDown_preset_resistance_psb_sink.Location = new System.Drawing.Point(480, 138);
            this.numericUpDown_preset_resistance_psb_sink.Name = "numericUpDown_preset_resistance_psb_sink";
            this.numericUpDown_preset_resistance_psb_sink.Size = new System.Drawing.Size(90, 23);
            this.numericUpDown_preset_resistance_psb_sink.Visible = false;
            this.Controls.Add(this.numericUpDown_preset_resistance_psb_sink);
            // label_Om_sink_psb
            this.label_Om_sink_psb.Location = new System.Drawing.Point(575, 141);
            this.label_Om_sink_psb.Name = "label_Om_sink_psb";
            this.label_Om_sink_psb.Size = new System.Drawing.Size(30, 20);
            this.label_Om_sink_psb.Text = "Ω";
            this.label_Om_sink_psb.Visible = false;
            this.Controls.Add(this.label_Om_sink_psb);
            // labActualResistance_psb
            this.labActualResistance_psb.Location = new System.Drawing.Point(480, 169);
            this.labActualResistance_psb.Name = "labActualResistance_psb";
            this.labActualResistance_psb.Size = new System.Drawing.Size(90, 20);
            this.labActualResistance_psb.Text = "-";
            this.labActualResistance_psb.Visible = false;
            this.Controls.Add(this.labActualResistance_psb);
            // label_Om_actual_psb
            this.label_Om_actual_psb.Location = new System.Drawing.Point(575, 169);
            this.label_Om_actual_psb.Name = "label_Om_actual_psb";
            this.label_Om_actual_psb.Size = new System.Drawing.Size(30, 20);
            this.label_Om_actual_psb.Text = "Ω";
            this.label_Om_actual_psb.Visible = false;
            this.Controls.Add(this.label_Om_actual_psb);
            // numericUpDown_preset_resistance
            this.numericUpDown_preset_resistance.Location = new System.Drawing.Point(480, 110);
            this.numericUpDown_preset_resistance.Name = "numericUpDown_preset_resistance";
            this.numericUpDown_preset_resistance.Size = new System.Drawing.Size(90, 23);
            this.numericUpDown_preset_resistance.Visible = false;
            this.Controls.Add(this.numericUpDown_preset_resistance);
            // label_Om_preset
            this.label_Om_preset.Location = new System.Drawing.Point(575, 113);
            this.label_Om_preset.Name = "label_Om_preset";
            this.label_Om_preset.Size = new System.Drawing.Size(30, 20);
            this.label_Om_preset.Text = "Ω";
            this.label_Om_preset.Visible = false;
            this.Controls.Add(this.label_Om_preset);
            // labActualResistance
            this.labActualResistance.Location = new System.Drawing.Point(480, 141);
            this.labActualResistance.Name = "labActualResistance";
            this.labActualResistance.Size = new System.Drawing.Size(90, 20);
            this.labActualResistance.Text = "-";
            this.labActualResistance.Visible = false;
            this.Controls.Add(this.labActualResistance);
            // label_Om_actual
            this.label_Om_actual.Location = new System.Drawing.Point(575, 141);
            this.label_Om_actual.Name = "label_Om_actual";
            this.label_Om_actual.Size = new System.Drawing.Size(30, 20);
            this.label_Om_actual.Text = "Ω";
            this.label_Om_actual.Visible = false;
            this.Controls.Add(this.label_Om_actual);
            // saveFileDialog_arbitrary
            this.saveFileDialog_arbitrary.DefaultExt = "csv";
            this.saveFileDialog_arbitrary.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
            // timer1
            this.timer1.Interval = 100;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.timer1.Enabled = true;
            // FunctionGen
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(640, 430);
            this.Name = "FunctionGen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Function Generator";
            this.SizeChanged += new System.EventHandler(this.FunctionGen_SizeChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label_caption_input;
        private System.Windows.Forms.Label label_caption_calculated;
        private System.Windows.Forms.Label label_caption_0;
        private System.Windows.Forms.TextBox textBox_sandia_umpp;
        private System.Windows.Forms.Label label_unit_0;
        private System.Windows.Forms.Label label_sandia_umpp_calculated;
        private System.Windows.Forms.Label label_caption_1;
        private System.Windows.Forms.TextBox textBox_sandia_impp;
        private System.Windows.Forms.Label label_unit_1;
        private System.Windows.Forms.Label label_sandia_impp_calculated;
        private System.Windows.Forms.Label label_caption_2;
        private System.Windows.Forms.TextBox textBox_sandia_uoc;
        private System.Windows.Forms.Label label_unit_2;
        private System.Windows.Forms.Label label_sandia_uoc_calculated;
        private System.Windows.Forms.Label label_caption_3;
        private System.Windows.Forms.TextBox textBox_sandia_isc;
        private System.Windows.Forms.Label label_unit_3;
        private System.Windows.Forms.Label label_sandia_isc_calculated;
        private System.Windows.Forms.Label label_caption_4;
        private System.Windows.Forms.TextBox textBox_sandia_ff;
        private System.Windows.Forms.Label label_unit_4;
        private System.Windows.Forms.Label label_sandia_ff_calculated;
        private System.Windows.Forms.Label label_caption_5;
        private System.Windows.Forms.Label label_unit_5;
        private System.Windows.Forms.Label label_sandia_pmpp_calculated;
        private System.Windows.Forms.Label label_caption_6;
        private System.Windows.Forms.TextBox textBox_sandia_beta;
        private System.Windows.Forms.Label label_unit_6;
        private System.Windows.Forms.Label label_caption_7;
        private System.Windows.Forms.TextBox textBox_sandia_irradiance;
        private System.Windows.Forms.Label label_unit_7;
        private System.Windows.Forms.Label label_caption_8;
        private System.Windows.Forms.TextBox textBox_sandia_temperature;
        private System.Windows.Forms.Label label_unit_8;
        private System.Windows.Forms.Label label_caption_9;
        private System.Windows.Forms.TextBox textBox_sandia_irradiance_ref;
        private System.Windows.Forms.Label label_unit_9;
        private System.Windows.Forms.Label label_caption_10;
        private System.Windows.Forms.TextBox textBox_sandia_temperature_ref;
        private System.Windows.Forms.Label label_unit_10;
        private System.Windows.Forms.CheckBox checkBox_sandia_use_ff;
        private System.Windows.Forms.CheckBox checkBox_sandia_enable_advanced;
        private System.Windows.Forms.Button btn_sandia_calculate;
        private System.Windows.Forms.Button btn_sandia_show;
        private System.Windows.Forms.Button btn_sandia_save;
        private System.Windows.Forms.Button btn_sandia_load;
        private System.Windows.Forms.PictureBox pictureBox_sandia_start;
        private System.Windows.Forms.PictureBox pictureBox_sandia_stop;
        private System.Windows.Forms.Label label_set_resistance_source;
        private System.Windows.Forms.NumericUpDown numericUpDown_preset_resistance_psb_src;
        private System.Windows.Forms.Label label_Om_preset_psb;
        private System.Windows.Forms.Label label_set_resistance_sink;
        private System.Windows.Forms.NumericUpDown numericUpDown_preset_resistance_psb_sink;
        private System.Windows.Forms.Label label_Om_sink_psb;
        private System.Windows.Forms.Label labActualResistance_psb;
        private System.Windows.Forms.Label label_Om_actual_psb;
        private System.Windows.Forms.NumericUpDown numericUpDown_preset_resistance;
        private System.Windows.Forms.Label label_Om_preset;
        private System.Windows.Forms.Label labActualResistance;
        private System.Windows.Forms.Label label_Om_actual;
        private System.Windows.Forms.SaveFileDialog saveFileDialog_arbitrary;
        private System.Windows.Forms.Timer timer1;
    }
}
