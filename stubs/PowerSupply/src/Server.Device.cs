// Stand-in for the power supply EasyPower talks to: the device's register map, its defaults at
// start and the values that follow from what is stored (actual values, status word, EN50530
// records). Set values, limits, thresholds and measured values are percent values of the nominal
// rating: 0xCCCC (52428) = 100 %. Nominal values are IEEE floats, high word first.
using System;
using System.Collections.Generic;
using System.Text;

namespace PowerSupply
{
    public partial class Server
    {
        public const double Full = 52428;               // 0xCCCC = 100 % of nominal

        // identity
        public const int RegClassId = 0;                // ushort device class
        public const int RegModel = 1;                  // 20 regs, ASCII, zero padded
        public const int RegSerial = 21;                // 20 regs
        public const int RegNominal = 121;              // 6 regs: float U, I, P
        public const int RegNominalResistance = 127;    // 2 regs: float R max
        // control
        public const int CoilOutput = 405;
        public const int CoilResistanceMode = 409;
        public const int RegSetVoltage = 500;
        public const int RegSetCurrent = 501;
        public const int RegSetPower = 502;
        public const int RegSetResistance = 503;
        public const int RegStatus = 505;               // 2 regs, uint32 high word first
        public const int RegActualVoltage = 507;
        public const int RegActualCurrent = 508;
        public const int RegActualPower = 509;
        public const int RegOvp = 550, RegOcp = 553, RegOpp = 556;
        // function generator: PV (Sandia) curve, 4096 currents for equal steps from 0 V to the span
        public const int CoilFunctionGenerator = 850;
        public const int RegCurveSpan = 19999;          // voltage at the last point (Uoc)
        public const int RegCurve = 20000;              // 4096 regs, current per point
        // EN50530 / SAS
        public const int CoilSasStart = 12000;
        public const int CoilRecord = 12018;
        public const int RegSasRunSeconds = 12016;      // 0 = runs until the coil is written off
        public const int RegRecordCount = 12020;        // 2 regs, uint32
        public const int RegRecordIndex = 12022;        // 2 regs, uint32, 1-based, written by the program
        public const int RegRecord = 12024;             // 8 regs: index (uint32), U, I, P, Umpp, Impp, Pmpp

        // status word bits
        public const uint StatusOutput = 2, StatusAlarmOv = 0x10, StatusAlarmOc = 0x20, StatusAlarmOp = 0x40,
            StatusResistanceMode = 0x100;
        // bits 2..3: regulation 0 = CV, 1 = CR, 2 = CP

        public const int TickMs = 100;                  // one EN50530 record per tick

        private uint alarms;
        private int sasTicks;
        private readonly List<ushort[]> records = new List<ushort[]>();

        private void SetDefaults()
        {
            Registers[RegClassId] = 1;
            WriteString(RegModel, 20, "PS 80-120");
            WriteString(RegSerial, 20, "0000012345");
            WriteFloat(RegNominal, 80f);
            WriteFloat(RegNominal + 2, 120f);
            WriteFloat(RegNominal + 4, 5000f);
            WriteFloat(RegNominalResistance, 20f);
            // parallel operation off; the system nominal values are the unit's own
            Array.Copy(Registers, RegNominal, Registers, 0x290, 6);

            Registers[RegSetPower] = 52428;
            Registers[RegSetResistance] = 52428;

            // limits U_MAX, U_MIN, I_MAX, I_MIN, P_MAX, P_MAX sink, R_MAX, R_MAX sink, I_MAX sink, I_MIN sink, outputs 2
            Registers[0x2328] = 53477; Registers[0x232A] = 53477; Registers[0x232C] = 53477; Registers[0x232D] = 53477;
            Registers[0x232E] = 52428; Registers[0x232F] = 52428; Registers[0x2330] = 53477;
            Registers[0x2332] = 53477; Registers[0x2334] = 53477;
            // protection OVP, OCP, OPP, OCP sink, OPP sink, OVP/OCP output 2: 110 %
            foreach (int a in new[] { RegOvp, RegOcp, RegOpp, 0x239, 0x23A, 0x258, 0x25B })
                Registers[a] = 57671;

            // network: external (0x29xx) and internal (0x2Axx) interface
            WriteIp(0x2906, 127, 0, 0, 1); WriteIp(0x2908, 255, 0, 0, 0); WriteIp(0x290A, 127, 0, 0, 254); WriteIp(0x2942, 127, 0, 0, 53);
            WriteString(0x290C, 27, "powersupply"); WriteString(0x2927, 27, "localdomain");
            Registers[0x294D] = 5;
            WriteIp(0x2A47, 127, 0, 0, 2); WriteIp(0x2A49, 255, 0, 0, 0); WriteIp(0x2A4B, 127, 0, 0, 254); WriteIp(0x2A83, 127, 0, 0, 53);
            WriteString(0x2A4D, 27, "powersupply-int"); WriteString(0x2A68, 27, "localdomain");
            Registers[0x2A89] = 5;
        }

        private void SetNetworkPort(int port)
        {
            Registers[0x294C] = (ushort)port;
            Registers[0x2A88] = (ushort)port;
        }

        private void WriteCoil(int addr, bool on)
        {
            if (addr == CoilOutput && on) alarms = 0;
            if (addr == CoilSasStart && on && !Coils[addr])
            {
                records.Clear();
                sasTicks = 0;
            }
            Coils[addr] = on;
        }

