/*
 * Checks the quasi-2D steady flow plug-in through the example host, using sample sets that Group
 * copies from tests/data into a project group folder. Props points the five path properties at
 * files in that folder and its work subfolder. The runs feed a downstream level series and
 * per-cell discharges and read the computed levels back per cell and step with Levels. Beyond the
 * printed levels, the tests look at the log and result files written, the effect of river order
 * and of compound sections, and the errors raised for bad or missing input.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using Example;
using Xunit;
using static Tests.HostRun;

namespace Tests
{
    /// <summary>McQuasi2DSteadyFlowModel, quasi-2D steady flow.</summary>
    public class Quasi2DTests
    {
        private const string Dll = "McQuasi2DSteadyFlowModel.dll";

        /// <summary>
        /// All paths are relative to the group folder; WorkingDir=work names the folder Group
        /// creates, where the logs are expected.
        /// </summary>
        private static string[] Props(string g) => new[] { "--group", g, "--set", "WorkingDir=work", "--set", "InputFile1=cross.csv",
            "--set", "InputFile2=through.csv", "--set", "InputFile3=signpost.csv", "--set", "OutputFile=result.csv", "--step", "3600" };

        /// <summary>
        /// Two steps: downstream level 13.0 with 100 in each of three cells, then 12.5 with 80;
        /// three output cells are requested.
        /// </summary>
        private static string[] OneRiver(string g) => Concat(Props(g), "--in", "honsenkaryutansuii=" + Series(g, "h.csv", "13.0", "12.5"),
            "--in", "honshisen00ryuhai=" + Series(g, "q.csv", "100,100,100", "80,80,80"), "--out", "honshisen00suii:3");

        /// <summary>
        /// One array per cell, indexed by step, so h[c][s] is cell c at step s.
        /// </summary>
        private static double[][] Levels(string o, string pattern, int cells) =>
            Enumerable.Range(0, cells).Select(c => Item(o, pattern, 0, c)).ToArray();

        [Fact]
        public void ListsTheModelWithItsPathsAndPorts()
        {
            string o = Run(Dll).Replace("\r", "");
            Assert.Contains("kind McQuasi2DSteadyFlowModel", o);
            foreach (string k in new[] { "WorkingDir", "InputFile1", "InputFile2", "InputFile3", "OutputFile" })
            {
                Assert.Contains("property " + k + " | ", o);
            }
            Assert.Contains("receive honsenkaryutansuii (SINGLE_CELL_SERIAL)", o);
            for (int i = 0; i <= 10; i++)
            {
                Assert.Contains(string.Format("receive honshisen{0:00}ryuhai (D1_CELL_SERIAL)", i), o);
                Assert.Contains(string.Format("send honshisen{0:00}suii (D1_CELL_SERIAL)", i), o);
            }
        }

        [Fact]
        public void OneRiverGivesItsLevelsLogsAndResults()
        {
            string g = Group("004_tiny");
            string o = Run(Dll, OneRiver(g));
            double[][] h = Levels(o, "honshisen00suii", 3);
            // Cell 0 equals the given downstream level; at step 0 the next cells rise by 0.0875
            // and then 0.08125.
            Assert.Equal(new[] { 13, 13.0875, 13.16875 }, h.Select(c => c[0]));
            Assert.Equal(new[] { 12.5, 12.5875, 12.68125 }, h.Select(c => c[1]));
            foreach (string log in new[] { "00_Calc.log", "01_River.csv", "02_Tree.csv", "03_Crosssection_orginal.csv", "04_Crosssection_convert.csv",
                "05_Crosssection_convert.log", "06_Crosssection_block.csv", "07_HARSB.csv", "08_LowerChannel.csv", "09_Input_HQ_case2.csv",
                "10_Output_Calc_case2.csv", "11_Output_Factor_case2.csv" })
            {
                Assert.True(File.Exists(Path.Combine(g, "work", log)), log);
            }
            // One result file per step, named from result.csv with the suffixes _R1_1 and _R1_2.
            Assert.True(File.Exists(Path.Combine(g, "result_R1_1.csv")));
            Assert.True(File.Exists(Path.Combine(g, "result_R1_2.csv")));
            // The log is read as code page 932 (Shift_JIS), and the line after the section heading
            // must hold eight comma-separated fields.
            string header = File.ReadAllLines(Path.Combine(g, "work", "01_River.csv"), System.Text.Encoding.GetEncoding(932))
                .SkipWhile(l => l != "[境界混合係数]").ElementAt(1);
            Assert.Equal(8, header.Split(',').Length);
        }

        [Fact]
        public void RiverOrderInTheFilesDoesNotChangeTheLevels()
        {
            // Runs the same inputs against both sets and keeps the step-0 levels, the main river's
            // three cells then the tributary's two.
            double[][] levels = new[] { "004_two_rivers", "004_two_rivers_tributary_first" }.Select(set =>
            {
                string g = Group(set);
                string o = Run(Dll, Concat(Props(g), "--in", "honsenkaryutansuii=" + Series(g, "h.csv", "13.0"),
                    "--in", "honshisen00ryuhai=" + Series(g, "q.csv", "100,100,100"), "--in", "honshisen01ryuhai=" + Series(g, "t.csv", "30,30"),
                    "--out", "honshisen00suii:3", "--out", "honshisen01suii:2"));
                return Levels(o, "honshisen00suii", 3).Concat(Levels(o, "honshisen01suii", 2)).Select(c => c[0]).ToArray();
            }).ToArray();
            Assert.Equal(new[] { 13, 13.0875, 13.16875, 13.2375, 13.24375 }, levels[0]);
            // Equal arrays show that the order of rivers in the files does not change the levels.
            Assert.Equal(levels[0], levels[1]);
        }

        [Fact]
        public void CompoundSectionSolvesItsBlockVelocities()
        {
            // Floodplain, low-water channel, floodplain: three blocks per section, so the levels rest on the
            // Newton solve of the block velocities (Jacobian rows, tridiagonal sweep, Jacobi pass).
            string g = Group("004_tiny");
            // Overwrites the tiny set's cross sections with the compound ones and keeps the rest
            // of 004_tiny.
            File.Copy(Path.Combine(Dir, "data", "004_compound", "cross.csv"), Path.Combine(g, "cross.csv"), true);
            string o = Run(Dll, Concat(Props(g), "--in", "honsenkaryutansuii=" + Series(g, "h.csv", "13.0"),
                "--in", "honshisen00ryuhai=" + Series(g, "q.csv", "300,300,300"), "--out", "honshisen00suii:3"));
            Assert.Equal(new[] { 13, 13.425, 13.65 }, Levels(o, "honshisen00suii", 3).Select(c => c[0]));
        }

        [Fact]
        public void SupercriticalMouthKeepsItsLevelAndItsSectionValues()
        {
            string g = Group("004_tiny");
            // A single step at level 10.5 with 100 in each cell; only the result file is read, not
            // the printed output.
            Run(Dll, Concat(Props(g), "--in", "honsenkaryutansuii=" + Series(g, "h.csv", "10.5"), "--in", "honshisen00ryuhai=" + Series(g, "q.csv", "100,100,100")));
            // The mouth row is the one starting R1,T1,D0; its expected values agree, since 100 /
            // 10 m2 = 10 m/s and 10 / (20 + 2 × 0.5) = 0.476 for a 20 m wide, 0.5 m deep section.
            string[] mouth = File.ReadAllLines(Path.Combine(g, "result_R1_1.csv"), System.Text.Encoding.GetEncoding(932)).First(l => l.StartsWith("R1,T1,D0,")).Split(',');
            // level, then area, hydraulic radius, width and velocity
            Assert.Equal(new[] { 10.5, 10, 0.476, 20, 10 }, new[] { 4, 15, 16, 17, 18 }.Select(i => double.Parse(mouth[i], CultureInfo.InvariantCulture)));
        }

        [Fact]
        public void CrossSectionWithDescendingXFailsInitialize()
        {
            string g = Group("004_tiny"), cross = Path.Combine(g, "cross.csv");
            // Moves the second point's x from 20 to −1 so x falls across the section; the Replace
            // needs those two lines, separated by \n, in the copied cross.csv.
            File.WriteAllText(cross, File.ReadAllText(cross).Replace("0,10,,0.03\n20,10,,0.03", "0,10,,0.03\n-1,10,,0.03"));
            HostException e = Assert.Throws<HostException>(() => Run(Dll, OneRiver(g)));
            // The error comes from Initialize, not from the property check that refuses a missing
            // file below.
            Assert.StartsWith("Initialize failed", e.Message);
        }

        [Fact]
        public void MissingInputFileIsRefused()
        {
            // The later --set overrides the InputFile1 that Props gives.
            HostException e = Assert.Throws<HostException>(() => Run(Dll, Concat(OneRiver(Group("004_tiny")), "--set", "InputFile1=missing.csv")));
            Assert.StartsWith("the model refused its property", e.Message);
        }

        [Fact]
        public void ResumedStateGivesTheSameLevels()
        {
            string g = Group("004_tiny");
            // Two steps resumed at step 1; all three cells must match at both steps.
            Assert.Equal(Levels(Run(Dll, OneRiver(g)), "honshisen00suii", 3), Levels(Run(Dll, Concat(OneRiver(g), "--resume-at", "1")), "honshisen00suii", 3));
        }
    }
}
