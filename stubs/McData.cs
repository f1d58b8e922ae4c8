// Stand-in for the host platform (HYMCO data: typed properties, patterns, model info, series, connections),
// written from how the plug-ins call it. It is not the platform itself: it does the host's bookkeeping only.
using System;
using System.Collections.Generic;
using System.Globalization;
using CommonMP.HYMCO.Interface;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYSSOP.CoreImpl;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.CoreImpl.HSTools;

namespace CommonMP.HYMCO.CoreImpl.Data
{
    /// <summary>A typed key/value store with a step time.</summary>
    [Serializable]
    public abstract class McPropertyInfo : McPropertyInfoRoot
    {
        /// <summary>One key of the store.</summary>
        [Serializable]
        public class Item
        {
            public string m_sKey;
            public string m_sLabel = "";
            public McDefine.ValKind? m_eKind;
            public object m_csValue;
        }

        private List<Item> m_csItems = new List<Item>();
        private double m_dStepTime;

        protected McPropertyInfo(HySID csLibraryID, HySObjectKind csModelKind) : base(csLibraryID, csModelKind) { }

        /// <summary>The keys, in the order they were declared or set.</summary>
        public Item[] GetItems() { return m_csItems.ToArray(); }

        private Item Find(string sKey, bool bCreate)
        {
            Item csItem = m_csItems.Find(x => x.m_sKey == sKey);
            if (csItem == null && bCreate)
            {
                csItem = new Item { m_sKey = sKey };
                m_csItems.Add(csItem);
            }
            return csItem;
        }

        public void AddInfoType(string sKey, string sLabel, McDefine.ValKind eKind)
        {
            Item csItem = Find(sKey, true);
            csItem.m_sLabel = sLabel;
            csItem.m_eKind = eKind;
        }

        public bool SetInfo(string sKey, double dValue) { Find(sKey, true).m_csValue = dValue; return true; }
        public bool SetInfo(string sKey, long lValue) { Find(sKey, true).m_csValue = lValue; return true; }
        public bool SetInfo(string sKey, bool bValue) { Find(sKey, true).m_csValue = bValue; return true; }
        public bool SetInfo(string sKey, string sValue) { Find(sKey, true).m_csValue = sValue; return true; }

        public bool GetInfo(string sKey, ref double dValue)
        {
            object v = Find(sKey, false)?.m_csValue;
            if (v is double || v is long || v is int) { dValue = Convert.ToDouble(v); return true; }
            return false;
        }
        public bool GetInfo(string sKey, ref long lValue)
        {
            object v = Find(sKey, false)?.m_csValue;
            if (v is long || v is int) { lValue = Convert.ToInt64(v); return true; }
            if (v is double d && d == Math.Floor(d) && Math.Abs(d) < long.MaxValue) { lValue = (long)d; return true; }
            return false;
        }
        public bool GetInfo(string sKey, ref bool bValue)
        {
            if (Find(sKey, false)?.m_csValue is bool b) { bValue = b; return true; }
            return false;
        }
        public bool GetInfo(string sKey, ref string sValue)
        {
            if (Find(sKey, false)?.m_csValue is string s) { sValue = s; return true; }
            return false;
        }

        public void SetStepTime(double dStepTime) { m_dStepTime = dStepTime; }
        public double GetStepTime() { return m_dStepTime; }
        public void RemoveStepTime() { m_dStepTime = 0; }

        protected override void CopyInf(McPropertyInfoRoot csOrgInfo)
        {
            base.CopyInf(csOrgInfo);
            McPropertyInfo csOrg = (McPropertyInfo)csOrgInfo;
            m_dStepTime = csOrg.m_dStepTime;
            m_csItems = csOrg.m_csItems.ConvertAll(x => new Item { m_sKey = x.m_sKey, m_sLabel = x.m_sLabel, m_eKind = x.m_eKind, m_csValue = x.m_csValue });
        }

