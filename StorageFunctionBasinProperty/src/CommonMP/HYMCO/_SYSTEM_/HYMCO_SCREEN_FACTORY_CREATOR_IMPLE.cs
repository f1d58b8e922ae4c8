/*
 * Supplies the property-screen factory for the storage function basin model. The host only sees it
 * as McPropertyScreenFactoryBase.
 */
using CommonMP.HYMCO.Interface.Viewer;
using jp.or.talnonix.StorageFunctionBasinPropertyForDevelop;
using jp.or.talnonix.StorageFunctionBasinForDevelop;

namespace CommonMP.HYMCO._SYSTEM_
{
    #region クラス
    /// <summary>
    /// プロパティスクリーンファクトリ生成クラス
    /// プロパティスクリーンを操作する。
    /// </summary>
    /// 
    public class HYMCO_SCREEN_FACTORY_CREATOR_IMPLE : PROPERTY_SCREEN_FACTORY_CREATOR
    {
        #region 関数
        /// <summary>
        /// プロパティスクリーンファクトリを生成する。
        /// HYMCO初期化ファイルで起動される。
        /// </summary>
        /// <returns>プロパティスクリーン</returns>
        public virtual McPropertyScreenFactoryBase CreateFactory()
        {
            // A new factory is built on each call. Nothing is cached or shared here.
            return new StorageFunctionBasinPropertyScreenFactory();
        }

        #endregion
    }
    #endregion
}
