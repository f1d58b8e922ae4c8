/*
 * Registers the TankModel calculation model with the CommonMP model library by answering the
 * engine's requests for the model object, its DLL info, a property set of default coefficients and
 * transfer patterns, an initial-state set and a catalogue entry. Every Create method compares the
 * requested kind with TankModelDefine.M_KIND and returns null for any other kind, so this factory
 * serves exactly one model. CreateModelProperty and CreateModelInitialInfo also return null when
 * EqualFactory does not accept the library ID, while CreateCalModel and CreateCalInfo check only
 * the kind. The only state it touches is the inherited catalogue list filled by
 * GetCalModelInfoList.
 */
using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYMCO.Interface;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.Interface.Model;
using jp.or.talnonix.TankModel.Properties;
using CommonMP.HYSSOP.CoreImpl;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.Interface.HSData;
using System;
using ValKind = CommonMP.HYMCO.Interface.McDefine.ValKind;

namespace jp.or.talnonix.TankModel
{
    /// <summary>
    /// Overrides the creation hooks of McBasicModelFactoryBase; GetFactoryID, EqualFactory and
    /// m_csCalModelInforList come from that base.
    /// </summary>
    public class TankModelFactory : McBasicModelFactoryBase
    {
        /// <summary>
        /// HyssomEngine®標準識別子を取得します。
        /// </summary>
        /// <remarks>
        /// HyssomEngine®だけが取得して処理します。通常使いません。
        /// </remarks>
        public override HySID CreateFactoryID()
        {
            // Returns the static M_LIB field from TankModelDefine, whose ID string is also the
            // folder prefix of the icon and manual paths in GetCalModelInfoList.
            return TankModelDefine.M_LIB;
        }
        /// <summary>
        /// 引数に指定したHyssomEngine®標準モデルンスを生成して取得します。
        /// </summary>
        /// <remarks>
        /// 受け渡される引数で、標準モデルインスタンスを生成します。<br/>
        /// 標準モデルインスタンスは、一般化モデルを継承して実装してあります。<br/>
        /// </remarks>
        /// <param name="csModelKind">生成したい標準モデルの名</param>
        /// <returns>標準モデルインスタンス</returns>
        public override McCalModel CreateCalModel(HySObjectKind csModelKind)
        {
            // Starts as null, so an unmatched kind returns null rather than throwing, and callers
            // must handle a null result.
            McCalModel model = null;

            // Only the kind is compared here; no library ID is checked in this method.
            if (csModelKind.Equals(TankModelDefine.M_KIND))
            {
                // A fresh TankModel is built on each call; nothing is cached.
                model = new TankModel();
            }
            return model;
        }
        /// <summary>
        /// 引数に指定した標準モデルに対するDLL付帯情報を生成して取得します。
        /// </summary>
        /// <param name="csModelKind">生成したい標準モデルの名</param>
        /// <returns>DLL付帯情報</returns>
        public override McCalInfo CreateCalInfo(HySObjectKind csModelKind)
        {
            // As in CreateCalModel, null is returned for any kind other than M_KIND.
            McCalInfo calInfo = null;

            if (csModelKind.Equals(TankModelDefine.M_KIND))
            {
                // A fresh TankModelCalInfo is built on each call.
                calInfo = new TankModelCalInfo();
            }
            return calInfo;
        }

