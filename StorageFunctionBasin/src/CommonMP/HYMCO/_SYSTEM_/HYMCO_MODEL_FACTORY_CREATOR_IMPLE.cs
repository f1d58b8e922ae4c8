/*
 * Hands the framework the model factory for this library: CreateFactory constructs a fresh
 * StorageFunctionBasinFactory on each call and returns it as an McModelFactory, and the
 * parameterless constructor keeps no state.
 */
using CommonMP.HYMCO.Interface;
using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYMCO._SYSTEM_;

using CommonMP.HYSSOP.CoreImpl;
using CommonMP.HYSSOP.Interface;

namespace CommonMP.HYMCO._SYSTEM_
{
    //-------------------------------------------------------------------
    /// <summary>
    /// モデルファクトリ生成インタフェース
    /// </summary>
    //-------------------------------------------------------------------
    public class HYMCO_MODEL_FACTORY_CREATOR_IMPLE : HYMCO_MODEL_FACTORY_CREATOR, McRoot, HySRoot
    {
	    //---------------------------------------------------------------
	    /// <summary>
	    /// コンストラクタ
	    /// </summary>
	    //---------------------------------------------------------------
	    public	HYMCO_MODEL_FACTORY_CREATOR_IMPLE()
	    {
	    }
        //---------------------------------------------------------------
        /// <summary>
        /// モデル情報生成
        /// </summary>
        /// <returns>モデル情報</returns>
        //---------------------------------------------------------------
        public McModelFactory CreateFactory()
        {
            // Each call yields a separate factory instance, so nothing is shared between callers
            // through this class.
            return new jp.or.talnonix.StorageFunctionBasinForDevelop.StorageFunctionBasinFactory();
        }
    }
}
