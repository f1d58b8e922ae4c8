/*
 * Gathers the fixed identifiers the model registers with the framework: the factory library ID,
 * the model kind used in check messages, the display name from resources, the manual path, the
 * four port pattern IDs matched by the connection checks, and the property screen kind.
 */
using CommonMP.HYSSOP.CoreImpl.HSData;

namespace jp.or.talnonix.StorageFunctionRiver
{
    public class StorageFunctionRiverDefine
    {
        //モデルファクトリが提供するモデルライブラリのID
        public static HySID MODEL_FACTORY_LIB_ID = new HySID("jp.or.talnonix.StorageFunctionRiver_Factory");

        //モデルライブラリが提供するモデルの種類（kind）
        public static readonly HySObjectKind SFR_MODEL_KIND = new HySObjectKind("jp.or.talnonix.StorageFunctionRiver_Model");

        //モデルライブラリが提供するモデルの名称
        public static readonly HySString SFR_MODEL_NAME = new HySString(Properties.Resources.STRING_MODEL_NAME);

        //モデルのマニュアルファイル名
        public static readonly string SFR_MODEL_MANUAL_FILENAME = "jp.or.talnonix.StorageFunctionRiver_Factory/jp.or.talnonix.StorageFunctionRiver.pdf";

        //モデルライブラリが持つポートの種類（kind）
        //入力ポート
        public static readonly HySID INFLOW = new HySID("InFlow");
        /// <summary>
        /// The receive and send checks accept the _P patterns without any dimension check.
        /// </summary>
        public static readonly HySID INFLOW_P = new HySID("InFlow_P");

        //出力ポート
        public static readonly HySID OUTFLOW = new HySID("OutFlow");
        public static readonly HySID OUTFLOW_P =new HySID("OutFlow_P");

        //プロパティ画面の種類（kind）
        public static readonly HySObjectKind PROPERTY_SCREEN_KIND = new HySObjectKind("storagefunctionriverPrptyScrnFactory");

    }//public class StorageFunctionRiverDefine {
}//namespace StorageFunctionRiver {
