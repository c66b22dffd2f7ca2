// Stand-in for the programmable DC source/sink the driver talks to: the table of its settings.
// Each row is "HEADER|kind|default|min|max|selectors" with the header in the short form the driver
// sends. Kinds: f number, i integer, b boolean (ON/OFF/1/0/TRUE/FALSE, read back as True/False),
// s text, t time hh:mm:ss, e:A,B,.. one of the names (read back as written in the row); a leading
// '!' makes the row read-only. min and max are numbers or the header of another row, and a number
// row also takes MIN and MAX. A row with selectors keeps one value per value of those headers
// (tables: sequence points 0 to 99 of 8 values each, XY points, pulse levels). The rating is that of a PSB 10080-1000:
// 80 V, 1000 A, 30 kW.
using System;
using System.Collections.Generic;

namespace Instrument
{
    public partial class Server
    {
        public const string DefaultIdentity = "DradaVio,PSB 10080-1000,2400000001,V1.0 KE:1.0 HMI:1.0";

        private const string Actions = "e:None,Signal,Warning,Alarm";
        private const string Speeds = "e:Auto,HalfDuplex10MBit,FullDuplex10MBit,HalfDuplex100MBit,FullDuplex100MBit";

        private static readonly string[] Rows =
        {
            // status and system
            "*ESE|i|0|0|255", "*SRE|i|0|0|255",
            "STAT:OPER:ENAB|i|0|0|65535", "STAT:QUES:ENAB|i|0|0|65535", "STAT:SEC:QUES:ENAB|i|0|0|65535",
            "SYST:LOCK|b|False", "SYST:DEV:CLA|!i|33", "SYST:CONF:MODE|e:UIP,UIR", "SYST:CONF:USER:TEXT|s|",
            "SYST:NOM:VOLT|!f|80", "SYST:NOM:CURR|!f|1000", "SYST:NOM:POW|!f|30000",
            "SYST:NOM:RES:MIN|!f|0", "SYST:NOM:RES:MAX|!f|4",
            // output, set values, limits, protection
            "OUTP|b|False",
            "VOLT|f|0|VOLT:LIM:LOW|VOLT:LIM:HIGH", "CURR|f|0|CURR:LIM:LOW|CURR:LIM:HIGH",
            "POW|f|30000|0|POW:LIM:HIGH", "RES|f|0|SYST:NOM:RES:MIN|RES:LIM:HIGH",
            "VOLT:LIM:HIGH|f|80|VOLT:LIM:LOW|80", "VOLT:LIM:LOW|f|0|0|VOLT:LIM:HIGH",
            "CURR:LIM:HIGH|f|1000|CURR:LIM:LOW|1000", "CURR:LIM:LOW|f|0|0|CURR:LIM:HIGH",
            "POW:LIM:HIGH|f|30000|0|30000", "RES:LIM:HIGH|f|4|0|4",
            "VOLT:PROT|f|88|0|88", "CURR:PROT|f|1100|0|1100", "POW:PROT|f|33000|0|33000",
            "SYST:CONF:OVD|f|80|0|80", "SYST:CONF:UVD|f|0|0|80", "SYST:CONF:OCD|f|1000|0|1000",
            "SYST:CONF:UCD|f|0|0|1000", "SYST:CONF:OPD|f|30000|0|30000",
            "SYST:CONF:OVD:ACT|" + Actions, "SYST:CONF:UVD:ACT|" + Actions, "SYST:CONF:OCD:ACT|" + Actions,
            "SYST:CONF:UCD:ACT|" + Actions, "SYST:CONF:OPD:ACT|" + Actions,
            "SYST:CONF:OUTP:REST|e:Off,Auto", "POW:STAG:AFT:REM|e:Off,Auto",
            "SYST:ALAR:ACT:PFA|e:Off,Auto", "SYST:ALAR:ACT:OTEM|e:Off,Auto",
            // sink
            "SINK:CURR|f|0|SINK:CURR:LIM:LOW|SINK:CURR:LIM:HIGH", "SINK:POW|f|30000|0|SINK:POW:LIM:HIGH",
            "SINK:RES|f|4|SYST:NOM:RES:MIN|SINK:RES:LIM:HIGH",
            "SINK:CURR:LIM:HIGH|f|1000|SINK:CURR:LIM:LOW|1000", "SINK:CURR:LIM:LOW|f|0|0|SINK:CURR:LIM:HIGH",
            "SINK:POW:LIM:HIGH|f|30000|0|30000", "SINK:RES:LIM:HIGH|f|4|0|4",
            "SINK:CURR:PROT|f|1100|0|1100", "SINK:POW:PROT|f|33000|0|33000",
            "SYST:SINK:CONF:OCD|f|1000|0|1000", "SYST:SINK:CONF:UCD|f|0|0|1000", "SYST:SINK:CONF:OPD|f|30000|0|30000",
            "SYST:SINK:CONF:OCD:ACT|" + Actions, "SYST:SINK:CONF:UCD:ACT|" + Actions, "SYST:SINK:CONF:OPD:ACT|" + Actions,
            // alarm counters (counted by the output model)
            "SYST:ALAR:COUN:OVOL|!i|0", "SYST:ALAR:COUN:OCUR|!i|0", "SYST:ALAR:COUN:OPOW|!i|0",
            "SYST:ALAR:COUN:OTEM|!i|0", "SYST:ALAR:COUN:PFA|!i|0", "SYST:ALAR:COUN:FLO|!i|0",
            "SYST:ALAR:COUN:SHAR|!i|0", "SYST:SINK:ALAR:COUN:OCUR|!i|0", "SYST:SINK:ALAR:COUN:OPOW|!i|0",
            // analog interface
            "SYST:CONF:ANA:REMSB:ACT|e:Off,Auto", "SYST:CONF:ANA:REMSB:LEV|e:Normal,Inverted",
            "SYST:CONF:ANA:REF|e:Volt10,Volt5", "SYST:CONF:ANA:PIN6|e:All,OT,PF",
            "SYST:CONF:ANA:PIN14|e:Ovp,Ocp,Opp,OvpOcp,OvpOpp,OcpOpp,All", "SYST:CONF:ANA:PIN15|e:Cont,Pow",
            "SYST:CONF:ANA:MON|e:Default,El,Ps,ELPS,PSEL,Combination",
            // master-slave
            "SYST:MS:ENAB|b|False", "SYST:MS:ADDR|i|0|0|64", "SYST:MS:LINK|e:Master,Slave",
            "SYST:SHAR:LINK|e:Master,Slave", "SYST:MS:BIAS|e:Off,On", "SYST:MS:TERM|e:Off,On",
            "SYST:MS:COND|!e:NoInit,Init", "SYST:MS:UNIT|!i|1",
            "SYST:MS:NOM:VOLT|!f|80", "SYST:MS:NOM:CURR|!f|1000", "SYST:MS:NOM:POW|!f|30000",
            // communication
            "SYST:COMM:INT:CODE|!s|Ethernet1P", "SYST:COMM:INT:TYPE|!s|Ethernet 1 Port",
            "SYST:COMM:INT:SER|!s|2400000101", "SYST:COMM:INT:BAUD|i|115200|2400|115200",
            "SYST:COMM:INT:ADDR|i|5|0|125", "SYST:COMM:TIMEOUT|i|5|5|65535",
            "SYST:COMM:PROT:SCP|e:ENABLE,DISABLE", "SYST:COMM:PROT:MODB|e:ENABLE,DISABLE",
            "SYST:COMM:CAN:FORM|e:Base,Extended", "SYST:COMM:CAN:DLC|e:Auto,Fill", "SYST:COMM:CAN:TERM|b|False",
            "SYST:COMM:CAN:NOD|i|0|0|536870911", "SYST:COMM:CAN:BRO|i|0|0|536870911",
            "SYST:COMM:CAN:READ:NOD|i|0|0|536870911", "SYST:COMM:CAN:READ:ACT|i|0|0|5000",
            "SYST:COMM:CAN:READ:SETS|i|0|0|5000", "SYST:COMM:CAN:READ:STAT|i|0|0|5000",
            "SYST:COMM:CAN:READ:ALIM|i|0|0|5000", "SYST:COMM:CAN:READ:BLIM|i|0|0|5000",
            "SYST:COMM:CAN:READ:BSET|i|0|0|5000", "SYST:COMM:CAN:READ:CLIM|i|0|0|5000",
            "SYST:COMM:LAN:DHCP|b|True", "SYST:COMM:LAN:ADDR|s|0.0.0.0", "SYST:COMM:LAN:SMAS|s|255.255.255.0",
            "SYST:COMM:LAN:GATE|s|0.0.0.0", "SYST:COMM:LAN:DNS1|s|0.0.0.0", "SYST:COMM:LAN:DNS2|s|0.0.0.0",
            "SYST:COMM:LAN:DOM|s|local", "SYST:COMM:LAN:HOST|s|psb10080", "SYST:COMM:LAN:MAC|!s|00-00-00-00-00-01",
            "SYST:COMM:LAN:CONT|i|5025|1|65535", "SYST:COMM:LAN:KEEP|b|True", "SYST:COMM:LAN:TIM|i|5|5|65535",
            "SYST:COMM:LAN:IND|i|1|1|2", "SYST:COMM:LAN:1SPE|" + Speeds, "SYST:COMM:LAN:2SPE|" + Speeds,
            "SYST:COMM:PROF:ID|!s|0", "SYST:COMM:PROF:DATE|s|", "SYST:COMM:PROF:DESC|s|",
            "SYST:COMM:PROF:FTAG|s|", "SYST:COMM:PROF:LTAG|s|", "SYST:COMM:PROF:NAME|s|",
            // function generator: selection, arbitrary sequences (99 points of 8 values), XY tables
            "FUNC:GEN:SEL|e:None,ArbitraryVoltage,ArbitraryCurrent,UI,IU,PV,FC,IUPS,IUEL,PVA,PVB",
            "FUNC:GEN:WAVE:STAR|i|0|0|99", "FUNC:GEN:WAVE:END|i|0|0|99", "FUNC:GEN:WAVE:NUM|i|1|-1|10000",
            "FUNC:GEN:WAVE:LEV|i|0|0|99", "FUNC:GEN:WAVE:IND|i|0|0|7",
            "FUNC:GEN:WAVE:DATA|f|0|-1000000000|1000000000|FUNC:GEN:WAVE:LEV,FUNC:GEN:WAVE:IND",
            "FUNC:GEN:WAVE:STAT|e:STOP,RUN",
            "FUNC:GEN:XY:LEV|i|0|0|4095", "FUNC:GEN:XY:DATA|f|0|0|100000|FUNC:GEN:XY:LEV",
            "FUNC:GEN:XY:SEC:LEV|i|0|0|4095", "FUNC:GEN:XY:SEC:DATA|f|0|0|100000|FUNC:GEN:XY:SEC:LEV",
            // MPP tracking: FUNC:GEN:MPP:DATA reads or writes row MPPn, n = IND (0 mode, 1 Uoc, 2 Isc,
            // 3 Umpp, 5 Pmpp, 6 delta P, 8 MPP4 voltage of point LEV, 10 interval, 11 to 13 MPP4
            // start, end, repetitions); IND 7 reads the result and IND 9 the actual (LEV 0) or stored
            // (LEV 1) values
            "FUNC:GEN:MPP:IND|i|0|0|13", "FUNC:GEN:MPP:LEV|i|0|0|99", "FUNC:GEN:MPP:STAT|e:STOP,RUN",
            "MPP0|e:None,Mpp1,Mpp2,Mpp3,Mpp4,Ui", "MPP1|f|0|0|80", "MPP2|f|0|0|1000", "MPP3|f|0|0|80",
            "MPP5|f|0|0|30000", "MPP6|f|0|0|30000", "MPP8|f|0|0|80|FUNC:GEN:MPP:LEV",
            "MPP10|i|5|1|10000", "MPP11|i|1|0|99", "MPP12|i|1|0|99", "MPP13|i|0|0|65535",
            // PV simulation
            "FUNC:PHOT:MOD|e:ET,UI,DayTrendET,DayTrendUI", "FUNC:PHOT:TECH|e:Manual,Csi,ThinFilm",
            "FUNC:PHOT:IMOD|e:Mpp,Ulik", "FUNC:PHOT:IRR|f|1000|0|1500", "FUNC:PHOT:TEMP|f|25|-40|80",
            "FUNC:PHOT:STAN:OCV|f|45|0|80", "FUNC:PHOT:STAN:SCC|f|10|0|1000",
            "FUNC:PHOT:STAN:MPP:VOLT|f|36|0|80", "FUNC:PHOT:STAN:MPP:CURR|f|9|0|1000",
            "FUNC:PHOT:FACT:ALPH|f|0.05|-1|1", "FUNC:PHOT:FACT:BETA|f|-0.3|-1|1",
            "FUNC:PHOT:FACT:FFU|f|0.8|0|1", "FUNC:PHOT:FACT:FFI|f|0.9|0|1",
            "FUNC:PHOT:FACT:CU|f|0.08593|0|1", "FUNC:PHOT:FACT:CR|f|0.000109|0|1", "FUNC:PHOT:FACT:CG|f|0.002514|0|1",
            "FUNC:PHOT:STAT|e:STOP,RUN", "FUNC:PHOT:REC:ACT|e:Disable,Enable", "FUNC:PHOT:REC:IND|i|1|1|1000000",
            "FUNC:PHOT:DAY:MOD|e:ReadOnly,ReadWrite,WriteOnly", "FUNC:PHOT:DAY:INT|b|True",
            "FUNC:PHOT:DAY:IND|i|0|0|99999",
            // battery test
            "BATT:MOD|e:Idle,Static,Dynamic", "BATT:CURR|f|0|0|1000", "BATT:POW|f|0|0|30000", "BATT:RES|f|0|0|4",
            "BATT:DISC:VOLT|f|0|0|80", "BATT:DISC:CAP|f|0|0|99999", "BATT:DISC:TIM|t|0:00:00",
            "BATT:ACT:CAP|e:None,Signal,End", "BATT:ACT:TIM|e:None,Signal,End",
            "BATT:IND|i|0|0|3", "BATT:PULS|f|0|0|100000|BATT:IND", "BATT:STAT|e:STOP,RUN",
        };

