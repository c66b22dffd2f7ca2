/*
 * Reads a power device's network settings, protection thresholds and adjustment limits by sending
 * fixed request packets through sendMOBUSCommand and decoding each reply into the class's private
 * fields. Threshold and limit readings are scaled by get_ushort_to_float_value against a nominal
 * rating and rounded by truncate_unnecessary_decimal to the display precision. Power values are
 * then also capped at 110 % of _NominalPower for protection or 102 % for limits. Which registers
 * are read depends on demo mode, _ClassID and the flags in device_support_struct, so these and the
 * nominal ratings must already be set when a read method runs. A null or error reply leaves its
 * field unchanged, while an exception ends the rest of that method's reads.
 */
using System;
using System.Threading;
using System.Diagnostics;                // For Debug
using System.ComponentModel;            // For BackgroundWorker
using System.IO.Ports;
using System.Management;
using System.Text;
using System.Windows.Forms;
using System.Net.NetworkInformation;    //For IP related


namespace Easy_Power
{    
    public partial class DeviceDetailInfo
    {        
        //针对清除小数点位数多余数值(清除后四舍五入)
        private float truncate_unnecessary_decimal(float original, GlobalVar.Output_Type enSel, float flNom)
        {
            // Rounds a scaled reading to the number of decimals shown for its output type and
            // rating, and returns the rounded float. Readings whose step count reaches the fixed
            // threshold are rounded from half a step lower. flReturn starts at 0 and is set only
            // after rounding succeeds, so any exception makes the method return 0 rather than the
            // input.
            float half_step = 0;
            float flReturn = 0;
            double dblReturn = 0;
            try
            {
                // factor stays 1 unless the switch below sets it, so an unhandled decimal count
                // compares the raw reading with the threshold.
                float factor = 1;
                // The decimal count depends on both the output type and the nominal value, so the
                // same reading can round differently on devices with different ratings.
                int decimal_point = GlobalVar.get_decimal_point(enSel, flNom);
                // test is used only on the nonzero branch, where it holds the reading expressed in
                // display steps.
                float test;
                // A zero reading skips the threshold check and goes straight to rounding, which
                // returns 0.
                if (0 == original)
                {
                    dblReturn = Math.Round(original, decimal_point);
                }
                else
                {
                    // half_step is half of one display step and factor scales the value to
                    // whole steps. Only 0 to 4 decimals are handled. Any other count keeps factor
                    // = 1 and half_step = 0, so the threshold check below works on the
                    // unscaled value and subtracts nothing.
                    switch (decimal_point)
                    {
                        // With 0 decimals the step is a whole unit, so 0.5 is taken off before
                        // rounding to an integer once the reading is 52428 or more.
                        case 0:
                            half_step = (float)0.5;
                            factor = 1;
                            break;
                        case 1:
                            // (float)0.05 is only the nearest float to 0.05, and the same holds
                            // for the smaller steps. The subtraction below is therefore exact only
                            // to float precision.
                            half_step = (float)0.05;
                            factor = 10;
                            break;
                        case 2:
                            half_step = (float)0.005;
                            factor = 100;
                            break;
                        case 3:
                            half_step = (float)0.0005;
                            factor = 1000;
                            break;
                        case 4:
                            half_step = (float)0.00005;
                            factor = 10000;
                            break;
                        default:
                            // The same decimal count is still passed to Math.Round. Math.Round
                            // throws ArgumentOutOfRangeException for a digit count below 0 or
                            // above 15, so such a count ends in the catch and the method returns
                            // 0. Counts from 5 to 15 are plain-rounded with no half-step
                            // adjustment, because half_step stays 0.
                            Debug.WriteLine("### Device ### decimal_point error!");
                            break;
                    }

                    // Example with 2 decimals: 12.345 gives test = 1234.5, which is below 52428,
                    // so the value is plain-rounded. 524.285 gives test = 52428.5, which is not
                    // below 52428, so half a step is taken off first and Math.Round(524.28, 2)
                    // returns 524.28.
                    test = original * factor;
                    // The threshold is in display steps, so the raw reading where it starts to
                    // apply shrinks tenfold with each extra decimal: 52428 with 0 decimals, 5242.8
                    // with 1, 524.28 with 2 and 5.2428 with 4.
                    float comparison = 52428;
                    // At or above the threshold, taking off half a step before rounding moves the
                    // result down by about one step compared with plain rounding. Values below
                    // the threshold are never affected.
                    if (test >= comparison)
                    {
                        // Math.Round with only a digit count rounds midpoints to even. The float
                        // is widened to double first, so the result can differ from decimal
                        // arithmetic in the last digit.
                        dblReturn = Math.Round(original - half_step, decimal_point);
                    }
                    else
                    {
                        // Below the threshold the reading is rounded as it is, so a value such as
                        // 12.346 with 2 decimals becomes 12.35.
                        dblReturn = Math.Round(original, decimal_point);
                    }
                }
                // Narrowing back to float can bring back a small binary error. The value is fine
                // for display but should not be compared for exact equality.
                flReturn = (float)dblReturn;
            }
            catch
            {
                // Reaching here means flReturn was never assigned, so the caller receives 0 for
                // this reading.
                Debug.WriteLine("### Device ### truncate_decimal_point() exception!");
            }
            return flReturn;

        }

