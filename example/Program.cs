// The example program: it does the host's part for one plug-in and no more (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using CommonMP.HYMCO._SYSTEM_;
using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYMCO.CoreOptions.McViewer.DotNetViewer;
using CommonMP.HYMCO.Interface;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYMCO.Interface.Viewer;
using CommonMP.HYSSOP.CoreImpl.HSController;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.CoreImpl.HSTools;

namespace Example
{
    /// <summary>Runs one plug-in the way the host does.</summary>
    public class Host
    {
        /// <summary>
        /// Pairs from --set, kept in command-line order; CreateInfos applies them one by one to the
        /// model property through Assign.
        /// </summary>
        public List<KeyValuePair<string, string>> Sets = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Pairs from --init, applied the same way to the initial info after the --set pairs.
        /// </summary>
        public List<KeyValuePair<string, string>> Inits = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Each pair maps a receive pattern ID, matched against GetPatternID().ToString(), to the
        /// path of a comma-separated series file.
        /// </summary>
        public List<KeyValuePair<string, string>> Inputs = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Each pair maps a send pattern ID to the count handed to McSendCellData; "--out Q" gives
        /// ("Q", 1) and "--out Q:3" gives ("Q", 3).
        /// </summary>
        public List<KeyValuePair<string, long>> Outputs = new List<KeyValuePair<string, long>>();
        /// <summary>
        /// Null leaves the step time the property already has, from the factory defaults or from
        /// --load.
        /// </summary>
        public double? Step;
        public string Group = Directory.GetCurrentDirectory();
        public HySTime Start = HySCalendar.CreateTime(2020, 1, 1, 0, 0, 0);
        /// <summary>
        /// Null means the run takes as many steps as the longest input file has rows.
        /// </summary>
        public long? Steps;
        public string Save, Load, Screen;
        /// <summary>
        /// A 1-based step number; after that step the model is rebuilt, reconnected and given back
        /// a copy of its calculation info.
        /// </summary>
        public long? ResumeAt;
        public TextWriter Out = Console.Out;

        /// <summary>
        /// Set by OpenFactory; CreateInfos and NewModel read it, so OpenFactory has to run before
        /// either.
        /// </summary>
        private McModelFactory m_csFactory;
        /// <summary>
        /// The kind of the first model the factory lists; every property, initial info, calc info
        /// and model here is created with this one kind.
        /// </summary>
        private HySObjectKind m_csKind;

        /// <summary>
        /// Returns 0 when a run finishes and 2 when a HostException stops it; other exceptions,
        /// such as a bad number after --step, are not caught here.
        /// </summary>
        public static int Main(string[] args)
        {
            try
            {
                Host h = new Host();
                string plugin = h.Parse(args);
                // With --screen the positional argument is the screen plug-in and --screen names
                // the model DLL; without it the positional argument is the model plug-in.
                return h.Screen != null ? h.RunScreen(plugin) : h.Run(plugin);
            }
            catch (HostException e)
            {
                Console.Out.WriteLine("error: " + e.Message);
                return 2;
            }
        }