        private class Param
        {
            public string Header, Kind, Default, Min, Max;
            public string[] Members, Selectors;
            public bool ReadOnly;
        }

        private static readonly Dictionary<string, Param> Table = BuildTable();

        private static Dictionary<string, Param> BuildTable()
        {
            Dictionary<string, Param> t = new Dictionary<string, Param>();
            foreach (string row in Rows)
            {
                string[] f = row.Split('|');
                Param p = new Param { Header = Normalise(f[0]), Kind = f[1] };
                if (p.Kind.StartsWith("!")) { p.ReadOnly = true; p.Kind = p.Kind.Substring(1); }
                if (p.Kind.StartsWith("e:"))
                {
                    p.Members = p.Kind.Substring(2).Split(',');
                    p.Kind = "e";
                }
                p.Default = f.Length > 2 ? f[2] : p.Members[0];
                p.Min = f.Length > 3 ? f[3] : null;
                p.Max = f.Length > 4 ? f[4] : null;
                p.Selectors = f.Length > 5 ? Array.ConvertAll(f[5].Split(','), Normalise) : new string[0];
                t.Add(p.Header, p);
            }
            return t;
        }

        // Upper case, no leading ':' or SOUR node, and every node in its short form: a keyword
        // longer than four letters keeps four (three when the fourth is a vowel) and its number.
        public static string Normalise(string header)
        {
            string[] nodes = header.Trim().TrimStart(':').TrimEnd('?').ToUpperInvariant().Split(':');
            List<string> r = new List<string>();
            foreach (string node in nodes)
            {
                int n = 0;
                while (n < node.Length && char.IsLetter(node[n])) n++;
                string word = node.Substring(0, n), number = node.Substring(n);
                if (word.Length > 4) word = "AEIOU".IndexOf(word[3]) >= 0 ? word.Substring(0, 3) : word.Substring(0, 4);
                if (r.Count == 0 && (word == "SOUR" || word == "SOU") && nodes.Length > 1) continue;
                r.Add(word + number);
            }
            return string.Join(":", r.ToArray());
        }
    }
}
