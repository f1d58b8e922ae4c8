/*
 * Holds the working state of one quasi-two-dimensional steady-flow calculation as public
 * fixed-size arrays and scalars, all sized from the FLOW00_MD constants, so every instance
 * allocates its full capacity when it is constructed. The class itself only declares, allocates
 * and copies this state. Clone builds a fresh instance and passes it to CopyInfo, which overwrites
 * every field from a source instance. Rectangular and one-dimensional arrays are copied element by
 * element into the new instance's own storage. Jagged arrays get a new outer array whose rows are
 * shared with the source. The Serializable attribute lets an instance pass through .NET
 * serialization.
 */
using System;
using CommonMP.HYMCO.Interface.Data;

namespace jp.or.talnonix
{
    /// <summary>
    /// モデル計算用情報 準二次元不等流モデル計算情報
    /// </summary>
    [Serializable]
    public class McQuasi2DSteadyFlowModelCalInfo: McCalInfo
    {
        #region 定数定義
        //計算断面数ＨＭＣパラメータPRM_計算断面数
        public const int FLOW00_MD0 = 500;  //計算断面数ＨＭＣパラメータPRM_計算断面数
        /// <summary>
        /// MD1 sizes the first dimension of the COMHAR and COMUUU arrays, while MD0 sizes the first
        /// dimension of the four COMXYZ rectangular arrays.
        /// </summary>
        public const int FLOW00_MD1 = 70; //ＨＨの最大数ＨＭＣパラメータPRM_計算地点数
        /// <summary>
        /// MD2 sizes the middle dimension of the three-dimensional COMHAR arrays, so changing it
        /// scales AA, RR, SS and BL together.
        /// </summary>
        public const int FLOW00_MD2 = 30; //水位ランクの最大数ＨＭＣパラメータPRM_水位ランク数
        /// <summary>
        /// MD3 is the length of nearly every per-point array and the last dimension of the
        /// rectangular ones; CopyInfo builds its element and byte counts from it, so a new value
        /// carries into the copies without further edits.
        /// </summary>
        public const int FLOW00_MD3 = 1500; //水位ランクの最大数ＨＭＣパラメータPRM_水位ランク地点
        /// <summary>
        /// MD4 only sizes the five COMTBL arrays, which CopyInfo copies with Array.Copy using this
        /// same constant.
        /// </summary>
        public const int FLOW00_MD4 = 30; //水位ランクの最大数ＨＭＣパラメータPRM_水位ランク数

        #endregion



        #region ソースからの変換データ定義
        /// <summary>
        /// ループカウント(Pre->Main)
        /// </summary>
        public int loopCount = 0;



        /// <summary>
        /// 座標・標高データ 断面数
        /// </summary>
        public int[] COMXYZ_NDATA = new int[FLOW00_MD3];

        /// <summary>
        /// 座標・標高データ 追跡距離
        /// </summary>
        public double[,] COMXYZ_XZ = new double[FLOW00_MD0, FLOW00_MD3];

        /// <summary>
        /// 座標・標高データ 横断面距
        /// </summary>
        public double[,] COMXYZ_YZ = new double[FLOW00_MD0, FLOW00_MD3];

        /// <summary>
        /// 座標・標高データ 追跡距離
        /// </summary>
        public int[,] COMXYZ_IFG = new int[FLOW00_MD0, FLOW00_MD3];

        /// <summary>
        /// 座標・標高データ 追跡距離
        /// </summary>
        public double[,] COMXYZ_SOD = new double[FLOW00_MD0, FLOW00_MD3];

        /// <summary>
        /// 座標・標高データ 川幅
        /// </summary>
        public double[] COMXYZ_BBL = new double[FLOW00_MD3];

        /// <summary>
        /// 座標・標高データ 河床高
        /// </summary>
        public double[] COMXYZ_HHL = new double[FLOW00_MD3];

        /// <summary>
        /// 河床標高
        /// </summary>
        public double[] COMXYZ_BED = new double[FLOW00_MD3];

        /// <summary>
        /// 断面設定データ 河川名称
        /// </summary>
        public string[] COMDAN_FL = new string[FLOW00_MD3];