        public string Parse(string[] args)
        {
            string plugin = null;
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                // The lambda advances the loop's own index, so an option's value is used up and
                // not read again as an argument; an option given last throws.
                Func<string> next = () => { if (++i >= args.Length) { throw new HostException("missing value after " + a); } return args[i]; };
                switch (a)
                {
                    case "--set": Sets.Add(Pair(next())); break;
                    case "--init": Inits.Add(Pair(next())); break;
                    case "--in": Inputs.Add(Pair(next())); break;
                    case "--out":
                        // Only the first two colon-separated parts count: "Q:2:9" gives ("Q", 2),
                        // and a number that does not parse throws FormatException rather than
                        // HostException.
                        string[] o = next().Split(':');
                        Outputs.Add(new KeyValuePair<string, long>(o[0], o.Length > 1 ? long.Parse(o[1], CultureInfo.InvariantCulture) : 1));
                        break;
                    case "--step": Step = double.Parse(next(), CultureInfo.InvariantCulture); break;
                    case "--group": Group = Path.GetFullPath(next()); break;
                    case "--start":
                        // The value must match the pattern exactly, as in "2020/01/01 06:30:00";
                        // it contains a space, so it has to reach args as one quoted argument.
                        DateTime t = DateTime.ParseExact(next(), "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
                        Start = HySCalendar.CreateTime(t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second);
                        break;
                    case "--steps": Steps = long.Parse(next(), CultureInfo.InvariantCulture); break;
                    case "--save": Save = next(); break;
                    case "--load": Load = next(); break;
                    case "--resume-at": ResumeAt = long.Parse(next(), CultureInfo.InvariantCulture); break;
                    case "--screen": Screen = next(); break;
                    default:
                        // Only one positional argument is accepted; a second one, or any
                        // unrecognised "--" option, stops the run.
                        if (a.StartsWith("--", StringComparison.Ordinal) || plugin != null) { throw new HostException("unknown argument " + a); }
                        plugin = a;
                        break;
                }
            }
            if (plugin == null) { throw new HostException("usage: Example.exe PLUGIN.dll [options]"); }
            return plugin;
        }

        private static KeyValuePair<string, string> Pair(string s)
        {
            // The split is at the first '=', so "a=b=c" gives key "a" and value "b=c"; "a=" gives
            // an empty value, while "=x" and "x" are rejected because n is 0 or -1.
            int n = s.IndexOf('=');
            if (n <= 0) { throw new HostException("expected KEY=VALUE: " + s); }
            return new KeyValuePair<string, string>(s.Substring(0, n), s.Substring(n + 1));
        }

