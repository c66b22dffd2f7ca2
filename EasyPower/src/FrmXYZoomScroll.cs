/*
 * Plots a table of values spread evenly from X = 0 to an end value (the PV open-circuit voltage or
 * the nominal voltage), with Y running from 0 to the table's largest value. The visible X range is
 * a fraction window, view_start plus view_width, kept within 0..1. The wheel handler rescales this
 * window around the cursor, and the move handler shifts it while a button is held. Each change
 * calls Invalidate so that OnPaint redraws from the window, and the Y axis is never zoomed.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Easy_Power
{
    /// <summary>
    /// Shows a function generator table as a curve: the table's values over equal steps from the
    /// first to the last point. The mouse wheel zooms into the X range, dragging scrolls it.
    /// </summary>
    public class FrmXYZoomScroll : Form
    {
        private readonly bool xy_table;
        private readonly double[] table;
        private float x_nominal;
        private float y_nominal;
        private string x_unit;
        private string y_unit;
        /// <summary>
        /// Left edge of the visible X range as a fraction of the full range, clamped so that
        /// view_start + view_width never exceeds 1.
        /// </summary>
        private double view_start = 0;
        /// <summary>
        /// Visible fraction of the X range, kept between 0.01 and 1, where 1 shows the whole table.
        /// </summary>
        private double view_width = 1;
        /// <summary>
        /// Mouse X at the last drag step, or -1 while no button is down.
        /// </summary>
        private int drag_x = -1;

        // xy_table false: the table holds the currents of a PV curve from 0 V to Uoc.
        public FrmXYZoomScroll(int device_index, bool xy_table, double[] table)
        {
            this.xy_table = xy_table;
            this.table = table;
            // The device's nominal values set the label precision and are the fallback X end and Y
            // maximum.
            DeviceDetailInfo device = GlobalVar.mDeviceInfo.get_device(device_index);
            x_nominal = device._NominalVoltage;
            y_nominal = device._NominalCurrent;
            x_unit = GlobalVar.language_general_v;
            y_unit = "A";
            this.Text = xy_table ? "XY table" : "PV curve";
            this.ClientSize = new Size(640, 420);
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;
            this.MouseWheel += FrmXYZoomScroll_MouseWheel;
            this.MouseDown += (s, e) => drag_x = e.X;
            this.MouseUp += (s, e) => drag_x = -1;
            this.MouseMove += FrmXYZoomScroll_MouseMove;
        }

        // X value of the table's last point: Uoc of the PV curve, or the nominal value.
        private double get_x_end()
        {
            // A PV curve without a positive Uoc falls back to the nominal voltage.
            if (!xy_table && GlobalVar.g_fg_pvTable_UOC > 0) return GlobalVar.g_fg_pvTable_UOC;
            return x_nominal;
        }

        private void FrmXYZoomScroll_MouseWheel(object sender, MouseEventArgs e)
        {
            Rectangle plot = get_plot_area();
            if (plot.Width <= 0) return;
            // Fraction of the full range under the cursor, with the cursor clamped to the plot's
            // edges.
            double at = view_start + view_width * Math.Min(1, Math.Max(0, (e.X - plot.Left) / (double)plot.Width));
            // Wheel up shrinks the window to 80% and wheel down widens it by 25%.
            view_width = Math.Min(1, Math.Max(0.01, view_width * (e.Delta > 0 ? 0.8 : 1.25)));
            // Centres the new window on that point inside 0..1: at full width with the cursor
            // mid-plot, at is 0.5, so start becomes 0.5 - 0.4 = 0.1.
            view_start = Math.Min(1 - view_width, Math.Max(0, at - view_width / 2));
            Invalidate();
        }

        private void FrmXYZoomScroll_MouseMove(object sender, MouseEventArgs e)
        {
            Rectangle plot = get_plot_area();
            if (drag_x < 0 || plot.Width <= 0) return;
            // Dragging right moves the window left by view_width per plot width, so 55 px on a 550
            // px plot at width 0.5 moves start back by 0.05.
            view_start = Math.Min(1 - view_width, Math.Max(0, view_start - (e.X - drag_x) * view_width / plot.Width));
            drag_x = e.X;
            Invalidate();
        }

        private Rectangle get_plot_area()
        {
            // Margins leave room for the labels, so a 640x420 client gives a 550x360 plot.
            return new Rectangle(70, 20, ClientSize.Width - 90, ClientSize.Height - 60);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            try
            {
                Graphics g = e.Graphics;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(Color.White);
                Rectangle plot = get_plot_area();
                if (table == null || table.Length < 2 || plot.Width <= 0 || plot.Height <= 0) return;

                double x_end = get_x_end();
                double y_max = 0;
                foreach (double v in table) y_max = Math.Max(y_max, v);
                // A table with no positive value falls back to the nominal current, or 1, so the
                // division below never uses zero.
                if (y_max <= 0) y_max = (y_nominal > 0) ? y_nominal : 1;
                double x0 = view_start * x_end, x1 = (view_start + view_width) * x_end;

                using (Font font = new Font(FontFamily.GenericSansSerif, 8))
                using (Pen grid = new Pen(Color.LightGray))
                {
                    for (int k = 0; k <= 5; k++)
                    {
                        int x = plot.Left + plot.Width * k / 5;
                        int y = plot.Bottom - plot.Height * k / 5;
                        g.DrawLine(grid, x, plot.Top, x, plot.Bottom);
                        g.DrawLine(grid, plot.Left, y, plot.Right, y);
                        string x_text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, x_nominal, (float)(x0 + (x1 - x0) * k / 5));
                        // Y labels always span 0 to y_max, since only X is zoomed.
                        string y_text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, y_nominal, (float)(y_max * k / 5));
                        g.DrawString(x_text, font, Brushes.Black, x - 15, plot.Bottom + 4);
                        g.DrawString(y_text, font, Brushes.Black, 5, y - 7);
                    }
                    g.DrawString(x_unit, font, Brushes.Black, plot.Right - 10, plot.Bottom + 20);
                    g.DrawString(y_unit, font, Brushes.Black, 5, 2);
                    g.DrawRectangle(Pens.Black, plot);
                }

                int last = table.Length - 1;
                // Rounds outward so that the window's edges are covered when they fall between
                // points; 101 points at start 0.1 and width 0.8 give indices 10 to 90.
                int first_index = (int)Math.Floor(view_start * last);
                int last_index = (int)Math.Ceiling((view_start + view_width) * last);
                PointF[] points = new PointF[last_index - first_index + 1];
                for (int i = first_index; i <= last_index; i++)
                {
                    double x = x_end * i / last;
                    float px = (float)(plot.Left + (x - x0) / (x1 - x0) * plot.Width);
                    float py = (float)(plot.Bottom - table[i] / y_max * plot.Height);
                    points[i - first_index] = new PointF(px, py);
                }
                // Clipping hides the segments that the outward rounding places beyond the plot.
                g.SetClip(plot);
                using (Pen curve = new Pen(Color.Blue, 2))
                    g.DrawLines(curve, points);
            }
            catch { Debug.WriteLine("### XY ### OnPaint() exception!"); }
        }
    }
}