        //针对TCPIP部分參数读取(network info)
        private void device_read_TCPIP(bool support_connection_speed)
        {
            // Reads the external network settings one register at a time, each with its own fixed
            // request packet, and stores each decoded reply in its field. On devices flagged
            // device_10k it then reads a second, internal set in the same way. The reads do not
            // depend on each other. A null or error reply only writes a debug line and keeps that
            // field's old value. An exception anywhere jumps to the catch and skips every read
            // after it, so later fields keep old values.
            byte[] rbPacket = null;
            byte[] rbRecData = null;
            // strAscii and index are reused by every string read below and hold the results of the
            // most recent one only.
            string strAscii = "";
            int index = 0;
            // In a standard Modbus read reply, the data starts after the address, function and
            // byte-count bytes, so it begins at offset 3.
            int byte_read_start_index = 3;

            // In demo mode no request is sent, so every network field keeps whatever value it
            // already had.
            if (GlobalVar.boolDemoMode) return;

            try
            {

                //Read IP address
                string hex = "00 03 29 06 00 02 2d 87";
                // The packet is built from the fixed hex text and sent as it stands. The reply is
                // checked for null and for an error function code before any data byte is read.
                rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                rbRecData = sendMOBUSCommand(rbPacket);
                // A standard Modbus exception reply sets the high bit of the function code. Any
                // code above 0x10 is therefore treated as an error, and the fields are left
                // untouched.
                if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                {
                    // The failure is only logged. _IPAddr keeps its earlier value and the next
                    // register is still read.
                    Debug.WriteLine("### Device ### device_read_TCPIP(GET_IP_ADDRESS) reply error!");
                }
                else
                {
                    // The four data bytes are formatted in order as a dotted IPv4 address, with
                    // the most significant octet first.
                    _IPAddr = string.Format("{0}.{1}.{2}.{3}", rbRecData[3], rbRecData[4], rbRecData[5], rbRecData[6]);
                }

                //Read Port number
                hex = "00 03 29 4c 00 01 4c 50";
                // hex, rbPacket and rbRecData are overwritten for each register, so a reply is
                // used only inside its own if/else block.
                rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                rbRecData = sendMOBUSCommand(rbPacket);
                if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                {
                    Debug.WriteLine("### Device ### device_read_TCPIP(GET_PORT_NUMBER) reply error!");
                }
                else
                {
                    // The port is stored big-endian across two bytes. For example, 0x01 followed
                    // by 0xF6 gives 1 * 256 + 246 = 502.
                    _Port = rbRecData[3];
                    _Port <<= 8;
                    // Shifting first and then adding the low byte keeps the two bytes separate.
                    // Adding them without the shift would give 1 + 246 = 247 for the 502 example.
                    _Port += rbRecData[4];
                }

                //Read Subnet mask
                hex = "00 03 29 08 00 02 4c 44";
                rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                rbRecData = sendMOBUSCommand(rbPacket);
                if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                {
                    Debug.WriteLine("### Device ### device_read_TCPIP(GET_SUBNET_MASK) reply error!");
                }
                else
                {
                    // Decoded from four data bytes like the IP address. This text ends with a
                    // newline character, which _IPAddr does not, so code that parses or compares
                    // it has to allow for that.
                    _NetMask = string.Format("{0}.{1}.{2}.{3}\n", rbRecData[3], rbRecData[4], rbRecData[5], rbRecData[6]);
                }

                //Read Gateway
                hex = "00 03 29 0a 00 02 ed 84";
                rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                rbRecData = sendMOBUSCommand(rbPacket);
                if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                {
                    Debug.WriteLine("### Device ### device_read_TCPIP(GET_GATEWAY) reply error!");
                }
                else
                {
                    // Same four-byte decoding as the subnet mask, including the trailing newline.
                    _Gateway = string.Format("{0}.{1}.{2}.{3}\n", rbRecData[3], rbRecData[4], rbRecData[5], rbRecData[6]);
                }


                //Read DHCP setting
                hex = "00 01 27 18 00 01 76 A8";
                // The DHCP state is read as one register and decoded below as a flag rather than
                // as an address.
                rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                rbRecData = sendMOBUSCommand(rbPacket);
                if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                {
                    Debug.WriteLine("### Device ### device_read_TCPIP(GET_DHCP) reply error!");
                }
                else
                {
                    // Only 0xFF in the first data byte counts as DHCP on. Every other value,
                    // including 0x01, counts as off.
                    if (0XFF == rbRecData[3])
                        _DHCP = true;
                    else
                        _DHCP = false;
                }

                //Read DNS address
                hex = "00 03 29 42 00 02 6d 92";
                // The DNS address is decoded from four data bytes like the gateway and carries the
                // same trailing newline.
                rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                rbRecData = sendMOBUSCommand(rbPacket);
                if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                {
                    Debug.WriteLine("### Device ### device_read_TCPIP(GET_DNS_ADDRESS) reply error!");
                }
                else
                {
                    _DNSAddr = string.Format("{0}.{1}.{2}.{3}\n", rbRecData[3], rbRecData[4], rbRecData[5], rbRecData[6]);
                }

                //Read Host name
                hex = "00 03 29 0c 00 1b cc 4f";
                // The host name reply spans many registers. Its text is taken from the data bytes
                // up to the first zero byte.
                rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                rbRecData = sendMOBUSCommand(rbPacket);
                if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                {
                    Debug.WriteLine("### Device ### device_read_TCPIP(GET_HOST_NAME) reply error!");
                }
                else
                {
                    // The string ends at the first zero byte that find_zero_byte_index reports.
                    // Only the bytes between offset 3 and that index are decoded as UTF-8.
                    index = GlobalVar.find_zero_byte_index(rbRecData);
                    // If the zero index is, say, 10, the seven bytes at offsets 3 to 9 are
                    // decoded. An index below 3 makes the count negative, so GetString throws, the
                    // catch is reached and all later reads are skipped.
                    strAscii = Encoding.UTF8.GetString(rbRecData, byte_read_start_index, (index - byte_read_start_index));
                    // Any bytes after the first zero are ignored, so the stored name never
                    // contains a zero character.
                    _HostName = strAscii;
                }

                //Read Domain name
                hex = "00 03 29 27 00 1b bc 47";
                rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                rbRecData = sendMOBUSCommand(rbPacket);
                if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                {
                    Debug.WriteLine("### Device ### device_read_TCPIP(GET_DOMAIN_NAME) reply error!");
                }
                else
                {
                    // The domain name follows the same rules as the host name: the text ends at
                    // the first zero byte, and an index below 3 throws and ends the method.
                    index = GlobalVar.find_zero_byte_index(rbRecData);
                    strAscii = Encoding.UTF8.GetString(rbRecData, byte_read_start_index, (index - byte_read_start_index));
                    _DomainName = strAscii;
                }

                //Read Ethernet connect timeout
                hex = "00 03 29 4D 00 01 1D 90";
                // The connect timeout is a single register whose value is taken from the whole
                // reply by GlobalVar.get_ushort_value.
                rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                rbRecData = sendMOBUSCommand(rbPacket);
                if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                {
                    Debug.WriteLine("### Device ### device_read_TCPIP(GET_ETHERNET_CONNECT_TIMEOUT) reply error!");
                }
                else
                {
                    // Read into _ethernet_connect_timeout with no scaling or rounding, unlike the
                    // threshold and limit values.
                    _ethernet_connect_timeout = GlobalVar.get_ushort_value(rbRecData);
                }

                // The two speed registers are read only when the caller says the device supports
                // them. The values kept in the fields otherwise stay unchanged.
                if (support_connection_speed)
                {
                    //Read TCP connection speed port 1 , 電源の速度通信設定を読み出す
                    hex = "00 03 29 4A 00 01 AC 51";
                    // The port 1 speed setting is stored as the raw byte value with no mapping to
                    // a speed.
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_TCPIP(GET_TCP_CONNECTION_SPEED_PORT1) reply error!");
                    }
                    else
                    {
                        // Only the low data byte, at offset 4, is kept as the speed setting. The
                        // high byte at offset 3 is ignored.
                        anyBus_connection_speed_port1 = rbRecData[4];
                    }

                    //Read TCP connection speed port 2 , IOデータの速度通信設定を読み出す
                    hex = "00 03 29 4B 00 01 FD 91";
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_TCPIP(GET_TCP_CONNECTION_SPEED_PORT2) reply error!");
                    }
                    else
                    {
                        // Only the low data byte is stored, the same as for port 1.
                        anyBus_connection_speed_port2 = rbRecData[4];
                    }
                }

