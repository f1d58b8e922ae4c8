/*
 * Holds the factory's constructor and its per-instance hooks; its other methods are declared in
 * another part of the same partial class. The constructor stores the model kind and label in
 * inherited fields. CreateInitialInfo and CreateCellModelPropertyInfo pair that kind with the
 * fixed library ID. The load and unload hooks only report success.
 */
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYMCO.Interface.Data;

using CommonMP.HYMCO._SYSTEM_;
using CommonMP.HYSSOP.CoreImpl.HSTools;

using jp.or.talnonix.Properties;

namespace jp.or.talnonix.DamConstantRateDischargingModel {
    /// <summary>
    /// Builds the model, its initial data and its property objects, all under the same library ID
    /// and model kind.
    /// </summary>
    public partial class DamConstantRateDischargingFactory : McModelFactory {
        //--------------------------------
        #region モデル生成関数
        public DamConstantRateDischargingFactory() : base() {
            // CreateInitialInfo and CreateCellModelPropertyInfo read m_csModelKind, so setting it
            // here means every object they build carries this kind.
            m_csModelKind = DamConstantRateDischargingDefine.DamConstantRateDischarging_MODEL_KIND;
            m_csModelLabel = DamConstantRateDischargingDefine.DamConstantRateDischarging_MODEL_NAME;
        }

        #region DamConstantRateDischargingFactoryBase

        /// <summary>
        /// Returning true lets loading go on; nothing is opened here, so LibraryEndProcess has
        /// nothing to release.
        /// </summary>
        public override bool LibraryStartProcess() {
            return true;
        }
        //-------------------------
        public override bool LibraryEndProcess() {
            return true;
        }
        //-------------------------
        // 初期情報クラスを生成
        public override McInitialInfo CreateInitialInfo() {
            // Builds a bare initial-info object; unlike CreateModelInitialInfo, it adds no
            // m_dInitStage entry and no default value.
            return new DamConstantRateDischargingInitialData(
                DamConstantRateDischargingDefine.MODEL_FACTORY_LIB_ID,
                m_csModelKind);
        }
        #endregion

        // モデルプロパティデータ生成関数
        public override McCellModelPropertyInfo CreateCellModelPropertyInfo()
        {
            // Returns a bare property object without the step time, settings and transfer patterns
            // that CreateModelProperty registers.
            return new DamConstantRateDischargingPropertyInfo(
                DamConstantRateDischargingDefine.MODEL_FACTORY_LIB_ID,
                m_csModelKind);
        }

        // モデルを生成する
        public override McCalculateModelBase CreateModel()
        {
            // Builds a new model on each call without checking any kind, unlike CreateCalModel,
            // which returns null for a foreign kind.
            return new DamConstantRateDischargingModel();
        }

        /// <summary>
        /// No graphics model is provided, so null is returned.
        /// </summary>
        public override McUnitGraphicsModel CreateGraphicsModel()
        {
            return null;
        }

        #region IMcModelFactoryFormEditIF メンバ

        /// <summary>
        /// Accepts any property data without checking it.
        /// </summary>
        public bool SetOriginalModelProperty(McPropertyInfoRoot csPropertyData)
        {
            return true;
        }

        #endregion
    }
    #endregion
}
