/*
 * Gathers the identifiers the dam model shares with the framework: the factory library ID, the
 * model kind and display name, and the pattern IDs the connection checks match against. Each port
 * pattern has a plain and a ".Point" form, and the model treats both forms alike.
 */
using CommonMP.HYSSOP.CoreImpl.HSData;

using jp.or.talnonix.Properties; 
namespace jp.or.talnonix.DamConstantRateDischargingModel {
    public class DamConstantRateDischargingDefine {
        //-------------------------
        public static HySID MODEL_FACTORY_LIB_ID = new HySID("jp.or.talnonix.DamConstantRateDischarging_Factory");
        public static readonly HySObjectKind DamConstantRateDischarging_MODEL_KIND =
            new HySObjectKind("jp.or.talnonix.DamConstantRateDischarging_Model");
        public static readonly HySString DamConstantRateDischarging_MODEL_NAME =
            new HySString(Resources.STRING_STATEMODULE_INFO);

        /// <summary>
        /// Inputs must carry one of the InFlow IDs; the three Out IDs decide whether a send cell
        /// gets outflow, level or storage.
        /// </summary>
        public static readonly HySID IN_PATTERN = new HySID("InFlow");
        public static readonly HySID OUT_FLOW_PATTERN = new HySID("OutFlow");
        public static readonly HySID OUT_STAGE_PATTERN = new HySID("OutStage");
        public static readonly HySID OUT_STORAGE_PATTERN = new HySID("OutStorage");
        // 6/29追加
        public static readonly HySID IN_PATTERN_P = new HySID("InFlow.Point");
        public static readonly HySID OUT_FLOW_PATTERN_P = new HySID("OutFlow.Point");
        public static readonly HySID OUT_STAGE_PATTERN_P = new HySID("OutStage.Point");
        public static readonly HySID OUT_STORAGE_PATTERN_P = new HySID("OutStorage.Point");
    }

}
