// Stand-in for the host platform (HYMCO model interfaces), written from how the plug-ins call it.
// It is not the platform itself: it offers the definitions, data roots and connection interfaces the parts use.
using System;
using System.Collections.Generic;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.CoreImpl.HSTools;
using CommonMP.HYSSOP.Interface.HSData;

namespace CommonMP.HYMCO.Interface
{
    /// <summary>Marker of a model platform root object.</summary>
    public interface McRoot { }

    /// <summary>Model platform definitions.</summary>
    public static class McDefine
    {
        /// <summary>The kind of a property value.</summary>
        public enum ValKind
        {
            DOUBLE = 0, VT_DOUBLE = 0, VALKIND_DOUBLE = 0, VAL_KIND_DOUBLE = 0,
            LONG = 1, VAL_KIND_INTEGER = 1,
            STRING = 2, VT_STRING = 2,
            VT_BOOL = 3,
            DIR_PATH = 4
        }
    }

    /// <summary>Cell shapes of a transfer pattern.</summary>
    public static class McTranInfoDefine
    {
        public static readonly HySObjectKind SINGLE_CELL_SERIAL = new HySObjectKind("SINGLE_CELL_SERIAL");
        public static readonly HySObjectKind D1_CELL_SERIAL = new HySObjectKind("D1_CELL_SERIAL");
    }

    /// <summary>Model library classifications.</summary>
    public static class McModelLibraryDefine
    {
        public static readonly HySObjectKind DIVISION_CALCULATION_MODEL = new HySObjectKind("DIVISION_CALCULATION_MODEL");
        public static readonly HySObjectKind MODEL_CLASSIFICATION_CAL_RIVER = new HySObjectKind("CAL_RIVER_MODELS");
    }
}

namespace CommonMP.HYMCO.Interface.Data
{
    /// <summary>A model's calculation state.</summary>
    [Serializable]
    public abstract class McCalInfo
    {
        public abstract McCalInfo Clone();
        public abstract bool CopyInfo(McCalInfo csOrgInfo);
    }

    /// <summary>Root of property and initial info.</summary>
    [Serializable]
    public abstract class McPropertyInfoRoot
    {
        protected HySID m_csLibraryID;
        protected HySObjectKind m_csModelKind;
        protected McPropertyInfoRoot(HySID csLibraryID, HySObjectKind csModelKind)
        {
            m_csLibraryID = csLibraryID;
            m_csModelKind = csModelKind;
        }
        public abstract McPropertyInfoRoot Clone();
        protected virtual void CopyInf(McPropertyInfoRoot csOrgInfo)
        {
            m_csLibraryID = csOrgInfo.m_csLibraryID;
            m_csModelKind = csOrgInfo.m_csModelKind;
        }
        public virtual HySXmlNode XmlOUT(ref HySXmlWriter csXmlWriter)
        {
            HySXmlNode csNode = HySXmlNode.CreateElement("Property", csXmlWriter);
            csNode.SetAttribute("LibraryID", m_csLibraryID?.ToString() ?? "");
            csNode.SetAttribute("ModelKind", m_csModelKind?.ToString() ?? "");
            return csNode;
        }
        public virtual bool XmlIN(HySXmlNode csNode)
        {
            return csNode != null;
        }
        public virtual void PostDeserialize() { }
    }

    /// <summary>Marker of a cell model's property.</summary>
    public interface McCellModelPropertyIF { }

    /// <summary>Which cells of the lower model a connection feeds.</summary>
    [Serializable]
    public class McModelCellCorrespondenceInf
    {
        [Serializable]
        public class McCellIdxInf { public long m_lLowerModelCellIndexDim1; }
        private readonly List<McCellIdxInf> m_csList = new List<McCellIdxInf>();
        public void AddCellIdxInf(McCellIdxInf csInf) { m_csList.Add(csInf); }
        public McCellIdxInf[] GetCellIdxInf(ref long lCount)
        {
            lCount = m_csList.Count;
            return m_csList.ToArray();
        }
    }

    /// <summary>Transfer information of a connection.</summary>
    public abstract class McTranInfo { }

    /// <summary>What a model receives through one connection.</summary>
    public interface McReceiveCellDataIF
    {
        HySID GetReceivePatternID();
        HySID GetUpperElementID();
        long GetDimension(ref long lDim1, ref long lDim2, ref long lDim3, ref long lDataNum);
        HySCellData GetInterpolatedCell(long lCell);
        HySCellData[] GetInterpolatedCellD1();
        double Data(HySCellData csCell, long lIdx);
        McModelCellCorrespondenceInf GetCellIDData();
        McTranInfo GetTranInfo();
    }

    /// <summary>What a model sends through one connection.</summary>
    public interface McSendCellDataIF
    {
        HySID GetSendPatternID();
        HySID GetLowerElementID();
        long GetDimension(ref long lDim1, ref long lDim2, ref long lDim3, ref long lDataNum);
        HySObjectKind GetTranInfoKind();
        HySCellData[] PrepareSendCellD1();
    }

    /// <summary>Errors and warnings recorded by the connection checks.</summary>
    public class McStructErrorInfo
    {
        private readonly List<string> m_csErrors = new List<string>();
        private readonly List<string> m_csWarnings = new List<string>();
        public void AddCheckErrorData(HySID csID, HySKind csKind, string sMsg) { m_csErrors.Add(Format(csID, csKind, sMsg)); }
        public void AddCheckWarningData(HySID csID, HySKind csKind, string sMsg) { m_csWarnings.Add(Format(csID, csKind, sMsg)); }
        public long GetErrorCount() { return m_csErrors.Count; }
        public long GetWarningCount() { return m_csWarnings.Count; }
        public string[] GetErrors() { return m_csErrors.ToArray(); }
        public string[] GetWarnings() { return m_csWarnings.ToArray(); }
        private static string Format(HySID csID, HySKind csKind, string sMsg) { return "[" + csID + "] " + csKind + ": " + sMsg; }
    }
}

namespace CommonMP.HYMCO.CoreImpl.Tool
{
    /// <summary>The debug log; lines go to the standard error stream.</summary>
    public static class McLog
    {
        public const string SYSTEM = "SYSTEM";
        public static void DebugOut(HySTime csTime, HySID csID, string sModule, string sMethod, string sMsg)
        {
            Console.Error.WriteLine("LOG " + HySCalendar.ToString(csTime, HySCalendar.FORMAT.YMDhms) + " [" + csID + "] " + sModule + " " + sMethod + " " + sMsg);
        }
        public static void DebugOut(HySString csClass, HySString csMethod, HySString csMsg)
        {
            Console.Error.WriteLine("LOG " + csClass + " " + csMethod + " " + csMsg);
        }
    }
}
