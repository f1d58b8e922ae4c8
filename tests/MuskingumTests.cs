/*
 * Checks the Muskingum routing plug-in through the example host. It covers the default listing and
 * port names, the outflow and state sent for a three-step inflow, the check error when nothing is
 * received, and that a resumed run gives the same state.
 */
using Example;
using Xunit;
using static Tests.HostRun;

namespace Tests
{
    /// <summary>MuskingumModel, Muskingum routing.</summary>
    public class MuskingumTests
    {
        private const string Dll = "MuskingumModel.dll";

        [Fact]
        public void ListsTheModelWithItsDefaults()
        {
            string o = Run(Dll).Replace("\r", "");
            Assert.Contains("kind jp.or.talnonix.MuskingumModel_Model", o);
            Assert.Contains("property m_CoefK | 係数K[h] | DOUBLE | 1\n", o);
            Assert.Contains("property m_CoefX | 係数X | DOUBLE | 0.2\n", o);
            Assert.Contains("initial m_InitStorage | 初期貯留量[m3/s・h] | DOUBLE | 0\n", o);
            Assert.Contains("step time 3600", o);
            foreach (string p in new[] { "receive dre3HuWr", "receive cRe7ubre", "send febRe2EF", "send zawEp2ur", "send c7puKusw" })
            {
                Assert.Contains(p, o);
            }
        }

        [Fact]
        public void RoutesInflowAndReportsItsState()
        {
            string inflow = Series(TempDir(), "q.csv", "10", "20", "30");
            string o = Run(Dll, "--in", "dre3HuWr=" + inflow, "--out", "febRe2EF", "--out", "c7puKusw:3");
            // Starting from zero: 10 × 0.6/2.6 = 2.307692, then 20 × 0.6/2.6 + 10 × 1.4/2.6 +
            // 2.307692 × 0.6/2.6 = 10.532544, the Muskingum coefficients for K = 1 h, X = 0.2 and
            // a one-hour step.
            Assert.Equal(new[] { 2.307692, 10.532544, 20.122895 }, Item(o, "febRe2EF"));
            // c7puKusw:3 gives three cells of one item: cell 0 repeats the outflow, cell 1 the
            // inflow.
            Assert.Equal(Item(o, "febRe2EF"), Item(o, "c7puKusw", 0, 0));
            Assert.Equal(new[] { 10.0, 20, 30 }, Item(o, "c7puKusw", 0, 1));
            // Cell 2 is K(X·I + (1 − X)·O): 0.2 × 10 + 0.8 × 2.307692 = 3.846154.
            Assert.Equal(new[] { 3.846154, 12.426036, 22.098316 }, Item(o, "c7puKusw", 0, 2));
        }

        [Fact]
        public void NoReceivePortIsACheckError()
        {
            HostException e = Assert.Throws<HostException>(() => Run(Dll, "--out", "febRe2EF", "--steps", "1"));
            Assert.Contains("No Receive Port", e.Message);
        }

        [Fact]
        public void ResumedStateGivesTheSameOutputs()
        {
            string inflow = Series(TempDir(), "q.csv", "10", "20", "30", "5");
            string[] run = { "--in", "dre3HuWr=" + inflow, "--out", "c7puKusw:3" };
            // Compares the storage cell over all four steps, resuming after step 1.
            Assert.Equal(Values(Run(Dll, run), "c7puKusw", 2), Values(Run(Dll, Concat(run, "--resume-at", "1")), "c7puKusw", 2));
        }
    }
}