        /// <summary>
        /// 断面設定データ 断面名称
        /// </summary>
        public string[] COMDAN_ID = new string[FLOW00_MD3];
        
        /// <summary>
        /// 断面設定データ 地盤状態
        /// </summary>
        public string[] COMDAN_TOPO = new string[FLOW00_MD3];

        /// <summary>
        /// 断面設定データ 本支川区分
        /// </summary>
        public string[] COMDAN_RIVR = new string[FLOW00_MD3];

        /// <summary>
        /// 断面設定データ 流配断面(上流側）
        /// </summary>
        public int[] COMDAN_IDS = new int[20];

        /// <summary>
        /// 断面設定データ 流配断面（下流側）
        /// </summary>
        public int[] COMDAN_IDE = new int[20];

        /// <summary>
        /// 断面設定データ 本支川合流数
        /// </summary>
        public int COMDAN_IRIV = 0;

        /// <summary>
        /// 断面設定データ 平地氾濫合流数
        /// </summary>
        public int COMDAN_IDAN = 0;

        /// <summary>
        /// 断面設定データ 本支川区分10=本川。20=失川。30=支川
        /// </summary>
        public int[] COMDAN_RIVC = new int[FLOW00_MD3];

        /// <summary>
        /// 断面設定データ 上流断面インデックス
        /// </summary>
        public int[] COMDAN_IDL = new int[FLOW00_MD3];

        /// <summary>
        /// 流量断面通し番号間の距離
        /// </summary>
        public int[] COMHAR_NBUN = new int[FLOW00_MD3];

        /// <summary>
        /// 流量断面通し番号間の距離
        /// </summary>
        public double[,] COMHAR_HH = new double[FLOW00_MD1, FLOW00_MD3];

        /// <summary>
        /// 流量断面通し番号間の距離
        /// </summary>
        public double[,,] COMHAR_AA = new double[FLOW00_MD1, FLOW00_MD2, FLOW00_MD3];

        /// <summary>
        /// 流量断面通し番号間の距離
        /// </summary>
        public double[,,] COMHAR_RR = new double[FLOW00_MD1, FLOW00_MD2, FLOW00_MD3];
        
        /// <summary>
        /// 一次元水路解析用マニング粗度係数・潤辺
        /// </summary>
        public double[,,] COMHAR_SS = new double[FLOW00_MD1, FLOW00_MD2, FLOW00_MD3];

        /// <summary>
        /// 水路床勾配
        /// </summary>
        public double[] COMHAR_DX = new double[FLOW00_MD3];

        /// <summary>
        /// 河床の一次元情報
        /// </summary>
        public double[,,] COMHAR_BL = new double[FLOW00_MD1, FLOW00_MD2, FLOW00_MD3];

        /// <summary>
        /// 粗度係数
        /// </summary>
        public double[] COMWAN_R = new double[FLOW00_MD3];

        /// <summary>
        /// テンポラリデータファイル
        /// </summary>
        public double[] COMTEN_GRD = new double[FLOW00_MD3];

        /// <summary>
        /// テンポラリデータ追跡距離
        /// </summary>
        public double[][] COMTDB_TXX = new double[FLOW00_MD3][];

        /// <summary>
        /// テンポラリデータ左岸距離
        /// </summary>
        public double[][] COMTDB_TXL = new double[FLOW00_MD3][];

        /// <summary>
        /// テンポラリデータ右岸距離
        /// </summary>
        public double[][] COMTDB_TXR = new double[FLOW00_MD3][];

        /// <summary>
        /// テンポラリデータ川幅
        /// </summary>
        public double[][] COMTDB_TWW = new double[FLOW00_MD3][];

        /// <summary>
        /// テンポラリデータ河床高
        /// </summary>
        public double[][] COMTDB_THH = new double[FLOW00_MD3][];
        
        /// <summary>
        /// テンポラリデータ河床高
        /// </summary>
        public double[][] COMTDB_TTH = new double[FLOW00_MD3][];
        
        /// <summary>
        /// Froude数
        /// </summary>
        public double COMFFF_TSD = 0;

        /// <summary>
        /// 補正係数
        /// </summary>
        public double[] COMFFF_FT = new double[4];

