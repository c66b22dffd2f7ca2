/*
 * Base for the device job tests. The constructor makes a temp folder, points USER_PUBLIC_DOC into
 * it, starts a server and connects a fresh device 0 to it; Dispose undoes all of that. WaitFor
 * lets tests poll fields that the jobs' own threads change.
 */
using System;
using System.IO;
using System.Threading;
using Easy_Power;
using Xunit;

namespace Tests.EasyPowerJobs
{
    // A device stand-in on a free loopback port, connected as device 0 the way Program.Main does.
    public abstract class DeviceJobTest : IDisposable
    {
        protected readonly PowerSupply.Server server;
        protected readonly DeviceDetailInfo device;
        protected readonly string folder;

        protected DeviceJobTest()
        {
            folder = Path.Combine(Path.GetTempPath(), "EasyPowerJobs_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Files the jobs write under this path land inside the temp folder and are deleted
            // with it.
            GlobalVar.USER_PUBLIC_DOC = Path.Combine(folder, "doc");
            server = PowerSupply.Server.Start(0);
            GlobalVar.mDeviceInfo = new DeviceInfo();
            device = new DeviceDetailInfo(0);
            GlobalVar.mDeviceInfo.add_device(device);
            Assert.True(device.device_connect("127.0.0.1", server.Port));
        }

        public virtual void Dispose()
        {
            device.device_disconnect();
            server.Dispose();
            // An IOException on delete is swallowed, so a file still held open does not fail the
            // test.
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }

        protected static void WaitFor(Func<bool> done, int seconds)
        {
            // Polls every 50 ms until done or the deadline. The last call to done decides, so a
            // condition met right at the deadline still passes.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end) Thread.Sleep(50);
            Assert.True(done(), "timed out");
        }

        protected ushort Percent(float value, float nominal)
        {
            return GlobalVar.RealValueToPercentValue(value, nominal);
        }
    }
}
