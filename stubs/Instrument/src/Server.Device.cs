// Stand-in for the programmable DC source/sink the driver talks to: the device behind the SCPI
// lines. Settings go through the table in Server.Table.cs: a setting command stores its value and
// the matching query returns it; a value never set reads as its default. Unknown headers and
// malformed or out-of-range values go into the error queue (SYST:ERR? answers "0,\"No error\""
// when it is empty) and set the matching *ESR? bit. Measured values follow from the state: the
// output feeds a fixed 100 ohm load and regulates to the lowest of the voltage, current and power
// settings (in UIR mode the RES setting is the source's internal resistance). Protection and
// detection thresholds act on the measured values, switch the output off when they trip and count
// in the alarm counters. The PV simulation, MPP tracking and battery test work out their readings
// from their settings; the battery test runs in real time from STAT RUN until a stop condition
// whose action is END or until STAT STOP.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Instrument
{
    public partial class Server
    {
        /// <summary>
        /// Every measured value comes from this fixed 100 ohm load, not from anything attached to
        /// the terminals as on a real source.
        /// </summary>
        public const double LoadOhms = 100;

        private const int CV = 0x100, CC = 0x200, CP = 0x400, CR = 0x800;
        private const int OVP = 1, OCP = 2, OPP = 4, OVD = 16, UVD = 32, OCD = 64, UCD = 128, OPD = 256,
            Local = 512, Remote = 1024, OutputOn = 2048, Function = 4096;

        private static readonly CultureInfo CI = CultureInfo.InvariantCulture;

        /// <summary>The reply to *IDN?: manufacturer, model, serial number, firmware.</summary>
        public string Identity { get; private set; }

        private readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private readonly List<string> errors = new List<string>();
        private int esr, operCondition, operEvent, quesCondition, quesEvent, alarms;
        private double measuredU, measuredI, measuredP;
        private TimeSpan clockOffset;
        // PV simulation: recorded data sets (1-based on the instrument) and the day trend
        private readonly List<string> records = new List<string>();
        private readonly SortedDictionary<int, double[]> dayTrend = new SortedDictionary<int, double[]>();
        private DateTime pvStart;
        private bool pvError;
        // MPP tracking: result, actual and stored values (U, I, P)
        private double[] mppResult = new double[3], mppActual = new double[3], mppStored = new double[3];
        // battery test
        private DateTime battStart;
        private double battSeconds;
        private string battCondition;

        private void ResetToDefaults()
        {
            values.Clear();
            values["SYST:COMM:LAN:CONT"] = Port.ToString(CI);
            errors.Clear();
            esr = operEvent = quesEvent = alarms = 0;
            clockOffset = TimeSpan.Zero;
            dayTrend.Clear();
            Rst();
        }

        // *RST: settings back to their defaults; communication, status enable registers, remote
        // lock, user text, alarm counters and the day trend are kept.
        private void Rst()
        {
            foreach (string key in new List<string>(values.Keys))
                if (!(key.StartsWith("SYST:COMM") || key.StartsWith("STAT:") || key.StartsWith("*") || key.StartsWith("SYST:LOCK")
                    || key.StartsWith("SYST:CONF:USER") || key.Contains("ALAR:COUN")))
                    values.Remove(key);
            alarms = 0;
            records.Clear();
            pvError = false;
            mppResult = new double[3]; mppActual = new double[3]; mppStored = new double[3];
            battSeconds = 0;
            battCondition = "Idle";
            UpdateModel();
        }

        /// <summary>Runs one line of commands and returns the answers of its queries (null when there are none).</summary>
        public string Execute(string line)
        {
            List<string> answers = new List<string>();
            foreach (string part in line.Split(';'))
            {
                string p = part.Trim();
                if (p.Length == 0) continue;
                int sp = p.IndexOfAny(new[] { ' ', '\t' });
                string header = sp < 0 ? p : p.Substring(0, sp), args = sp < 0 ? "" : p.Substring(sp + 1).Trim();
                string key = Normalise(header);
                if (key == "INP") key = "OUTP";
                UpdateModel();
                if (header.EndsWith("?"))
                {
                    string a = Query(key);
                    if (a != null) answers.Add(a);
                }
                else
                {
                    Command(key, args);
                    if (Get("FUNC:PHOT:STAT") == "RUN" && (key == "OUTP" || key.StartsWith("FUNC:PHOT:") && key != "FUNC:PHOT:STAT" && !key.StartsWith("FUNC:PHOT:REC")))
                        Record();
                }
            }
            UpdateModel();
            return answers.Count > 0 ? string.Join(";", answers.ToArray()) : null;
        }

        private string Query(string key)
        {
            DateTime now = DateTime.Now + clockOffset;
            double[] pv;
            switch (key)
            {
                case "*IDN": return Identity;
                // This stub answers 0 at once without testing anything, whereas under IEEE 488.2
                // *TST? runs the instrument's self-test before it reports a result.
                case "*TST": return "0";
                case "*ESR": { int r = esr; esr = 0; return r.ToString(CI); }
                case "*STB": return StatusByte().ToString(CI);
                case "SYST:ERR":
                    {
                        if (errors.Count == 0) return "0,\"No error\"";
                        string e = errors[0];
                        errors.RemoveAt(0);
                        return e;
                    }
                case "SYST:ERR:ALL":
                    {
                        string all = errors.Count == 0 ? "0,\"No error\"" : string.Join(",", errors.ToArray());
                        errors.Clear();
                        return all;
                    }
                case "STAT:OPER:COND": return operCondition.ToString(CI);
                case "STAT:OPER": { int r = operEvent; operEvent = 0; return r.ToString(CI); }
                case "STAT:QUES:COND": return quesCondition.ToString(CI);
                case "STAT:QUES": { int r = quesEvent; quesEvent = 0; return r.ToString(CI); }
                case "STAT:SEC:QUES:COND":
                case "STAT:SEC:QUES:EVEN": return "0";
                case "MEAS:VOLT": return Num(measuredU);
                case "MEAS:CURR": return Num(measuredI);
                case "MEAS:POW": return Num(measuredP);
                case "SYST:LOCK:OWN": return Get("SYST:LOCK") == "True" ? "Remote" : "None";
                case "SYST:DAT": return now.ToString("dd,MM,yyyy", CI);
                case "SYST:TIM": return now.ToString("HH,mm,ss", CI);
                case "FUNC:GEN:WAVE:STAT":
                case "FUNC:GEN:MPP:STAT":
                case "BATT:STAT": return Get(key) == "RUN" ? "Running" : "Stopped";
                case "FUNC:PHOT:STAT": return pvError ? "Error" : Get(key) == "RUN" ? "Running" : "Stopped";
                case "BATT:COND": return battCondition;
                case "BATT:TEST":
                    {
                        double ah = Charge(battSeconds) / 3600;
                        long ms = (long)Math.Round(battSeconds * 1000);
                        return string.Format(CI, "{0} Ah, {1} Wh, {2}:{3:00}:{4:00}.{5:000}", Num(ah), Num(ah * Number("VOLT")),
                            ms / 3600000, ms / 60000 % 60, ms / 1000 % 60, ms % 1000);
                    }
                case "FUNC:PHOT:OCV": return Num(Pv()[0]);
                case "FUNC:PHOT:SCC": return Num(Pv()[1]);
                case "FUNC:PHOT:MPP:VOLT": return Num(Pv()[2]);
                case "FUNC:PHOT:MPP:CURR": return Num(Pv()[3]);
                case "FUNC:PHOT:MPP:POW": pv = Pv(); return Num(pv[2] * pv[3]);
                case "FUNC:PHOT:REC:NUMB": return records.Count.ToString(CI);
                case "FUNC:PHOT:REC:DATA":
                    {
                        int n = (int)Number("FUNC:PHOT:REC:IND");
                        if (n >= 1 && n <= records.Count) return records[n - 1];
                        AddError(-222, "Data out of range");
                        return null;
                    }
                case "FUNC:PHOT:DAY:NUMB": return dayTrend.Count.ToString(CI);
                case "FUNC:PHOT:DAY:DATA":
                    {
                        int n = (int)Number("FUNC:PHOT:DAY:IND");
                        double[] d;
                        if (!dayTrend.TryGetValue(n, out d)) d = new double[3];
                        return string.Format(CI, "{0},{1},{2},{3}", n, Num(d[0]), Num(d[1]), Num(d[2]));
                    }
                case "FUNC:GEN:MPP:DATA":
                    {
                        int n = (int)Number("FUNC:GEN:MPP:IND");
                        if (n == 7) return Triple(mppResult);
                        if (n == 9) return Triple(Number("FUNC:GEN:MPP:LEV") == 0 ? mppActual : mppStored);
                        Param mp;
                        if (!Table.TryGetValue("MPP" + n, out mp)) { AddError(-221, "Settings conflict"); return null; }
                        return n == 8 ? Get(mp) + " V" : Get(mp);
                    }
            }
            Param p;
            if (!Table.TryGetValue(key, out p)) { AddError(-113, "Undefined header"); return null; }
            return Get(p);
        }

        private void Command(string key, string args)
        {
            string[] a = args.Split(',');
            switch (key)
            {
                case "*RST": Rst(); return;
                case "*CLS": errors.Clear(); esr = operEvent = quesEvent = 0; return;
                case "SYST:CONF:REST":
                    // warm restart: output off, back to local control, functions stopped
                    values["OUTP"] = "False";
                    values["SYST:LOCK"] = "False";
                    foreach (string run in new[] { "FUNC:GEN:WAVE:STAT", "FUNC:GEN:MPP:STAT", "FUNC:PHOT:STAT", "BATT:STAT" }) values.Remove(run);
                    alarms = 0;
                    battCondition = "Idle";
                    pvError = false;
                    return;
                case "SYST:MS:INIT":
                    if (Get("SYST:MS:ENAB") != "True") { AddError(-221, "Settings conflict"); return; }
                    values["SYST:MS:COND"] = "Init";
                    return;
                case "FUNC:GEN:WAVE:SUB":
                    if (Number("FUNC:GEN:WAVE:STAR") > Number("FUNC:GEN:WAVE:END")) AddError(-221, "Settings conflict");
                    return;
                case "FUNC:GEN:XY:SUB":
                    if (args.ToUpperInvariant() != "FIRS" && args.ToUpperInvariant() != "SEC") AddError(-224, "Illegal parameter value");
                    return;
                case "FUNC:PHOT:DAY":
                case "FUNC:PHOT:REC":
                    if (args.ToUpperInvariant() != "CLE") { AddError(-224, "Illegal parameter value"); return; }
                    if (key == "FUNC:PHOT:DAY") dayTrend.Clear(); else records.Clear();
                    return;
                case "FUNC:PHOT:DAY:DATA":
                    {
                        double[] v = new double[4];
                        for (int i = 0; i < 4; i++)
                            if (a.Length != 4 || !double.TryParse(a[i], NumberStyles.Float, CI, out v[i])) { AddError(-104, "Data type error"); return; }
                        if (v[0] < 0 || v[0] > 99999 || v[3] < 0) { AddError(-222, "Data out of range"); return; }
                        dayTrend[(int)v[0]] = new[] { v[1], v[2], v[3] };
                        return;
                    }
                case "FUNC:GEN:MPP:DATA":
                    {
                        Param mp;
                        if (!Table.TryGetValue("MPP" + (int)Number("FUNC:GEN:MPP:IND"), out mp) || mp.ReadOnly) { AddError(-221, "Settings conflict"); return; }
                        Set(mp, args);
                        return;
                    }
                case "SYST:DAT":
                case "SYST:TIM":
                    {
                        int[] n = new int[3];
                        for (int i = 0; i < 3; i++)
                            if (a.Length != 3 || !int.TryParse(a[i].Trim(), NumberStyles.Integer, CI, out n[i])) { AddError(-104, "Data type error"); return; }
                        DateTime now = DateTime.Now + clockOffset, set;
                        try
                        {
                            set = key == "SYST:DAT" ? new DateTime(n[2], n[1], n[0]) + now.TimeOfDay : now.Date + new TimeSpan(n[0], n[1], n[2]);
                            if (n[0] < 0 || (key == "SYST:TIM" && (n[0] > 23 || n[1] > 59 || n[2] > 59))) throw new ArgumentOutOfRangeException();
                        }
                        catch (ArgumentOutOfRangeException) { AddError(-222, "Data out of range"); return; }
                        clockOffset = set - DateTime.Now;
                        return;
                    }
            }
            Param p;
            if (!Table.TryGetValue(key, out p) || p.ReadOnly) { AddError(-113, "Undefined header"); return; }
            string before = Get(p);
            if (!Set(p, args)) return;
            string after = Get(p);
            if (key == "OUTP" && after == "True") alarms = 0;   // switching on again resets the protection
            if (after == "RUN" && before != "RUN") Started(key);
            if (key == "FUNC:PHOT:STAT" && after == "STOP") pvError = false;
            if (key == "BATT:STAT" && after == "STOP" && before == "RUN")
            {
                battSeconds = (DateTime.Now - battStart).TotalSeconds;
                battCondition = "Finished";
            }
        }

        // A function started with STAT RUN; one that cannot start goes back to STOP.
        private void Started(string key)
        {
            bool ok = true;
            switch (key)
            {
                case "FUNC:GEN:WAVE:STAT":
                    ok = Get("FUNC:GEN:SEL").StartsWith("Arbitrary") && Number("FUNC:GEN:WAVE:STAR") <= Number("FUNC:GEN:WAVE:END");
                    break;
                case "FUNC:GEN:MPP:STAT":
                    ok = MppRun();
                    break;
                case "FUNC:PHOT:STAT":
                    pvStart = DateTime.Now;
                    pvError = !(Number("FUNC:PHOT:STAN:OCV") > Number("FUNC:PHOT:STAN:MPP:VOLT") && Number("FUNC:PHOT:STAN:MPP:VOLT") > 0
                        && Number("FUNC:PHOT:STAN:SCC") > Number("FUNC:PHOT:STAN:MPP:CURR") && Number("FUNC:PHOT:STAN:MPP:CURR") > 0);
                    ok = !pvError;
                    if (ok) Record();
                    break;
                case "BATT:STAT":
                    ok = Get("BATT:MOD") != "Idle";
                    battStart = DateTime.Now;
                    battSeconds = 0;
                    battCondition = ok ? "Running" : "Error";
                    break;
            }
            if (!ok)
            {
                values[key] = "STOP";
                AddError(-221, "Settings conflict");
            }
        }

        // Stores a value after checking it against the row; false (and an error) when it does not fit.
        private bool Set(Param p, string args)
        {
            if (args.Length == 0) { AddError(-109, "Missing parameter"); return false; }
            string v = null, up = args.ToUpperInvariant();
            switch (p.Kind)
            {
                case "f":
                case "i":
                    {
                        double lo = Bound(p.Min, double.MinValue), hi = Bound(p.Max, double.MaxValue), d;
                        if (up == "MIN" || up == "MAX") d = up == "MIN" ? lo : hi;
                        else if (!(p.Kind == "f" ? double.TryParse(args, NumberStyles.Float, CI, out d)
                            : long.TryParse(args, NumberStyles.Integer, CI, out long n) && (d = n) == n))
                        { AddError(-104, "Data type error"); return false; }
                        if (d < lo || d > hi) { AddError(-222, "Data out of range"); return false; }
                        v = Num(d);
                        break;
                    }
                case "b":
                    if (up == "ON" || up == "1" || up == "TRUE") v = "True";
                    else if (up == "OFF" || up == "0" || up == "FALSE") v = "False";
                    break;
                case "e":
                    foreach (string m in p.Members) if (m.ToUpperInvariant() == up) v = m;
                    break;
                case "t":
                    {
                        string[] t = args.Split(':');
                        int h, m = -1, s = -1;
                        if (t.Length == 3 && int.TryParse(t[0], out h) && int.TryParse(t[1], out m) && int.TryParse(t[2], out s)
                            && h >= 0 && m >= 0 && m < 60 && s >= 0 && s < 60)
                            v = string.Format(CI, "{0}:{1:00}:{2:00}", h, m, s);
                        break;
                    }
                default:
                    v = args.Length > 1 && args[0] == '"' && args[args.Length - 1] == '"' ? args.Substring(1, args.Length - 2) : args;
                    break;
            }
            if (v == null) { AddError(-224, "Illegal parameter value"); return false; }
            values[Key(p)] = v;
            return true;
        }

        private string Key(Param p)
        {
            if (p.Selectors.Length == 0) return p.Header;
            return p.Header + "[" + string.Join(",", Array.ConvertAll(p.Selectors, Get)) + "]";
        }

        private string Get(Param p)
        {
            string v;
            return values.TryGetValue(Key(p), out v) ? v : p.Default;
        }

        private string Get(string header)
        {
            return Get(Table[header]);
        }

        private double Number(string header)
        {
            return double.Parse(Get(header), CI);
        }

        private double Bound(string b, double none)
        {
            double d;
            if (b == null) return none;
            return double.TryParse(b, NumberStyles.Float, CI, out d) ? d : Number(Normalise(b));
        }

        private static string Num(double d)
        {
            return d.ToString("0.###############", CI);
        }

        private static string Triple(double[] v)
        {
            return string.Format(CI, "{0} V,{1} A,{2} W", Num(v[0]), Num(v[1]), Num(v[2]));
        }

        private void AddError(int code, string message)
        {
            if (errors.Count >= 20) errors[19] = "-350,\"Queue overflow\"";
            else errors.Add(string.Format(CI, "{0},\"{1}\"", code, message));
            esr |= code <= -400 ? 0x04 : code <= -300 ? 0x08 : code <= -200 ? 0x10 : 0x20;
        }

        private int StatusByte()
        {
            int stb = 0;
            if (errors.Count > 0) stb |= 0x04;
            if ((quesEvent & (int)Number("STAT:QUES:ENAB")) != 0) stb |= 0x08;
            if ((esr & (int)Number("*ESE")) != 0) stb |= 0x20;
            if ((operEvent & (int)Number("STAT:OPER:ENAB")) != 0) stb |= 0x80;
            if ((stb & (int)Number("*SRE")) != 0) stb |= 0x40;
            return stb;
        }

        // Output model, protection, detection, status registers and the battery test clock.
        private void UpdateModel()
        {
            bool on = Get("OUTP") == "True";
            double ri = Get("SYST:CONF:MODE") == "UIR" ? Number("RES") : 0;
            int oper = 0, detect = 0;
            measuredU = measuredI = measuredP = 0;
            if (on)
            {
                double icv = Number("VOLT") / (LoadOhms + ri), icc = Number("CURR"), icp = Math.Sqrt(Number("POW") / LoadOhms);
                measuredI = Math.Min(icv, Math.Min(icc, icp));
                measuredU = measuredI * LoadOhms;
                measuredP = measuredU * measuredI;
                oper = measuredI == icv ? (ri > 0 ? CR : CV) : measuredI == icc ? CC : CP;
                int trip = (measuredU > Number("VOLT:PROT") ? OVP : 0) | (measuredI > Number("CURR:PROT") ? OCP : 0) | (measuredP > Number("POW:PROT") ? OPP : 0);
                detect = Detect("OVD", measuredU > Number("SYST:CONF:OVD"), OVD) | Detect("UVD", measuredU < Number("SYST:CONF:UVD"), UVD)
                    | Detect("OCD", measuredI > Number("SYST:CONF:OCD"), OCD) | Detect("UCD", measuredI < Number("SYST:CONF:UCD"), UCD)
                    | Detect("OPD", measuredP > Number("SYST:CONF:OPD"), OPD);
                foreach (string d in new[] { "OVD", "UVD", "OCD", "UCD", "OPD" })
                    if (Get("SYST:CONF:" + d + ":ACT") == "Alarm") trip |= detect & (d == "OVD" ? OVD : d == "UVD" ? UVD : d == "OCD" ? OCD : d == "UCD" ? UCD : OPD);
                if (trip != 0)
                {
                    if ((trip & OVP) != 0) Count("SYST:ALAR:COUN:OVOL");
                    if ((trip & OCP) != 0) Count("SYST:ALAR:COUN:OCUR");
                    if ((trip & OPP) != 0) Count("SYST:ALAR:COUN:OPOW");
                    alarms |= trip;
                    values["OUTP"] = "False";
                    on = false;
                    oper = detect = 0;
                    measuredU = measuredI = measuredP = 0;
                }
            }
            BatteryClock();
            bool running = Get("FUNC:GEN:WAVE:STAT") == "RUN" || Get("FUNC:GEN:MPP:STAT") == "RUN" || Get("FUNC:PHOT:STAT") == "RUN" || Get("BATT:STAT") == "RUN";
            int ques = alarms | detect | (Get("SYST:LOCK") == "True" ? Remote : Local) | (on ? OutputOn : 0) | (running ? Function : 0);
            operEvent |= oper & ~operCondition;
            quesEvent |= ques & ~quesCondition;
            operCondition = oper;
            quesCondition = ques;
        }

        private int Detect(string name, bool over, int bit)
        {
            return over && Get("SYST:CONF:" + name + ":ACT") != "None" ? bit : 0;
        }

        private void Count(string counter)
        {
            values[counter] = (Number(counter) + 1).ToString(CI);
        }
    }
}
