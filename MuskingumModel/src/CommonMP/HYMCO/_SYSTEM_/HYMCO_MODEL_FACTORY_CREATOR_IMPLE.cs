/*
 * Supplies the factory the framework uses to build calculation models: CreateFactory returns a new
 * MuskingumModelFactory on every call, with no caching or shared state.
 */
using CommonMP.HYMCO._SYSTEM_;
using CommonMP.HYMCO.Interface.Model;

namespace CommonMP.HYMCO._SYSTEM_
{
    public class HYMCO_MODEL_FACTORY_CREATOR_IMPLE : HYMCO_MODEL_FACTORY_CREATOR
    {
        /// <summary>
        /// モデルファクトリを作り出す関数
        /// </summary>
        /// <returns></returns>
        public McModelFactory CreateFactory()
        {
            // 演算モデルファクトリのインスタンス化と生成
            return new jp.or.talnonix.MuskingumModel.MuskingumModelFactory();
        }
    }
}
