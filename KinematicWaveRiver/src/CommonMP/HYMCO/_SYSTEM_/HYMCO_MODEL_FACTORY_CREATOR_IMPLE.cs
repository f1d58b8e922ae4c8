/*
 * Supplies the framework's factory-creator hook, handing back a new kinematic wave river model
 * factory on each call.
 */
namespace CommonMP.HYMCO._SYSTEM_
{
	public class HYMCO_MODEL_FACTORY_CREATOR_IMPLE : HYMCO_MODEL_FACTORY_CREATOR
	{
		public HYMCO_MODEL_FACTORY_CREATOR_IMPLE( )
		{
		}

		public CommonMP.HYMCO.Interface.Model.McModelFactory CreateFactory( )
		{
			return new jp.or.talnonix.KinematicWaveRiverModel.KinematicWaveRiverModelFactory( );
		}
	}
}
