/*
 * Builds, for McQuasi2DSteadyFlowModelDefine.MODEL_KIND only, the calculation model, its
 * McQuasi2DSteadyFlowModelCalInfo, the cell property definition and an empty initial-value holder,
 * and registers the model in the calculation-model list. Every creator compares the requested kind
 * with MODEL_KIND and returns null for any other kind. The property and initial-info creators
 * first check through EqualFactory that the library ID belongs to this factory, and also return
 * null if it does not. The property definition lists five path settings and one receive pattern
 * for the main-river downstream water level. It adds one receive pattern per name in the
 * branch-flow array and one send pattern per name in the branch water-level array.
 */
using System;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.CoreImpl.HSController;  
using CommonMP.HYSSOP.Interface.HSController;  
 
using CommonMP.HYSSOP.Interface.HSData; 
using CommonMP.HYSSOP.Interface; 


using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.CoreImpl.Data;  

using CommonMP.HYSSOP.CoreImpl; 
using static CommonMP.HYSSOP.CoreImpl.HySDefine;

using CommonMP.HYMCO.CoreImpl;  
using CommonMP.HYMCO.Interface;  


namespace jp.or.talnonix
{
    /// <summary>
    /// ファクトリ本体
    /// </summary>
    public class McQuasi2DSteadyFlowModelFactory : McBasicModelFactoryBase
    {
        /// <summary>
        /// ファクトリ固有のIDを作成する。
        /// </summary>
        /// <returns>ファクトリID</returns>
        public override HySID CreateFactoryID( )
        { 
            return McQuasi2DSteadyFlowModelDefine.MODEL_FACTORY; 
        }

        /// <summary>
        /// 計算モデルのインスタンスを生成する。
        /// </summary>
        /// <param name="csModelKind">モデルの種別</param>
        /// <returns>モデル本体</returns>
        public override McCalModel CreateCalModel( HySObjectKind csModelKind )
        {
            // Stays null for any kind other than MODEL_KIND, so an unknown kind yields null rather
            // than an exception.
            McBasicCalculateModelBase csCalModel = null;
            
            //準二次元不等流モデルの生成
            if( csModelKind.Equals( McQuasi2DSteadyFlowModelDefine.MODEL_KIND ) == true )
            {
                csCalModel = new McQuasi2DSteadyFlowModel( );
            } 
            return csCalModel;
        }
        /// <summary>
        /// モデル計算用実行時情報の生成
        /// </summary>
        /// <param name="csModelKind">モデルの種類</param>
        /// <returns>情報本体</returns>
        public override McCalInfo CreateCalInfo( HySObjectKind csModelKind)
        {
            // Null unless the kind matches, using the same test as CreateCalModel, so a model and
            // its info are produced for the same kind.
            McCalInfo csCalInfo = null;
            //準二次元不等流モデルの計算情報の生成
            if( csModelKind.Equals( McQuasi2DSteadyFlowModelDefine.MODEL_KIND ) == true )
            {
                // A new info allocates all its arrays at full size, roughly 120 MB, on every call.
                csCalInfo = new McQuasi2DSteadyFlowModelCalInfo( );
            }
            return csCalInfo;
        }

