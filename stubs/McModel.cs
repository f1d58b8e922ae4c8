// Stand-in for the host platform (HYMCO model factory and model base classes), written from how the plug-ins
// call it. It is not the platform itself: it holds a model's time, connections and calc info and calls its hooks.
using System;
using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYSSOP.CoreImpl.HSData;

namespace CommonMP.HYMCO.Interface.Model
{
    /// <summary>Marker of a calculation model.</summary>
    public interface McCalModel { }

    /// <summary>Marker of a model's graphics.</summary>
    public interface McUnitGraphicsModel { }

    /// <summary>A model factory.</summary>
    public interface McModelFactory
    {
        HySID GetFactoryID();
        bool LibraryStartProcess();
        bool LibraryEndProcess();
        McCalModel CreateCalModel(HySObjectKind csModelKind);
        McCalInfo CreateCalInfo(HySObjectKind csModelKind);
        McCellModelPropertyIF CreateModelProperty(HySID csLibraryID, HySObjectKind csModelKind);
        McPropertyInfoRoot CreateModelInitialInfo(HySID csLibraryID, HySObjectKind csModelKind);
        HySDataLinkedList GetCalModelInfoList();
    }

    /// <summary>Base of the parts' model factories.</summary>
    public abstract class McBasicModelFactoryBase : McModelFactory
    {
        protected HySDataLinkedList m_csCalModelInforList = new HySDataLinkedList();
        protected HySObjectKind m_csModelKind;
        protected HySString m_csModelLabel;
        private HySID m_csFactoryID;

        public HySID GetFactoryID() { return m_csFactoryID ?? (m_csFactoryID = CreateFactoryID()); }
        public bool EqualFactory(HySID csID) { return GetFactoryID().Equals(csID); }
        public abstract HySID CreateFactoryID();
        public abstract McCalModel CreateCalModel(HySObjectKind csModelKind);
        public abstract McCalInfo CreateCalInfo(HySObjectKind csModelKind);
        public abstract McCellModelPropertyIF CreateModelProperty(HySID csLibraryID, HySObjectKind csModelKind);
        public abstract McPropertyInfoRoot CreateModelInitialInfo(HySID csLibraryID, HySObjectKind csModelKind);
        public abstract HySDataLinkedList GetCalModelInfoList();
        public virtual bool LibraryStartProcess() { return true; }
        public virtual bool LibraryEndProcess() { return true; }
        public virtual McInitialInfo CreateInitialInfo() { return null; }
        public virtual McCellModelPropertyInfo CreateCellModelPropertyInfo() { return null; }
        public virtual McCalculateModelBase CreateModel() { return null; }
        public virtual McUnitGraphicsModel CreateGraphicsModel() { return null; }
    }

    /// <summary>A model element of the host's network.</summary>
    public class McModelElement
    {
        private readonly HySID m_csID;
        public McModelElement(HySID csID) { m_csID = csID; }
        public HySID GetID() { return m_csID; }
    }

    /// <summary>Root of calculation models.</summary>
    public abstract class McCalculateModelBase : McCalModel { }

    /// <summary>Base of the parts' models: holds time, connections and calc info, and calls the hooks.</summary>
    public abstract class McBasicCalculateModelBase : McCalculateModelBase
    {
        protected McCalInfo m_csCalInfo;
        protected McModelElement m_csElement = new McModelElement(new HySID(""));
        protected McReceiveCellDataIF[] m_csInputData = new McReceiveCellDataIF[0];
        protected McSendCellDataIF[] m_csOutputData = new McSendCellDataIF[0];
        protected HySTime m_csSimTime = new HySTime(0);
        protected HySTime m_csDltTime = new HySTime(0);
        private string m_sGroupDir = "";

        public HySID GetID() { return m_csElement.GetID(); }
        public HySTime GetSimulationTime() { return m_csSimTime; }
        public HySString GetProjectGroupDirectory() { return new HySString(m_sGroupDir); }