        /// <summary>Loads a plug-in; the assemblies it needs are looked up in its own folder.</summary>
        private static Assembly LoadPlugin(string plugin)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(plugin));
            // Each call adds another handler, so in screen mode the folders of both the screen and
            // the model DLL are searched; a null return leaves the lookup to fail as usual.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string file = Path.Combine(dir, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            return Assembly.LoadFrom(Path.GetFullPath(plugin));
        }

        /// <summary>Creates the factory of a model plug-in and lists its models.</summary>
        private List<McModelInfo> OpenFactory(string plugin)
        {
            Assembly asm = LoadPlugin(plugin);
            // The factory creator is found by this fixed type name, not by scanning the assembly's
            // types.
            Type t = asm.GetType("CommonMP.HYMCO._SYSTEM_.HYMCO_MODEL_FACTORY_CREATOR_IMPLE");
            if (t == null) { throw new HostException(plugin + " holds no model factory creator"); }
            m_csFactory = ((HYMCO_MODEL_FACTORY_CREATOR)Activator.CreateInstance(t)).CreateFactory();
            if (!m_csFactory.LibraryStartProcess()) { throw new HostException("the library did not start"); }
            HySDataLinkedList list = m_csFactory.GetCalModelInfoList();
            List<McModelInfo> infos = new List<McModelInfo>();
            for (long i = 0; i < list.GetCount(); i++) { infos.Add((McModelInfo)list.GetData(i)); }
            // Only the first model counts; an empty list throws ArgumentOutOfRangeException here,
            // which Main does not catch.
            m_csKind = infos[0].GetModelKind();
            return infos;
        }

        /// <summary>The property and initial info, from the defaults or --load, with --set, --init and --step.</summary>
        private void CreateInfos(out McCellModelPropertyInfo prop, out McPropertyInfo init)
        {
            HySID lib = m_csFactory.GetFactoryID();
            // Both objects start from the factory's defaults and are overwritten below by --load
            // and then by the command-line options.
            prop = (McCellModelPropertyInfo)m_csFactory.CreateModelProperty(lib, m_csKind);
            init = (McPropertyInfo)m_csFactory.CreateModelInitialInfo(lib, m_csKind);
            if (Load != null)
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(Load);
                // The file is read as a root whose first two element children are the property and
                // then the initial info, the same layout the Save branch writes; comments and text
                // nodes are skipped by OfType.
                List<XmlElement> nodes = doc.DocumentElement.ChildNodes.OfType<XmlElement>().ToList();
                if (nodes.Count < 2 || !prop.XmlIN(new HySXmlNode(nodes[0])) || !init.XmlIN(new HySXmlNode(nodes[1])))
                {
                    throw new HostException("cannot read " + Load);
                }
                // Called only after both XmlIN calls succeed.
                prop.PostDeserialize();
                init.PostDeserialize();
            }
            // Applied after --load and before --step, so command-line values override the file,
            // and --step overrides any step time set either way.
            foreach (var kv in Sets) { Assign(prop, kv.Key, kv.Value); }
            foreach (var kv in Inits) { Assign(init, kv.Key, kv.Value); }
            if (Step.HasValue) { prop.SetStepTime(Step.Value); }
            // Saved after every override, so the file holds the final values and can be given back
            // to --load.
            if (Save != null)
            {
                HySXmlWriter w = new HySXmlWriter();
                XmlDocument doc = w.GetDocument();
                XmlElement root = doc.CreateElement("Model");
                doc.AppendChild(root);
                root.AppendChild(prop.XmlOUT(ref w).GetElement());
                root.AppendChild(init.XmlOUT(ref w).GetElement());
                doc.Save(Save);
            }
        }

        /// <summary>Sets a value typed by the key's declared kind, or else by its present value.</summary>
        private static void Assign(McPropertyInfo info, string key, string text)
        {
            // Keys are matched exactly and case-sensitively; the first item with the key wins.
            McPropertyInfo.Item item = info.GetItems().FirstOrDefault(x => x.m_sKey == key);
            if (item == null) { throw new HostException("unknown key " + key); }
            McDefine.ValKind? kind = item.m_eKind;
            // With no declared kind the type of the present value decides: string gives STRING,
            // bool gives VT_BOOL, long or int gives LONG, and anything else, null included, gives
            // DOUBLE. For example, an int value of 3 makes "7" parse as a long.
            if (kind == null) { kind = item.m_csValue is string ? McDefine.ValKind.STRING : item.m_csValue is bool ? McDefine.ValKind.VT_BOOL : item.m_csValue is long || item.m_csValue is int ? McDefine.ValKind.LONG : McDefine.ValKind.DOUBLE; }
            try
            {
                switch (kind.Value)
                {
                    // Parsing uses the invariant culture, so "1.5" is accepted and "1,5" is not.
                    case McDefine.ValKind.DOUBLE: info.SetInfo(key, double.Parse(text, CultureInfo.InvariantCulture)); break;
                    case McDefine.ValKind.LONG: info.SetInfo(key, long.Parse(text, CultureInfo.InvariantCulture)); break;
                    case McDefine.ValKind.VT_BOOL: info.SetInfo(key, bool.Parse(text)); break;
                    // STRING, DIR_PATH and any other kind take the text as it is.
                    default: info.SetInfo(key, text); break;
                }
            }
            catch (FormatException)
            {
                throw new HostException("bad value for " + key + ": " + text);
            }
        }

        /// <summary>
        /// PrintInfo indexes this array by the integer value of McDefine.ValKind, so its order has
        /// to follow that enum's values.
        /// </summary>
        private static readonly string[] KindNames = { "DOUBLE", "LONG", "STRING", "BOOL", "DIR_PATH" };

        private static string Text(object v)
        {
            // Doubles use "R" so the printed text parses back to the same double when passed to
            // --set.
            return v is double d ? d.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        private void PrintInfo(string title, McPropertyInfo info)
        {
            foreach (McPropertyInfo.Item item in info.GetItems())
            {
                // Each line reads title key | label | kind | value; when no kind is declared the
                // value's runtime type name is shown, or nothing when the value is null.
                Out.WriteLine("  {0} {1} | {2} | {3} | {4}", title, item.m_sKey, item.m_sLabel,
                    item.m_eKind.HasValue ? KindNames[(int)item.m_eKind.Value] : item.m_csValue?.GetType().Name, Text(item.m_csValue));
            }
        }

        /// <summary>Prints the tables that a property keeps in its XML, one row a line.</summary>
        private void PrintTables(McPropertyInfo info)
        {
            HySXmlWriter w = new HySXmlWriter();
            // The property is serialized only to read it back; only children named "Table" are
            // printed and all other children are ignored.
            foreach (XmlElement table in info.XmlOUT(ref w).GetElement().ChildNodes.OfType<XmlElement>().Where(e => e.Name == "Table"))
            {
                Out.WriteLine("  table {0} | {1}", table.GetAttribute("Key"), table.GetAttribute("Name"));
                foreach (XmlElement row in table.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "Row"))
                {
                    Out.WriteLine("    row " + string.Join(" ", row.ChildNodes.OfType<XmlElement>()
                        .Select(c => c.GetAttribute("Key") + c.GetAttribute("No") + "=" + c.GetAttribute("Value"))));
                }
            }
        }

        private void PrintPatterns(string title, McTranInfoPattern[] patterns)
        {
            foreach (McTranInfoPattern p in patterns)
            {
                HySDataCharacteristicInCell c = p.GetCellDataCharacteristic();
                // Lists the label of every data item of the cell, in item order.
                string items = string.Join(", ", Enumerable.Range(0, (int)c.GetDataNumber()).Select(i => c.GetLabel(i)));
                Out.WriteLine("  {0} {1} ({2}) {3}: {4}", title, p.GetPatternID(), p.GetCellKind(), p.GetLabel(), items);
            }
        }

        /// <summary>Lists the models, or runs the first with its connections.</summary>
        public int Run(string plugin)
        {
            List<McModelInfo> infos = OpenFactory(plugin);
            CreateInfos(out McCellModelPropertyInfo prop, out McPropertyInfo init);
            // With no --in, --out or --steps the plug-in is only described and no model is
            // created.
            if (Inputs.Count == 0 && Outputs.Count == 0 && !Steps.HasValue)
            {
                foreach (McModelInfo info in infos)
                {
                    Out.WriteLine("model {0}: kind {1}, version {2}", info.GetModelName(), info.GetModelKind(), info.GetVersionInf());
                }
                PrintInfo("property", prop);
                PrintTables(prop);
                PrintInfo("initial", init);
                Out.WriteLine("  step time {0}", Text(prop.GetStepTime()));
                PrintPatterns("receive", prop.GetReceivePatterns());
                PrintPatterns("send", prop.GetSendPatterns());
                return 0;
            }

            McBasicCalculateModelBase model = NewModel(prop, Start);
            HySTime dt = model.GetDeltaTime();
            List<McReceiveCellData> ins = new List<McReceiveCellData>();
            // Tracks the longest input series; it is the default step count when --steps is
            // absent.
            long rows = 0;
            foreach (var kv in Inputs)
            {
                McTranInfoPattern p = prop.GetReceivePatterns().FirstOrDefault(x => x.GetPatternID().ToString() == kv.Key);
                if (p == null) { throw new HostException("no receive pattern " + kv.Key); }
                // Blank lines are skipped and each remaining line becomes one record: "1.5,2"
                // gives {1.5, 2}.
                List<double[]> series = File.ReadAllLines(kv.Value).Where(l => l.Trim() != "")
                    .Select(l => l.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray()).ToList();
                // The widest line of the file is passed as the record size.
                McReceiveCellData r = new McReceiveCellData(p, new HySID("Upper." + kv.Key), series.Max(x => x.Length));
                long cells = 0, d2 = 0, d3 = 0, items = 0;
                // Only the cell count and the item count are used from the dimensions.
                r.GetDimension(ref cells, ref d2, ref d3, ref items);
                for (int k = 0; k < series.Count; k++)
                {
                    HySCellData[] row = new HySCellData[cells];
                    for (long c = 0; c < cells; c++)
                    {
                        row[c] = new HySCellData(items);
                        // Only the first item of each cell is set. Cells past the end of a line
                        // repeat its last value, so "1,2" across 4 cells gives 1, 2, 2, 2, and a
                        // single value fills every cell.
                        row[c].m_dData[0] = series[k][Math.Min(c, series[k].Length - 1)];
                    }
                    HySTime t = Start.Clone();
                    // Record k is stamped Start + k times the model's delta time, so the first
                    // line is at Start.
                    t.AddTime(k * dt.GetTime());
                    r.AddRecord(t, row);
                }
                rows = Math.Max(rows, series.Count);
                ins.Add(r);
            }
            List<McSendCellData> outs = new List<McSendCellData>();
            foreach (var kv in Outputs)
            {
                McTranInfoPattern p = prop.GetSendPatterns().FirstOrDefault(x => x.GetPatternID().ToString() == kv.Key);
                if (p == null) { throw new HostException("no send pattern " + kv.Key); }
                // The same McSendCellData objects are read after each step below and reused if the
                // model is rebuilt.
                outs.Add(new McSendCellData(p, new HySID("Lower." + kv.Key), kv.Value));
            }
            // Must follow NewModel and the building of both lists, because the check is given the
            // complete connections.
            Connect(model, ins, outs, init);

            // With --out but no --in and no --steps, rows is 0 and no step runs.
            long n = Steps ?? rows;
            for (long k = 0; k < n; k++)
            {
                // The return code is checked only after the outputs are printed, so a failing step
                // still shows what it sent before the run stops.
                long rc = model.CalculateStep();
                model.DataFusionStep();
                // Printed before AdvanceTime, so the time shown is the start of the step just
                // calculated.
                Out.WriteLine("step {0} {1}", k + 1, HySCalendar.ToString(model.GetSimulationTime(), HySCalendar.FORMAT.YMDhms));
                foreach (McSendCellData o in outs)
                {
                    HySCellData[] cells = o.GetCellData();
                    for (int c = 0; c < cells.Length; c++)
                    {
                        Out.WriteLine("  {0}[{1}] {2}", o.GetSendPatternID(), c, string.Join(" ", cells[c].m_dData.Select(v => v.ToString("F6", CultureInfo.InvariantCulture))));
                    }
                }
                // Stopping here throws before CompleteCalculation and LibraryEndProcess are
                // reached.
                if (rc != 0) { throw new HostException("Calculate returned " + rc + " at step " + (k + 1)); }
                model.AdvanceTime();
                // A null ResumeAt never equals a step number, so no rebuild happens unless
                // --resume-at is given.
                if (ResumeAt == k + 1)
                {
                    // The state is cloned before the old model is dropped; the new model starts at
                    // the advanced time, is connected (which initializes it from init), and only
                    // then gets the saved state, so it continues from step k+1 rather than from
                    // the initial info.
                    McCalInfo saved = model.GetCalInfo().Clone();
                    model = NewModel(prop, model.GetSimulationTime());
                    Connect(model, ins, outs, init);
                    model.GetCalInfo().CopyInfo(saved);
                    Out.WriteLine("resumed after step {0}", k + 1);
                }
            }
            // Only a run that finishes every step reaches these two calls.
            model.CompleteCalculation();
            m_csFactory.LibraryEndProcess();
            return 0;
        }

        private McBasicCalculateModelBase NewModel(McCellModelPropertyInfo prop, HySTime start)
        {
            // Every model gets a fresh calc info from the factory; the resume path depends on
            // this, because it overwrites that info with the saved copy.
            McBasicCalculateModelBase model = (McBasicCalculateModelBase)m_csFactory.CreateCalModel(m_csKind);
            model.SetCalInfo(m_csFactory.CreateCalInfo(m_csKind));
            model.SetElementID(new HySID("Model1"));
            model.SetProjectGroupDirectory(Group);
            model.SetSimulationTime(start);
            if (!model.SetProperty(prop)) { throw new HostException("the model refused its property"); }
            return model;
        }

        private void Connect(McBasicCalculateModelBase model, List<McReceiveCellData> ins, List<McSendCellData> outs, McPropertyInfo init)
        {
            McStructErrorInfo err = new McStructErrorInfo();
            // Errors and warnings are printed before the decision, and the check fails if it
            // returns false or records any error.
            bool ok = model.CheckConnection(ref err, ins.ToArray(), outs.ToArray());
            foreach (string e in err.GetErrors()) { Out.WriteLine("check error: " + e); }
            foreach (string w in err.GetWarnings()) { Out.WriteLine("check warning: " + w); }
            if (!ok || err.GetErrorCount() > 0) { throw new HostException("the connection check failed"); }
            // The order check, InitializeModel, ReadyCalculation is kept on both first connection
            // and resume.
            if (!model.InitializeModel(init)) { throw new HostException("Initialize failed"); }
            if (!model.ReadyCalculation()) { throw new HostException("ReadyCalculation failed"); }
        }

        /// <summary>Opens the detail form of a screen plug-in for the model of MODEL.dll.</summary>
        public int RunScreen(string plugin)
        {
            // prop and init are printed after the dialog closes, so they show the values as the
            // form left them.
            System.Windows.Forms.Form form = OpenScreen(plugin, out McCellModelPropertyInfo prop, out McPropertyInfo init);
            System.Windows.Forms.DialogResult result = form.ShowDialog();
            Out.WriteLine("dialog result: " + result);
            PrintInfo("property", prop);
            Out.WriteLine("  step time {0}", Text(prop.GetStepTime()));
            PrintInfo("initial", init);
            return 0;
        }

        /// <summary>Creates the detail form of a screen plug-in, paired with the model factory of MODEL.dll.</summary>
        public McDotNetModelCellPropertyDetailBaseForm OpenScreen(string plugin, out McCellModelPropertyInfo prop, out McPropertyInfo init)
        {
            Assembly asm = LoadPlugin(plugin);
            Type t = asm.GetType("CommonMP.HYMCO._SYSTEM_.HYMCO_SCREEN_FACTORY_CREATOR_IMPLE");
            if (t == null) { throw new HostException(plugin + " holds no screen factory creator"); }
            McPropertyScreenFactoryBase sf = ((PROPERTY_SCREEN_FACTORY_CREATOR)Activator.CreateInstance(t)).CreateFactory();
            // The factory gets its manager before CreateFactoryID is asked of it.
            sf.Init(new HySFactoryManager());
            // Loads the model DLL named by --screen and sets m_csFactory and m_csKind, which
            // CreateInfos and OpenForm below rely on.
            OpenFactory(Screen);
            // The screen plug-in is used only when its factory ID equals the model factory's ID.
            if (!sf.CreateFactoryID().Equals(m_csFactory.GetFactoryID())) { throw new HostException("the screen is not for " + Screen); }
            CreateInfos(out prop, out init);
            return OpenForm(sf, m_csKind, Group, prop, init);
        }

        /// <summary>Creates the detail form for a model kind and has it take up its parameters.</summary>
        private static McDotNetModelCellPropertyDetailBaseForm OpenForm(McPropertyScreenFactoryBase sf, HySObjectKind kind, string group, McPropertyInfoRoot prop, McPropertyInfoRoot init)
        {
            McDotNetModelCellPropertyScreenBase screen = (McDotNetModelCellPropertyScreenBase)sf.CreatePropertyScreen(kind);
            screen.SetProjectGroupDirectory(group);
            McDotNetModelCellPropertyDetailBaseForm form = screen.CreatePropertyDetailForm();
            form.SetEditTarget(prop, init, screen);
            // Forms that implement the interface are called directly; otherwise a public method
            // named EditParameter with no arguments is looked up and invoked by reflection.
            if (form is McModelCellPropertyDetailFormIF edit) { edit.EditParameter(); }
            else { form.GetType().GetMethod("EditParameter").Invoke(form, null); }
            return form;
        }
    }

    /// <summary>A run that the host stops.</summary>
    public class HostException : Exception
    {
        /// <summary>
        /// Main catches this type, prints "error: " and the message, and returns 2.
        /// </summary>
        public HostException(string message) : base(message) { }
    }
}
