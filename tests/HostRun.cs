using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYSSOP.CoreImpl.HSTools;
using Example;

namespace Tests
{
    /// <summary>Runs a built part through the example host, as the README's commands do.</summary>
    public static class HostRun
    {
        public static string Dir = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>A fresh folder for a test's files.</summary>
        public static string TempDir()
        {
            string d = Path.Combine(Path.GetTempPath(), "hymco-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            return d;
        }

        /// <summary>A project group folder holding one of the sample input sets of tests/data and a work folder.</summary>
        public static string Group(string set)
        {
            string g = TempDir();
            foreach (string f in Directory.GetFiles(Path.Combine(Dir, "data", set)))
            {
                File.Copy(f, Path.Combine(g, Path.GetFileName(f)));
            }
            Directory.CreateDirectory(Path.Combine(g, "work"));
            return g;
        }

        /// <summary>The arguments of a run with more after them.</summary>
        public static string[] Concat(string[] args, params string[] more)
        {
            return args.Concat(more).ToArray();
        }

        /// <summary>Writes a series: one row per step.</summary>
        public static string Series(string dir, string name, params string[] rows)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllLines(path, rows);
            return path;
        }

        /// <summary>Runs the host; returns what it printed, or throws its HostException.</summary>
        public static string Run(string plugin, params string[] args)
        {
            Host h = new Host();
            StringWriter w = new StringWriter();
            h.Out = w;
            string p = h.Parse(new[] { Path.Combine(Dir, plugin) }.Concat(args).ToArray());
            try
            {
                if (h.Screen != null) { h.RunScreen(p); } else { h.Run(p); }
            }
            catch (HostException e)
            {
                throw new HostException(e.Message + "\n" + w);
            }
            return w.ToString();
        }

        /// <summary>The values printed for one cell of a send pattern, step by step.</summary>
        public static List<double[]> Values(string output, string pattern, int cell = 0)
        {
            string head = "  " + pattern + "[" + cell + "] ";
            return output.Split('\n').Where(l => l.StartsWith(head, StringComparison.Ordinal))
                .Select(l => l.Substring(head.Length).Trim().Split(' ').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray())
                .ToList();
        }

        /// <summary>The rows of the first table in a property's XML.</summary>
        public static long SavedTableRows(McPropertyInfoRoot property)
        {
            HySXmlWriter w = new HySXmlWriter();
            return property.XmlOUT(ref w).GetChildNodeListByTagName("Table").GetNode(0).GetChildNodeListByTagName("Row").GetCount();
        }

        /// <summary>Item ITEM of one cell, step by step.</summary>
        public static double[] Item(string output, string pattern, int item = 0, int cell = 0)
        {
            return Values(output, pattern, cell).Select(v => v[item]).ToArray();
        }
    }
}
