/*
 * Gives the framework its model factory: each call to CreateFactory returns a new
 * StorageFunctionRiverFactory, and no instance is cached or shared between calls.
 */
using System.Windows.Forms;
using CommonMP.HYMCO.Interface;

namespace CommonMP.HYMCO._SYSTEM_ {
	///--------------------------------------------
	/// モデルのファクトリ群の生成器の実装部
	///--------------------------------------------
	public class HYMCO_MODEL_FACTORY_CREATOR_IMPLE : HYMCO_MODEL_FACTORY_CREATOR {
		/// <summary>
		/// ファクトリのインスタンスを作成する
		/// </summary>
		public CommonMP.HYMCO.Interface.Model.McModelFactory CreateFactory() {
			return new  jp.or.talnonix.StorageFunctionRiver.StorageFunctionRiverFactory();
		}

	}; //HYMCO_MODEL_FACTORY_CREATOR_IMPLE
}
