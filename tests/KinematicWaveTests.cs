/*
 * Checks the kinematic-wave river plug-in through the example host: its listing of defaults and
 * ports, how a step rise at the top and a lateral inflow move through the 60 cells, the check
 * errors for bad wiring, and that resuming mid-run gives the same outputs. Values returns one
 * cell's items for each step, and Item picks one of them; going by the units in the BottomOut
 * line, the items are flow, depth and velocity.
 */
using System.Linq;
using Example;
using Xunit;
using static Tests.HostRun;

namespace Tests
{
    /// <summary>KinematicWaveRiver, the kinematic-wave river.</summary>
    public class KinematicWaveTests
    {
        private const string Dll = "KinematicWaveRiver.dll";

        [Fact]
        public void ListsTheModelWithItsDefaults()
        {
            string o = Run(Dll).Replace("\r", "");
            Assert.Contains("kind jp.or.talnonix.KinematicWaveRiver_Model", o);
            Assert.Contains("step time 60\n", o);
            foreach (string p in new[] { "m_lCelNumber | セル数 | LONG | 60\n", "m_dLength | 河道延長[m] | DOUBLE | 100000\n", "m_dWidth | 川幅[m] | DOUBLE | 200\n",
                "m_dSlope | 河床勾配 | DOUBLE | 0.0005\n", "m_dRough | マニングの粗度係数 | DOUBLE | 0.03\n", "m_inLQ | 横流入セル番号 | LONG | 30\n" })
            {
                Assert.Contains("property " + p, o);
            }
            Assert.Contains("initial Q_Initial | 初期流量[m3/s] | DOUBLE | 200\n", o);
            foreach (string p in new[] { "receive TopIn ", "receive Lateral ", "receive TopIn.Point ", "receive Lateral.Point ", "send AllCellOut ", "send BottomOut1D " })
            {
                Assert.Contains(p, o);
            }
            Assert.Contains("send BottomOut (SINGLE_CELL_SERIAL) 下流端流出: 流量[m3/sec], 水深[m], 流速[m/sec]\n", o);
        }

        [Fact]
        public void InflowWaveTravelsDownTheReach()
        {
            string q = Series(TempDir(), "q.csv", "400");
            // AllCellOut:60 asks for all 60 cells; 2000 steps of 60 s make 120,000 s, long enough
            // for the outlet to carry the full 400.
            string o = Run(Dll, "--in", "TopIn.Point=" + q, "--out", "BottomOut", "--out", "AllCellOut:60", "--steps", "2000");
            // At the inlet cell the triple satisfies Q = 200 m × depth × velocity (200 × 1.808006
            // × 1.106191 ≈ 400) and velocity = depth^(2/3) × √0.0005 / 0.03.
            Assert.Equal(new[] { 400, 1.808006, 1.106191 }, Values(o, "AllCellOut", 0)[0]);
            // Cell index 1 climbs from the initial 200 only gradually, to 208.7 and then 217.3,
            // over the first two steps.
            Assert.Equal(new[] { 208.721433, 217.287622 }, Item(o, "AllCellOut", 0, 1).Take(2));
            Assert.Equal(new[] { 1.223782, 1.253674 }, Item(o, "AllCellOut", 1, 1).Take(2));
            // The outlet starts at the initial 200 m3/s, and 200 × 1.192839 × 0.838336 ≈ 200 fits
            // the same relation.
            Assert.Equal(new[] { 200, 1.192839, 0.838336 }, Values(o, "BottomOut")[0]);
            Assert.Equal(new[] { 400, 1.808006, 1.106191 }, Values(o, "BottomOut")[1999]);
        }

        [Fact]
        public void LateralInflowEntersItsCell()
        {
            string dir = TempDir();
            string o = Run(Dll, "--in", "TopIn.Point=" + Series(dir, "q.csv", "200"), "--in", "Lateral.Point=" + Series(dir, "l.csv", "100"),
                "--out", "AllCellOut:60", "--steps", "2");
            double[][] step1 = Enumerable.Range(0, 60).Select(c => Values(o, "AllCellOut", c)[0]).ToArray();
            // After one step only cell index 31 departs from 200, although the listed lateral cell
            // number is 30.
            Assert.Equal(new[] { 31 }, Enumerable.Range(0, 60).Where(c => step1[c][0] != 200));
            Assert.Equal(new[] { 205.055276, 1.210839, 0.846749 }, step1[31]);
            // One step later the disturbance has reached the next cell, index 32.
            Assert.Equal(200.253075, Values(o, "AllCellOut", 32)[1][0]);
        }

        [Fact]
        public void NoReceivePortOrAOneCellAllCellPortIsACheckError()
        {
            // With no --in the model's check rejects the run, and a one-cell request on the
            // all-cell port is rejected as too short.
            HostException e = Assert.Throws<HostException>(() => Run(Dll, "--out", "BottomOut", "--steps", "1"));
            Assert.Contains("No receive data.", e.Message);
            string q = Series(TempDir(), "q.csv", "400");
            e = Assert.Throws<HostException>(() => Run(Dll, "--in", "TopIn.Point=" + q, "--out", "AllCellOut:1", "--steps", "1"));
            Assert.Contains("Cell dimention(D1_CELL_SERIAL) is too short.", e.Message);
        }

        [Fact]
        public void ResumedStateGivesTheSameOutputs()
        {
            string dir = TempDir();
            string[] run = { "--in", "TopIn.Point=" + Series(dir, "q.csv", "400"), "--in", "Lateral.Point=" + Series(dir, "l.csv", "100"),
                "--out", "AllCellOut:60", "--steps", "20" };
            // Resuming at step 10 of 20 must give every cell the same values at every step.
            string plain = Run(Dll, run), resumed = Run(Dll, Concat(run, "--resume-at", "10"));
            for (int c = 0; c < 60; c++)
            {
                Assert.Equal(Values(plain, "AllCellOut", c), Values(resumed, "AllCellOut", c));
            }
        }
    }
}
