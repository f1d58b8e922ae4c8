using jp.or.talnonix.DamNoGateDischarging;

using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYMCO.Interface.Model;
namespace CommonMP.HYMCO._SYSTEM_
{
    /// <summary>
    /// モデルファクトリ生成ファクトリクラス
    /// @note 物理値スレッド依存実装
    /// @note finalクラス
    /// </summary>
    public class HYMCO_MODEL_FACTORY_CREATOR_IMPLE : HYMCO_MODEL_FACTORY_CREATOR
    {
        /// <summary>
        /// モデルファクトリの生成
        /// @return 槽モデルファクトリのポインタ
        /// @throw McException ﾒﾓﾘ不足、ｼｽﾃﾑエラー
        /// </summary>
        public McModelFactory CreateFactory( )
        {
            // Entry point the platform calls to obtain this library's factory; it always returns a
            // new instance.
            return (McModelFactory)new DamNoGateDischargingFactory( );
        }
    }
}
