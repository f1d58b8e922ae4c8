using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYMCO;
using CommonMP.HYMCO.CoreImpl.Tool;

namespace jp.or.talnonix.UnitGraph
{
    /// <summary>
    /// 定義クラス
    /// </summary>
    public class UnitGraphDefine
    {
        /// <summary>ライブラリのID定義</summary>
        public static HySID M_LIB = new HySID("jp.or.talnonix.UnitGraph_Factory");

        #region モデル固有区分にてかならず定義しなくてはならない列挙定数
        /// <summary>モデル区分定義</summary>
        public static readonly HySObjectKind M_KIND = new HySObjectKind("jp.or.talnonix.UnitGraph_Model");
        /// <summary>モデル名定義</summary>
        public static readonly HySString M_NAME = new HySString(Properties.Resources.STRING_MODEL_NAME);
        #endregion
        #region 入力データパターン
        /// <summary>降水量データパターンID</summary>
        public static readonly HySID IN_RAINFALL_POINT_PTN = new HySID("dre3HuWr");
        /// <summary>降水量1次元データパターンID</summary>
        public static readonly HySID IN_RAINFALL_1D_PTN = new HySID("cRe7ubre");
        #endregion
        #region 出力データパターン
        /// <summary>放流量データパターンID</summary>
        public static readonly HySID OUT_DISCHARGE_POINT_PTN = new HySID("febRe2EF");
        /// <summary>放流量1次元データパターンID</summary>
        public static readonly HySID OUT_DISCHARGE_1D_PTN = new HySID("zawEp2ur");
        #endregion
    }
};