        public override HySXmlNode XmlOUT(ref HySXmlWriter csXmlWriter)
        {
            HySXmlNode csNode = base.XmlOUT(ref csXmlWriter);
            csNode.SetAttribute("StepTime", m_dStepTime.ToString("R", CultureInfo.InvariantCulture));
            foreach (Item csItem in m_csItems)
            {
                HySXmlNode csInfo = HySXmlNode.CreateElement("Info", csXmlWriter);
                csInfo.SetAttribute("Key", csItem.m_sKey);
                csInfo.SetAttribute("Label", csItem.m_sLabel);
                csInfo.SetAttribute("Kind", csItem.m_eKind.HasValue ? ((int)csItem.m_eKind.Value).ToString(CultureInfo.InvariantCulture) : "");
                csInfo.SetAttribute("Type", csItem.m_csValue == null ? "" : csItem.m_csValue.GetType().Name);
                csInfo.SetAttribute("Value", csItem.m_csValue is double d ? d.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(csItem.m_csValue, CultureInfo.InvariantCulture));
                csNode.AppendChild(csInfo);
            }
            return csNode;
        }

        public override bool XmlIN(HySXmlNode csNode)
        {
            if (!base.XmlIN(csNode)) { return false; }
            try
            {
                List<Item> csItems = new List<Item>();
                HySXmlNodeList csList = csNode.GetChildNodeListByTagName("Info");
                for (long i = 0; i < csList.GetCount(); i++)
                {
                    HySXmlNode csInfo = csList.GetNode(i);
                    string sKind = csInfo.GetAttribute("Kind");
                    string sValue = csInfo.GetAttribute("Value");
                    Item csItem = new Item { m_sKey = csInfo.GetAttribute("Key"), m_sLabel = csInfo.GetAttribute("Label") };
                    if (sKind != "") { csItem.m_eKind = (McDefine.ValKind)int.Parse(sKind, CultureInfo.InvariantCulture); }
                    switch (csInfo.GetAttribute("Type"))
                    {
                        case "Double": csItem.m_csValue = double.Parse(sValue, CultureInfo.InvariantCulture); break;
                        case "Int64": csItem.m_csValue = long.Parse(sValue, CultureInfo.InvariantCulture); break;
                        case "Int32": csItem.m_csValue = int.Parse(sValue, CultureInfo.InvariantCulture); break;
                        case "Boolean": csItem.m_csValue = bool.Parse(sValue); break;
                        case "String": csItem.m_csValue = sValue; break;
                    }
                    csItems.Add(csItem);
                }
                string sStep = csNode.GetAttribute("StepTime");
                m_dStepTime = sStep == "" ? 0 : double.Parse(sStep, CultureInfo.InvariantCulture);
                m_csItems = csItems;
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }

    /// <summary>Property info of a model.</summary>
    [Serializable]
    public abstract class McModelPropertyInfo : McPropertyInfo
    {
        protected McModelPropertyInfo(HySID csLibraryID, HySObjectKind csModelKind) : base(csLibraryID, csModelKind) { }
    }

    /// <summary>Initial info of a model.</summary>
    [Serializable]
    public abstract class McModelInitialInfo : McPropertyInfo
    {
        protected McModelInitialInfo(HySID csLibraryID, HySObjectKind csModelKind) : base(csLibraryID, csModelKind) { }
    }

    /// <summary>Initial info.</summary>
    [Serializable]
    public class McInitialInfo : McModelInitialInfo
    {
        public McInitialInfo(HySID csLibraryID, HySObjectKind csModelKind) : base(csLibraryID, csModelKind) { }
        public override McPropertyInfoRoot Clone()
        {
            McInitialInfo csNew = new McInitialInfo(m_csLibraryID, m_csModelKind);
            csNew.CopyInf(this);
            return csNew;
        }
    }

    /// <summary>A receive or send pattern of a model.</summary>
    [Serializable]
    public class McTranInfoPattern
    {
        private readonly HySID m_csPatternID;
        private readonly HySObjectKind m_csCellKind;
        private readonly string m_sLabel;
        private HySDataCharacteristicInCell m_csCharacteristic = new HySDataCharacteristicInCell(0);
        private HySDefine.InterpolateType m_eInterpolate;

        public McTranInfoPattern(HySID csPatternID, HySObjectKind csCellKind, string sLabel)
        {
            m_csPatternID = csPatternID;
            m_csCellKind = csCellKind;
            m_sLabel = sLabel;
        }
        public HySDataCharacteristicInCell CreateCellDataCharacteristic(long lDataNum) { return new HySDataCharacteristicInCell(lDataNum); }
        public void SetCellDataCharacteristic(HySDataCharacteristicInCell csCharacteristic) { m_csCharacteristic = csCharacteristic; }
        public HySDataCharacteristicInCell GetCellDataCharacteristic() { return m_csCharacteristic; }
        public void SetInterpolateType(HySDefine.InterpolateType eType) { m_eInterpolate = eType; }
        public HySID GetPatternID() { return m_csPatternID; }
        public HySObjectKind GetCellKind() { return m_csCellKind; }
        public string GetLabel() { return m_sLabel; }
        public long GetDataNumber() { return m_csCharacteristic.GetDataNumber(); }
    }

    /// <summary>The property info of a cell model, with its receive and send patterns.</summary>
    [Serializable]
    public class McCellModelPropertyInfo : McModelPropertyInfo, McCellModelPropertyIF
    {
        private List<McTranInfoPattern> m_csReceive = new List<McTranInfoPattern>();
        private List<McTranInfoPattern> m_csSend = new List<McTranInfoPattern>();

        public McCellModelPropertyInfo(HySID csLibraryID, HySObjectKind csModelKind) : base(csLibraryID, csModelKind) { }
        public McTranInfoPattern CreateTranInforPattern(HySID csPatternID, HySObjectKind csCellKind, string sLabel)
        {
            return new McTranInfoPattern(csPatternID, csCellKind, sLabel);
        }
        public void AddReceivePattern(McTranInfoPattern csPattern) { m_csReceive.Add(csPattern); }
        public void AddSendPattern(McTranInfoPattern csPattern) { m_csSend.Add(csPattern); }
        public McTranInfoPattern[] GetReceivePatterns() { return m_csReceive.ToArray(); }
        public McTranInfoPattern[] GetSendPatterns() { return m_csSend.ToArray(); }
        public override McPropertyInfoRoot Clone()
        {
            McCellModelPropertyInfo csNew = new McCellModelPropertyInfo(m_csLibraryID, m_csModelKind);
            csNew.CopyInf(this);
            csNew.m_csReceive = new List<McTranInfoPattern>(m_csReceive);
            csNew.m_csSend = new List<McTranInfoPattern>(m_csSend);
            return csNew;
        }
    }

    /// <summary>What a factory says of one of its models.</summary>
    [Serializable]
    public class McModelInfo
    {
        private readonly HySID m_csFactoryID;
        private readonly HySObjectKind m_csModelKind;
        private readonly HySString m_csName;
        private string m_sVersion = "", m_sSummary = "", m_sCreator = "", m_sIcon = "", m_sManual = "";

        public McModelInfo(HySID csFactoryID, HySObjectKind csDivision, HySObjectKind csClassification, HySObjectKind csModelKind, HySString csName)
        {
            m_csFactoryID = csFactoryID;
            m_csModelKind = csModelKind;
            m_csName = csName;
        }
        public void SetVersionInf(string s) { m_sVersion = s; }
        public void SetSummaryInf(string s) { m_sSummary = s; }
        public void SetCreatorInf(string s) { m_sCreator = s; }
        public void SetIconName(string s) { m_sIcon = s; }
        public void SetIconName(HySString s) { m_sIcon = s?.ToString(); }
        public void SetManualFileName(string s) { m_sManual = s; }
        public HySObjectKind GetModelKind() { return m_csModelKind; }
        public HySString GetModelName() { return m_csName; }
        public string GetVersionInf() { return m_sVersion; }
    }

    /// <summary>A series of 1-D records with a cursor.</summary>
    public class McTimeSeriesD1CellArrayTranInfo : McTranInfo
    {
        private readonly List<HySD1CellArrayData> m_csData = new List<HySD1CellArrayData>();
        private int m_iCursor;
        public void AddData(HySD1CellArrayData csData) { m_csData.Add(csData); }
        public long SetCursor(HySTime csTime)
        {
            m_iCursor = Math.Max(0, m_csData.FindLastIndex(x => !x.GetLastTime().After(csTime)));
            return Math.Max(0, m_csData.Count - m_iCursor);
        }
        public HySCellArray GetCursorData() { return m_iCursor < m_csData.Count ? m_csData[m_iCursor] : null; }
        public void MoveCursorNext() { m_iCursor++; }
    }

    /// <summary>A series of single cells with a cursor.</summary>
    public class McTimeSeriesSingleCellTranInfo : McTranInfo
    {
        private readonly List<HySTime> m_csTimes = new List<HySTime>();
        private readonly List<HySCellData> m_csData = new List<HySCellData>();
        private int m_iCursor;
        public void AddData(HySTime csTime, HySCellData csData) { m_csTimes.Add(csTime.Clone()); m_csData.Add(csData); }
        public long SetCursor(HySTime csTime)
        {
            m_iCursor = Math.Max(0, m_csTimes.FindLastIndex(x => !x.After(csTime)));
            return Math.Max(0, m_csData.Count - m_iCursor);
        }
        public HySCellData GetCursorData() { return m_iCursor < m_csData.Count ? m_csData[m_iCursor] : null; }
        public HySTime GetLastTime() { return m_iCursor < m_csTimes.Count ? m_csTimes[m_iCursor] : null; }
        public void MoveCursorNext() { m_iCursor++; }
    }

    /// <summary>A connection that feeds a receive pattern from a series.</summary>
    public class McReceiveCellData : McReceiveCellDataIF
    {
        private readonly McTranInfoPattern m_csPattern;
        private readonly HySID m_csUpperID;
        private readonly long m_lCells, m_lItems;
        private readonly List<HySTime> m_csTimes = new List<HySTime>();
        private readonly List<HySCellData[]> m_csRows = new List<HySCellData[]>();
        private HySTime m_csNow = new HySTime(0);
        private McModelCellCorrespondenceInf m_csCellID;

        public McReceiveCellData(McTranInfoPattern csPattern, HySID csUpperID, long lCells)
        {
            m_csPattern = csPattern;
            m_csUpperID = csUpperID;
            m_lCells = IsSingle() ? 1 : Math.Max(1, lCells);
            m_lItems = Math.Max(1, csPattern.GetDataNumber());
        }
        private bool IsSingle() { return m_csPattern.GetCellKind() == McTranInfoDefine.SINGLE_CELL_SERIAL; }

        public void AddRecord(HySTime csTime, HySCellData[] csCells) { m_csTimes.Add(csTime.Clone()); m_csRows.Add(csCells); }
        public void AddRecord(HySTime csTime, double dValue)
        {
            HySCellData[] csCells = new HySCellData[m_lCells];
            for (long i = 0; i < m_lCells; i++) { csCells[i] = new HySCellData(m_lItems); csCells[i].m_dData[0] = dValue; }
            AddRecord(csTime, csCells);
        }
        public void SetCurrentTime(HySTime csTime) { m_csNow = csTime.Clone(); }
        public void SetCellIDData(McModelCellCorrespondenceInf csCellID) { m_csCellID = csCellID; }

        public HySID GetReceivePatternID() { return m_csPattern.GetPatternID(); }
        public HySID GetUpperElementID() { return m_csUpperID; }
        public long GetDimension(ref long lDim1, ref long lDim2, ref long lDim3, ref long lDataNum)
        {
            lDim1 = m_lCells; lDim2 = 1; lDim3 = 1; lDataNum = m_lItems;
            return 1;
        }
        public HySCellData GetInterpolatedCell(long lCell)
        {
            HySCellData csCell = new HySCellData(m_lItems);
            if (m_csRows.Count == 0) { return csCell; }
            int iNext = m_csTimes.FindIndex(x => x.After(m_csNow));
            int i0 = iNext < 0 ? m_csRows.Count - 1 : Math.Max(0, iNext - 1);
            int i1 = iNext < 0 ? i0 : iNext;
            double t0 = m_csTimes[i0].GetTime(), t1 = m_csTimes[i1].GetTime(), t = m_csNow.GetTime();
            double w = (i0 == i1 || t <= t0) ? 0.0 : (t - t0) / (t1 - t0);
            double[] d0 = m_csRows[i0][lCell].m_dData, d1 = m_csRows[i1][lCell].m_dData;
            for (int k = 0; k < m_lItems && k < d0.Length; k++) { csCell.m_dData[k] = d0[k] + w * (d1[k] - d0[k]); }
            return csCell;
        }
        public HySCellData[] GetInterpolatedCellD1()
        {
            HySCellData[] csCells = new HySCellData[m_lCells];
            for (long i = 0; i < m_lCells; i++) { csCells[i] = GetInterpolatedCell(i); }
            return csCells;
        }
        public double Data(HySCellData csCell, long lIdx) { return csCell.m_dData[lIdx]; }
        public McModelCellCorrespondenceInf GetCellIDData() { return m_csCellID; }
        public McTranInfo GetTranInfo()
        {
            if (IsSingle())
            {
                McTimeSeriesSingleCellTranInfo csSingle = new McTimeSeriesSingleCellTranInfo();
                for (int i = 0; i < m_csRows.Count; i++) { csSingle.AddData(m_csTimes[i], m_csRows[i][0]); }
                return csSingle;
            }
            McTimeSeriesD1CellArrayTranInfo csD1 = new McTimeSeriesD1CellArrayTranInfo();
            for (int i = 0; i < m_csRows.Count; i++) { csD1.AddData(new HySD1CellArrayData(m_csTimes[i], m_csRows[i])); }
            return csD1;
        }
    }

    /// <summary>A connection that takes what a send pattern sends.</summary>
    public class McSendCellData : McSendCellDataIF
    {
        private readonly McTranInfoPattern m_csPattern;
        private readonly HySID m_csLowerID;
        private readonly HySCellData[] m_csCells;

        public McSendCellData(McTranInfoPattern csPattern, HySID csLowerID, long lCells)
        {
            m_csPattern = csPattern;
            m_csLowerID = csLowerID;
            long lNum = csPattern.GetCellKind() == McTranInfoDefine.SINGLE_CELL_SERIAL ? 1 : Math.Max(1, lCells);
            m_csCells = new HySCellData[lNum];
            for (long i = 0; i < lNum; i++) { m_csCells[i] = new HySCellData(Math.Max(1, csPattern.GetDataNumber())); }
        }
        public HySID GetSendPatternID() { return m_csPattern.GetPatternID(); }
        public HySID GetLowerElementID() { return m_csLowerID; }
        public long GetDimension(ref long lDim1, ref long lDim2, ref long lDim3, ref long lDataNum)
        {
            lDim1 = m_csCells.Length; lDim2 = 1; lDim3 = 1; lDataNum = m_csCells[0].m_dData.Length;
            return 1;
        }
        public HySObjectKind GetTranInfoKind() { return m_csPattern.GetCellKind(); }
        public HySCellData[] PrepareSendCellD1() { return m_csCells; }
        public HySCellData[] GetCellData() { return m_csCells; }
    }
}
