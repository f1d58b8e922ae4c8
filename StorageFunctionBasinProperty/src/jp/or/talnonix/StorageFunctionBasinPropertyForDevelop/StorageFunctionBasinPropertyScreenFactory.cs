/*
 * Factory the host sets up and then queries for an ID and for property screens. Init stores the
 * manager in the inherited m_csFactoryMng field, so it must run before anything reads that field.
 * CreateFactoryID reports a fixed ID. CreatePropertyScreen builds a screen only for the one model
 * kind this factory serves.
 */
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYMCO.Interface.Viewer;
using CommonMP.HYSSOP.Interface.HSData;
using jp.or.talnonix.storagefunctionbasin.CommonControlLibrary;
using jp.or.talnonix.StorageFunctionBasinPropertyForDevelop.Properties;
using jp.or.talnonix.StorageFunctionBasinForDevelop;

namespace jp.or.talnonix.StorageFunctionBasinPropertyForDevelop
{
    /// <summary>
    /// プロパティファクトリクラス
    /// </summary>
    /// 
    #region クラス
    public class StorageFunctionBasinPropertyScreenFactory : McPropertyScreenFactoryBase
    {
        #region 関数

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="csFactoryMng">ファクトリマネージャ</param>
        public override void Init(CommonMP.HYSSOP.Interface.HSController.HySFactoryMng csFactoryMng     
        )
        {
            //ファクトリマネージャの登録
            this.m_csFactoryMng = (CommonMP.HYSSOP.CoreImpl.HSController.HySFactoryManager)csFactoryMng;

        }


        /// <summary>
        /// ファクトリIDを作成する。
        /// プロパティスクリーンファクトリ（以下プロスク）はモデルに１つなのでプロスクファクトリのIDもモデルに１つ作成する。
        /// </summary>
        /// <returns>プロスクファクトリのID</returns>
        public override HySID CreateFactoryID()
        {
            // The same constant comes back on every call, so all instances of this factory share
            // one ID.
            return StorageFunctionBasinDefine.StorageFunctionBasin_Factory;
        }

        /// <summary>
        /// プロパティスクリーンを作成する。
        /// </summary>
        /// <param name="csModelKind">モデルの種類</param>
        /// <returns>プロパティスクリーン</returns>
        public override McModelPropertyScreen CreatePropertyScreen(
            HySKind csModelKind)
        {
            // The result stays null for any kind other than SF_BASIN_KIND, so callers must handle
            // a null screen. csModelKind must not be null, since Equals is called on it.
            McModelPropertyScreen csModelProperty = null;

            //モデルの種類によって、プロパティスクリーンを変化させる。
            if (csModelKind.Equals(StorageFunctionBasinDefine.SF_BASIN_KIND))
            {
    
                    // A new screen is created for each matching request.
                    csModelProperty = new StorageFunctionBasinPropertyScreen();
              }
            return csModelProperty;
        }
        #endregion
    }
    #endregion
}
