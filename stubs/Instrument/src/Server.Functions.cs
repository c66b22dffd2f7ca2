// Stand-in for the programmable DC source/sink the driver talks to: the PV simulation, the MPP
// tracking and the battery test.
// PV: in ET mode the panel follows irradiation E and temperature T from its standard values:
// Isc = Isc,std * E / 1000 * (1 + alpha % * (T - 25)), Uoc = Uoc,std * (1 + beta % * (T - 25)), and
// the MPP scales with them; in UI mode the MPP is given and Uoc, Isc scale with it. The day trend
// modes walk through the day trend points (dwell times in seconds) from STAT RUN. While the
// simulation runs with recording enabled, a data set is recorded at the start and after every PV
// setting or output change: the working point (the MPP when the output is on, open circuit
// otherwise) and the MPP.
// MPP tracking works on the panel curve through (0, Isc), (Umpp, Pmpp / Umpp) and (Uoc, 0): modes
// 1 to 3 find the MPP, mode 4 measures the user voltages from its start to its end point and
// stores the best one.
// Battery test: static mode discharges with the lowest of BATT:CURR, BATT:POW / U and U / BATT:RES,
// dynamic mode alternates level 1 and 2 for their times (s); U is the battery voltage, taken as
// the voltage setting. The capacity and time stop conditions signal or end the test.
using System;
using System.Collections.Generic;

namespace Instrument
{
    public partial class Server
    {
        // Uoc, Isc, Umpp, Impp of the simulated panel now.
        private double[] Pv()
        {
            string mode = Get("FUNC:PHOT:MOD");
            double e = Number("FUNC:PHOT:IRR"), t = Number("FUNC:PHOT:TEMP"), ocv = Number("FUNC:PHOT:STAN:OCV"), scc = Number("FUNC:PHOT:STAN:SCC"),
                vm = Number("FUNC:PHOT:STAN:MPP:VOLT"), im = Number("FUNC:PHOT:STAN:MPP:CURR");
            double[] point = DayPoint();
            if (point != null && mode == "DayTrendET") { e = point[0]; t = point[1]; }
            if (mode.EndsWith("UI"))
            {
                double umpp = point != null ? point[0] : vm, impp = point != null ? point[1] : im;
                return new[] { Ratio(ocv * umpp, vm), Ratio(scc * impp, im), umpp, impp };
            }
            double isc = scc * e / 1000 * (1 + Number("FUNC:PHOT:FACT:ALPH") / 100 * (t - 25));
            double uoc = e > 0 ? ocv * (1 + Number("FUNC:PHOT:FACT:BETA") / 100 * (t - 25)) : 0;
            return new[] { uoc, isc, Ratio(vm * uoc, ocv), Ratio(im * isc, scc) };
        }

        private static double Ratio(double a, double b)
        {
            return b == 0 ? 0 : a / b;
        }

        private double[] DayPoint()
        {
            if (!Get("FUNC:PHOT:MOD").StartsWith("DayTrend") || Get("FUNC:PHOT:STAT") != "RUN" || dayTrend.Count == 0) return null;
            double elapsed = (DateTime.Now - pvStart).TotalSeconds, end = 0;
            double[] last = null;
            foreach (double[] p in dayTrend.Values)
            {
                last = p;
                end += p[2];
                if (elapsed < end) break;
            }
            return last;
        }

        private void Record()
        {
            if (Get("FUNC:PHOT:REC:ACT") != "Enable") return;
            double[] pv = Pv();
            bool on = Get("OUTP") == "True";
            double u = on ? pv[2] : pv[0], i = on ? pv[3] : 0;
            records.Add(string.Format(CI, "{0},{1} V,{2} A,{3} W,{4}", records.Count + 1, Num(u), Num(i), Num(u * i),
                Triple(new[] { pv[2], pv[3], pv[2] * pv[3] })));
        }