        // Fills in what follows from the stored state: actual values, status word, record registers.
        private void Refresh()
        {
            double un = ReadFloat(RegNominal), inom = ReadFloat(RegNominal + 2), pn = ReadFloat(RegNominal + 4);
            double u = 0, i = 0;
            uint mode = 0;
            bool curve = (Coils[CoilFunctionGenerator] || Coils[CoilSasStart]) && Registers[RegCurveSpan] > 0;
            if (Coils[CoilOutput])
            {
                u = Real(Registers[RegSetVoltage], un);
                i = Real(Registers[RegSetCurrent], inom);
                if (curve) i = CurveCurrent(u, un, inom);
                else if (Coils[CoilResistanceMode])
                {
                    double r = Real(Registers[RegSetResistance], ReadFloat(RegNominalResistance));
                    if (r > 0 && u / r < i) { i = u / r; mode = 1; }
                }
                double pset = Real(Registers[RegSetPower], pn);
                if (u * i > pset) { i = u > 0 ? pset / u : 0; mode = 2; }

                if (Registers[RegSetVoltage] > Registers[RegOvp]) alarms |= StatusAlarmOv;
                if (Percent(i, inom) > Registers[RegOcp]) alarms |= StatusAlarmOc;
                if (Percent(u * i, pn) > Registers[RegOpp]) alarms |= StatusAlarmOp;
                if (alarms != 0)
                {
                    Coils[CoilOutput] = false;
                    u = i = 0;
                    mode = 0;
                }
            }
            Registers[RegActualVoltage] = Percent(u, un);
            Registers[RegActualCurrent] = Percent(i, inom);
            Registers[RegActualPower] = Percent(u * i, pn);

            uint status = alarms | (mode << 2);
            if (Coils[CoilOutput]) status |= StatusOutput;
            if (Coils[CoilResistanceMode]) status |= StatusResistanceMode;
            WriteUInt32(RegStatus, status);

            WriteUInt32(RegRecordCount, (uint)records.Count);
            uint index = ((uint)Registers[RegRecordIndex] << 16) | Registers[RegRecordIndex + 1];
            WriteUInt32(RegRecord, index);
            for (int k = 0; k < 6; k++)
                Registers[RegRecord + 2 + k] = index >= 1 && index <= records.Count ? records[(int)index - 1][k] : (ushort)0;
        }

        // Every tick of a running EN50530 test: one record while recording is on; the test ends by
        // itself after its run time, when one is set.
        private void Tick()
        {
            if (stopped || !Coils[CoilSasStart]) return;
            sasTicks++;
            if (Coils[CoilRecord])
            {
                Refresh();
                ushort[] rec = new ushort[6];
                rec[0] = Registers[RegActualVoltage];
                rec[1] = Registers[RegActualCurrent];
                rec[2] = Registers[RegActualPower];
                Mpp(rec);
                records.Add(rec);
            }
            if (Registers[RegSasRunSeconds] > 0 && sasTicks >= Registers[RegSasRunSeconds] * (1000 / TickMs))
                Coils[CoilSasStart] = false;
        }

        private double CurveCurrent(double u, double un, double inom)
        {
            double span = Real(Registers[RegCurveSpan], un);
            int k = (int)Math.Round(u / span * 4095);
            if (k < 0) k = 0;
            if (k > 4095) return 0;
            return Real(Registers[RegCurve + k], inom);
        }

        // Maximum power point of the stored curve into rec[3..5]; zeros when no curve is stored.
        private void Mpp(ushort[] rec)
        {
            double un = ReadFloat(RegNominal), inom = ReadFloat(RegNominal + 2), pn = ReadFloat(RegNominal + 4);
            double span = Real(Registers[RegCurveSpan], un), best = 0, bu = 0, bi = 0;
            for (int k = 0; k < 4096 && span > 0; k++)
            {
                double uk = span * k / 4095, ik = Real(Registers[RegCurve + k], inom);
                if (uk * ik > best) { best = uk * ik; bu = uk; bi = ik; }
            }
            rec[3] = Percent(bu, un);
            rec[4] = Percent(bi, inom);
            rec[5] = Percent(best, pn);
        }

        private static double Real(ushort raw, double nominal)
        {
            return raw * nominal / Full;
        }

        private static ushort Percent(double real, double nominal)
        {
            if (nominal <= 0) return 0;
            double v = Math.Round(real / nominal * Full);
            return (ushort)Math.Max(0, Math.Min(65535, v));
        }

        private float ReadFloat(int addr)
        {
            uint bits = ((uint)Registers[addr] << 16) | Registers[addr + 1];
            return BitConverter.ToSingle(BitConverter.GetBytes(bits), 0);
        }

        private void WriteFloat(int addr, float value)
        {
            WriteUInt32(addr, BitConverter.ToUInt32(BitConverter.GetBytes(value), 0));
        }

        private void WriteUInt32(int addr, uint value)
        {
            Registers[addr] = (ushort)(value >> 16);
            Registers[addr + 1] = (ushort)value;
        }

        private void WriteIp(int addr, byte a, byte b, byte c, byte d)
        {
            Registers[addr] = (ushort)((a << 8) | b);
            Registers[addr + 1] = (ushort)((c << 8) | d);
        }

        private void WriteString(int addr, int regs, string text)
        {
            byte[] b = new byte[regs * 2];
            Encoding.ASCII.GetBytes(text, 0, Math.Min(text.Length, b.Length), b, 0);
            for (int k = 0; k < regs; k++)
                Registers[addr + k] = (ushort)((b[2 * k] << 8) | b[2 * k + 1]);
        }
    }
}
