// Stand-in for the host platform (HYSSOP basic data types), written from how the plug-ins call it.
// It is not the platform itself: it keeps IDs, kinds, strings, time and cell data, and nothing more.
using System;
using System.Collections.Generic;
using System.Globalization;
using CommonMP.HYSSOP.Interface.HSData;
using CommonMP.HYSSOP.Interface.HSController;

namespace CommonMP.HYSSOP.Interface
{
    /// <summary>Marker of a platform root object.</summary>
    public interface HySRoot { }
}

namespace CommonMP.HYSSOP.Interface.HSData
{
    /// <summary>Marker of a kind.</summary>
    public interface HySKind { }
}

namespace CommonMP.HYSSOP.Interface.HSController
{
    /// <summary>Marker of the factory manager.</summary>
    public interface HySFactoryMng { }
}

namespace CommonMP.HYSSOP.CoreImpl.HSController
{
    /// <summary>The factory manager handed to screen factories.</summary>
    public class HySFactoryManager : HySFactoryMng
    {
        public HySFactoryManager() { }
    }
}

namespace CommonMP.HYSSOP.CoreImpl.HSData
{
    /// <summary>An identifier, compared by its text.</summary>
    [Serializable]
    public class HySID
    {
        private readonly string m_sText;
        public HySID(string sText) { m_sText = sText ?? ""; }
        public override bool Equals(object obj) { return obj is HySID id && id.m_sText == m_sText; }
        public override int GetHashCode() { return m_sText.GetHashCode(); }
        public override string ToString() { return m_sText; }
    }

    /// <summary>A kind, compared by its text.</summary>
    [Serializable]
    public class HySObjectKind : HySKind
    {
        private readonly string m_sText;
        public HySObjectKind(string sText) { m_sText = sText ?? ""; }
        public override bool Equals(object obj) { return obj is HySObjectKind k && k.m_sText == m_sText; }
        public override int GetHashCode() { return m_sText.GetHashCode(); }
        public override string ToString() { return m_sText; }
        public static bool operator ==(HySObjectKind a, HySObjectKind b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(HySObjectKind a, HySObjectKind b) { return !(a == b); }
    }

    /// <summary>A text.</summary>
    [Serializable]
    public class HySString
    {
        private readonly string m_sText;
        public HySString(string sText) { m_sText = sText ?? ""; }
        public override string ToString() { return m_sText; }
    }

    /// <summary>A time in seconds; absolute times count from 1970-01-01 00:00:00.</summary>
    [Serializable]
    public class HySTime
    {
        private double m_dSec;
        public HySTime(double dSec) { m_dSec = dSec; }
        public double GetTime() { return m_dSec; }
        public double TotalSec() { return m_dSec; }
        public void SetTime(HySTime csTime) { m_dSec = csTime.m_dSec; }
        public void AddTime(double dSec) { m_dSec += dSec; }
        public bool After(HySTime csTime) { return m_dSec > csTime.m_dSec; }
        public bool Equals(HySTime csTime) { return csTime != null && m_dSec == csTime.m_dSec; }
        public HySTime Clone() { return new HySTime(m_dSec); }
    }

    /// <summary>The values of one cell.</summary>
    [Serializable]
    public class HySCellData
    {
        public double[] m_dData;
        public HySCellData(long lDataNum) { m_dData = new double[lDataNum]; }
    }

    /// <summary>A record of cells at one time.</summary>
    [Serializable]
    public abstract class HySCellArray
    {
        private readonly HySTime m_csTime;
        protected HySCellArray(HySTime csTime) { m_csTime = csTime.Clone(); }
        public HySTime GetLastTime() { return m_csTime; }
    }

    /// <summary>A record of a 1-D row of cells.</summary>
    [Serializable]
    public class HySD1CellArrayData : HySCellArray
    {
        private readonly HySCellData[] m_csCells;
        public HySD1CellArrayData(HySTime csTime, HySCellData[] csCells) : base(csTime) { m_csCells = csCells; }
        public HySCellData[] GetCellData() { return m_csCells; }
    }

    /// <summary>A list of objects.</summary>
    [Serializable]
    public class HySDataLinkedList
    {
        private readonly List<object> m_csList = new List<object>();
        public void AddLast(object csData) { m_csList.Add(csData); }
        public long GetCount() { return m_csList.Count; }
        public object GetData(long lIdx) { return m_csList[(int)lIdx]; }
    }

