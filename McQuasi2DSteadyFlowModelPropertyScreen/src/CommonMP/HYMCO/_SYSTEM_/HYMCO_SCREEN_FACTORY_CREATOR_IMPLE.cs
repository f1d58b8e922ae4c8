/*
 * Supplies the property-screen factory for the quasi-2D steady flow model, building a new
 * McQuasi2DSteadyFlowModelPropertyScreenFactory on every CreateFactory call.
 */
using CommonMP.HYMCO.Interface;
using CommonMP.HYMCO.Interface.Viewer;

namespace CommonMP.HYMCO._SYSTEM_
{
	//***********************************************************************
	public class HYMCO_SCREEN_FACTORY_CREATOR_IMPLE : PROPERTY_SCREEN_FACTORY_CREATOR, McRoot
	{
		#region ********** public メソッド **********

		//*******************************************************************
		public virtual McPropertyScreenFactoryBase CreateFactory()
		{
			// Each call returns a separate instance, so per-factory state set later by Init is not
			// shared between callers.
			return new jp.or.talnonix.McQuasi2DSteadyFlowModelPropertyScreenFactory();
		}

		#endregion ********** public メソッド **********
	}
}