                //10KW TCPIP Internal
                if (device_support_struct.device_10k)
                {
                    //Read IP address internal
                    hex = "00 03 2A 47 00 02 7D D7";
                    // device_support_struct must already be filled for this flag to be correct.
                    // When it is false, none of the _internal fields are touched.
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_TCPIP(GET_IP_ADDRESS_INTERNAL) reply error!");
                    }
                    else
                    {
                        // The internal IP is decoded the same way as the external one, with no
                        // trailing newline.
                        _IPAddr_internal = string.Format("{0}.{1}.{2}.{3}", rbRecData[3], rbRecData[4], rbRecData[5], rbRecData[6]);
                    }

                    //Read Port number internal
                    hex = "00 03 2A 88 00 01 0D E9";
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_TCPIP(GET_PORT_NUMBER_INTERNAL) reply error!");
                    }
                    else
                    {
                        // The internal port is assembled big-endian the same way as the external
                        // port.
                        _Port_internal = rbRecData[3];
                        _Port_internal <<= 8;
                        _Port_internal += rbRecData[4];
                    }

                    //Read Subnet mask internal
                    hex = "00 03 2A 49 00 02 1C 14";
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_TCPIP(GET_SUBNET_MASK_INTERNAL) reply error!");
                    }
                    else
                    {
                        // The internal subnet mask ends with a newline, like its external
                        // counterpart.
                        _NetMask_internal = string.Format("{0}.{1}.{2}.{3}\n", rbRecData[3], rbRecData[4], rbRecData[5], rbRecData[6]);
                    }

                    //Read Gateway internal
                    hex = "00 03 2A 4B 00 02 BD D4";
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_TCPIP(GET_GATEWAY_INTERNAL) reply error!");
                    }
                    else
                    {
                        // The internal gateway ends with a newline, like its external counterpart.
                        _Gateway_internal = string.Format("{0}.{1}.{2}.{3}\n", rbRecData[3], rbRecData[4], rbRecData[5], rbRecData[6]);
                    }

                    //Read DHCP setting internal
                    hex = "00 01 2A 46 00 01 15 D6";
                    // The internal DHCP state is read as a single register, like the external one.
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_TCPIP(GET_DHCP_INTERNAL) reply error!");
                    }
                    else
                    {
                        // As with the external setting, only 0xFF counts as DHCP on.
                        if (0XFF == rbRecData[3])
                            _DHCP_internal = true;
                        else
                            _DHCP_internal = false;
                    }

                    //Read DNS address internal
                    hex = "00 03 2A 83 00 02 3C 2A";
                    // The internal DNS address ends with a newline, like its external counterpart.
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_TCPIP(GET_DNS_ADDRESS_INTERNAL) reply error!");
                    }
                    else
                    {
                        _DNSAddr_internal = string.Format("{0}.{1}.{2}.{3}\n", rbRecData[3], rbRecData[4], rbRecData[5], rbRecData[6]);
                    }

                    //Read Host name internal
                    hex = "00 03 2A 4D 00 1B 9C 1F";
                    // The internal host name reply is read the same way as the external host name
                    // and has the same zero-byte rule.
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_TCPIP(GET_HOST_NAME_INTERNAL) reply error!");
                    }
                    else
                    {
                        index = GlobalVar.find_zero_byte_index(rbRecData);
                        strAscii = Encoding.UTF8.GetString(rbRecData, byte_read_start_index, (index - byte_read_start_index));
                        // The text between offset 3 and the first zero byte is stored.
                        _HostName_internal = strAscii;
                    }

                    //Read Domain name internal
                    hex = "00 03 2A 68 00 1B 8D D4";
                    // The internal domain name reply is read the same way as the external domain
                    // name.
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_TCPIP(GET_DOMAIN_NAME_INTERNAL) reply error!");
                    }
                    else
                    {
                        index = GlobalVar.find_zero_byte_index(rbRecData);
                        strAscii = Encoding.UTF8.GetString(rbRecData, byte_read_start_index, (index - byte_read_start_index));
                        // An index below 3 throws here as well, and the catch then ends the
                        // method.
                        _DomainName_internal = strAscii;
                    }

                    //Read Ethernet connect timeout internal
                    hex = "00 03 2A 89 00 01 5C 29";
                    // The internal timeout is the last read in the method. It is reached only if
                    // no earlier step threw.
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_TCPIP(GET_SOCKET_TIMEOUT_INTERNAL) reply error!");
                    }
                    else
                    {
                        // The internal timeout is stored raw, like the external one.
                        _ethernet_connect_timeout_internal = GlobalVar.get_ushort_value(rbRecData);
                    }

                }


            }
            catch
            {
                // Catches every exception from the reads above. Fields set before the failure keep
                // their new values, and those after it keep their old ones.
                Debug.WriteLine("### Device ### device_refresh_TCPIP() exception!");
            }
        }

        //針對设备OXP读取限制值
        private bool device_read_OXP()
        {
            // Reads the protection thresholds: OVP, OCP and OPP, plus the output 2 and sink
            // variants where the device has them. Each reply is scaled, rounded and, for power,
            // capped. The method returns true in demo mode and whenever no exception occurs, even
            // if every reply was an error. It returns false only when an exception is caught, so
            // the result does not show whether any field was updated.
            byte[] rbPacket = null;
            byte[] rbRecData = null;

            // Demo mode counts as success without sending anything, so all threshold fields keep
            // their current values.
            if (GlobalVar.boolDemoMode) return true;

            try
            {

                //Read OVP
                string hex = "00 03 02 26 00 01 65 A8";
                // The OVP reading is scaled against _NominalVoltage, so that field must hold the
                // device rating before this call.
                rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                rbRecData = sendMOBUSCommand(rbPacket);
                if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                {
                    Debug.WriteLine("### Device ### device_read_detection(GET_OVP) reply error!");
                }
                else
                {
                    // get_ushort_to_float_value is given the nominal voltage for both outputs and
                    // the nominal current for both current thresholds. Output 2 therefore shares
                    // the scale of output 1.
                    _OVP = get_ushort_to_float_value(rbRecData, _NominalVoltage);
                    // Rounded with the voltage precision for this rating, for example 2 decimals
                    // if get_decimal_point returns 2 for it.
                    _OVP = truncate_unnecessary_decimal(_OVP, GlobalVar.Output_Type.Voltage, _NominalVoltage);
                }

                //Read OCP
                hex = "00 03 02 29 00 01 55 AB";
                rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                rbRecData = sendMOBUSCommand(rbPacket);
                if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                {
                    Debug.WriteLine("### Device ### device_read_detection(GET_OCP) reply error!");
                }
                else
                {
                    // Current thresholds are scaled against _NominalCurrent and are never capped.
                    // Only power values pass through a max check.
                    _OCP = get_ushort_to_float_value(rbRecData, _NominalCurrent);
                    _OCP = truncate_unnecessary_decimal(_OCP, GlobalVar.Output_Type.Current, _NominalCurrent);

                }

                //Read OVP Output2
                if (24 == _ClassID)
                {
                    // Only _ClassID 24 has a second output here. For other classes the output 2
                    // fields are left untouched.
                    hex = "00 03 02 58 00 01 05 B0";
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_detection(GET_OVP_OUTPUT_2) reply error!");
                    }
                    else
                    {
                        // Output 2 is scaled and rounded with the same nominal voltage as output
                        // 1.
                        _OVP_output_2 = get_ushort_to_float_value(rbRecData, _NominalVoltage);
                        _OVP_output_2 = truncate_unnecessary_decimal(_OVP_output_2, GlobalVar.Output_Type.Voltage, _NominalVoltage);
                    }

                    //Read OCP Output2
                    hex = "00 03 02 5b 00 01 F5 B0";
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_detection(GET_OCP_OUTPUT_2) reply error!");
                    }
                    else
                    {
                        // Output 2 OCP uses the same nominal current and precision as output 1.
                        _OCP_output_2 = get_ushort_to_float_value(rbRecData, _NominalCurrent);
                        _OCP_output_2 = truncate_unnecessary_decimal(_OCP_output_2, GlobalVar.Output_Type.Current, _NominalCurrent);
                    }

                }

                //Read OPP
                hex = "00 03 02 2C 00 01 45 AA";
                // OPP is the only source threshold that is also capped after rounding.
                rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                rbRecData = sendMOBUSCommand(rbPacket);
                if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                {
                    Debug.WriteLine("### Device ### device_read_detection(GET_OPP) reply error!");
                }
                else
                {
                    // The order matters: scale, then round, then cap. Capping last means the cap
                    // value is not re-rounded.
                    _OPP = get_ushort_to_float_value(rbRecData, _NominalPower);
                    _OPP = truncate_unnecessary_decimal(_OPP, GlobalVar.Output_Type.Power, _NominalPower);
                    // The cap is 110 % of _NominalPower. With a rating of 3000, a read of 3400
                    // becomes 3300 and a read of 3200 is kept.
                    _OPP = device_protection_set_max_value_if_exceed(_OPP, GlobalVar.Output_Type.Power);
                }


                // Sink thresholds exist only on devices flagged psb_negative. They share the
                // nominal current and power used for the source thresholds.
                if (device_support_struct.psb_negative)
                {
                    //Read OCP sink
                    hex = "00 03 02 39 00 01 54 6E";
                    // The sink current threshold is scaled against the same _NominalCurrent as the
                    // source OCP.
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_detection(GET_OCP_SINK) reply error!");
                    }
                    else
                    {
                        _OCP_sink = get_ushort_to_float_value(rbRecData, _NominalCurrent);
                        _OCP_sink = truncate_unnecessary_decimal(_OCP_sink, GlobalVar.Output_Type.Current, _NominalCurrent);
                    }

                    //Read OPP sink
                    hex = "00 03 02 3A 00 01 A4 6E";
                    // The sink power threshold gets the same 110 % cap as the source OPP.
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_detection(GET_OPP_SINK) reply error!");
                    }
                    else
                    {
                        _OPP_sink = get_ushort_to_float_value(rbRecData, _NominalPower);
                        _OPP_sink = truncate_unnecessary_decimal(_OPP_sink, GlobalVar.Output_Type.Power, _NominalPower);
                        // The sink cap is computed from the same _NominalPower, so it equals the
                        // source cap.
                        _OPP_sink = device_protection_set_max_value_if_exceed(_OPP_sink, GlobalVar.Output_Type.Power);
                    }
                }

                // This return is reached after every optional block, whether or not its replies
                // were valid.
                return true;
            }
            catch
            {
                Debug.WriteLine("### Device ### device_refresh_OXP() exception!");
                // An exception ends the reads here. Thresholds read earlier keep their new values,
                // and later ones keep their old values.
                return false;
            }
        }

        //针对设定限制值过大的处理方式
        private float device_protection_set_max_value_if_exceed(float check_value, GlobalVar.Output_Type type)
        {
            // Returns check_value unchanged for Voltage and Current. For Power it returns at most
            // 110 % of _NominalPower. With a rating of 1500 the cap is 1650, so 1700 becomes 1650
            // and 1600 stays 1600. A _NominalPower of 0 makes the cap 0, so any positive power
            // comes back as 0.
            float limit_value = 0;
            // Starting from the input means that the pass-through cases, an unknown type and an
            // exception all return the value unchanged.
            float result_value = check_value;
            try
            {
                switch (type)
                {
                    case GlobalVar.Output_Type.Voltage:
                    case GlobalVar.Output_Type.Current:
                        break;
                    case GlobalVar.Output_Type.Power:
                        // The rating is multiplied by 110 before dividing by 100, all in float, so
                        // the cap is exact only to float precision.
                        limit_value = _NominalPower * (float)110 / (float)100;
                        if (check_value > limit_value) result_value = limit_value;
                        else result_value = check_value;
                        break;
                    default:
                        Debug.WriteLine("### Device ### device_protection_set_max_value_if_exceed() type Error!");
                        break;
                }

                // The cap is applied only to the returned value; _NominalPower and the caller's
                // fields are not changed here.
                return result_value;
            }
            catch
            {
                Debug.WriteLine("### Device ### device_protection_set_max_value_if_exceed() exception!");
                // Returns the input, or the capped value if it was already set, so a failure here
                // never makes a reading larger.
                return result_value;
            }
        }

        //针对设定限制值过大的处理方式
        private float device_limit_set_max_value_if_exceed(float check_value, GlobalVar.Output_Type type)
        {
            // Same pass-through rules as the protection cap, but power is limited to 102 % of
            // _NominalPower. With a rating of 1500 the cap is 1530, so 1600 becomes 1530 and 1500
            // is kept. A rating of 0 again turns any positive power into 0.
            float limit_value = 0;
            float result_value = check_value;
            try
            {
                switch (type)
                {
                    case GlobalVar.Output_Type.Voltage:
                    case GlobalVar.Output_Type.Current:
                        break;
                    case GlobalVar.Output_Type.Power:
                        // The 102 % cap is tighter than the 110 % protection cap, so a power limit
                        // can never be set as high as a power protection threshold.
                        limit_value = _NominalPower * (float)102 / (float)100;
                        if (check_value > limit_value) result_value = limit_value;
                        else result_value = check_value;
                        break;
                    default:
                        Debug.WriteLine("### Device ### device_limit_set_max_value_if_exceed() type Error!");
                        break;
                }


                // Voltage and current values reach here unchanged, since only the Power case
                // changes result_value.
                return result_value;
            }
            catch
            {
                Debug.WriteLine("### Device ### device_limit_set_max_value_if_exceed() exception!");
                return result_value;
            }
        }

        //针对设备读取限制值
        public void device_read_limit()
        {
            // Reads the adjustable limits into the _Umax, _Imax, _Umin, _Imin, _Pmax and _Rmax
            // fields, plus output 2 and sink variants, using the same scale, round and cap steps
            // as the threshold reads. The method reports nothing to its caller: bad replies and
            // exceptions are only written to the debug output. Which limits are read depends on
            // _ClassID and on the resistance and psb_negative flags.
            byte[] rbPacket = null;
            byte[] rbRecData = null;
            string hex;

            // Demo mode and devices without limit support leave every limit field as it was.
            if (GlobalVar.boolDemoMode) return;
            // Checked after demo mode. Together the two checks mean a limit request is sent only
            // to a real device flagged for limits.
            if (device_support_struct.limit == false) return;            

            try
            {
                //Read U_MAX command
                Thread.Sleep(10);
                // Each limit read starts with a 10 ms pause that blocks the calling thread. At
                // most ten reads happen in one call, so the pauses alone can add about 100 ms.
                hex = "00 03 23 28 00 01 0E 57";
                rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                rbRecData = sendMOBUSCommand(rbPacket);
                if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                {
                    Debug.WriteLine("### Device ### device_read_limit(GET_U_MAX) reply error!");
                }
                else
                {
                    // U_MAX is scaled against _NominalVoltage and rounded, but not capped, because
                    // device_limit_set_max_value_if_exceed is applied only to power.
                    _Umax = get_ushort_to_float_value(rbRecData, _NominalVoltage);
                    _Umax = truncate_unnecessary_decimal(_Umax, GlobalVar.Output_Type.Voltage, _NominalVoltage);
                }

                //Read I_MAX command
                Thread.Sleep(10);
                hex = "00 03 23 2A 00 01 AF 97";
                rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                rbRecData = sendMOBUSCommand(rbPacket);
                if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                {
                    Debug.WriteLine("### Device ### device_read_limit(GET_I_MAX) reply error!");
                }
                else
                {
                    // I_MAX is scaled against _NominalCurrent and rounded.
                    _Imax = get_ushort_to_float_value(rbRecData, _NominalCurrent);
                    _Imax = truncate_unnecessary_decimal(_Imax, GlobalVar.Output_Type.Current, _NominalCurrent);
                }

                //Read U_MAX_OUTPUT2 command
                if (_ClassID == 24)
                {
                    // Only _ClassID 24 reads the output 2 maxima. That class also skips the U_MIN,
                    // I_MIN and P_MAX block below.
                    Thread.Sleep(10);
                    hex = "00 03 23 32 00 01 2F 90";
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_limit(GET_LIMIT_U_MAX_OUTPUT_2) reply error!");
                    }
                    else
                    {
                        // Output 2 voltage shares the output 1 scale and precision.
                        _Umax_output_2 = get_ushort_to_float_value(rbRecData, _NominalVoltage);
                        _Umax_output_2 = truncate_unnecessary_decimal(_Umax_output_2, GlobalVar.Output_Type.Voltage, _NominalVoltage);
                    }

                    //Read I_MAX_OUTPUT2 command
                    Thread.Sleep(10);
                    hex = "00 03 23 34 00 01 CF 91";
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_limit(GET_I_MAX) reply error!");
                    }
                    else
                    {
                        // Output 2 current shares the output 1 scale and precision.
                        _Imax_output_2 = get_ushort_to_float_value(rbRecData, _NominalCurrent);
                        _Imax_output_2 = truncate_unnecessary_decimal(_Imax_output_2, GlobalVar.Output_Type.Current, _NominalCurrent);
                    }

                }

                // Class IDs 24 and 16 are never asked for U_MIN, I_MIN or P_MAX, so those fields
                // keep whatever values they already held for such devices.
                if ((_ClassID != 24) && (_ClassID != 16))
                {
                    //Read U_MIN command
                    Thread.Sleep(10);
                    // U_MIN is read only for classes other than 24 and 16, with the same voltage
                    // scale as U_MAX.
                    hex = "00 03 23 29 00 01 5F 97";
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_limit(GET_U_MIN) reply error!");
                    }
                    else
                    {
                        // The minimum is rounded with the same precision as the maximum, so the
                        // two display with the same number of decimals.
                        _Umin = get_ushort_to_float_value(rbRecData, _NominalVoltage);
                        _Umin = truncate_unnecessary_decimal(_Umin, GlobalVar.Output_Type.Voltage, _NominalVoltage);
                    }

                    //Read I_MIN command
                    Thread.Sleep(10);
                    hex = "00 03 23 2B 00 01 FE 57";
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_limit(GET_I_MIN) reply error!");
                    }
                    else
                    {
                        _Imin = get_ushort_to_float_value(rbRecData, _NominalCurrent);
                        _Imin = truncate_unnecessary_decimal(_Imin, GlobalVar.Output_Type.Current, _NominalCurrent);
                    }

                    //Read P_MAX command
                    Thread.Sleep(10);
                    // P_MAX is the only source limit that is capped.
                    hex = "00 03 23 2C 00 01 4F 96";
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_limit(GET_P_MAX) reply error!");
                    }
                    else
                    {
                        // P_MAX is scaled against _NominalPower, rounded, and then capped below.
                        _Pmax = get_ushort_to_float_value(rbRecData, _NominalPower);
                        _Pmax = truncate_unnecessary_decimal(_Pmax, GlobalVar.Output_Type.Power, _NominalPower);
                        // Power limits use the 102 % cap, not the 110 % cap used for protection.
                        _Pmax = device_limit_set_max_value_if_exceed(_Pmax, GlobalVar.Output_Type.Power);
                    }
                }


                // Resistance limits are scaled against _NominalResistanceMax and rounded with the
                // resistance display precision.
                if (device_support_struct.resistance)
                {
                    //Read R_MAX command
                    Thread.Sleep(10);
                    // R_MAX is read for any class once the resistance flag is set.
                    hex = "00 03 23 2E 00 01 EE 56";
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_limit(GET_R_MAX) reply error!");
                    }
                    else
                    {
                        // The resistance limit is scaled against _NominalResistanceMax instead of
                        // a voltage or current rating.
                        _Rmax = get_ushort_to_float_value(rbRecData, _NominalResistanceMax);
                        _Rmax = truncate_unnecessary_decimal(_Rmax, GlobalVar.Output_Type.Resistance, _NominalResistanceMax);
                    }
                }


                // Sink limits are read only on psb_negative devices. R_MAX_SINK also needs
                // resistance support.
                if (device_support_struct.psb_negative)
                {
                    //Read I_MIN_SINK command
                    Thread.Sleep(10);
                    // I_MIN_SINK is the first of the sink limits that exist only on psb_negative
                    // devices.
                    hex = "00 03 23 31 00 01 DF 90";
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_limit(GET_LIMIT_I_MIN_SINK) reply error!");
                    }
                    else
                    {
                        // The sink minimum uses the same current scale and precision as the source
                        // limits.
                        _Imin_sink = get_ushort_to_float_value(rbRecData, _NominalCurrent);
                        _Imin_sink = truncate_unnecessary_decimal(_Imin_sink, GlobalVar.Output_Type.Current, _NominalCurrent);
                    }

                    //Read I_MAX_SINK command
                    Thread.Sleep(10);
                    // I_MAX_SINK is read next with the same scaling as I_MIN_SINK.
                    hex = "00 03 23 30 00 01 8E 50";
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_limit(GET_LIMIT_I_MAX_SINK) reply error!");
                    }
                    else
                    {
                        _Imax_sink = get_ushort_to_float_value(rbRecData, _NominalCurrent);
                        _Imax_sink = truncate_unnecessary_decimal(_Imax_sink, GlobalVar.Output_Type.Current, _NominalCurrent);
                    }

                    //Read P_MAX_SINK command
                    Thread.Sleep(10);
                    // P_MAX_SINK is the only sink limit that is capped.
                    hex = "00 03 23 2D 00 01 1E 56";
                    rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                    rbRecData = sendMOBUSCommand(rbPacket);
                    if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                    {
                        Debug.WriteLine("### Device ### device_read_limit(GET_LIMIT_P_MAX_SINK) reply error!");
                    }
                    else
                    {
                        _Pmax_sink = get_ushort_to_float_value(rbRecData, _NominalPower);
                        _Pmax_sink = truncate_unnecessary_decimal(_Pmax_sink, GlobalVar.Output_Type.Power, _NominalPower);
                        // Capped at 102 % of _NominalPower, the same value as the source P_MAX
                        // cap.
                        _Pmax_sink = device_limit_set_max_value_if_exceed(_Pmax_sink, GlobalVar.Output_Type.Power);
                    }

                    // R_MAX_SINK needs both flags, so a resistance device without sink support
                    // never reads it.
                    if (device_support_struct.resistance)
                    {
                        //Read R_MAX_SINK command
                        Thread.Sleep(10);
                        // R_MAX_SINK is the last limit read in the method.
                        hex = "00 03 23 2F 00 01 BF 96";
                        rbPacket = GlobalVar.ArabicNumStrToHexValue(hex);
                        rbRecData = sendMOBUSCommand(rbPacket);
                        if ((rbRecData == null) || (rbRecData[1] > 0x10))    //ErrorCode
                        {
                            Debug.WriteLine("### Device ### device_read_limit(GET_LIMIT_R_MAX_SINK) reply error!");
                        }
                        else
                        {
                            // The sink resistance limit is scaled against _NominalResistanceMax,
                            // the same rating as the source R_MAX.
                            _Rmax_sink = get_ushort_to_float_value(rbRecData, _NominalResistanceMax);
                            _Rmax_sink = truncate_unnecessary_decimal(_Rmax_sink, GlobalVar.Output_Type.Resistance, _NominalResistanceMax);
                        }
                    }
                }
            }
            catch
            {
                // An exception skips the remaining limit reads without telling the caller. Fields
                // read before it keep their new values.
                Debug.WriteLine("### Device ### device_read_limit() exception!");
            }

        }

    }
}
