using CommonMP.HYMCO.Interface; //モデルインターフェース定義
using CommonMP.HYMCO.Interface.Model; //モデルインターフェース定義

using CommonMP.HYSSOP.Interface; //共通のインターフェース定義
using CommonMP.HYSSOP.CoreImpl.HSData; //共通のデータ
using jp.or.talnonix;

namespace CommonMP.HYMCO._SYSTEM_
{
    /// <summary>
    /// ファクトリ情報 data <<< HySRoot <<< HySFactoryCreator, HySRoot <<< McRoot <<< HYMCO_MODEL_FACTORY_CREATOR
    /// </summary>
    public class HYMCO_MODEL_FACTORY_CREATOR_IMPLE : HYMCO_MODEL_FACTORY_CREATOR
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public  HYMCO_MODEL_FACTORY_CREATOR_IMPLE( ){ }

        /// <summary>
        /// ファクトリを生成する
        /// </summary>
        /// <returns>ファクトリインスタンス</returns>
        public McModelFactory CreateFactory( )
        {
            // The platform gets this model's factory only through this entry point, so every model
            // kind this library offers has to be reachable from the factory returned here.
            return new McQuasi2DSteadyFlowModelFactory();
        }
    }
}
