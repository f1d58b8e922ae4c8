// Stand-in for the host platform (HYMCO property screens), written from how the screen plug-ins call it.
// It is not the platform itself: it hands a detail form its property, initial info and project group folder.
using System;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.Interface.Viewer;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.Interface.HSController;
using CommonMP.HYSSOP.Interface.HSData;

namespace CommonMP.HYMCO.Interface.Viewer
{
    /// <summary>What the host creates, by name, from a screen plug-in.</summary>
    public interface PROPERTY_SCREEN_FACTORY_CREATOR
    {
        McPropertyScreenFactoryBase CreateFactory();
    }

    /// <summary>Marker of a model's property screen.</summary>
    public interface McModelPropertyScreen { }

    /// <summary>A detail form that edits parameters.</summary>
    public interface McModelCellPropertyDetailFormIF
    {
        void EditParameter();
    }

    /// <summary>Base of the parts' screen factories.</summary>
    public abstract class McPropertyScreenFactoryBase
    {
        protected HySFactoryMng m_csFactoryMng;
        public abstract void Init(HySFactoryMng csFactoryMng);
        public abstract HySID CreateFactoryID();
        public abstract McModelPropertyScreen CreatePropertyScreen(HySKind csModelKind);
    }
}

namespace CommonMP.HYMCO.CoreOptions.McViewer.DotNetViewer
{
    /// <summary>Base of the detail forms.</summary>
    public class McDotNetModelCellPropertyDetailBaseForm : System.Windows.Forms.Form
    {
        protected McPropertyInfoRoot m_csPropertyInfo;
        protected McPropertyInfoRoot m_csInitialInfo;
        protected McModelPropertyScreen m_csScreen;

        public McDotNetModelCellPropertyDetailBaseForm() { }
        public void SetEditTarget(McPropertyInfoRoot csPropertyInfo, McPropertyInfoRoot csInitialInfo, McModelPropertyScreen csScreen)
        {
            m_csPropertyInfo = csPropertyInfo;
            m_csInitialInfo = csInitialInfo;
            m_csScreen = csScreen;
        }
    }

    /// <summary>Base of the property screens.</summary>
    public abstract class McDotNetModelCellPropertyScreenBase : McModelPropertyScreen
    {
        private string m_sGroupDir = "";
        public abstract McDotNetModelCellPropertyDetailBaseForm CreatePropertyDetailForm();
        public void SetProjectGroupDirectory(string sDir) { m_sGroupDir = (sDir ?? "").TrimEnd('/', '\\'); }
        public HySString GetProjectGroupDirectory() { return new HySString(m_sGroupDir); }
        public bool GetRelativePathBasedOnProjectGroup(HySString csFull, ref HySString csRel)
        {
            string sFull = csFull.ToString();
            if (m_sGroupDir != "" && sFull.Length > m_sGroupDir.Length && sFull.StartsWith(m_sGroupDir, StringComparison.Ordinal)
                && (sFull[m_sGroupDir.Length] == '/' || sFull[m_sGroupDir.Length] == '\\'))
            {
                csRel = new HySString(sFull.Substring(m_sGroupDir.Length + 1));
                return true;
            }
            csRel = new HySString(sFull);
            return false;
        }
    }
}
