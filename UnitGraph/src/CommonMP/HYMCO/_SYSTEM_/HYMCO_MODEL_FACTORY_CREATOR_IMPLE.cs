/*
 * Hands the host framework this library's model factory by building a new UnitGraphFactory on each
 * call, returned through the McModelFactory interface.
 */
using CommonMP.HYMCO._SYSTEM_;
using CommonMP.HYMCO.Interface.Model;

namespace CommonMP.HYMCO._SYSTEM_
{
    /// <summary>
    /// モデルファクトリーの実装作成
    /// </summary>
    public class HYMCO_MODEL_FACTORY_CREATOR_IMPLE : CommonMP.HYMCO._SYSTEM_.HYMCO_MODEL_FACTORY_CREATOR
    {
        /// <summary>
        /// モデルファクトリー生成
        /// </summary>
        /// <returns>モデルファクトリー</returns>
        public McModelFactory CreateFactory()
        {
            return new jp.or.talnonix.UnitGraph.UnitGraphFactory();
        }

    }
}
