using CommonMP.HYSSOP.CoreImpl.HSData;

namespace jp.or.talnonix.TankModel
{
    /// <summary>
    /// モデル用定義クラス
    /// </summary>
    public class TankModelDefine
    {
        /// <summary>
        /// モデルオブジェクトの識別子
        /// </summary>
        public static HySID M_LIB = new HySID("jp.or.talnonix.TankModel_Factory");

        /// <summary>
        /// モデルの名前
        /// </summary>
        public static readonly HySObjectKind M_KIND = new HySObjectKind("jp.or.talnonix.TankModel_Model");

        /// <summary>
        /// モデルの名前
        /// </summary>
        public static readonly HySString M_NAME = new HySString(jp.or.talnonix.TankModel.Properties.Resources.STRING_MODEL_NAME);


        /// <summary>
        /// 一般化モデル　単点構造　入力パターン
        /// </summary>
        public static readonly HySID IN_RAINFALL_POINT_PTN = new HySID("dre3HuWr");

        /// <summary>
        /// 一般化モデル　1次元分布型　入力パターン
        /// </summary>
        public static readonly HySID IN_RAINFALL_1D_PTN = new HySID("cRe7ubre");

        /// <summary>
        /// 一般化モデル　単点構造　入力パターン
        /// </summary>
        public static readonly HySID IN_EVAPORATION_POINT_PTN = new HySID("V5KEfuxu");

        /// <summary>
        /// 一般化モデル　1次元分布型　入力パターン
        /// </summary>
        public static readonly HySID IN_EVAPORATION_1D_PTN = new HySID("v8wRuSte");


        /// <summary>
        /// 一般化モデル　単点構造　出力パターン
        /// </summary>
        public static readonly HySID OUT_DISCHARGE_POINT_PTN = new HySID("febRe2EF");

        /// <summary>
        /// 一般化モデル　1次元分布型　出力パターン
        /// </summary>
        public static readonly HySID OUT_DISCHARGE_1D_PTN = new HySID("zawEp2ur");

        /// <summary>
        /// 一般化モデル　Tank別1次元分布型　出力パターン
        /// </summary>
        public static readonly HySID OUT_DISCHARGE_PER_TANK_1D_PTN = new HySID("pan5DesE");

        /// <summary>
        /// 一般化モデル　Tank別1次元分布型　出力パターン
        /// </summary>
        public static readonly HySID OUT_DEPTH_PER_TANK_1D_PTN = new HySID("F7uCewer");

        /// <summary>
        /// 一般化モデル　モデル状態1次元分布型　出力パターン
        /// </summary>
        public static readonly HySID OUT_MODEL_STATE_1D_PTN = new HySID("WrUwe3uv");

    }
}
