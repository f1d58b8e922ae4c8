/*
 * Drives the StorageFunctionBasin and StorageFunctionRiver model libraries through the HostRun
 * helpers, checking listed defaults, exact outputs for short input series, and that resumed runs
 * match uninterrupted ones. Most tests write an input series into a fresh temporary directory, run
 * the host with --in and --out options, and compare the parsed outputs to six decimals. River
 * tests also save properties to XML, edit that file's text and load it back. Two tests work
 * directly on the river's property and state classes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CommonMP.HYSSOP.CoreImpl.HSData;
using Example;
using jp.or.talnonix.StorageFunctionRiver;
using Xunit;
using static Tests.HostRun;

namespace Tests
{
    /// <summary>StorageFunctionBasin (storage-function basin) and StorageFunctionRiver (storage-function river).</summary>
    public class StorageFunctionTests
    {
        private const string Basin = "StorageFunctionBasin.dll", River = "StorageFunctionRiver.dll";

        [Fact]
        public void ListsTheBasinModel()
        {
            // Carriage returns are stripped so the expected lines can end in \n whatever line
            // ending the host writes; that \n marks where each value ends, so 10 cannot match
            // inside 100.
            string o = Run(Basin).Replace("\r", "");
            Assert.Contains("kind jp.or.talnonix.StorageFunctionBasin_Model", o);
            Assert.Contains("step time 360\n", o);
            foreach (string p in new[] { "m_dArea | 流域面積[km2] | DOUBLE | 10\n", "m_dK | 定数K | DOUBLE | 30\n", "m_dP | 定数p | DOUBLE | 0.6\n",
                "m_dTl | 遅滞時間Tl[h] | DOUBLE | 0.5\n", "m_dF1 | 一次流出率f1 | DOUBLE | 0.5\n", "m_dRsa | 飽和雨量Rsa[mm] | DOUBLE | 50\n", "m_dQb | 基底流量Qb[m3/s] | DOUBLE | 1\n" })
            {
                Assert.Contains("property " + p, o);
            }
            // The trailing space after each port name stops receive Rainfall from matching inside
            // receive Rainfall.Point.
            foreach (string p in new[] { "receive Rainfall.Point ", "receive Rainfall ", "send Discharge.Point ", "send Discharge " })
            {
                Assert.Contains(p, o);
            }
        }

        [Theory]
        [InlineData("Rainfall.Point")]
        [InlineData("Rainfall")]
        public void ConstantRainRaisesTheBasinDischarge(string port)
        {
            // Both theory cases feed eight values of 10 with --step 3600 and expect the same
            // series, so the two receive ports must give identical results for the same rain.
            string rain = Series(TempDir(), "r.csv", Enumerable.Repeat("10", 8).ToArray());
            double[] q = Item(Run(Basin, "--step", "3600", "--in", port + "=" + rain, "--out", "Discharge.Point"), "Discharge.Point");
            Assert.Equal(new[] { 1.219641, 1.682976, 2.3036, 3.030749, 3.824671, 4.873125, 6.174185, 7.621013 }, q);
        }

        [Fact]
        public void BasinFollowsARainfallSeries()
        {
            string dir = TempDir();
            string[] run = { "--step", "3600", "--in", "Rainfall.Point=" + Series(dir, "r.csv", "10", "20", "0", "0"), "--out", "Discharge.Point" };
            Assert.Equal(new[] { 1.219641, 2.339704, 2.269041, 2.203488 }, Item(Run(Basin, run), "Discharge.Point"));
            // Resuming at step 2 must give the same four values as the uninterrupted run.
            Assert.Equal(new[] { 1.219641, 2.339704, 2.269041, 2.203488 }, Item(Run(Basin, Concat(run, "--resume-at", "2")), "Discharge.Point"));
            // This run omits --step, so for the same first rain of 10 the first discharge is
            // 1.004793 rather than 1.219641.
            string fine = Run(Basin, "--in", "Rainfall.Point=" + Series(dir, "f.csv", "10", "10", "10"), "--out", "Discharge.Point");
            Assert.Equal(new[] { 1.004793, 1.01521, 1.029879 }, Item(fine, "Discharge.Point"));
        }

        [Fact]
        public void BasinTakesOnlyOneReceivePort()
        {
            string rain = Series(TempDir(), "r.csv", "10");
            // Giving both receive ports at once must fail with a host error.
            HostException e = Assert.Throws<HostException>(() => Run(Basin, "--in", "Rainfall.Point=" + rain, "--in", "Rainfall=" + rain, "--out", "Discharge.Point"));
            Assert.Contains("Too many Receive Ports", e.Message);
        }

        [Fact]
        public void ListsTheRiverModelWithItsSegmentTable()
        {
            string o = Run(River).Replace("\r", "");
            Assert.Contains("kind jp.or.talnonix.StorageFunctionRiver_Model", o);
            Assert.Contains("step time 3600\n", o);
            Assert.Contains("property m_lParaNum | 定数の組数 | LONG | 3\n", o);
            Assert.Contains("property m_dTl | 遅滞時間Tl[h] | DOUBLE | 0.5\n", o);
            Assert.Contains("property m_dTlz | 出力の遅れ時間Tlz[h] | DOUBLE | 0.5\n", o);
            // The three rows match m_lParaNum 3 and are listed in this order; the last row's m_dQl
            // of 99999 is the limit a later test edits.
            Assert.Contains("    row m_dSK=28.3 m_dP=0.6 m_dQl=240\n    row m_dSK=19.4 m_dP=0.79 m_dQl=520\n    row m_dSK=4.2 m_dP=0.91 m_dQl=99999\n", o);
            Assert.Contains("initial m_dInitFlow_In | 初期流入量[m3/s] | DOUBLE | 34\n", o);
            Assert.Contains("initial m_dInitFlow_Out | 初期流出量[m3/s] | DOUBLE | 40\n", o);
        }

        [Fact]
        public void RiverRoutesInflowThroughStorage()
        {
            string dir = TempDir();
            string steady = Run(River, "--in", "InFlow_P=" + Series(dir, "s.csv", "34", "34", "34"), "--out", "OutFlow_P");
            // With inflow held at 34, which equals the listed initial inflow, arrays 0 and 2 each
            // repeat their first value at the second step.
            Assert.Equal(new[] { 38.465957, 38.465957, 233.6021 }, Values(steady, "OutFlow_P")[0]);
            Assert.Equal(new[] { 36.509936, 36.509936, 226.781534 }, Values(steady, "OutFlow_P")[2]);
            string[] run = { "--in", "InFlow_P=" + Series(dir, "q.csv", "100", "100", "100", "50", "50"), "--out", "OutFlow_P" };
            Assert.Equal(new[] { 47.195877, 62.605173, 74.54737, 74.695159, 66.707958 }, Item(Run(River, run), "OutFlow_P", 1));
            // With m_dTlz=2 and a 3600 step, the index 0 series is the default run's index 1
            // series shifted two steps later, with its first value 47.195877 held for three steps.
            Assert.Equal(new[] { 47.195877, 47.195877, 47.195877, 62.605173, 74.54737 }, Item(Run(River, Concat(run, "--set", "m_dTlz=2")), "OutFlow_P", 0));
        }

        [Fact]
        public void RiverRunsWithAHandEditedSegmentTable()
        {
            string dir = TempDir(), xml = Path.Combine(dir, "f.xml");
            string[] run = { "--in", "InFlow_P=" + Series(dir, "q.csv", "100", "100"), "--out", "OutFlow_P" };
            Run(River, "--save", xml);
            Assert.Contains("Value=\"28.3\"", File.ReadAllText(xml));
            // The first row's 28.3 is replaced with 20 in the saved text; the line above asserts
            // that 28.3 is present, so the edit cannot silently do nothing.
            File.WriteAllText(xml, File.ReadAllText(xml).Replace("Value=\"28.3\"", "Value=\"20\""));
            Assert.Contains("row m_dSK=20 m_dP=0.6 m_dQl=240", Run(River, "--load", xml));
            // The smaller first-row m_dSK raises the first two outflows from 47.195877 and
            // 62.605173 in the default run to 50.316018 and 71.691457.
            Assert.Equal(new[] { 50.316018, 71.691457 }, Item(Run(River, Concat(run, "--load", xml)), "OutFlow_P", 1));
        }

        [Theory]
        [InlineData("0.5")]
        [InlineData("0")]
        public void RiverOutflowAboveTheLastSegmentLimitUsesTheLastSegment(string tl)
        {
            string dir = TempDir(), xml = Path.Combine(dir, "f.xml");
            Run(River, "--save", xml);
            // Lowering the last row's limit from 99999 to 600 lets a steady inflow of 800 drive
            // the outflow up to that last limit.
            File.WriteAllText(xml, File.ReadAllText(xml).Replace("Value=\"99999\"", "Value=\"600\""));
            string o = Run(River, "--load", xml, "--set", "m_dTl=" + tl, "--in", "InFlow_P=" + Series(dir, "q.csv", "800"), "--out", "OutFlow_P", "--steps", "10");
            // The tenth value must lie between that limit and the inflow, for m_dTl of both 0.5
            // and 0.
            Assert.InRange(Item(o, "OutFlow_P", 1)[9], 600, 800);
        }

        [Fact]
        public void RiverPropertyWithoutASegmentTableIsSavedWithAnEmptyTable()
        {
            StorageFunctionRiverPropertyInfo p = new StorageFunctionRiverPropertyInfo(new HySID("lib"), new HySObjectKind("kind"));
            // The list starts out null and is passed by ref, and the check that follows is that
            // the saved table then has zero rows.
            SortedList<string, object> data = null;
            p.GetInfoSQData(ref data);
            Assert.Equal(0, SavedTableRows(p));
        }

        [Fact]
        public void RiverStateCloneKeepsItsOwnOutflowHistory()
        {
            StorageFunctionRiverCalInfo live = new StorageFunctionRiverCalInfo { m_csLastDataOutTime = new HySTime(0),
                m_hashQout = new SortedList<string, double> { { "2020/01/01 00:00:00", 1 } } };
            StorageFunctionRiverCalInfo saved = (StorageFunctionRiverCalInfo)live.Clone();
            // Adding a key to the live state after cloning must leave the clone with only its
            // original entry, so Clone must not share m_hashQout.
            live.m_hashQout["2020/01/01 01:00:00"] = 2;
            Assert.Single(saved.m_hashQout);
        }

        [Fact]
        public void RiverResumedFromItsStateGivesTheSameOutputs()
        {
            string[] run = { "--in", "InFlow_P=" + Series(TempDir(), "q.csv", "100", "100", "100", "50", "50"), "--out", "OutFlow_P" };
            // Every output array is compared between the plain and resumed runs, not just a single
            // index.
            Assert.Equal(Values(Run(River, run), "OutFlow_P"), Values(Run(River, Concat(run, "--resume-at", "2")), "OutFlow_P"));
        }
    }
}
