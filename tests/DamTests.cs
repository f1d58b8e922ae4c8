/*
 * Checks the two dam plug-ins end to end through the example host. Most tests write the dam's H-V
 * and H-Q tables into a fresh project group folder and run the host with an inflow series and the
 * output ports they want. They then read the printed lines back as per-step numbers with Item, or
 * catch the HostException that a refused property raises. The expected figures follow from linear
 * interpolation in those tables and the listed step times, as traced at the asserts below.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CommonMP.HYSSOP.CoreImpl.HSData;
using Example;
using jp.or.talnonix.DamNoGateDischarging;
using Xunit;
using static Tests.HostRun;

namespace Tests
{
    /// <summary>DamConstantRateDischarging (constant-rate control) and DamNoGateDischarging (no gates), the dam parts.</summary>
    public class DamTests
    {
        /// <summary>
        /// Both names resolve against the test output folder, where Run looks for plug-ins.
        /// </summary>
        private const string Dll1 = "DamConstantRateDischarging.dll", Dll2 = "DamNoGateDischarging.dll";

        /// <summary>A project group folder with 001's H-V table.</summary>
        private static string Group1()
        {
            string d = TempDir();
            // Five H,V rows follow two heading lines; with the initial stage of 107, interpolating
            // between 100 and 110 gives 0.7 × 1,000,000 = 700,000 m3, the first storage expected
            // below.
            Series(d, "HVTable.csv", "HV,5", "H,V", "100,0", "110,1000000", "120,3000000", "130,6000000", "160,12000000");
            return d;
        }

        /// <summary>A project group folder with 002's H-V and H-Q tables.</summary>
        private static string Group2()
        {
            string d = TempDir();
            // The name differs in case from Group1's HVTable.csv and matches the listed default
            // HVtable.csv, which counts on a case-sensitive file system.
            Series(d, "HVtable.csv", "HV,4", "H,V", "95,0", "100,1000000", "105,3000000", "110,6000000");
            // Only HQtable01 gives a nonzero discharge (50 at stage 100, 150 at 110); tables 02
            // and 03 are zero at both ends.
            Series(d, "HQtable01.csv", "HQ,3", "95,0", "100,50", "110,150");
            Series(d, "HQtable02.csv", "HQ,2", "95,0", "110,0");
            Series(d, "HQtable03.csv", "HQ,2", "95,0", "110,0");
            return d;
        }

        /// <summary>
        /// Six steps of inflow rising to 600 and falling back to 200; all three dam outputs are
        /// requested so one run checks flow, stage and storage together.
        /// </summary>
        private static string[] Run1(string g) =>
            new[] { "--group", g, "--in", "InFlow.Point=" + Series(g, "q.csv", "200", "400", "600", "500", "300", "200"),
                "--out", "OutFlow.Point", "--out", "OutStage.Point", "--out", "OutStorage.Point" };

        /// <summary>
        /// Three steps of steady 100 inflow for the dam without gates.
        /// </summary>
        private static string[] Run2(string g) =>
            new[] { "--group", g, "--in", "InFlow.Point=" + Series(g, "q.csv", "100", "100", "100"),
                "--out", "OutFlow.Point", "--out", "OutStage.Point", "--out", "OutStorage.Point" };

        [Fact]
        public void ListsTheConstantRateDam()
        {
            // With no arguments after the plug-in, the host prints the model's listing; carriage
            // returns are dropped so the \n-terminated expectations hold on any platform.
            string o = Run(Dll1).Replace("\r", "");
            Assert.Contains("kind jp.or.talnonix.DamConstantRateDischarging_Model", o);
            Assert.Contains("step time 600\n", o);
            // Each entry is key | label | type | default as the listing prints it; the trailing \n
            // pins the default exactly, so 300 cannot match 3000.
            foreach (string p in new[] { "m_dQc | 見な | DOUBLE | 300\n", "m_da | 確率年 | DOUBLE | 0.5\n", "m_dQmax | 最大放流量 | DOUBLE | 1500\n",
                "m_dDamH1 | 水位 | DOUBLE | 150\n", "m_bato | 制限幅 [0]:低, [1]:中, [2]:高 | BOOL | False\n", "m_dDamH2 | 制限水位 | DOUBLE | 125\n",
                "m_sHvFile | 水位対容量表 | STRING | HVTable.csv\n" })
            {
                Assert.Contains("property " + p, o);
            }
            Assert.Contains("initial m_dInitStage | 開始水位 | DOUBLE | 107\n", o);
        }

        [Fact]
        public void ConstantRateDamCutsThePeak()
        {
            string o = Run(Dll1, Run1(Group1()));
            // The expected storages gain (inflow − outflow) × 600 s per step: step 2 (400 − 350) ×
            // 600 = 30,000, step 3 (600 − 450) × 600 = 90,000, step 4 (500 − 450) × 600 = 30,000,
            // then nothing.
            Assert.Equal(new[] { 200.0, 350, 450, 450, 300, 200 }, Item(o, "OutFlow.Point"));
            // Stages interpolate those storages in the H-V table: 730,000 m3 lies 0.73 of the way
            // from 100 to 110, giving 107.3, and 850,000 gives 108.5.
            Assert.Equal(new[] { 107, 107.3, 108.2, 108.5, 108.5, 108.5 }, Item(o, "OutStage.Point"));
            Assert.Equal(new[] { 700000.0, 730000, 820000, 850000, 850000, 850000 }, Item(o, "OutStorage.Point"));
        }

        [Fact]
        public void StorageAboveTheHvTableKeepsThePreviousLevel()
        {
            string g = Group1();
            // Inflow of 30,000 for 600 s brings in 18,000,000 m3 a step, past the table's top row
            // of 12,000,000, and the expected stage stays at 107, the stage of the step still
            // inside the table.
            string o = Run(Dll1, "--group", g, "--in", "InFlow.Point=" + Series(g, "q.csv", "200", "30000", "30000"), "--out", "OutStage.Point");
            Assert.Equal(new[] { 107.0, 107, 107 }, Item(o, "OutStage.Point"));
        }

        [Theory]
        [InlineData(Dll1, "HVTable.csv")]
        [InlineData(Dll2, "HVtable.csv")]
        [InlineData(Dll2, "HQtable02.csv")]
        public void TableWithABadNumberIsRefused(string dll, string table)
        {
            string g = dll == Dll1 ? Group1() : Group2();
            // Appends a row whose first field, 1e, is not a number; the cases cover the H-V table
            // of each dam and one H-Q table of the second.
            File.AppendAllText(Path.Combine(g, table), "1e,5\n");
            // The run arguments match the chosen dam, so the appended row is the only thing that
            // differs from a working run.
            HostException e = Assert.Throws<HostException>(() => Run(dll, dll == Dll1 ? Run1(g) : Run2(g)));
            // Only the prefix is checked because Run appends the host's printed output after the
            // message.
            Assert.StartsWith("the model refused its property", e.Message);
        }

        [Fact]
        public void MissingHvTableIsRefused()
        {
            // The later --set points m_sHvFile at a file that Group1 never writes.
            HostException e = Assert.Throws<HostException>(() => Run(Dll1, Concat(Run1(Group1()), "--set", "m_sHvFile=missing.csv")));
            Assert.StartsWith("the model refused its property", e.Message);
        }

        [Fact]
        public void ListsTheDamWithoutGatesAndItsHqFiles()
        {
            string o = Run(Dll2).Replace("\r", "");
            Assert.Contains("kind jp.or.talnonix.DamNoGateDischarging_Model", o);
            Assert.Contains("step time 3600\n", o);
            Assert.Contains("property m_sHvFile | HV-DatadBase 名 | STRING | HVtable.csv\n", o);
            Assert.Contains("property m_dDamcon | 入力地点と放流地点の差 | DOUBLE | 200\n", o);
            // The H-Q file list is a table property: one m_s2 row per file, in the listed order,
            // indented by four spaces.
            Assert.Contains("table m_csData | H-Qテーブルファイル入力\n    row m_s2=HQtable01.csv\n    row m_s2=HQtable02.csv\n    row m_s2=HQtable03.csv\n", o);
            Assert.Contains("initial m_dInitStage | 貯留河川水位の初期の値 | DOUBLE | 100\n", o);
        }

        [Fact]
        public void DamWithoutGatesFillsAndSpills()
        {
            string o = Run(Dll2, Run2(Group2()));
            // At stage 100 the 01 table gives 50; storage rises by (100 − 50) × 3600 = 180,000 to
            // 1,180,000 m3, which is 0.09 of the 1,000,000-to-3,000,000 span, so the stage is 100
            // + 0.09 × 5 = 100.45 and the next outflow 50 + 0.45 × 10 = 54.5.
            Assert.Equal(new[] { 50, 54.5 }, Item(o, "OutFlow.Point").Take(2));
            Assert.Equal(new[] { 100.45, 100.8595 }, Item(o, "OutStage.Point").Take(2));
            // Step 2 adds (100 − 54.5) × 3600 = 163,800, making 1,343,800 m3 and stage 100 +
            // 0.1719 × 5 = 100.8595.
            Assert.Equal(new[] { 1180000.0, 1343800 }, Item(o, "OutStorage.Point").Take(2));
        }

        [Fact]
        public void SavedPropertiesKeepTheHqFileList()
        {
            string g = Group2(), xml = Path.Combine(g, "f.xml");
            // After the rename the default name points at nothing, so the later run works only if
            // the loaded list really replaced it.
            File.Move(Path.Combine(g, "HQtable01.csv"), Path.Combine(g, "HQmoved.csv"));
            // Without a group folder, --save writes the default properties, which still name
            // HQtable01.csv.
            Run(Dll2, "--save", xml);
            File.WriteAllText(xml, File.ReadAllText(xml).Replace("HQtable01.csv", "HQmoved.csv"));
            string listed = Run(Dll2, "--load", xml).Replace("\r", "");
            Assert.Contains("row m_s2=HQmoved.csv\n    row m_s2=HQtable02.csv\n", listed);
            // The third outflow, 50 + 0.8595 × 10 = 58.595, follows the same curve as the run with
            // the original name, so HQmoved.csv was read in its place.
            Assert.Equal(new[] { 50, 54.5, 58.595 }, Item(Run(Dll2, Concat(Run2(g), "--load", xml)), "OutFlow.Point"));
        }

        [Fact]
        public void PropertyWithoutAFileListIsSavedWithAnEmptyTable()
        {
            // Built directly rather than through the host, and no file list is set before saving.
            DamNoGateDischargingPropertyData p = new DamNoGateDischargingPropertyData(new HySID("lib"), new HySObjectKind("kind"));
            SortedList<string, object> data = null;
            p.GetInfoData(ref data);
            // SavedTableRows counts Row elements in the first Table of the XmlOUT result, so a
            // Table element must still be written when the list is empty.
            Assert.Equal(0, SavedTableRows(p));
        }

        [Theory]
        [InlineData(Dll1)]
        [InlineData(Dll2)]
        public void ResumedStateGivesTheSameOutputs(string dll)
        {
            string[] run = dll == Dll1 ? Run1(Group1()) : Run2(Group2());
            // Run1 has six steps and Run2 three; resuming at step 2 must leave every output at
            // every step equal to the unbroken run.
            string plain = Run(dll, run), resumed = Run(dll, Concat(run, "--resume-at", "2"));
            foreach (string p in new[] { "OutFlow.Point", "OutStage.Point", "OutStorage.Point" })
            {
                Assert.Equal(Item(plain, p), Item(resumed, p));
            }
        }
    }
}
