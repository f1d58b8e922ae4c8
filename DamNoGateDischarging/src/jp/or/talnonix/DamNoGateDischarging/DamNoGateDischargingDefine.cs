/*
 * Holds the shared static identifiers the factory works from: the library ID, the model kind, the
 * model's display name read from resources, and the HySID names of one receive pattern and three
 * send patterns. Each pattern name comes in a plain form and a ".Point" form. The factory checks
 * requests against the library ID and model kind, and registers each pattern name once.
 */
using CommonMP.HYSSOP.CoreImpl.HSData;


namespace jp.or.talnonix.DamNoGateDischarging
{
    public class DamNoGateDischargingDefine
    {
        public DamNoGateDischargingDefine()
        {
        }
        //! ライブラリID
        public static HySID NATURAL_MODEL_LIB = new HySID("jp.or.talnonix.DamNoGateDischarging_Factory");

        /// <summary>
        /// モデル種類
        /// </summary>
        public readonly static HySObjectKind NATURAL_MODEL_KIND = new HySObjectKind("jp.or.talnonix.DamNoGateDischarging_Model");
        //!< モデル名称
        public readonly static HySString NATURAL_MODEL_NAME = new HySString(Properties.Resources.STRING_STATEMODULE_INFO2);

        //--タンクの入出力ピンIDのパターン名称定義
        public readonly static HySID IN_PATTERN = new HySID("InFlow");
        public readonly static HySID OUT_FLOW_PATTERN = new HySID("OutFlow");
        public readonly static HySID OUT_STAGE_PATTERN = new HySID("OutStage");
        public readonly static HySID OUT_STORAGE_PATTERN = new HySID("OutStorage");

        /// <summary>
        /// The factory pairs the ".Point" names with SINGLE_CELL_SERIAL patterns and the plain
        /// names with D1_CELL_SERIAL patterns.
        /// </summary>
        public readonly static HySID IN_PATTERN_P = new HySID("InFlow.Point");
        public readonly static HySID OUT_FLOW_PATTERN_P = new HySID("OutFlow.Point");
        public readonly static HySID OUT_STAGE_PATTERN_P = new HySID("OutStage.Point");
        public readonly static HySID OUT_STORAGE_PATTERN_P = new HySID("OutStorage.Point");
    }


}
