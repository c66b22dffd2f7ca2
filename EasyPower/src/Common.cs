/*
 * Declares plain data holders with no logic: a set of public capability fields for a device, and
 * two EventArgs subclasses that carry values to event handlers.
 */
using System;
using System.Windows.Forms;


namespace Easy_Power
{
    /// <summary>
    /// Every field is public and has no initializer, so a new instance starts with all bools false,
    /// ints 0 and strings null until other code fills them.
    /// </summary>
    public class DeviceSupportFlag
    {
        public bool resistance;
        public bool master_slave;
        public bool master_slave_advance;
        public bool resistance_actual;
        public bool limit;
        public bool detection;
        public bool analog_interface;
        public bool fg_full;
        public bool fg_simple;
        public bool fg_pv;                  //ソーラー電池評価
        public bool fg_fc;                  //燃料電池評価
        public bool fg_battery_supply;      //バッテリー評価(supply)
        public bool fg_battery_load;              //バッテリー評価(load)
        public bool fg_xy_table;            //function generator(XY_Table対応)
        /// <summary>
        /// Unlike the neighboring bool fields, fg_min_time is an int and holds a number rather than
        /// a yes/no capability.
        /// </summary>
        public int fg_min_time;
        public bool ethernet;               //Ethernet Option
        public bool fg_mppt;                //function generator(MPPT Mode対応)
        public bool ovp103;                 //OVP 103%
        public bool anybus;                 //ANYBUS 
        public bool gpib;                   //GPIB I/F
        public bool psb_negative;
        public string fg_ke_xy_ver;
        public int update_type_hmi;
        public int update_type_ke;
        public int update_type_dr;
        public bool device_10k;
        public int calib_reg_group;
        public int calib_source_sink;       //SOURCE/SINK
        public bool calib_update_restore;
        public string update_usb_stick;
        public int source_sink_bidir_either;
        public string dc_slope_check_disable_ver; 
        public bool semi_f47;
        public bool controller_speed;
        public bool operation_counter;
        public bool operation_counter_sink;
    }

    public class UserTextProcessEventArgs : EventArgs
    {
        /// <summary>
        /// The setters are internal, so code outside this assembly can read index and usertext but
        /// cannot change them after construction.
        /// </summary>
        public int index { get; internal set; }
        public string usertext { get; internal set; }

        public UserTextProcessEventArgs(int index, string usertext)
        {
            this.index = index;
            this.usertext = usertext;
        }
    }

    /// <summary>
    /// There is no explicit constructor, so all four properties start at false, null or 0; their
    /// public setters let callers fill them with an object initializer.
    /// </summary>
    public class BatteryOptionsUpdatedEventArgs : EventArgs
    {
        public bool static_test { get; set; }
        public string file_name { get; set; }
        public bool over_write { get; set; }
        public int interval { get; set; }

    }
}