        /// <summary>
        /// Three-element array; CopyInfo copies it as 3 * 8 = 24 bytes, so giving it another length
        /// also requires changing that byte count.
        /// </summary>
        public double[] COMFFF_TAU = new double[3];

        /// <summary>
        /// 流況把握
        /// </summary>
        public double[][] COSODO_FNN = new double[FLOW00_MD3][];

        /// <summary>
        /// 流況把握
        /// </summary>
        public bool[][] COSODO_ISTREE = new bool[FLOW00_MD3][];

        /// <summary>
        /// 流況把握
        /// </summary>
        public double[][] COSODO_THH = new double[FLOW00_MD3][];
        
        /// <summary>
        /// 流況把握
        /// </summary>
        public double[][] COSODO_TTH = new double[FLOW00_MD3][];

        /// <summary>
        /// 流況把握
        /// </summary>
        public double[][] COSODO_BW = new double[FLOW00_MD3][];
        
        /// <summary>
        /// 流況把握
        /// </summary>
        public int[][] COSODO_IDX = new int[FLOW00_MD3][];

        /// <summary>
        /// 標準横断面図データの数
        /// </summary>
        public double[] COMTBL_BB1 = new double[FLOW00_MD4];

        /// <summary>
        /// 標準横断面図データの数
        /// </summary>
        public double[] COMTBL_BB2 = new double[FLOW00_MD4];

        /// <summary>
        /// 標準横断面図データの数
        /// </summary>
        public double[] COMTBL_BB3 = new double[FLOW00_MD4];

        /// <summary>
        /// 標準横断面図データの数
        /// </summary>
        public double[] COMTBL_ANG1 = new double[FLOW00_MD4];

        /// <summary>
        /// 標準横断面図データの数
        /// </summary>
        public double[] COMTBL_ANG2 = new double[FLOW00_MD4];
        
        /// <summary>
        /// 湿潤断面積
        /// </summary>
        public double[][] COMWET_S0 = new double[FLOW00_MD3][];

        /// <summary>
        /// 湿潤断面積
        /// </summary>
        public double[][] COMWET_S1 = new double[FLOW00_MD3][];

        /// <summary>
        /// 湿潤断面積
        /// </summary>
        public double[][] COMWET_S2 = new double[FLOW00_MD3][];

        /// <summary>
        /// 湿潤断面積
        /// </summary>
        public double[][] COMWET_S3 = new double[FLOW00_MD3][];

        /// <summary>
        /// 摩擦抵抗力計算
        /// </summary>
        public double[][] COMWET_F0 = new double[FLOW00_MD3][];

        /// <summary>
        /// 摩擦抵抗力計算
        /// </summary>
        public double[][] COMWET_F1 = new double[FLOW00_MD3][];

        /// <summary>
        /// 摩擦抵抗力計算
        /// </summary>
        public double[][] COMWET_F2 = new double[FLOW00_MD3][];

        /// <summary>
        /// 摩擦抵抗力計算
        /// </summary>
        public double[][] COMWET_F3 = new double[FLOW00_MD3][];

        /// <summary>
        /// 断面平均流速
        /// </summary>
        public double[,] COMUUU_U = new double[FLOW00_MD1, FLOW00_MD3];

        /// <summary>
        /// 断面計算用補助配列（計算用追跡距離）
        /// </summary>
        public double[] COMCAL_CAL = new double[FLOW00_MD3];

        /// <summary>
        /// 断面計算用補助配列（水深）
        /// </summary>
        public double[] COMCAL_DEP = new double[FLOW00_MD3];

        /// <summary>
        /// 断面計算用補助配列（通過流量）
        /// </summary>
        public double[] COMCAL_QQ = new double[FLOW00_MD3];

        /// <summary>
        /// 断面計算用補助配列（湿潤断面積）
        /// </summary>
        public double[] COMCAL_AA = new double[FLOW00_MD3];

        /// <summary>
        /// 断面計算用補助配列（断面平均流速）
        /// </summary>
        public double[] COMCAL_UU = new double[FLOW00_MD3];

