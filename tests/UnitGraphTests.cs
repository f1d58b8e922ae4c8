/*
 * Runs the UnitGraph library through the HostRun helpers. It checks the listed ports and defaults,
 * the response to a single rain pulse, and a one-dimensional series run with a changed m_Area. It
 * also checks two setups that must fail, and that saved properties and resumed state reproduce a
 * run.
 */
using System.IO;
using System.Linq;
using Example;
using Xunit;
using static Tests.HostRun;

namespace Tests
{
    /// <summary>UnitGraph, the unit graph.</summary>
    public class UnitGraphTests
    {
        private const string Dll = "UnitGraph.dll";

        [Fact]
        public void ListsTheModelWithItsDefaults()
        {
            string o = Run(Dll);
            Assert.Contains("kind jp.or.talnonix.UnitGraph_Model", o);
            // Only this check ends in \n, so only it needs carriage returns stripped.
            Assert.Contains("property m_Area | 面積[km2] | DOUBLE | 1\n", o.Replace("\r", ""));
            Assert.Contains("property m_RunoffFunc_47 ", o);
            Assert.Contains("step time 3600", o);
            Assert.Contains("receive dre3HuWr (SINGLE_CELL_SERIAL)", o);
            Assert.Contains("receive cRe7ubre (D1_CELL_SERIAL)", o);
            Assert.Contains("send febRe2EF (SINGLE_CELL_SERIAL)", o);
            Assert.Contains("send zawEp2ur (D1_CELL_SERIAL)", o);
        }

        [Fact]
        public void PointRainGivesTheUnitResponse()
        {
            string rain = Series(TempDir(), "rain.csv", "10", "0", "0", "0", "0", "0", "0", "0");
            double[] q = Item(Run(Dll, "--in", "dre3HuWr=" + rain, "--out", "febRe2EF"), "febRe2EF");
            // One pulse of 10 followed by zeros gives 0 at the first step, rises to a peak of
            // 0.340629 at the fourth, then falls.
            Assert.Equal(new[] { 0, 0.221152, 0.316924, 0.340629, 0.325429, 0.291475, 0.250621, 0.209507 }, q);
        }

        [Fact]
        public void OneDimensionalRainIsConvolvedOverTheArea()
        {
            string rain = Series(TempDir(), "rain.csv", "10", "20", "5", "0", "0", "0");
            // Rain of 10, 20 and 5 on the D1_CELL_SERIAL port with m_Area=2 gives a series that
            // rises to 2.330298 at the fifth step.
            double[] q = Item(Run(Dll, "--set", "m_Area=2", "--in", "cRe7ubre=" + rain, "--out", "zawEp2ur"), "zawEp2ur");
            Assert.Equal(new[] { 0, 0.442303, 1.518455, 2.170106, 2.330298, 2.225293 }, q);
        }

        [Fact]
        public void NegativeAreaFailsInitialize()
        {
            string rain = Series(TempDir(), "rain.csv", "10");
            HostException e = Assert.Throws<HostException>(() => Run(Dll, "--set", "m_Area=-1", "--in", "dre3HuWr=" + rain, "--out", "febRe2EF"));
            Assert.StartsWith("Initialize failed", e.Message);
        }

        [Fact]
        public void NoReceivePortIsACheckError()
        {
            // Only an output port is given, so the host must reject the run with a check error.
            HostException e = Assert.Throws<HostException>(() => Run(Dll, "--out", "febRe2EF", "--steps", "2"));
            Assert.Contains("No Receive Port", e.Message);
        }

        [Fact]
        public void SavedPropertiesAndResumedStateGiveTheSameOutputs()
        {
            string dir = TempDir();
            string rain = Series(dir, "rain.csv", "10", "20", "5", "0", "0", "0");
            string xml = Path.Combine(dir, "f.xml");
            string[] run = { "--in", "dre3HuWr=" + rain, "--out", "febRe2EF" };
            // The first run sets m_Area=3 and saves the properties, so the loaded run matches only
            // if the saved area is read back; the third run also resumes at step 3.
            double[] plain = Item(Run(Dll, Concat(run, "--set", "m_Area=3", "--save", xml)), "febRe2EF");
            Assert.Equal(plain, Item(Run(Dll, Concat(run, "--load", xml)), "febRe2EF"));
            Assert.Equal(plain, Item(Run(Dll, Concat(run, "--load", xml, "--resume-at", "3")), "febRe2EF"));
        }
    }
}