        /// <summary>
        /// 引数に指定した標準モデルに対するモデルプロパティを生成して取得します。<br/>
        /// 汎用モデルにセットするモデルの情報です。
        /// </summary>
        /// <param name="csLibraryID">HyssomEngine®標準識別子</param>
        /// <param name="csModelKind">生成したい標準モデルの名</param>
        /// <returns>モデルプロパティ</returns>
        public override McCellModelPropertyIF CreateModelProperty(HySID csLibraryID, HySObjectKind csModelKind)
        {
            // The library ID is checked before the kind, so a foreign ID returns null even when
            // the kind matches.
            if (!EqualFactory(csLibraryID))
                return null;

            if (csModelKind.Equals(TankModelDefine.M_KIND))
            {
                McCellModelPropertyInfo modelPropertyInfo = new McCellModelPropertyInfo(csLibraryID, csModelKind);
                // Default step time of 360.0 is stored on the property info;
                // CreateModelInitialInfo instead removes the step time from its own object.
                modelPropertyInfo.SetStepTime(360.0);

                // m_lArrayNum is given a long value of 100 through SetInfo alone, with no
                // AddInfoType label, unlike every key that follows.
                modelPropertyInfo.SetInfo("m_lArrayNum", 100L);

                // Each coefficient is first declared with AddInfoType (key, resource label with
                // unit, DOUBLE) and then given its default with SetInfo under the same key string,
                // so the two calls must spell the key identically.
                modelPropertyInfo.AddInfoType("m_LateralCoef1", Resources.STRING_COEF_HOLE_1_WITH_UOM, ValKind.DOUBLE);
                modelPropertyInfo.SetInfo("m_LateralCoef1", 1.25E-2);

                modelPropertyInfo.AddInfoType("m_LateralCoef2", Resources.STRING_COEF_HOLE_2_WITH_UOM, ValKind.DOUBLE);
                modelPropertyInfo.SetInfo("m_LateralCoef2", 0.0041666666666666666);

                modelPropertyInfo.AddInfoType("m_LateralCoef3", Resources.STRING_COEF_HOLE_3_WITH_UOM, ValKind.DOUBLE);
                modelPropertyInfo.SetInfo("m_LateralCoef3", 0.0041666666666666666);

                modelPropertyInfo.AddInfoType("m_LateralCoef4", Resources.STRING_COEF_HOLE_4_WITH_UOM, ValKind.DOUBLE);
                modelPropertyInfo.SetInfo("m_LateralCoef4", 0.00125);

                modelPropertyInfo.AddInfoType("m_LateralCoef5", Resources.STRING_COEF_HOLE_5_WITH_UOM, ValKind.DOUBLE);
                modelPropertyInfo.SetInfo("m_LateralCoef5", 1.25E-4);


                // Three vertical coefficients follow, in the same declare-then-set pairing as the
                // five lateral ones above.
                modelPropertyInfo.AddInfoType("m_VerticalCoef1", Resources.STRING_COEF_VERTICAL_HOLE_1_WITH_UOM, ValKind.DOUBLE);
                modelPropertyInfo.SetInfo("m_VerticalCoef1", 0.0083333333333333332);

                modelPropertyInfo.AddInfoType("m_VerticalCoef2", Resources.STRING_COEF_VERTICAL_HOLE_2_WITH_UOM, ValKind.DOUBLE);
                modelPropertyInfo.SetInfo("m_VerticalCoef2", 0.0041666666666666666);


                modelPropertyInfo.AddInfoType("m_VerticalCoef3", Resources.STRING_COEF_VERTICAL_HOLE_3_WITH_UOM, ValKind.DOUBLE);
                modelPropertyInfo.SetInfo("m_VerticalCoef3", 0.00125);


                // Four lateral heights follow, defaulting to 40.0, 15.0, 10.0 and 5.0.
                modelPropertyInfo.AddInfoType("m_LateralHeight1", Resources.STRING_HEIGHT_HOLE_1_WITH_UOM, ValKind.DOUBLE);
                modelPropertyInfo.SetInfo("m_LateralHeight1", 40.0);


                modelPropertyInfo.AddInfoType("m_LateralHeight2", Resources.STRING_HEIGHT_HOLE_2_WITH_UOM, ValKind.DOUBLE);
                modelPropertyInfo.SetInfo("m_LateralHeight2", 15.0);


                modelPropertyInfo.AddInfoType("m_LateralHeight3", Resources.STRING_HEIGHT_HOLE_3_WITH_UOM, ValKind.DOUBLE);
                modelPropertyInfo.SetInfo("m_LateralHeight3", 10.0);


                modelPropertyInfo.AddInfoType("m_LateralHeight4", Resources.STRING_HEIGHT_HOLE_4_WITH_UOM, ValKind.DOUBLE);
                modelPropertyInfo.SetInfo("m_LateralHeight4", 5.0);


                // Area defaults to 1.0 and is the last of the editable DOUBLE settings.
                modelPropertyInfo.AddInfoType("m_Area", Resources.STRING_AREA_WITH_UOM, ValKind.DOUBLE);
                modelPropertyInfo.SetInfo("m_Area", 1.0);



                #region モデル受信パターン情報登録

                //単点入力型
                McTranInfoPattern tranInfoPattern = modelPropertyInfo.CreateTranInforPattern(TankModelDefine.IN_RAINFALL_POINT_PTN,
                                                                                             McTranInfoDefine.SINGLE_CELL_SERIAL,
                                                                                             Resources.STRING_RAINFALL_WITH_UOM) as McTranInfoPattern;

                // The characteristic holds one data slot, so index 0 is the only valid index for
                // the SetDataKind call that follows.
                HySDataCharacteristicInCell cellDataChar = tranInfoPattern.CreateCellDataCharacteristic(1);
                cellDataChar.SetDataKind(0, Resources.STRING_RAINFALL, HySDataKindDefine.SCALOR_RAIN_FALL, Resources.STRING_UOM_MM_PER_H);
                tranInfoPattern.SetCellDataCharacteristic(cellDataChar);
                // Receive patterns set T9_Z_type interpolation; none of the send patterns below
                // sets an interpolation type.
                tranInfoPattern.SetInterpolateType(HySDefine.InterpolateType.T9_Z_type);//補完

                // The first of four receive patterns: rainfall and evaporation, each offered as a
                // single cell and as a 1D series.
                modelPropertyInfo.AddReceivePattern(tranInfoPattern);


                //1次元分布型
                tranInfoPattern = modelPropertyInfo.CreateTranInforPattern(TankModelDefine.IN_RAINFALL_1D_PTN,
                                                                          McTranInfoDefine.D1_CELL_SERIAL,
                                                                           Resources.STRING_RAINFALL_WITH_UOM) as McTranInfoPattern;//内容

                // Same rainfall data kind and mm/h unit as the single-cell pattern; only the
                // pattern ID and D1_CELL_SERIAL differ.
                cellDataChar = tranInfoPattern.CreateCellDataCharacteristic(1);
                cellDataChar.SetDataKind(0, Resources.STRING_RAINFALL, HySDataKindDefine.SCALOR_RAIN_FALL, Resources.STRING_UOM_MM_PER_H);
                tranInfoPattern.SetCellDataCharacteristic(cellDataChar);
                tranInfoPattern.SetInterpolateType(HySDefine.InterpolateType.T9_Z_type);//補完

                modelPropertyInfo.AddReceivePattern(tranInfoPattern);


                //単点入力型
                tranInfoPattern = modelPropertyInfo.CreateTranInforPattern(TankModelDefine.IN_EVAPORATION_POINT_PTN,
                                                                           McTranInfoDefine.SINGLE_CELL_SERIAL,
                                                                           Resources.STRING_EVAPORATION_WITH_UOM) as McTranInfoPattern;//内容

                cellDataChar = tranInfoPattern.CreateCellDataCharacteristic(1);
                // Evaporation takes the SCALOR_RAIN_FALL data kind and the mm/h unit resource used
                // by the rainfall inputs.
                cellDataChar.SetDataKind(0, Resources.STRING_EVAPORATION, HySDataKindDefine.SCALOR_RAIN_FALL, Resources.STRING_UOM_MM_PER_H);
                tranInfoPattern.SetCellDataCharacteristic(cellDataChar);
                tranInfoPattern.SetInterpolateType(HySDefine.InterpolateType.T9_Z_type);

                modelPropertyInfo.AddReceivePattern(tranInfoPattern);

                //1次元分布型
                tranInfoPattern = modelPropertyInfo.CreateTranInforPattern(TankModelDefine.IN_EVAPORATION_1D_PTN,
                                                                          McTranInfoDefine.D1_CELL_SERIAL,
                                                                           Resources.STRING_EVAPORATION_WITH_UOM) as McTranInfoPattern;//内容

                cellDataChar = tranInfoPattern.CreateCellDataCharacteristic(1);
                // Mirrors the single-cell evaporation setup, differing only in pattern ID and
                // D1_CELL_SERIAL.
                cellDataChar.SetDataKind(0, Resources.STRING_EVAPORATION, HySDataKindDefine.SCALOR_RAIN_FALL, Resources.STRING_UOM_MM_PER_H);
                tranInfoPattern.SetCellDataCharacteristic(cellDataChar);
                tranInfoPattern.SetInterpolateType(HySDefine.InterpolateType.T9_Z_type);

                modelPropertyInfo.AddReceivePattern(tranInfoPattern);


                #endregion モデル受信パターン情報登録

                #region モデル送信パターン情報登録

                //単点型
                tranInfoPattern = modelPropertyInfo.CreateTranInforPattern(TankModelDefine.OUT_DISCHARGE_POINT_PTN,
                                                                           McTranInfoDefine.SINGLE_CELL_SERIAL,
                                                                           Resources.STRING_DISCHARGE_WITH_UOM) as McTranInfoPattern;//内容

                cellDataChar = tranInfoPattern.CreateCellDataCharacteristic(1);
                // Discharge output is typed as QUANTITY_OF_WATER_FLOW with the m3/s unit resource.
                cellDataChar.SetDataKind(0, Resources.STRING_DISCHARGE, HySDataKindDefine.QUANTITY_OF_WATER_FLOW, Resources.STRING_UOM_M3_PER_S);
                tranInfoPattern.SetCellDataCharacteristic(cellDataChar);

                // Send patterns go through AddSendPattern; five are registered in this region.
                modelPropertyInfo.AddSendPattern(tranInfoPattern);

                //1次元分布型
                tranInfoPattern = modelPropertyInfo.CreateTranInforPattern(TankModelDefine.OUT_DISCHARGE_1D_PTN,
                                                                          McTranInfoDefine.D1_CELL_SERIAL,
                                                                           Resources.STRING_DISCHARGE_WITH_UOM) as McTranInfoPattern;//内容

                cellDataChar = tranInfoPattern.CreateCellDataCharacteristic(1);
                cellDataChar.SetDataKind(0, Resources.STRING_DISCHARGE, HySDataKindDefine.QUANTITY_OF_WATER_FLOW, Resources.STRING_UOM_M3_PER_S);
                tranInfoPattern.SetCellDataCharacteristic(cellDataChar);

                modelPropertyInfo.AddSendPattern(tranInfoPattern);

                //1Tank別1次元分布型
                tranInfoPattern = modelPropertyInfo.CreateTranInforPattern(TankModelDefine.OUT_DISCHARGE_PER_TANK_1D_PTN,
                                                                           McTranInfoDefine.D1_CELL_SERIAL,
                                                                           Resources.STRING_DISCHARGE_PER_TANK_WITH_UOM) as McTranInfoPattern;//内容

                cellDataChar = tranInfoPattern.CreateCellDataCharacteristic(1);
                // The per-tank discharge pattern labels its slot with the each-hole discharge
                // resource, again as QUANTITY_OF_WATER_FLOW in m3/s.
                cellDataChar.SetDataKind(0, Resources.STRING_DISCHARGE_FROM_EACH_HOLE, HySDataKindDefine.QUANTITY_OF_WATER_FLOW, Resources.STRING_UOM_M3_PER_S);
                tranInfoPattern.SetCellDataCharacteristic(cellDataChar);

                modelPropertyInfo.AddSendPattern(tranInfoPattern);

                //タンク別水位1次元分布型 
                tranInfoPattern = modelPropertyInfo.CreateTranInforPattern(TankModelDefine.OUT_DEPTH_PER_TANK_1D_PTN,
                                                                           McTranInfoDefine.D1_CELL_SERIAL,
                                                                           Resources.STRING_DEPTH_PER_TANK_WITH_UOM) as McTranInfoPattern;//内容

                cellDataChar = tranInfoPattern.CreateCellDataCharacteristic(1);
                // The per-tank depth pattern keeps the QUANTITY_OF_WATER_FLOW kind but labels its
                // unit with STRING_UOM_MM.
                cellDataChar.SetDataKind(0, Resources.STRING_DEPTH_AT_EACH_TANK, HySDataKindDefine.QUANTITY_OF_WATER_FLOW, Resources.STRING_UOM_MM);
                tranInfoPattern.SetCellDataCharacteristic(cellDataChar);

                modelPropertyInfo.AddSendPattern(tranInfoPattern);


                //状態分布型パターン　モデルのステータス
                tranInfoPattern = modelPropertyInfo.CreateTranInforPattern(TankModelDefine.OUT_MODEL_STATE_1D_PTN,
                                                                           McTranInfoDefine.D1_CELL_SERIAL,
                                                                           Resources.STRING_MODEL_STATE) as McTranInfoPattern;//内容

                // The model-state pattern gets a one-slot characteristic with no SetDataKind call,
                // so slot 0 carries no kind, label or unit.
                cellDataChar = tranInfoPattern.CreateCellDataCharacteristic(1);
                tranInfoPattern.SetCellDataCharacteristic(cellDataChar);

                modelPropertyInfo.AddSendPattern(tranInfoPattern);

                #endregion モデル送信パターン情報登録


                // Returned only after all nine patterns are registered; an unmatched kind falls
                // through to null.
                return modelPropertyInfo;
            }
            return null;
        }
        /// <summary>
        /// 引数に指定した標準モデルに対する初期値情報を生成して取得します。
        /// </summary>
        /// <param name="csLibraryID">HyssomEngine®標準識別子</param>
        /// <param name="csModelKind">生成したい標準モデルの名</param>
        /// <returns>モデルプロパティ</returns>
        public override McPropertyInfoRoot CreateModelInitialInfo(HySID csLibraryID, HySObjectKind csModelKind)
        {
            // Library ID and kind are tested together; if either fails, null is returned.
            if (EqualFactory(csLibraryID) && csModelKind.Equals(TankModelDefine.M_KIND))
            {
                McInitialInfo modelInitialInfo = new McInitialInfo(csLibraryID, csModelKind);
                // The step time is removed here, so only the property info from
                // CreateModelProperty carries the 360.0 step time.
                modelInitialInfo.RemoveStepTime();

                // Four initial depths use the same AddInfoType then SetInfo pairing, defaulting to
                // 5.0, 10.0, 150.0 and 500.0.
                modelInitialInfo.AddInfoType("m_InitDepth1",Resources.STRING_DEPTH_AT_TANK_1_INIT_WITH_UOM, ValKind.DOUBLE);
                modelInitialInfo.SetInfo("m_InitDepth1", 5.0);

                modelInitialInfo.AddInfoType("m_InitDepth2", Resources.STRING_DEPTH_AT_TANK_2_INIT_WITH_UOM, ValKind.DOUBLE);
                modelInitialInfo.SetInfo("m_InitDepth2", 10.0);

                modelInitialInfo.AddInfoType("m_InitDepth3", Resources.STRING_DEPTH_AT_TANK_3_INIT_WITH_UOM, ValKind.DOUBLE);
                modelInitialInfo.SetInfo("m_InitDepth3", 150.0);

                modelInitialInfo.AddInfoType("m_InitDepth4", Resources.STRING_DEPTH_AT_TANK_4_INIT_WITH_UOM, ValKind.DOUBLE);
                modelInitialInfo.SetInfo("m_InitDepth4", 500.0);
                return modelInitialInfo;
            }
            return null;
        }
        /// <summary>
        /// 計算モデルに関する詳細情報リストを取得します。
        /// </summary>
        /// <returns>情報リスト</returns>
        public override HySDataLinkedList GetCalModelInfoList()
        {
            // The catalogue entry uses the inherited GetFactoryID(), files the model under the
            // CAL_HYDROLOGICAL_MODELS kind and names it with M_KIND and M_NAME.
            McModelInfo dInfo = new McModelInfo(GetFactoryID(),
                                                 McModelLibraryDefine.DIVISION_CALCULATION_MODEL,
                                                 new HySObjectKind("CAL_HYDROLOGICAL_MODELS"),
                                                 TankModelDefine.M_KIND, TankModelDefine.M_NAME);

            dInfo.SetVersionInf("Ver1.0");
            // Summary and creator text come from the resource file, so they follow the resource
            // language.
            dInfo.SetSummaryInf(Resources.STRING_MODEL_SUMMARY);
            dInfo.SetCreatorInf(Resources.STRING_MODEL_CREATOR);
            // Icon and manual paths are relative, with a backslash after a folder named like the
            // M_LIB string.
            dInfo.SetIconName("jp.or.talnonix.TankModel_Factory\\jp.or.talnonix.TankModel");
            dInfo.SetManualFileName( "jp.or.talnonix.TankModel_Factory\\jp.or.talnonix.TankModel.pdf" );
            // Appends to the inherited list on each call and returns that list itself, so a second
            // call adds another entry to the same list.
            m_csCalModelInforList.AddLast(dInfo);

            return m_csCalModelInforList;
        }
    }
}