        /// <summary>
        /// 断面計算用補助配列（径深）
        /// </summary>
        public double[] COMCAL_FRR = new double[FLOW00_MD3];

        /// <summary>
        /// 断面計算用補助配列（水面巾）
        /// </summary>
        public double[] COMCAL_BBB = new double[FLOW00_MD3];

        /// <summary>
        /// 断面計算用補助配列（エネルギー勾配）
        /// </summary>
        public double[] COMCAL_EGRD = new double[FLOW00_MD3];

        /// <summary>
        /// 断面計算用補助配列（面積流速比）
        /// </summary>
        public double[] COMCAL_QRTO = new double[FLOW00_MD3];

        /// <summary>
        /// 断面計算用補助配列（水位ランク毎追跡距離）
        /// </summary>
        public double[] COMCAL_DH01 = new double[FLOW00_MD3];

        /// <summary>
        /// 断面計算用補助配列（水位ランク毎水深）
        /// </summary>
        public double[] COMCAL_DH02 = new double[FLOW00_MD3];

        /// <summary>
        /// 断面計算用補助配列（水位ランク毎水面積）
        /// </summary>
        public double[] COMCAL_DH03 = new double[FLOW00_MD3];

        /// <summary>
        /// 断面計算用補助配列（水位ランク毎水面加）
        /// </summary>
        public double[] COMCAL_DH04 = new double[FLOW00_MD3];

        /// <summary>
        /// 境界断面情報（境界条件）
        /// </summary>
        public double[] COMBRD_CD = new double[FLOW00_MD3];

        /// <summary>
        /// 境界断面情報（枝特性）
        /// </summary>
        public double[] COMBRD_B1 = new double[FLOW00_MD3];

        /// <summary>
        /// 境界断面情報（枝特性）
        /// </summary>
        public double[] COMBRD_B2 = new double[FLOW00_MD3];

        /// <summary>
        /// 境界断面情報（貯留槽情報）
        /// </summary>
        public double[] COMBRD_PW = new double[FLOW00_MD3];

        /// <summary>
        /// 境界断面情報（上下流断面No）
        /// </summary>
        public int[] COMBRD_NN = new int[FLOW00_MD3];
        #endregion




        
        /// <summary>
        /// クローンを作成する  
        /// </summary>
        /// <returns></returns>
        public override McCalInfo Clone()
        {
            // The new instance allocates every array at full size before CopyInfo fills it; each
            // of the four three-dimensional COMHAR arrays is 70 * 30 * 1500 doubles, about 25.2
            // MB, so one clone costs roughly 120 MB in all.
            McQuasi2DSteadyFlowModelCalInfo csClone = new McQuasi2DSteadyFlowModelCalInfo();
            // CopyInfo writes the rectangular and one-dimensional arrays into this instance's own
            // storage and replaces its jagged-array fields with shallow copies of the source's.
            csClone.CopyInfo(this);
            return csClone;
        }

