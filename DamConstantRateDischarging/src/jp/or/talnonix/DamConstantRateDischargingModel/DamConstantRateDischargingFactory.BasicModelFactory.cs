/*
 * Creates each object the framework asks for when using the dam constant-rate discharging model:
 * the calculation model, its calculation info, its property info with default parameters and data
 * transfer patterns, its initial-state info, and the catalogue entry that lists it. Each Create
 * method compares the requested model kind with DamConstantRateDischarging_MODEL_KIND and returns
 * null when it differs, so this factory serves one kind only. CreateModelProperty and
 * CreateModelInitialInfo first return null when EqualFactory rejects the library ID, while
 * CreateCalModel and CreateCalInfo test only the kind. GetCalModelInfoList adds to a list field
 * inherited from McBasicModelFactoryBase and hands back that same list.
 */
using System ;
using CommonMP.HYSSOP.CoreImpl;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.Interface.HSData ;
using CommonMP.HYSSOP.CoreImpl.HSController ;
using CommonMP.HYMCO.Interface;
using CommonMP.HYMCO.Interface.Model ;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.CoreImpl.Data;

namespace jp.or.talnonix.DamConstantRateDischargingModel
{
    /// <summary>
    /// モデルファクトリクラス
    /// </summary>
    public partial class DamConstantRateDischargingFactory : McBasicModelFactoryBase
    {
        /// <summary>
        /// モデルライブラリのIDを生成します
        /// </summary>
        /// <returns>HySID モデルライブラリのID</returns>
        public override HySID CreateFactoryID()
        {
            // The returned ID is a fixed constant, so every instance of this factory reports the
            // same library ID.
            return DamConstantRateDischargingDefine.MODEL_FACTORY_LIB_ID;
        }

        /// <summary>
        /// ダム定率補給モデルを生成します。
        /// </summary>
        /// <param name="csModelKind">モデルの型</param>
        /// <returns>McBasicCalculateModelBase ダム定率補給モデル</returns>
        public override McCalModel CreateCalModel(HySObjectKind csModelKind)
        {
            McBasicCalculateModelBase csCalModel = null;
            // Any other kind leaves csCalModel null, and null is returned; no library ID check is
            // made here.
            if (csModelKind.Equals(DamConstantRateDischargingDefine.DamConstantRateDischarging_MODEL_KIND))
            {
                csCalModel = new DamConstantRateDischargingModel();
            }
           
            return csCalModel;
        }

        /// <summary>
        /// ダム定率補給モデル情報を生成します。
        /// </summary>
        /// <param name="csModelKind">モデルの型</param>
        /// <returns>McCalInfo ダム定率補給モデル情報</returns>
        public override McCalInfo CreateCalInfo(HySObjectKind csModelKind)
        {
            McCalInfo csCalModelinfo = null;
            // Same kind test as CreateCalModel, so a kind that does not match yields null.
            if (csModelKind.Equals(DamConstantRateDischargingDefine.DamConstantRateDischarging_MODEL_KIND))
            {
                 csCalModelinfo = new DamConstantRateDischargingCalInfo();
            }
            return csCalModelinfo;
        }