    /// <summary>What each data item of a cell holds.</summary>
    [Serializable]
    public class HySDataCharacteristicInCell
    {
        private readonly List<string> m_csLabels = new List<string>();
        public HySDataCharacteristicInCell(long lDataNum)
        {
            for (long i = 0; i < lDataNum; i++) { m_csLabels.Add(""); }
        }
        public void SetDataKind(long lIdx, string sLabel, HySObjectKind csKind, string sUnit)
        {
            while (m_csLabels.Count <= lIdx) { m_csLabels.Add(""); }
            m_csLabels[(int)lIdx] = sLabel + (string.IsNullOrEmpty(sUnit) ? "" : "[" + sUnit + "]");
        }
        public long GetDataNumber() { return m_csLabels.Count; }
        public string GetLabel(long lIdx) { return m_csLabels[(int)lIdx]; }
    }
}

namespace CommonMP.HYSSOP.CoreImpl
{
    using CommonMP.HYSSOP.CoreImpl.HSData;

    /// <summary>Kinds of data items.</summary>
    public static class HySDataKindDefine
    {
        public static readonly HySObjectKind QUANTITY_OF_WATER_FLOW = new HySObjectKind("QUANTITY_OF_WATER_FLOW");
        public static readonly HySObjectKind WATER_LEVEL = new HySObjectKind("WATER_LEVEL");
        public static readonly HySObjectKind WATER_VOLUME = new HySObjectKind("WATER_VOLUME");
        public static readonly HySObjectKind SCALOR_VELOCITY = new HySObjectKind("SCALOR_VELOCITY");
        public static readonly HySObjectKind SCALOR_RAIN_FALL = new HySObjectKind("SCALOR_RAIN_FALL");
    }

    /// <summary>Platform definitions.</summary>
    public static class HySDefine
    {
        /// <summary>How a series is interpolated; the stand-in interpolates linearly for every value.</summary>
        public enum InterpolateType
        {
            LINEAR = 0, Linear = 0, LINEAR_INTERPOLATE = 0, INTERPOLATE_LINEAR = 0, ONE_DIMENSION_LINER = 0,
            SLANT = 1, ORGCELLBASE_LR = 2, T9_Z_type = 3, INTERPOLATE_TYPE_NOREASE = 4
        }
    }
}

namespace CommonMP.HYSSOP.CoreImpl.HSTools
{
    using System.Xml;
    using CommonMP.HYSSOP.CoreImpl.HSData;

    /// <summary>Owns the XML document that nodes are made in.</summary>
    public class HySXmlWriter
    {
        private readonly XmlDocument m_csDoc = new XmlDocument();
        public XmlDocument GetDocument() { return m_csDoc; }
    }

    /// <summary>An XML element.</summary>
    public class HySXmlNode
    {
        private readonly XmlElement m_csElement;
        public HySXmlNode(XmlElement csElement) { m_csElement = csElement; }
        public XmlElement GetElement() { return m_csElement; }
        public static HySXmlNode CreateElement(string sTag, HySXmlWriter csWriter) { return new HySXmlNode(csWriter.GetDocument().CreateElement(sTag)); }
        public void SetAttribute(string sName, string sValue) { m_csElement.SetAttribute(sName, sValue); }
        public string GetAttribute(string sName) { return m_csElement.GetAttribute(sName); }
        public void AppendChild(HySXmlNode csChild) { m_csElement.AppendChild(csChild.m_csElement); }
        public HySXmlNodeList GetChildNodeListByTagName(string sTag)
        {
            List<HySXmlNode> csList = new List<HySXmlNode>();
            foreach (XmlNode csNode in m_csElement.ChildNodes)
            {
                if (csNode is XmlElement csElm && csElm.Name == sTag) { csList.Add(new HySXmlNode(csElm)); }
            }
            return new HySXmlNodeList(csList);
        }
    }

    /// <summary>A list of XML elements.</summary>
    public class HySXmlNodeList
    {
        private readonly List<HySXmlNode> m_csList;
        public HySXmlNodeList(List<HySXmlNode> csList) { m_csList = csList; }
        public long GetCount() { return m_csList.Count; }
        public HySXmlNode GetNode(long lIdx) { return lIdx >= 0 && lIdx < m_csList.Count ? m_csList[(int)lIdx] : null; }
    }

    /// <summary>Time as calendar text.</summary>
    public static class HySCalendar
    {
        public enum FORMAT { YMDhms }
        private static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0);
        public static HySString GetString(HySTime csTime, FORMAT eFormat) { return new HySString(ToString(csTime, eFormat)); }
        public static string ToString(HySTime csTime, FORMAT eFormat)
        {
            return EPOCH.AddSeconds(csTime.GetTime()).ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
        public static HySTime CreateTime(int y, int mo, int d, int h, int mi, int s)
        {
            return new HySTime((new DateTime(y, mo, d, h, mi, s) - EPOCH).TotalSeconds);
        }
    }
}