        protected abstract bool ReceiveConnectionCheck(ref McStructErrorInfo csErrorInf, long lInputDataNum, McReceiveCellDataIF[] csInputCellData);
        protected abstract bool SendConnectionCheck(ref McStructErrorInfo csErrorInf, long lOutputDataNum, McSendCellDataIF[] csOutputCellData);
        protected abstract bool Initialize(ref McPropertyInfoRoot csInitialData, long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData);
        protected abstract bool OnlineInitialize(ref McPropertyInfoRoot csInitialData, long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData);
        protected abstract long Calculate(long lInputDataNum, ref McReceiveCellDataIF[] csInputCellData);
        protected abstract long DataFusion(long lOutputDataNum, ref McSendCellDataIF[] csOutputCellData);
        public abstract bool SetProperty(McCellModelPropertyIF csCellMdlPropertyInfo);
        public abstract bool SetOnlineProperty(McCellModelPropertyIF csCellMdlPropertyInfo);

        public virtual bool SetProperty(McCellModelPropertyIF csCellMdlPropertyInfo, ref McStructErrorInfo csErrorInf) { return SetProperty(csCellMdlPropertyInfo); }
        public virtual bool ReadyCalculation() { return true; }
        public virtual bool SuspendCalculation() { return true; }
        public virtual bool CompleteCalculation() { return true; }
        public virtual void ChangeDeltaTimeAutomatically() { }

        public void SetCalInfo(McCalInfo csCalInfo) { m_csCalInfo = csCalInfo; }
        public McCalInfo GetCalInfo() { return m_csCalInfo; }
        public void SetElementID(HySID csID) { m_csElement = new McModelElement(csID); }
        public void SetProjectGroupDirectory(string sDir) { m_sGroupDir = (sDir ?? "").TrimEnd('/', '\\'); }
        public void SetSimulationTime(HySTime csTime) { m_csSimTime = csTime.Clone(); }
        public HySTime GetDeltaTime() { return m_csDltTime; }

        public bool CheckConnection(ref McStructErrorInfo csErrorInf, McReceiveCellDataIF[] csInputs, McSendCellDataIF[] csOutputs)
        {
            m_csInputData = csInputs ?? new McReceiveCellDataIF[0];
            m_csOutputData = csOutputs ?? new McSendCellDataIF[0];
            bool bRecv = ReceiveConnectionCheck(ref csErrorInf, m_csInputData.Length, m_csInputData);
            bool bSend = SendConnectionCheck(ref csErrorInf, m_csOutputData.Length, m_csOutputData);
            return bRecv && bSend;
        }
        public bool InitializeModel(McPropertyInfoRoot csInitialData)
        {
            return Initialize(ref csInitialData, m_csInputData.Length, ref m_csInputData);
        }
        public long CalculateStep()
        {
            foreach (McReceiveCellDataIF csInput in m_csInputData)
            {
                (csInput as McReceiveCellData)?.SetCurrentTime(m_csSimTime);
            }
            return Calculate(m_csInputData.Length, ref m_csInputData);
        }
        public long DataFusionStep() { return DataFusion(m_csOutputData.Length, ref m_csOutputData); }
        public void AdvanceTime() { m_csSimTime.AddTime(m_csDltTime.GetTime()); }
    }

    /// <summary>Base of state models.</summary>
    public abstract class McStateCalModelBase : McBasicCalculateModelBase { }

    /// <summary>Base of forecast models.</summary>
    public abstract class McForecastModelBase : McBasicCalculateModelBase { }
}

namespace CommonMP.HYMCO._SYSTEM_
{
    using CommonMP.HYMCO.Interface.Model;

    /// <summary>What the host creates, by name, from a model plug-in.</summary>
    public interface HYMCO_MODEL_FACTORY_CREATOR
    {
        McModelFactory CreateFactory();
    }
}