        /// <summary>
        /// ダム定率補給プロパティ情報を生成します。
        /// </summary>
        /// <param name="csLibraryID">モデルライブラリのID</param>
        /// <param name="csModelKind">モデルの型</param>
        /// <returns>McCellModelPropertyIF ダム定率補給モデルプロパティ情報</returns>
       public override McCellModelPropertyIF CreateModelProperty(HySID csLibraryID, HySObjectKind csModelKind)
        {
            // The ID is checked before the kind, so a request aimed at another library returns
            // null without building anything.
            if (EqualFactory(csLibraryID) == false)
            {
                return null;
            }
            //プロパティーの生成
            McCellModelPropertyInfo model = null;
            if (csModelKind == DamConstantRateDischargingDefine.DamConstantRateDischarging_MODEL_KIND)
            {
                model = new DamConstantRateDischargingPropertyInfo(csLibraryID, csModelKind);
                // The default step time is 600.0. Each parameter below is first declared with
                // AddInfoType, which gives its key, display label resource and value kind, and
                // then gets its default from SetInfo under the identical key string.
                model.SetStepTime(600.0d);
                //定率補給量[m3/s]
                model.AddInfoType("m_dQc", Properties.Resources.STRING_QUANTITY_CUT, McDefine.ValKind.VT_DOUBLE);
                // The defaults are 300 for the supply, 0.5 for the rate and 1500 for the maximum
                // outflow, and further down 150 for m_dDamH1 and 125 for m_dDamH2, so the control
                // level default sits 25 below the rule-curve full level.
                model.SetInfo("m_dQc", 300.0d);
                //定率放流率[1/day]
                model.AddInfoType("m_da", Properties.Resources.STRING_RATE, McDefine.ValKind.VT_DOUBLE);
                model.SetInfo("m_da", 0.5d);
                //最大放流量[m3/s]
                model.AddInfoType("m_dQmax", Properties.Resources.STRING_MAXIMUM_OUTFLOW, McDefine.ValKind.VT_DOUBLE);
                model.SetInfo("m_dQmax", 1500.0d);
                //ルール曲線満水位[m]
                model.AddInfoType("m_dDamH1", Properties.Resources.STRING_RULE_CURVE_LEVEL, McDefine.ValKind.VT_DOUBLE);
                model.SetInfo("m_dDamH1", 150.0d);
                //ダム水位判定[-]
                model.AddInfoType("m_bato", Properties.Resources.STRING_CONDITION, McDefine.ValKind.VT_BOOL);
                // Declared as VT_BOOL, so its default is the boolean false rather than a number.
                model.SetInfo("m_bato", false);
                //ダム水位管理[m]
                model.AddInfoType("m_dDamH2", Properties.Resources.STRING_CONTROL_LEVEL, McDefine.ValKind.VT_DOUBLE);
                model.SetInfo("m_dDamH2", 125.0d);

                //流出量関係データベース
                model.AddInfoType("m_sHvFile", Properties.Resources.STRING_HV_DATEBASE, McDefine.ValKind.VT_STRING);
                // Only a bare file name is stored as the default, with no directory part.
                model.SetInfo("m_sHvFile", "HVTable.csv");
                
                //ダム 入力パターン1
                McTranInfoPattern pattern = model.CreateTranInforPattern(DamConstantRateDischargingDefine.IN_PATTERN, McTranInfoDefine.D1_CELL_SERIAL, Properties.Resources.STRING_QUANTITY_IN) as McTranInfoPattern;
                HySDataCharacteristicInCell data = pattern.CreateCellDataCharacteristic(1);
                data.SetDataKind(0, Properties.Resources.STRING_QUANTITY_IN, HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/s");
                pattern.SetCellDataCharacteristic(data);
                // The interpolation type is set only on the two receive patterns; the send
                // patterns leave it unset.
                pattern.SetInterpolateType(HySDefine.InterpolateType.INTERPOLATE_TYPE_NOREASE);
                model.AddReceivePattern(pattern);

                // This second inflow pattern differs from the first only in its pattern ID and the
                // SINGLE_CELL_SERIAL layout, so the model can be wired to either a cell-series
                // source or a single-cell source.
                pattern = model.CreateTranInforPattern(DamConstantRateDischargingDefine.IN_PATTERN_P, McTranInfoDefine.SINGLE_CELL_SERIAL, Properties.Resources.STRING_QUANTITY_IN) as McTranInfoPattern;
                data = pattern.CreateCellDataCharacteristic(1);
                data.SetDataKind(0, Properties.Resources.STRING_QUANTITY_IN, HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/s");
                pattern.SetCellDataCharacteristic(data);
                pattern.SetInterpolateType(HySDefine.InterpolateType.INTERPOLATE_TYPE_NOREASE);
                model.AddReceivePattern(pattern);


                //ダム 出力パターン流量
                pattern = model.CreateTranInforPattern(DamConstantRateDischargingDefine.OUT_FLOW_PATTERN, McTranInfoDefine.D1_CELL_SERIAL, Properties.Resources.STRING_QUANTITY_OUT) as McTranInfoPattern;
                data = pattern.CreateCellDataCharacteristic(1);
                // The slot label here uses STRING_QUANTITY, while the pattern itself is labelled
                // STRING_QUANTITY_OUT.
                data.SetDataKind(0, Properties.Resources.STRING_QUANTITY, HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/s");
                pattern.SetCellDataCharacteristic(data);
                model.AddSendPattern(pattern);

                //ダム 出力パターン吐口流量
                pattern = model.CreateTranInforPattern(DamConstantRateDischargingDefine.OUT_FLOW_PATTERN_P, McTranInfoDefine.SINGLE_CELL_SERIAL, Properties.Resources.STRING_QUANTITY_OUT) as McTranInfoPattern;
                data = pattern.CreateCellDataCharacteristic(1);
                data.SetDataKind(0, Properties.Resources.STRING_QUANTITY, HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/s");
                pattern.SetCellDataCharacteristic(data);
                model.AddSendPattern(pattern);

                //ダム 出力パターン貯水位
                pattern = model.CreateTranInforPattern(DamConstantRateDischargingDefine.OUT_STAGE_PATTERN, McTranInfoDefine.D1_CELL_SERIAL, Properties.Resources.STRING_RESERVOIR_LEVEL) as McTranInfoPattern;
                data = pattern.CreateCellDataCharacteristic(1);
                // Stage patterns use the WATER_LEVEL kind in m, unlike the m3/s of the flow
                // patterns.
                data.SetDataKind(0, Properties.Resources.STRING_RESERVOIR_LEVEL, HySDataKindDefine.WATER_LEVEL, "m");
                pattern.SetCellDataCharacteristic(data);
                model.AddSendPattern(pattern);

                //ダム 出力パターン吐口貯水位
                pattern = model.CreateTranInforPattern(DamConstantRateDischargingDefine.OUT_STAGE_PATTERN_P, McTranInfoDefine.SINGLE_CELL_SERIAL, Properties.Resources.STRING_RESERVOIR_LEVEL) as McTranInfoPattern;
                data = pattern.CreateCellDataCharacteristic(1);
                data.SetDataKind(0, Properties.Resources.STRING_RESERVOIR_LEVEL, HySDataKindDefine.WATER_LEVEL, "m");
                pattern.SetCellDataCharacteristic(data);
                model.AddSendPattern(pattern);

                //ダム 出力パターン貯水量
                pattern = model.CreateTranInforPattern(DamConstantRateDischargingDefine.OUT_STORAGE_PATTERN, McTranInfoDefine.D1_CELL_SERIAL, Properties.Resources.STRING_STORAGE_VOLUME) as McTranInfoPattern;
                data = pattern.CreateCellDataCharacteristic(1);
                // Storage patterns use the WATER_VOLUME kind in m3.
                data.SetDataKind(0, Properties.Resources.STRING_STORAGE_VOLUME, HySDataKindDefine.WATER_VOLUME, "m3");
                pattern.SetCellDataCharacteristic(data);
                model.AddSendPattern(pattern);

                //ダム 出力パターン吐口貯水量
                pattern = model.CreateTranInforPattern(DamConstantRateDischargingDefine.OUT_STORAGE_PATTERN_P, McTranInfoDefine.SINGLE_CELL_SERIAL, Properties.Resources.STRING_STORAGE_VOLUME) as McTranInfoPattern;
                data = pattern.CreateCellDataCharacteristic(1);
                data.SetDataKind(0, Properties.Resources.STRING_STORAGE_VOLUME, HySDataKindDefine.WATER_VOLUME, "m3");
                pattern.SetCellDataCharacteristic(data);
                model.AddSendPattern(pattern);
            }
            // A kind that does not match returns null here, just as a rejected library ID does
            // above.
            return model;
        }

        /// <summary>
        /// ダム定率補給モデルの初期値情報を生成します。
        /// </summary>
        /// <param name="csLibraryID">モデルライブラリのID</param>
        /// <param name="csModelKind">モデルの型</param>
        /// <returns>McPropertyInfoRoot ダム定率補給モデルの初期値情報</returns>
        public override McPropertyInfoRoot CreateModelInitialInfo(HySID csLibraryID, HySObjectKind csModelKind)
        {
            // Same library ID guard as in CreateModelProperty, applied before the kind test.
            if (EqualFactory(csLibraryID) == false)
            {
                return null;
            }
            McInitialInfo data = null;
            if (csModelKind.Equals(DamConstantRateDischargingDefine.DamConstantRateDischarging_MODEL_KIND))
            {
                data = new DamConstantRateDischargingInitialData(csLibraryID, csModelKind);
                data.AddInfoType("m_dInitStage", Properties.Resources.STRING_RESERVOIR_LEVEL_INI, McDefine.ValKind.VT_DOUBLE);
                // The default initial reservoir level is 107.0, below both the m_dDamH2 default
                // (125) and the m_dDamH1 default (150) set in CreateModelProperty.
                data.SetInfo("m_dInitStage", 107.0d);
            }
            return data;
        }

        /// <summary>
        /// モデルの情報を取得するメソッド。
        /// </summary>
        /// <returns>HySDataLinkedList モデルの情報</returns>
        public override HySDataLinkedList GetCalModelInfoList()
        {
            // The entry is filed under division DIVISION_CALCULATION_MODEL and the group kind
            // CAL_DAM_MODELS. It is identified by this factory's ID, the model kind and the model
            // name.
            McModelInfo moi = new McModelInfo(this.GetFactoryID(), McModelLibraryDefine.DIVISION_CALCULATION_MODEL, new HySObjectKind("CAL_DAM_MODELS"),
                    DamConstantRateDischargingDefine.DamConstantRateDischarging_MODEL_KIND, DamConstantRateDischargingDefine.DamConstantRateDischarging_MODEL_NAME);
            moi.SetVersionInf(Properties.Resources.STRING_VERSION);
            moi.SetSummaryInf(Properties.Resources.STRING_STATEMODEL_INFO);
            moi.SetCreatorInf(Properties.Resources.STRING_DESIGNER);
            // The icon and the manual are given as a name and a relative path, not as loaded
            // content.
            moi.SetIconName(new HySString("jp.or.talnonix.DamConstantRateDischarging"));
            moi.SetManualFileName("jp.or.talnonix.DamConstantRateDischargingModel_Factory/jp.or.talnonix.DamConstantRateDischarging.pdf");
            // Every call appends a new entry to the inherited m_csCalModelInforList and returns
            // that same list, so two calls leave two entries for this model.
            m_csCalModelInforList.AddLast(moi);
            return m_csCalModelInforList;
        }
    }
}
