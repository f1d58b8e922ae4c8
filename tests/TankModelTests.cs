/*
 * Runs the TankModel library through the HostRun helpers. It checks the listing, the first-step
 * values of the discharge and of fourteen output columns under steady rain, and how an evaporation
 * series changes the depths. It also checks that resuming at step 2 reproduces every column.
 */
using System.Linq;
using Xunit;
using static Tests.HostRun;

namespace Tests
{
    /// <summary>TankModel, the four-stage tank model.</summary>
    public class TankModelTests
    {
        private const string Dll = "TankModel.dll";

        [Fact]
        public void ListsTheModelWithItsDefaults()
        {
            string o = Run(Dll).Replace("\r", "");
            Assert.Contains("kind jp.or.talnonix.TankModel_Model", o);
            Assert.Contains("step time 360\n", o);
            // Thirteen property lines begin with m_L, m_V or m_Area after the two-space indent the
            // listing uses.
            Assert.Equal(13, o.Split('\n').Count(l => l.StartsWith("  property m_L") || l.StartsWith("  property m_V") || l.StartsWith("  property m_Area")));
            Assert.Contains("initial m_InitDepth1 | 第１号タンクの初期水深 | DOUBLE | 5\n", o);
            Assert.Contains("initial m_InitDepth4 | 第４号タンクの初期水深 | DOUBLE | 500\n", o);
            Assert.Contains("receive V5KEfuxu (SINGLE_CELL_SERIAL) 蒸発量（mm/h）: 蒸発量[mm/h]\n", o);
        }

        [Fact]
        public void RainFillsTheTanksAndDrainsThem()
        {
            string rain = Series(TempDir(), "r.csv", "10", "10", "10", "10");
            string o = Run(Dll, "--in", "dre3HuWr=" + rain, "--out", "febRe2EF", "--out", "WrUwe3uv:14");
            Assert.Equal(new[] { 0.067708, 0.067698, 0.067689, 0.067681 }, Item(o, "febRe2EF"));
            // Each of the 14 columns requested by WrUwe3uv:14 is read at its first step, and the
            // first column equals the febRe2EF value 0.067708.
            Assert.Equal(new[] { 0.067708, 0.24375, 0, 0, 0, 0.18125, 0.0625, 0.05, 0.041667, 0.1875, 6, 10, 150, 500 },
                Enumerable.Range(0, 14).Select(c => Item(o, "WrUwe3uv", 0, c)[0]));
        }

        [Fact]
        public void EvaporationLowersTheDepths()
        {
            string dir = TempDir();
            string[] run = { "--in", "dre3HuWr=" + Series(dir, "r.csv", "10", "10"), "--out", "F7uCewer:4" };
            string wet = Run(Dll, run), dry = Run(Dll, Concat(run, "--in", "V5KEfuxu=" + Series(dir, "e.csv", "1", "1")));
            Assert.Equal(new[] { 6.0, 6.995 }, Item(wet, "F7uCewer"));
            // An evaporation series of 1 lowers the first value by 0.1, from 6.0 to 5.9, and the
            // second by about 0.2.
            Assert.Equal(new[] { 5.9, 6.795083 }, Item(dry, "F7uCewer"));
        }

        [Fact]
        public void ResumedStateGivesTheSameOutputs()
        {
            string[] run = { "--in", "dre3HuWr=" + Series(TempDir(), "r.csv", "10", "10", "0", "0"), "--out", "WrUwe3uv:14" };
            string plain = Run(Dll, run), resumed = Run(Dll, Concat(run, "--resume-at", "2"));
            for (int c = 0; c < 14; c++)
            {
                Assert.Equal(Values(plain, "WrUwe3uv", c), Values(resumed, "WrUwe3uv", c));
            }
        }
    }
}