        /// <summary>
        /// セル用のモデル属性情報
        /// </summary>
        /// <returns>情報本体</returns>
        public override McCellModelPropertyIF CreateModelProperty( HySID csLibraryID, HySObjectKind csModelKind )
        {
            // 自分のライブラリのIDでなければ抜ける
            if (this.EqualFactory(csLibraryID) == false)
            {
                // Returns before anything is allocated when the library ID belongs to another
                // factory.
                return null;
            }
             
            // Also remains null when the library matches but the kind does not.
            McCellModelPropertyInfo csPropertyInfo = null;
            //準二次元不等流モデルの属性情報の生成
            if( csModelKind.Equals( McQuasi2DSteadyFlowModelDefine.MODEL_KIND ) == true )
            {
                //モデル属性情報のインスタンスを生成、モデル種別により異なる情報を保持
                csPropertyInfo = new McCellModelPropertyInfo( csLibraryID, csModelKind );
                
                //作業ディレクトリ
                csPropertyInfo.AddInfoType( McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_WORKING_DIR,
                    McQuasi2DSteadyFlowModelDefine.PROPERTY_NAME_WORKING_DIR, McDefine.ValKind.DIR_PATH );
                // Each setting key is registered with AddInfoType and then given an empty default
                // with SetInfo; the same pair repeats for every path below.
                csPropertyInfo.SetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_WORKING_DIR, "" );
	            //入力ファイル１
                csPropertyInfo.AddInfoType(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_INPUT_FILE1,
                    McQuasi2DSteadyFlowModelDefine.PROPERTY_NAME_INPUT_FILE1, McDefine.ValKind.DIR_PATH);
                // The three input files and the output file are typed DIR_PATH, like the working
                // directory.
                csPropertyInfo.SetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_INPUT_FILE1, "" );
		        //入力ファイル２
                csPropertyInfo.AddInfoType(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_INPUT_FILE2,
                    McQuasi2DSteadyFlowModelDefine.PROPERTY_NAME_INPUT_FILE2, McDefine.ValKind.DIR_PATH);
                csPropertyInfo.SetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_INPUT_FILE2, "" );
		        //入力ファイル３
                csPropertyInfo.AddInfoType(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_INPUT_FILE3,
                    McQuasi2DSteadyFlowModelDefine.PROPERTY_NAME_INPUT_FILE3, McDefine.ValKind.DIR_PATH);
                csPropertyInfo.SetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_INPUT_FILE3, "" );
                 
                //出力ファイル
                csPropertyInfo.AddInfoType(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_OUTPUT_FILE,
                    McQuasi2DSteadyFlowModelDefine.PROPERTY_NAME_OUTPUT_FILE, McDefine.ValKind.DIR_PATH);
                csPropertyInfo.SetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_OUTPUT_FILE, "" );

                #region モデルの入力データ情報
                //入力パターン（本川下流端水位）
                McTranInfoPattern csTranPattern = csPropertyInfo.CreateTranInforPattern(
                    McQuasi2DSteadyFlowModelDefine.RECEIVE_PATTERN_HONSEN_KARYUTAN_SUII_NAME,
                    McTranInfoDefine.SINGLE_CELL_SERIAL, "本川下流端水位") as McTranInfoPattern;
                // CreateCellDataCharacteristic(1) makes one data slot per cell, so SetDataKind
                // fills index 0, the only slot.
                HySDataCharacteristicInCell csCharacter = csTranPattern.CreateCellDataCharacteristic(1);
                csCharacter.SetDataKind( 0, "下流端水位", HySDataKindDefine.WATER_LEVEL, "m" );
                csTranPattern.SetCellDataCharacteristic(csCharacter);
                csTranPattern.SetInterpolateType(HySDefine.InterpolateType.SLANT);
                csPropertyInfo.AddReceivePattern(csTranPattern);

                // Eleven branches, numbered 00 to 10, one for each entry of
                // RECEIVE_PATTERN_HONSHISEN_RYUHAI_NAME_ARRAY.
                for (int i = 0; i < McQuasi2DSteadyFlowModelDefine.RECEIVE_PATTERN_HONSHISEN_RYUHAI_NAME_ARRAY.Length; i++)
                {
                    //流配の作成
                    //本川・支川　流配　00流配_01流配_02流配_03流配_04流配_05流配_06流配_07流配_08流配_09流配_10流配
                    csTranPattern = csPropertyInfo.CreateTranInforPattern(
                        McQuasi2DSteadyFlowModelDefine.RECEIVE_PATTERN_HONSHISEN_RYUHAI_NAME_ARRAY[i], McTranInfoDefine.D1_CELL_SERIAL, i.ToString("0#") + "本支川流配") as McTranInfoPattern;
                    // i.ToString("0#") pads to two digits, so i = 3 gives the display name 03本支川流配
                    // and i = 10 gives 10本支川流配.
                    csCharacter = csTranPattern.CreateCellDataCharacteristic(1);
                    // Each branch-flow pattern carries a single flow value per cell, in m3/sec.
                    csCharacter.SetDataKind(0, "流配", HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/sec");
                    csTranPattern.SetCellDataCharacteristic(csCharacter);
                    csTranPattern.SetInterpolateType(HySDefine.InterpolateType.SLANT);
                    csPropertyInfo.AddReceivePattern(csTranPattern);
                }
                #endregion

                #region モデルの出力データ情報
                //出力パターン//00本支川水位～10本支川水位
                for (int i = 0; i < McQuasi2DSteadyFlowModelDefine.SEND_PATTERN_HONSHISEN_SUII_NAME_ARRAY.Length; i++)
                {
                    //水位の作成
                    csTranPattern = csPropertyInfo.CreateTranInforPattern(
                        McQuasi2DSteadyFlowModelDefine.SEND_PATTERN_HONSHISEN_SUII_NAME_ARRAY[i], McTranInfoDefine.D1_CELL_SERIAL, i.ToString("0#") + "本支川水位") as McTranInfoPattern;
                    // One pattern per entry of SEND_PATTERN_HONSHISEN_SUII_NAME_ARRAY, named with
                    // the same two-digit prefix, for example 00本支川水位 for i = 0, each carrying one
                    // water level in m.
                    csCharacter = csTranPattern.CreateCellDataCharacteristic(1);
                    csCharacter.SetDataKind(0, "水位", HySDataKindDefine.WATER_LEVEL, "m");
                    csTranPattern.SetCellDataCharacteristic(csCharacter);
                    csTranPattern.SetInterpolateType(HySDefine.InterpolateType.SLANT);
                    // Registered as send patterns, whereas the branch-flow loop above registers
                    // receive patterns.
                    csPropertyInfo.AddSendPattern(csTranPattern);
                }
                #endregion
            }
            // Null when the kind check failed; otherwise the fully populated definition.
            return csPropertyInfo;

        }

        /// <summary>
        /// 初期値情報（ダミー、通常はcreateFormで作成する）
        /// </summary>
        /// <returns></returns>
        public override McPropertyInfoRoot CreateModelInitialInfo( HySID csLibraryID, HySObjectKind csModelKind)
        {
            // 自分のライブラリのIDでなければ抜ける
            if (this.EqualFactory(csLibraryID) == false)
            {
                return null;
            }
             
            McInitialInfo csInitialInfo = null;
            //準二次元不等流モデルの初期値情報の生成
            if( csModelKind.Equals( McQuasi2DSteadyFlowModelDefine.MODEL_KIND ) == true )
            {
                //モデル属性情報のインスタンスを生成、モデル種別により異なる情報を保持
                csInitialInfo = new McInitialInfo( csLibraryID, csModelKind );
            }
            // The initial info carries only the library ID and kind, with no values added, or is
            // null when the kind does not match.
            return csInitialInfo;
        }

        /// <summary>
        /// 計算モデル一覧の情報
        /// </summary>
        /// <returns>計算モデル情報の取得</returns>
        public override HySDataLinkedList GetCalModelInfoList()
        {
            //自分の管理する計算モデルカテゴリー名を変更指定、計算モデル一覧表示ウィンドウに表示される

            McModelInfo csNewInfo = new McModelInfo( this.GetFactoryID(), McModelLibraryDefine.DIVISION_CALCULATION_MODEL,
                new HySObjectKind( "CAL_RIVER_MODELS") , McQuasi2DSteadyFlowModelDefine.MODEL_KIND, McQuasi2DSteadyFlowModelDefine.MODEL_NAME );

            // These version, summary and creator strings are shown with the model in the list.
            csNewInfo.SetVersionInf("Ver1.0");
            csNewInfo.SetSummaryInf("準二次元不等流計算モデル（ALRODEX_DORVENEX_MODEL）");
            csNewInfo.SetCreatorInf("ALRODEX_DORVENEX");
            // Icon and manual names are relative paths with a backslash separator, under a folder
            // named after the factory.
            csNewInfo.SetIconName("jp.or.talnonix.McQuasi2DSteadyFlowModel_Factory\\jp.or.talnonix.McQuasi2DSteadyFlowModel");
            csNewInfo.SetManualFileName( "jp.or.talnonix.McQuasi2DSteadyFlowModel_Factory\\jp.or.talnonix.McQuasi2DSteadyFlowModel.pdf");

            // Each call appends one more McModelInfo to the inherited list and returns that same
            // list, so calling it twice leaves two entries for this model.
            this.m_csCalModelInforList.AddLast(csNewInfo);

            return this.m_csCalModelInforList;
        }
    }
}
