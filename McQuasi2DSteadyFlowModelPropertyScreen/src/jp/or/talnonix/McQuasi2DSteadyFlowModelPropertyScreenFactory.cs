using CommonMP.HYMCO.Interface.Viewer;
using CommonMP.HYSSOP.CoreImpl.HSController;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.Interface.HSController;
using CommonMP.HYSSOP.Interface.HSData;

namespace jp.or.talnonix
{
	/// <summary>
	/// Turns a model kind into its property screen. Init stores the factory manager,
	/// CreateFactoryID reports the model's factory ID, and CreatePropertyScreen returns a new
	/// screen only for the quasi-2D steady flow model kind.
	/// </summary>
	public class McQuasi2DSteadyFlowModelPropertyScreenFactory : McPropertyScreenFactoryBase
	{
		#region ********** public メソッド **********

		public override void Init(HySFactoryMng csFactoryMng)
		{
			// The cast requires a HySFactoryManager; any other HySFactoryMng implementation throws
			// InvalidCastException here.
			m_csFactoryMng = (HySFactoryManager)csFactoryMng;
		}

		//*******************************************************************
		public override HySID CreateFactoryID()
		{
			return McQuasi2DSteadyFlowModelDefine.MODEL_FACTORY;
		}

		//*******************************************************************
		public override McModelPropertyScreen CreatePropertyScreen(HySKind csModelKind)
		{
			McModelPropertyScreen csScreen = null;

			if (csModelKind.Equals(McQuasi2DSteadyFlowModelDefine.MODEL_KIND))
			{
				csScreen = new McQuasi2DSteadyFlowModelPropertyScreen();
			}

			// Any kind other than MODEL_KIND yields null, which callers must handle.
			return csScreen;
		}

		#endregion ********* 公開メソッド *********
	}
}
