/*
 * Shows a fixed dialog for editing eight numeric parameters of a model held in the inherited
 * m_csPropertyInfo: a step time and seven named values. EditParameter reads the step time through
 * GetStepTime and the rest through GetInfo into the m_d fields, then copies them into the text
 * boxes. Pressing OK runs ParaSet_Click, which rejects any empty box and asks isDataCheck whether
 * any box differs from the m_d fields. If one does, it writes all eight back with SetStepTime and
 * SetInfo and closes as OK. The m_d fields are the shared baseline, so EditParameter has to run
 * before the user presses OK for the comparison to reflect the stored values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using jp.or.talnonix.storagefunctionbasin.CommonControlLibrary;
using CommonMP.HYMCO.CoreOptions.McViewer.DotNetViewer;
using CommonMP.HYMCO.CoreImpl.Data;
using jp.or.talnonix.StorageFunctionBasinPropertyForDevelop.Properties;

namespace jp.or.talnonix.StorageFunctionBasinPropertyForDevelop
{
    #region クラス
    /// <summary>
    /// プロパティフォームクラス
    /// </summary>
    /// 
    public class StorageFunctionBasinDetailForm : McDotNetModelCellPropertyDetailBaseForm
    {
        /// <summary>
        /// Held only so Dispose can release it; InitializeComponent does not assign it, which is
        /// why Dispose tests it for null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.Label lblStorage;
        private System.Windows.Forms.Label lblBasinTani;
        private System.Windows.Forms.Label lblDelay;
        private System.Windows.Forms.Label lblDrain;
        private System.Windows.Forms.Label lblDelayTani;
        private System.Windows.Forms.Label lblSaturation;
        private System.Windows.Forms.Label lblFlowTani;
        /// <summary>
        /// Every ExTextBox is set to DataType.Double in InitializeComponent, and the code reads
        /// each one back by casting exValue to double.
        /// </summary>
        private jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox txtQb;
        private jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox txtRsa;
        private jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox txtF1;
        private jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox txtTl;
        private jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox txtP;
        private jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox txtK;
        private jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox txtA;
        private jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox txtSec;
        private System.Windows.Forms.Label lblSaturationTani;
        private System.Windows.Forms.Label lblSecTani;
        private System.Windows.Forms.Label lblStorageP;
        /// <summary>
        /// groupBoxSec, groupBoxArea and groupBoxQb each hold one text box with its unit label,
        /// while groupBox holds the other five boxes (K, P, Tl, F1, Rsa).
        /// </summary>
        private System.Windows.Forms.GroupBox groupBoxSec;
        private System.Windows.Forms.GroupBox groupBoxArea;
        private System.Windows.Forms.GroupBox groupBoxQb;


        /// <summary>
        /// These fields hold the values read in EditParameter and are the baseline that isDataCheck
        /// compares the text boxes against.
        /// </summary>
        private double m_dSec; //計算時間間隔
        private double m_dA; //流域面積[m2]
        private double m_dK; //流出係数
        private double m_dP; //浸透域内遅延係数
        private double m_dTl; //流出孔の流下時間[s]
        private double m_dF1; //浸透域面積[m2]
        private double m_dRsa; //飽和雨量[mm]
        private double m_dQb; //ベース流量[m3/s]

        /// <summary>
        /// クリーンアップとアンマネージド リソースの解放を行います。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は、true。それ以外の場合は、false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call runs for both values of disposing, so base-class cleanup also happens
            // on the finalizer path, where components is left alone.
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナサポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StorageFunctionBasinDetailForm));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.lblSaturationTani = new System.Windows.Forms.Label();
            this.txtRsa = new jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox();
            this.txtF1 = new jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox();
            this.txtTl = new jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox();
            this.txtP = new jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox();
            this.txtK = new jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox();
            this.lblSaturation = new System.Windows.Forms.Label();
            this.lblDrain = new System.Windows.Forms.Label();
            this.lblDelayTani = new System.Windows.Forms.Label();
            this.lblDelay = new System.Windows.Forms.Label();
            this.lblStorageP = new System.Windows.Forms.Label();
            this.lblStorage = new System.Windows.Forms.Label();
            this.txtQb = new jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox();
            this.txtA = new jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox();
            this.lblFlowTani = new System.Windows.Forms.Label();
            this.lblBasinTani = new System.Windows.Forms.Label();
            this.txtSec = new jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox();
            this.lblSecTani = new System.Windows.Forms.Label();
            this.groupBoxSec = new System.Windows.Forms.GroupBox();
            this.groupBoxArea = new System.Windows.Forms.GroupBox();
            this.groupBoxQb = new System.Windows.Forms.GroupBox();
            this.groupBox.SuspendLayout();
            this.groupBoxSec.SuspendLayout();
            this.groupBoxArea.SuspendLayout();
            this.groupBoxQb.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.ParaSet_Click);
            // 
            // groupBox
            // 
            resources.ApplyResources(this.groupBox, "groupBox");
            this.groupBox.Controls.Add(this.lblSaturationTani);
            this.groupBox.Controls.Add(this.txtRsa);
            this.groupBox.Controls.Add(this.txtF1);
            this.groupBox.Controls.Add(this.txtTl);
            this.groupBox.Controls.Add(this.txtP);
            this.groupBox.Controls.Add(this.txtK);
            this.groupBox.Controls.Add(this.lblSaturation);
            this.groupBox.Controls.Add(this.lblDrain);
            this.groupBox.Controls.Add(this.lblDelayTani);
            this.groupBox.Controls.Add(this.lblDelay);
            this.groupBox.Controls.Add(this.lblStorageP);
            this.groupBox.Controls.Add(this.lblStorage);
            this.groupBox.Name = "groupBox";
            this.groupBox.TabStop = false;
            // 
            // lblSaturationTani
            // 
            resources.ApplyResources(this.lblSaturationTani, "lblSaturationTani");
            this.lblSaturationTani.Name = "lblSaturationTani";
            // 
            // txtRsa
            // 
            resources.ApplyResources(this.txtRsa, "txtRsa");
            this.txtRsa.exAutoToolTip = false;
            this.txtRsa.exDataType = jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox.DataType.Double;
            this.txtRsa.exToolTipText = "数字を入力して下さい";
            this.txtRsa.Name = "txtRsa";
            // 
            // txtF1
            // 
            resources.ApplyResources(this.txtF1, "txtF1");
            this.txtF1.exAutoToolTip = false;
            this.txtF1.exDataType = jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox.DataType.Double;
            this.txtF1.exToolTipText = "数字を入力して下さい";
            this.txtF1.Name = "txtF1";
            // 
            // txtTl
            // 
            resources.ApplyResources(this.txtTl, "txtTl");
            this.txtTl.exAutoToolTip = false;
            this.txtTl.exDataType = jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox.DataType.Double;
            this.txtTl.exToolTipText = "数字を入力して下さい";
            this.txtTl.Name = "txtTl";
            // 
            // txtP
            // 
            resources.ApplyResources(this.txtP, "txtP");
            this.txtP.exAutoToolTip = false;
            this.txtP.exDataType = jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox.DataType.Double;
            this.txtP.exToolTipText = "数字を入力して下さい";
            this.txtP.Name = "txtP";
            // 
            // txtK
            // 
            resources.ApplyResources(this.txtK, "txtK");
            this.txtK.exAutoToolTip = false;
            this.txtK.exDataType = jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox.DataType.Double;
            this.txtK.exToolTipText = "数字を入力して下さい";
            this.txtK.Name = "txtK";
            // 
            // lblSaturation
            // 
            resources.ApplyResources(this.lblSaturation, "lblSaturation");
            this.lblSaturation.Name = "lblSaturation";
            // 
            // lblDrain
            // 
            resources.ApplyResources(this.lblDrain, "lblDrain");
            this.lblDrain.Name = "lblDrain";
            this.lblDrain.Click += new System.EventHandler(this.lblDrain_Click);
            // 
            // lblDelayTani
            // 
            resources.ApplyResources(this.lblDelayTani, "lblDelayTani");
            this.lblDelayTani.Name = "lblDelayTani";
            // 
            // lblDelay
            // 
            resources.ApplyResources(this.lblDelay, "lblDelay");
            this.lblDelay.Name = "lblDelay";
            // 
            // lblStorageP
            // 
            resources.ApplyResources(this.lblStorageP, "lblStorageP");
            this.lblStorageP.Name = "lblStorageP";
            this.lblStorageP.Click += new System.EventHandler(this.lblStorage_Click);
            // 
            // lblStorage
            // 
            resources.ApplyResources(this.lblStorage, "lblStorage");
            this.lblStorage.Name = "lblStorage";
            this.lblStorage.Click += new System.EventHandler(this.lblStorage_Click);
            // 
            // txtQb
            // 
            resources.ApplyResources(this.txtQb, "txtQb");
            this.txtQb.exAutoToolTip = false;
            this.txtQb.exDataType = jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox.DataType.Double;
            this.txtQb.exToolTipText = "数字を入力して下さい";
            this.txtQb.Name = "txtQb";
            // 
            // txtA
            // 
            resources.ApplyResources(this.txtA, "txtA");
            this.txtA.exAutoToolTip = false;
            this.txtA.exDataType = jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox.DataType.Double;
            this.txtA.exToolTipText = "数字を入力して下さい";
            this.txtA.Name = "txtA";
            // 
            // lblFlowTani
            // 
            resources.ApplyResources(this.lblFlowTani, "lblFlowTani");
            this.lblFlowTani.ForeColor = System.Drawing.Color.Black;
            this.lblFlowTani.Name = "lblFlowTani";
            // 
            // lblBasinTani
            // 
            resources.ApplyResources(this.lblBasinTani, "lblBasinTani");
            this.lblBasinTani.Name = "lblBasinTani";
            // 
            // txtSec
            // 
            resources.ApplyResources(this.txtSec, "txtSec");
            this.txtSec.exAutoToolTip = false;
            this.txtSec.exDataType = jp.or.talnonix.storagefunctionbasin.CommonControlLibrary.ExTextBox.DataType.Double;
            this.txtSec.exToolTipText = "数字を入力して下さい";
            this.txtSec.Name = "txtSec";
            this.txtSec.TextChanged += new System.EventHandler(this.txtSec_TextChanged);
            // 
            // lblSecTani
            // 
            resources.ApplyResources(this.lblSecTani, "lblSecTani");
            this.lblSecTani.Name = "lblSecTani";
            this.lblSecTani.Click += new System.EventHandler(this.lblSecTani_Click);
            // 
            // groupBoxSec
            // 
            resources.ApplyResources(this.groupBoxSec, "groupBoxSec");
            this.groupBoxSec.Controls.Add(this.txtSec);
            this.groupBoxSec.Controls.Add(this.lblSecTani);
            this.groupBoxSec.Name = "groupBoxSec";
            this.groupBoxSec.TabStop = false;
            this.groupBoxSec.Enter += new System.EventHandler(this.groupBoxSec_Enter);
            // 
            // groupBoxArea
            // 
            resources.ApplyResources(this.groupBoxArea, "groupBoxArea");
            this.groupBoxArea.Controls.Add(this.txtA);
            this.groupBoxArea.Controls.Add(this.lblBasinTani);
            this.groupBoxArea.Name = "groupBoxArea";
            this.groupBoxArea.TabStop = false;
            // 
            // groupBoxQb
            // 
            resources.ApplyResources(this.groupBoxQb, "groupBoxQb");
            this.groupBoxQb.Controls.Add(this.txtQb);
            this.groupBoxQb.Controls.Add(this.lblFlowTani);
            this.groupBoxQb.Name = "groupBoxQb";
            this.groupBoxQb.TabStop = false;
            // 
            // StorageFunctionBasinDetailForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxQb);
            this.Controls.Add(this.groupBoxArea);
            this.Controls.Add(this.groupBoxSec);
            this.Controls.Add(this.groupBox);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Name = "StorageFunctionBasinDetailForm";
            this.Load += new System.EventHandler(this.StorageFunctionBasinDetailForm_Load);
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            this.groupBoxSec.ResumeLayout(false);
            this.groupBoxSec.PerformLayout();
            this.groupBoxArea.ResumeLayout(false);
            this.groupBoxArea.PerformLayout();
            this.groupBoxQb.ResumeLayout(false);
            this.groupBoxQb.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// プロパティフォームクラス
        /// </summary>
        public StorageFunctionBasinDetailForm()
        {
            // Every control field stays null until this call returns, so nothing, EditParameter
            // included, may touch the boxes before construction ends.
            InitializeComponent();

            // Set after InitializeComponent so that these settings override whatever the designer
            // resources applied.
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            // With FixedDialog and no maximize or minimize box, the user cannot resize the dialog
            // away from the layout applied from resources.
            this.MaximizeBox = false;
            this.MinimizeBox = false;
        }

        /// <summary>
        /// パラメータ取得
        /// </summary>
        public void EditParameter()
        {
            McModelPropertyInfo csModelPropertyInfo;

            // When the property info is not a McModelPropertyInfo, the fields keep their prior
            // values, which are zero on a fresh form, and the boxes show those.
            csModelPropertyInfo = this.m_csPropertyInfo as McModelPropertyInfo;
            if(csModelPropertyInfo != null)
            {
                // The step time comes from GetStepTime rather than GetInfo, and ParaSet_Click
                // writes it back through SetStepTime in the same way.
                this.m_dSec = csModelPropertyInfo.GetStepTime();

                // The key here is "m_dArea" even though the field is m_dA; the same key must be
                // used in SetInfo or the value will not round-trip.
                csModelPropertyInfo.GetInfo("m_dArea",ref this.m_dA);
                // Each GetInfo writes into its field through ref, and each key matches the SetInfo
                // key used for the same box in ParaSet_Click, so a value read here is the one
                // overwritten there.
                csModelPropertyInfo.GetInfo("m_dK",ref this.m_dK);
                csModelPropertyInfo.GetInfo("m_dP", ref this.m_dP);
                csModelPropertyInfo.GetInfo("m_dTl", ref this.m_dTl);
                csModelPropertyInfo.GetInfo("m_dF1", ref this.m_dF1);
                csModelPropertyInfo.GetInfo("m_dRsa",ref this.m_dRsa);
                csModelPropertyInfo.GetInfo("m_dQb",ref this.m_dQb);
             }

            // Default double.ToString is culture-dependent, so the decimal separator shown follows
            // the current culture.
            txtSec.Text = this.m_dSec.ToString();

            txtA.Text = this.m_dA.ToString();
            txtK.Text = this.m_dK.ToString();
            txtP.Text = this.m_dP.ToString();
            txtTl.Text = this.m_dTl.ToString();
            txtF1.Text = this.m_dF1.ToString();
            txtRsa.Text = this.m_dRsa.ToString();
            txtQb.Text = this.m_dQb.ToString();

        }
        
        /// <summary>
        /// パラメータ設定ボタン押下イベント時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ParaSet_Click(object sender, EventArgs e)
        {
            McModelPropertyInfo csModelPropertyInfo;
            
            // Empty-field checks run first so that the exValue casts further down never read an
            // empty box.
            if (!isInputCheck()) // 入力エラーなら終了
            {
                // Leaving here sets no DialogResult and skips base.Close, so the form stays open
                // with focus on the box that isInputCheck reported.
                return;
            }
            // 値のチェック
            if (isDataCheck())
            {
                // This cast is not null-checked here, unlike in EditParameter.
                csModelPropertyInfo = this.m_csPropertyInfo as McModelPropertyInfo;

                // Every value is written back once any one has changed; the dialog does not store
                // only the changed fields.
                csModelPropertyInfo.SetStepTime((double)txtSec.exValue);

                // None of these calls is inside a try block, so an exception from one escapes the
                // click handler after the calls before it have run and before DialogResult or
                // Close is reached.
                csModelPropertyInfo.SetInfo("m_dArea", (double)txtA.exValue);
                csModelPropertyInfo.SetInfo("m_dK", (double)txtK.exValue);
                csModelPropertyInfo.SetInfo("m_dP", (double)txtP.exValue);
                csModelPropertyInfo.SetInfo("m_dTl", (double)txtTl.exValue);
                csModelPropertyInfo.SetInfo("m_dF1", (double)txtF1.exValue);
                csModelPropertyInfo.SetInfo("m_dRsa", (double)txtRsa.exValue);
                csModelPropertyInfo.SetInfo("m_dQb", (double)txtQb.exValue);
 
                //OKで戻る
                this.DialogResult = DialogResult.OK;               
            }
            else
            {
                // When nothing changed, or the comparison threw, the dialog closes as Cancel even
                // though OK was pressed, so the caller sees no edit.
                this.DialogResult = DialogResult.Cancel;
            }

            // This runs on both the OK path and the Cancel path; only the empty-field return above
            // keeps the dialog open.
            base.Close();
        }


        /// <summary>
        /// 取消ボタン押下イベント時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel_Click(object sender, EventArgs e)
        {
            // 取消ボタン押下時は、変更せずに終了
            this.DialogResult = DialogResult.Cancel;
            // btnCancel already has DialogResult.Cancel from the designer; setting it here keeps
            // the close explicit.
            base.Close();
        }

        /// <summary>
        /// 入力値チェック
        /// </summary>
        /// <returns></returns>
        private bool isInputCheck()
        {
            //計算時間間隔
            if (txtSec.exIsEmpty)
            {
                //入力エラーを表示する
                CommonLib.ShowInputError(Resources.String_Input_DT);
                //テキストボックスにForcusを当てて終了する
                txtSec.Focus();
                // The checks run in a fixed order and the first empty box ends them: with txtK and
                // txtQb both empty, only the K message appears and txtK gets focus, so the user
                // learns of one empty box per OK press.
                return false;
            }
            //流域面積[m2]
            if (txtA.exIsEmpty)
            {
                //入力エラーを表示する
                CommonLib.ShowInputError(Resources.String_Input_A);
                //テキストボックスにForcusを当てて終了する
                txtA.Focus();
                return false;
            }
            //流出係数
            if (txtK.exIsEmpty)
            {
                //入力エラーを表示する
                CommonLib.ShowInputError(Resources.String_Input_K);
                //テキストボックスにForcusを当てて終了する
                txtK.Focus();
                return false;
            }
            //浸透域内遅延係数
            if (txtP.exIsEmpty)
            {
                //入力エラーを表示する
                CommonLib.ShowInputError(Resources.String_Input_p);
                //テキストボックスにForcusを当てて終了する
                txtP.Focus();
                return false;
            }
            //流出孔の流下時間[s]
            if (txtTl.exIsEmpty)
            {
                //入力エラーを表示する
                CommonLib.ShowInputError(Resources.String_Input_Tl);
                //テキストボックスにForcusを当てて終了する
                txtTl.Focus();
                return false;
            }
            //浸透域面積[m2]
            if (txtF1.exIsEmpty)
            {
                //入力エラーを表示する
                CommonLib.ShowInputError(Resources.String_Input_F1);
                //テキストボックスにForcusを当てて終了する
                txtF1.Focus();
                return false;
            }
            //飽和雨量[mm]
            if (txtRsa.exIsEmpty)
            {
                //入力エラーを表示する
                CommonLib.ShowInputError(Resources.String_Input_Rsa);
                //テキストボックスにForcusを当てて終了する
                txtRsa.Focus();
                return false;
            }
            //ベース流量[m3/s]
            if (txtQb.exIsEmpty)
            {
                //入力エラーを表示する
                CommonLib.ShowInputError(Resources.String_Input_Qb);
                //テキストボックスにForcusを当てて終了する
                txtQb.Focus();
                // Qb is checked last, so its message can appear only when the other seven boxes
                // all hold text.
                return false;
            }

            // This method tests only exIsEmpty; turning text into numbers is left to the exValue
            // casts in isDataCheck, whose failures are caught there.
            return true;
        }

        /// <summary>
        /// データ誤りをチェック
        /// 何か値が異なればtrue それ以外はfalse
        /// </summary>
        /// <returns></returns>
        private bool isDataCheck()
        {
            // Returns true if any field differs from the value loaded in EditParameter, and false
            // if nothing differs or any cast throws.
            Boolean bChangedValueFlg = false;

            // All eight comparisons run even after one has found a change, so a box whose exValue
            // cast fails further down still reaches the catch and turns a true result back into
            // false.
            try
            {
                //計算時間間隔
                if (m_dSec != (double)txtSec.exValue)    
                {
                    // The test is exact double inequality: with m_dSec loaded as 60, a box whose
                    // value is 60 leaves the flag false, while 60.5 sets it.
                    bChangedValueFlg = true;
                }
                //流域面積[m2]
                if (m_dA != (double)txtA.exValue)    
                {
                    bChangedValueFlg = true;
                }
                //流出係数
                if (m_dK != (double)txtK.exValue)    
                {
                    bChangedValueFlg = true;
                }
                //浸透域内遅延係数
                if (m_dP != (double)txtP.exValue)   
                {
                    bChangedValueFlg = true;
                }
                //流出孔の流下時間[s]
                if (m_dTl != (double)txtTl.exValue)
                {
                    bChangedValueFlg = true;
                }
                //浸透域面積[m2]
                if (m_dF1 != (double)txtF1.exValue)
                {
                    bChangedValueFlg = true;
                }
                //飽和雨量[mm]
                if (m_dRsa != (double)txtRsa.exValue)
                {
                    bChangedValueFlg = true;
                }
                //ベース流量[m3/s]
                if (m_dQb != (double)txtQb.exValue)
                {
                    bChangedValueFlg = true;
                }

            }
            catch (Exception e)
            {
                //スロー捕捉
                CommonLib.ShowInputError(e.Message);
                // A failed cast is treated as "no change", which makes ParaSet_Click close with
                // Cancel after showing the error.
                bChangedValueFlg = false;                
            }

            // The flag is only ever set to true in the try block and reset to false only in the
            // catch, so true means at least one box differs and every cast succeeded.
            return bChangedValueFlg;
        }

        private void lblStorageP_Click(object sender, EventArgs e)
        {

        }

        private void lblSaturationTani_Click(object sender, EventArgs e)
        {


        }

        /// <summary>
        /// Attached to lblSecTani.Click; the body is empty, so clicking the unit label has no
        /// effect.
        /// </summary>
        private void lblSecTani_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Attached to Click on both lblStorage and lblStorageP, so clicking either label runs this
        /// same empty handler.
        /// </summary>
        private void lblStorage_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Attached to groupBoxSec.Enter, which fires when focus moves into the group, for example
        /// into txtSec; nothing happens then.
        /// </summary>
        private void groupBoxSec_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Attached to lblDrain.Click and does nothing.
        /// </summary>
        private void lblDrain_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Attached to the form's Load event; since it does nothing, the boxes are filled only when
        /// a caller runs EditParameter.
        /// </summary>
        private void StorageFunctionBasinDetailForm_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Attached to txtSec.TextChanged; because it is empty, the step time typed here is read
        /// only when OK runs ParaSet_Click.
        /// </summary>
        private void txtSec_TextChanged(object sender, EventArgs e)
        {

        }
    }
    #endregion
}
