/*
 * Property screen for the storage function basin model. Its one override builds the detail form
 * that the base screen class works with.
 */
using CommonMP.HYMCO.CoreOptions.McViewer.DotNetViewer;

namespace jp.or.talnonix.StorageFunctionBasinPropertyForDevelop
{
    #region クラス
    /// <summary>
    /// プロパティスクリーンクラス
    /// </summary>
    /// 
    public class StorageFunctionBasinPropertyScreen : McDotNetModelCellPropertyScreenBase
    {
        /// <summary>
        /// プロパティ詳細画面作成
        /// </summary>
        /// <returns></returns>
        public override McDotNetModelCellPropertyDetailBaseForm CreatePropertyDetailForm()
        {
            // A new detail form is returned on every call. No instance is reused.
            return new StorageFunctionBasinDetailForm();
        }
    }
    #endregion
}