        /// <summary>
        /// 情報のコピー
        /// </summary>
        /// <param name="csOrgInfo"></param>
        /// <returns></returns>
        public override bool CopyInfo(McCalInfo csOrgInfo)
        {



            // The cast requires csOrgInfo to be this model's info type, and any other McCalInfo
            // throws InvalidCastException; a null source passes the cast but fails with
            // NullReferenceException on the next line.
            McQuasi2DSteadyFlowModelCalInfo csOrgCalInfo = (McQuasi2DSteadyFlowModelCalInfo)csOrgInfo;

            this.loopCount = csOrgCalInfo.loopCount;
            // Array.Copy counts elements, not bytes, which is why it serves the int and string
            // arrays; strings are immutable, so copying their references shares nothing that can
            // change.
            Array.Copy(csOrgCalInfo.COMXYZ_NDATA, this.COMXYZ_NDATA, FLOW00_MD3);
            
            // Buffer.BlockCopy counts bytes and treats a rectangular array as one contiguous
            // row-major block, so 500 * 1500 * 8 = 6,000,000 bytes covers all 750,000 doubles of
            // COMXYZ_XZ in one call; a count larger than either array throws ArgumentException.
            Buffer.BlockCopy(csOrgCalInfo.COMXYZ_XZ,0, this.COMXYZ_XZ,0,FLOW00_MD0*FLOW00_MD3*8);
            Buffer.BlockCopy(csOrgCalInfo.COMXYZ_YZ, 0, this.COMXYZ_YZ, 0, FLOW00_MD0 * FLOW00_MD3 * 8);
            // COMXYZ_IFG holds ints, so its byte count uses 4 per element: 500 * 1500 * 4 =
            // 3,000,000; changing its element type would require changing this multiplier.
            Buffer.BlockCopy(csOrgCalInfo.COMXYZ_IFG, 0, this.COMXYZ_IFG, 0, FLOW00_MD0 * FLOW00_MD3 * 4);
            Buffer.BlockCopy(csOrgCalInfo.COMXYZ_SOD, 0, this.COMXYZ_SOD, 0, FLOW00_MD0 * FLOW00_MD3 * 8);
            // One-dimensional double arrays use MD3 * 8 = 12,000 bytes, exactly their 1,500
            // elements.
            Buffer.BlockCopy(csOrgCalInfo.COMXYZ_BBL, 0, this.COMXYZ_BBL, 0, FLOW00_MD3 * 8);
            Buffer.BlockCopy(csOrgCalInfo.COMXYZ_HHL, 0, this.COMXYZ_HHL, 0, FLOW00_MD3 * 8);
            Buffer.BlockCopy(csOrgCalInfo.COMXYZ_BED, 0, this.COMXYZ_BED, 0, FLOW00_MD3 * 8);

            // Buffer.BlockCopy accepts only arrays of primitive types, so these four string arrays
            // go through Array.Copy instead.
            Array.Copy(csOrgCalInfo.COMDAN_FL, this.COMDAN_FL, FLOW00_MD3);
            Array.Copy(csOrgCalInfo.COMDAN_ID, this.COMDAN_ID, FLOW00_MD3);
            Array.Copy(csOrgCalInfo.COMDAN_TOPO, this.COMDAN_TOPO, FLOW00_MD3);
            Array.Copy(csOrgCalInfo.COMDAN_RIVR, this.COMDAN_RIVR, FLOW00_MD3);
            // COMDAN_IDS and COMDAN_IDE are fixed at 20 elements, independent of the FLOW00
            // constants, so the literal 20 here must match their declarations.
            Array.Copy(csOrgCalInfo.COMDAN_IDS, this.COMDAN_IDS, 20);
            Array.Copy(csOrgCalInfo.COMDAN_IDE, this.COMDAN_IDE, 20);
            this.COMDAN_IRIV = csOrgCalInfo.COMDAN_IRIV;
            this.COMDAN_IDAN = csOrgCalInfo.COMDAN_IDAN;
            Array.Copy(csOrgCalInfo.COMDAN_RIVC, this.COMDAN_RIVC, FLOW00_MD3);
            Array.Copy(csOrgCalInfo.COMDAN_IDL, this.COMDAN_IDL, FLOW00_MD3);

            // COMHAR_HH is 70 * 1500 doubles, which makes 840,000 bytes.
            Array.Copy(csOrgCalInfo.COMHAR_NBUN, this.COMHAR_NBUN, FLOW00_MD3);
            Buffer.BlockCopy(csOrgCalInfo.COMHAR_HH,0, this.COMHAR_HH,0,FLOW00_MD1*FLOW00_MD3*8);
            // Each three-dimensional COMHAR array is 70 * 30 * 1500 = 3,150,000 doubles, or
            // 25,200,000 bytes; this product stays well under int.MaxValue, so the int count does
            // not overflow.
            Buffer.BlockCopy(csOrgCalInfo.COMHAR_AA,0, this.COMHAR_AA,0,FLOW00_MD1 * FLOW00_MD2 * FLOW00_MD3*8);
            Buffer.BlockCopy(csOrgCalInfo.COMHAR_RR,0, this.COMHAR_RR,0,FLOW00_MD1 * FLOW00_MD2 * FLOW00_MD3*8);
            Buffer.BlockCopy(csOrgCalInfo.COMHAR_SS,0, this.COMHAR_SS,0,FLOW00_MD1 * FLOW00_MD2 * FLOW00_MD3*8);
            Buffer.BlockCopy(csOrgCalInfo.COMHAR_DX,0, this.COMHAR_DX,0, FLOW00_MD3*8);
            Buffer.BlockCopy(csOrgCalInfo.COMHAR_BL,0, this.COMHAR_BL, 0, FLOW00_MD1 * FLOW00_MD2 * FLOW00_MD3 * 8);

            Buffer.BlockCopy(csOrgCalInfo.COMWAN_R, 0, this.COMWAN_R, 0, FLOW00_MD3 * 8);
            Buffer.BlockCopy(csOrgCalInfo.COMTEN_GRD, 0, this.COMTEN_GRD, 0, FLOW00_MD3 * 8);

            // Clone on a jagged array copies only the outer array: the copy has its own 1,500
            // slots, but each slot refers to the same row array as the source, so writing an
            // element through either instance changes both until a slot is given a new row. Rows
            // start as null, and a null slot in the source stays null here.
            this.COMTDB_TXX = (double[][])(csOrgCalInfo.COMTDB_TXX.Clone());
            this.COMTDB_TXL = (double[][])(csOrgCalInfo.COMTDB_TXL.Clone());
            this.COMTDB_TXR = (double[][])(csOrgCalInfo.COMTDB_TXR.Clone());
            this.COMTDB_TWW = (double[][])(csOrgCalInfo.COMTDB_TWW.Clone());
            this.COMTDB_THH = (double[][])(csOrgCalInfo.COMTDB_THH.Clone());
            this.COMTDB_TTH = (double[][])(csOrgCalInfo.COMTDB_TTH.Clone());

            // The scalar is a value copy; FT is 4 * 8 = 32 bytes and TAU is 3 * 8 = 24 bytes.
            this.COMFFF_TSD = csOrgCalInfo.COMFFF_TSD;
            Buffer.BlockCopy(csOrgCalInfo.COMFFF_FT, 0, this.COMFFF_FT, 0, 4 * 8);
            Buffer.BlockCopy(csOrgCalInfo.COMFFF_TAU, 0, this.COMFFF_TAU, 0, 3 * 8);
            
            // The bool and int jagged fields are cloned the same way as the double ones, each cast
            // matching its field's declared element type.
            this.COSODO_FNN = (double[][])(csOrgCalInfo.COSODO_FNN.Clone());
            this.COSODO_ISTREE = (bool[][])(csOrgCalInfo.COSODO_ISTREE.Clone());
            this.COSODO_THH = (double[][])(csOrgCalInfo.COSODO_THH.Clone());
            this.COSODO_TTH = (double[][])(csOrgCalInfo.COSODO_TTH.Clone());
            this.COSODO_BW = (double[][])(csOrgCalInfo.COSODO_BW.Clone());
            this.COSODO_IDX = (int[][])(csOrgCalInfo.COSODO_IDX.Clone());

            // COMTBL arrays have FLOW00_MD4 = 30 elements, so these counts use MD4 rather than
            // MD3.
            Array.Copy(csOrgCalInfo.COMTBL_BB1, this.COMTBL_BB1, FLOW00_MD4);
            Array.Copy(csOrgCalInfo.COMTBL_BB2, this.COMTBL_BB2, FLOW00_MD4);
            Array.Copy(csOrgCalInfo.COMTBL_BB3, this.COMTBL_BB3, FLOW00_MD4);
            Array.Copy(csOrgCalInfo.COMTBL_ANG1, this.COMTBL_ANG1, FLOW00_MD4);
            Array.Copy(csOrgCalInfo.COMTBL_ANG2, this.COMTBL_ANG2, FLOW00_MD4);
            // After these eight assignments the COMWET fields share their rows with the source, as
            // the COMTDB and COSODO groups do.
            this.COMWET_S0 = (double[][])(csOrgCalInfo.COMWET_S0.Clone());
            this.COMWET_S1 = (double[][])(csOrgCalInfo.COMWET_S1.Clone());
            this.COMWET_S2 = (double[][])(csOrgCalInfo.COMWET_S2.Clone());
            this.COMWET_S3 = (double[][])(csOrgCalInfo.COMWET_S3.Clone());
            this.COMWET_F0 = (double[][])(csOrgCalInfo.COMWET_F0.Clone());
            this.COMWET_F1 = (double[][])(csOrgCalInfo.COMWET_F1.Clone());
            this.COMWET_F2 = (double[][])(csOrgCalInfo.COMWET_F2.Clone());
            this.COMWET_F3 = (double[][])(csOrgCalInfo.COMWET_F3.Clone());

            // COMUUU_U has the same 70 * 1500 shape as COMHAR_HH, so its count is also 840,000
            // bytes.
            Buffer.BlockCopy(csOrgCalInfo.COMUUU_U, 0, this.COMUUU_U, 0, FLOW00_MD1 * FLOW00_MD3 * 8);
            // Each of the thirteen COMCAL arrays is MD3 doubles long and is copied in full at
            // 12,000 bytes.
            Buffer.BlockCopy(csOrgCalInfo.COMCAL_CAL, 0, this.COMCAL_CAL, 0, FLOW00_MD3 * 8);
            Buffer.BlockCopy(csOrgCalInfo.COMCAL_DEP, 0, this.COMCAL_DEP, 0, FLOW00_MD3 * 8);
            Buffer.BlockCopy(csOrgCalInfo.COMCAL_QQ, 0, this.COMCAL_QQ, 0, FLOW00_MD3 * 8);
            Buffer.BlockCopy(csOrgCalInfo.COMCAL_AA, 0, this.COMCAL_AA, 0, FLOW00_MD3 * 8);
            Buffer.BlockCopy(csOrgCalInfo.COMCAL_UU, 0, this.COMCAL_UU, 0, FLOW00_MD3 * 8);
            Buffer.BlockCopy(csOrgCalInfo.COMCAL_FRR, 0, this.COMCAL_FRR, 0, FLOW00_MD3 * 8);
            Buffer.BlockCopy(csOrgCalInfo.COMCAL_BBB, 0, this.COMCAL_BBB, 0, FLOW00_MD3 * 8);
            Buffer.BlockCopy(csOrgCalInfo.COMCAL_EGRD, 0, this.COMCAL_EGRD, 0, FLOW00_MD3 * 8);
            Buffer.BlockCopy(csOrgCalInfo.COMCAL_QRTO, 0, this.COMCAL_QRTO, 0, FLOW00_MD3 * 8);
            Buffer.BlockCopy(csOrgCalInfo.COMCAL_DH01, 0, this.COMCAL_DH01, 0, FLOW00_MD3 * 8);
            Buffer.BlockCopy(csOrgCalInfo.COMCAL_DH02, 0, this.COMCAL_DH02, 0, FLOW00_MD3 * 8);
            Buffer.BlockCopy(csOrgCalInfo.COMCAL_DH03, 0, this.COMCAL_DH03, 0, FLOW00_MD3 * 8);
            Buffer.BlockCopy(csOrgCalInfo.COMCAL_DH04, 0, this.COMCAL_DH04, 0, FLOW00_MD3 * 8);

            Buffer.BlockCopy(csOrgCalInfo.COMBRD_CD, 0, this.COMBRD_CD, 0, FLOW00_MD3 * 8);
            Buffer.BlockCopy(csOrgCalInfo.COMBRD_B1, 0, this.COMBRD_B1, 0, FLOW00_MD3 * 8);
            Buffer.BlockCopy(csOrgCalInfo.COMBRD_B2, 0, this.COMBRD_B2, 0, FLOW00_MD3 * 8);
            Buffer.BlockCopy(csOrgCalInfo.COMBRD_PW, 0, this.COMBRD_PW, 0, FLOW00_MD3 * 8);
            // COMBRD_NN holds ints, so its count is 1500 * 4 = 6,000 bytes, unlike the four double
            // arrays above it.
            Buffer.BlockCopy(csOrgCalInfo.COMBRD_NN, 0, this.COMBRD_NN, 0, FLOW00_MD3 * 4);
            // Success is reported unconditionally; a wrong or null source surfaces as an exception
            // from the cast or the first field read, never as a false return.
            return true;
        }
    }
}