        private bool MppRun()
        {
            double uoc = Number("MPP1"), isc = Number("MPP2"), um = Number("MPP3"), pm = Number("MPP5");
            string mode = Get("MPP0");
            if (mode == "None" || !(uoc > um && um > 0 && pm > 0 && isc > pm / um)) return false;
            double im = pm / um;
            mppResult = new[] { um, im, pm };
            if (mode != "Mpp4")
            {
                mppActual = mppStored = mppResult;
                return true;
            }
            int start = (int)Number("MPP11"), end = (int)Number("MPP12");
            if (start > end) return false;
            mppStored = null;
            for (int lev = start; lev <= end; lev++)
            {
                string v;
                double u = values.TryGetValue("MPP8[" + Num(lev) + "]", out v) ? double.Parse(v, CI) : 0;
                double i = u <= um ? isc - (isc - im) * u / um : u < uoc ? im * (uoc - u) / (uoc - um) : 0;
                mppActual = new[] { u, i, u * i };
                if (mppStored == null || mppActual[2] > mppStored[2]) mppStored = mppActual;
            }
            mppResult = mppStored;
            return true;
        }

        // Charge drawn in the first t seconds of the battery test, in As.
        private double Charge(double t)
        {
            if (Get("BATT:MOD") == "Dynamic")
            {
                double i1 = Pulse(0), i2 = Pulse(1), t1 = Pulse(2), t2 = Pulse(3), period = t1 + t2;
                if (period <= 0) return i1 * t;
                double full = Math.Floor(t / period), r = t - full * period;
                return full * (i1 * t1 + i2 * t2) + (r <= t1 ? i1 * r : i1 * t1 + i2 * (r - t1));
            }
            double u = Number("VOLT"), current = double.MaxValue;
            if (Number("BATT:CURR") > 0) current = Number("BATT:CURR");
            if (Number("BATT:POW") > 0 && u > 0) current = Math.Min(current, Number("BATT:POW") / u);
            if (Number("BATT:RES") > 0) current = Math.Min(current, u / Number("BATT:RES"));
            return current == double.MaxValue ? 0 : current * t;
        }

        private double Pulse(int level)
        {
            string v;
            return values.TryGetValue("BATT:PULS[" + level + "]", out v) ? double.Parse(v, CI) : 0;
        }

        // Seconds until the test has drawn q As (infinite when it never does).
        private double TimeToCharge(double q)
        {
            double lo = 0, hi = 1;
            while (Charge(hi) < q) if ((hi *= 2) > 1e9) return double.PositiveInfinity;
            for (int n = 0; n < 60; n++)
            {
                double mid = (lo + hi) / 2;
                if (Charge(mid) < q) lo = mid; else hi = mid;
            }
            return hi;
        }

        // Moves a running battery test on to now and ends it at its first END stop condition.
        private void BatteryClock()
        {
            if (Get("BATT:STAT") != "RUN") return;
            double elapsed = (DateTime.Now - battStart).TotalSeconds, inf = double.PositiveInfinity;
            string[] hms = Get("BATT:DISC:TIM").Split(':');
            double timeLimit = int.Parse(hms[0]) * 3600 + int.Parse(hms[1]) * 60 + int.Parse(hms[2]);
            double capacityTime = Number("BATT:DISC:CAP") > 0 ? TimeToCharge(Number("BATT:DISC:CAP") * 3600) : inf;
            if (timeLimit == 0) timeLimit = inf;
            string timeAction = Get("BATT:ACT:TIM"), capacityAction = Get("BATT:ACT:CAP"), condition = null;
            double end = inf;
            if (timeAction == "End" && timeLimit < end) { end = timeLimit; condition = "EndTime"; }
            if (capacityAction == "End" && capacityTime < end) { end = capacityTime; condition = "EndAh"; }
            if (Number("VOLT") < Number("BATT:DISC:VOLT")) { end = 0; condition = "Finished"; }
            if (elapsed >= end)
            {
                battSeconds = end;
                battCondition = condition;
                values["BATT:STAT"] = "STOP";
                return;
            }
            battSeconds = elapsed;
            battCondition = capacityAction == "Signal" && elapsed >= capacityTime ? "SignalAh" : timeAction == "Signal" && elapsed >= timeLimit ? "SignalTime" : "Running";
        }
    }
}
