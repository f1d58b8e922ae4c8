/*
 * Holds the identifiers the model shares with the framework: the factory library ID, the object
 * kind used in error reports, the model name read from resources, and five receive and send
 * pattern IDs that the connection checks, Calculate and DataFusion compare with Equals to choose
 * each port's handling.
 */
using CommonMP.HYSSOP.Interface.HSData;
using CommonMP.HYSSOP.CoreImpl.HSData;

namespace jp.or.talnonix.MuskingumModel
{
    /// <summary>
    /// Muskingum Model Definition
    /// </summary>
    public class MuskingumModelDefine
    {
        public static HySID M_LIB = new HySID("jp.or.talnonix.MuskingumModel_Factory");

        public static readonly HySObjectKind M_KIND = new HySObjectKind("jp.or.talnonix.MuskingumModel_Model");

        public static readonly HySString M_NAME = new HySString(Properties.Resources.STRING_MODEL_NAME); 

        public static readonly HySID IN_DISCHARGE_POINT_PTN = new HySID("dre3HuWr");

        public static readonly HySID IN_DISCHARGE_1D_PTN = new HySID("cRe7ubre");

        public static readonly HySID OUT_DISCHARGE_POINT_PTN = new HySID("febRe2EF");

        public static readonly HySID OUT_DISCHARGE_1D_PTN = new HySID("zawEp2ur");

        public static readonly HySID OUT_MODEL_STATE_1D_PTN = new HySID("c7puKusw");
    }
}
