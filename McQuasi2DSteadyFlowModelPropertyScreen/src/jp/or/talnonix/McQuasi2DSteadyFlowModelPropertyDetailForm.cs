/*
 * Edits a model's step time, a working folder, three input files and one output file, all stored
 * as property strings. EditParameter copies the stored values into the text boxes. Each browse
 * button turns the picked path into one relative to the project group directory and caches the
 * full path. On confirm, SetFullPath rebuilds the five full paths from the box text, and the
 * existence checks and the overwrite check read them. Only values that differ are written back,
 * and OK is reported only if something changed. m_csPropertyInfo and m_csScreen are inherited and
 * must be set before EditParameter or any button is used.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using CommonMP.HYSSOP;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYMCO;
using CommonMP.HYMCO.CoreImpl;
using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYMCO.Interface.Viewer;
using CommonMP.HYMCO.CoreOptions.McViewer.DotNetViewer;

namespace jp.or.talnonix
{
	/// <summary>
	/// 準２次元不等流モデルのプロパティの詳細情報を表示する画面
	/// </summary>
	public class McQuasi2DSteadyFlowModelPropertyDetailForm : McDotNetModelCellPropertyDetailBaseForm ,
		McModelCellPropertyDetailFormIF
	{
		/// <summary>
		/// These controls are created, placed and wired to their click handlers in
		/// InitializeComponent.
		/// </summary>
		private System.Windows.Forms.Label m_lbWorkingFolder;
		private System.Windows.Forms.Label m_lbInputFile1;
		private System.Windows.Forms.Label m_lbInputFile2;
		private System.Windows.Forms.Label m_lbInputFile3;
		private System.Windows.Forms.TextBox m_tbWorkingFolder;
		private System.Windows.Forms.Button m_btWorkingFolder;
		private System.Windows.Forms.TextBox m_tbInputFile1;
		private System.Windows.Forms.Button m_btInputFile1;
		private System.Windows.Forms.TextBox m_tbInputFile2;
		private System.Windows.Forms.Button m_btInputFile2;
		private System.Windows.Forms.TextBox m_tbInputFile3;
		private System.Windows.Forms.Button DecideButton;
		private System.Windows.Forms.Button AbortButton;
		private System.Windows.Forms.Button m_btInputFile3;
		private System.Windows.Forms.Label m_lbOutputFile;
		private System.Windows.Forms.Button m_btOutputFile;
		private System.Windows.Forms.TextBox m_tbOutputFile;
		private System.Windows.Forms.Label m_lbInputFile;
		private Label m_lbStepTime;
		private TextBox m_tbStepTime;
		private Label m_lbResultFile;
        /// <summary>
        /// Full paths for the five boxes. The browse handlers set them, but DecideButton_Click
        /// calls SetFullPath first, which overwrites them from the box text whenever the property
        /// info is a McModelPropertyInfo.
        /// </summary>
        string sWorkingFolder_fullpath = "";   
		string sInputFile1_fullpath = "";
		string sInputFile2_fullpath = "";
		string sInputFile3_fullpath = "";
		string sOutputFile_fullpath = "";

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public McQuasi2DSteadyFlowModelPropertyDetailForm()
		{
			// This must run before EditParameter, because EditParameter writes into the text boxes
			// it creates.
			InitializeComponent();
		}

		/// <summary>
		/// プロパティを編集する
		/// </summary>
		public void EditParameter()
		{
			// This does nothing when the property info is not a McModelPropertyInfo.
			McModelPropertyInfo csPropertyInfo = m_csPropertyInfo as McModelPropertyInfo;
			if (csPropertyInfo != null)
			{
				// Both ToString here and TryParse in DecideButton_Click use the current culture,
				// so a displayed value parses back unchanged.
				m_tbStepTime.Text = csPropertyInfo.GetStepTime().ToString();
                // The same variable is reused for every key. If a GetInfo call leaves it
                // unchanged, the previous value carries into the next box.
                string inputstr = null;

                // The boxes show the stored strings as they are. Full paths are built only later,
                // in SetFullPath.
                csPropertyInfo.GetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_WORKING_DIR, ref inputstr);
				m_tbWorkingFolder.Text = inputstr;

				csPropertyInfo.GetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_INPUT_FILE1, ref inputstr);
				m_tbInputFile1.Text = inputstr;

				csPropertyInfo.GetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_INPUT_FILE2, ref inputstr);
				m_tbInputFile2.Text = inputstr;

				csPropertyInfo.GetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_INPUT_FILE3, ref inputstr);
				m_tbInputFile3.Text = inputstr;
				
				csPropertyInfo.GetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_OUTPUT_FILE, ref inputstr);
				m_tbOutputFile.Text = inputstr;
			}
		}

		/// <summary>
		///  使用する作業フォルダを指定するボタンが押された場合の処理
		/// </summary>
		private void m_btWorkingFolder_Click(object sender, EventArgs e)
		{
			// This handler needs the screen to be a McQuasi2DSteadyFlowModelPropertyScreen,
			// because the fallback folder and the relative path both come from it.
			McQuasi2DSteadyFlowModelPropertyScreen csScreen = m_csScreen as McQuasi2DSteadyFlowModelPropertyScreen;
			FolderBrowserDialog dlg = new FolderBrowserDialog();

            // The browser starts at the current folder when it exists. Otherwise it starts at the
            // project group directory.
            if (m_tbWorkingFolder.Text.Trim().Length > 0 &&
                Directory.Exists(m_tbWorkingFolder.Text.Trim()))
            {
                dlg.SelectedPath = m_tbWorkingFolder.Text.Trim();
            }
            else
            {
                dlg.SelectedPath = csScreen.GetProjectGroupDirectory().ToString();
            }
			
			// Cancelling the folder dialog leaves the box and the cached full path as they were.
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				HySString strRelativePath = new HySString("");
				HySString fullpath = new HySString(dlg.SelectedPath);		// ユーザーが入力したフルパス
				// The folder is stored relative to the project group directory so the project can
				// be moved. The full path is kept separately for the existence checks.
				csScreen.GetRelativePathBasedOnProjectGroup(fullpath, ref strRelativePath);
				
				m_tbWorkingFolder.Text = strRelativePath.ToString();

				// The property is written on confirm, so cancelling the form drops this choice.
				
				sWorkingFolder_fullpath = dlg.SelectedPath;
			}
			// Runs whether or not a folder was picked, so the dialog is released on both paths.
			dlg.Dispose();
		}
		/// <summary>
		///  使用する横断ファイルを指定するボタンが押された場合の処理
		/// </summary>
		private void m_btInputFile1_Click(object sender, EventArgs e)
		{
			// The three input buttons and the output button follow the same steps: pick a start
			// point, show the dialog, then store the relative path in the box and cache the full
			// path.
			McQuasi2DSteadyFlowModelPropertyScreen csScreen = m_csScreen as McQuasi2DSteadyFlowModelPropertyScreen;
			OpenFileDialog dlg = new OpenFileDialog();

            // This setting is a relative path, so File.Exists resolves it against the process
            // working directory and not against the project group.
            if (m_tbInputFile1.Text.Trim().Length > 0 &&
			   File.Exists(m_tbInputFile1.Text.Trim()))
            {
                // When the file exists it is preselected. When only its folder exists, the next
                // branch opens the dialog in that folder.
                dlg.FileName = m_tbInputFile1.Text.Trim();
            }
            else if (m_tbInputFile1.Text.Trim().Length > 0 &&
                     Directory.Exists(Path.GetDirectoryName(m_tbInputFile1.Text.Trim())))
            {
                // A bare name such as "a.txt" has an empty directory part, which Directory.Exists
                // rejects, so that case falls through to the InputData default.
                dlg.InitialDirectory = Path.GetDirectoryName(m_tbInputFile1.Text.Trim());
            }
            else
            {
                // By default the dialog opens in the InputData folder under the project group.
                dlg.InitialDirectory = csScreen.GetProjectGroupDirectory().ToString() + "\\InputData";
            }
			
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				HySString strRelativePath = new HySString("");
				HySString fullpath = new HySString(dlg.FileName);		// ユーザーが入力したフルパス
				csScreen.GetRelativePathBasedOnProjectGroup(fullpath, ref strRelativePath);
				
				m_tbInputFile1.Text = strRelativePath.ToString();
				
				// This cached value is replaced by SetFullPath on confirm, so the box text is what
				// finally counts.
				sInputFile1_fullpath = dlg.FileName;
			}
			dlg.Dispose();
		}

		/// <summary>
		///  使用する縦断ファイルを指定するボタンが押された場合の処理
		/// </summary>
		private void m_btInputFile2_Click(object sender, EventArgs e)
		{
			// Same steps as the first input button, applied to the second input box.
			McQuasi2DSteadyFlowModelPropertyScreen csScreen = m_csScreen as McQuasi2DSteadyFlowModelPropertyScreen;
			OpenFileDialog dlg = new OpenFileDialog();

            if (m_tbInputFile2.Text.Trim().Length > 0 &&
			   File.Exists(m_tbInputFile2.Text.Trim()))
            {
                dlg.FileName = m_tbInputFile2.Text.Trim();
            }
            else if (m_tbInputFile2.Text.Trim().Length > 0 &&
                     Directory.Exists(Path.GetDirectoryName(m_tbInputFile2.Text.Trim())))
            {
                dlg.InitialDirectory = Path.GetDirectoryName(m_tbInputFile2.Text.Trim());
            }
            else
            {
                dlg.InitialDirectory = csScreen.GetProjectGroupDirectory().ToString() + "\\InputData";
            }
			
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				HySString strRelativePath = new HySString("");
				HySString fullpath = new HySString(dlg.FileName);		// ユーザーが入力したフルパス
				csScreen.GetRelativePathBasedOnProjectGroup(fullpath, ref strRelativePath);
				
				m_tbInputFile2.Text = strRelativePath.ToString();
				
				sInputFile2_fullpath = dlg.FileName;
			}
			dlg.Dispose();
		}
		/// <summary>
		///  使用する距離標ファイルを指定するボタンが押された場合の処理
		/// </summary>
		private void m_btInputFile3_Click(object sender, EventArgs e)
		{
			// Same steps again, for the third input box.
			McQuasi2DSteadyFlowModelPropertyScreen csScreen = m_csScreen as McQuasi2DSteadyFlowModelPropertyScreen;
			OpenFileDialog dlg = new OpenFileDialog();

            if (m_tbInputFile3.Text.Trim().Length > 0 &&
			   File.Exists(m_tbInputFile3.Text.Trim()))
            {
                dlg.FileName = m_tbInputFile3.Text.Trim();
            }
            else if (m_tbInputFile3.Text.Trim().Length > 0 &&
                     Directory.Exists(Path.GetDirectoryName(m_tbInputFile3.Text.Trim())))
            {
                dlg.InitialDirectory = Path.GetDirectoryName(m_tbInputFile3.Text.Trim());
            }
            else
            {
                dlg.InitialDirectory = csScreen.GetProjectGroupDirectory().ToString() + "\\InputData";
            }
			
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				HySString strRelativePath = new HySString("");
				HySString fullpath = new HySString(dlg.FileName);		// ユーザーが入力したフルパス
				csScreen.GetRelativePathBasedOnProjectGroup(fullpath, ref strRelativePath);
				
				m_tbInputFile3.Text = strRelativePath.ToString();
				
				sInputFile3_fullpath = dlg.FileName;
			}
			dlg.Dispose();
		}



		/// <summary>
		///  使用する出力ファイルを指定するボタンが押された場合の処理
		/// </summary>
		private void m_btOutputFile_Click(object sender, EventArgs e)
		{
			// A SaveFileDialog is used here so the user can name an output file that does not
			// exist yet.
			McQuasi2DSteadyFlowModelPropertyScreen csScreen = m_csScreen as McQuasi2DSteadyFlowModelPropertyScreen;
			SaveFileDialog dlg = new SaveFileDialog();

            if (m_tbOutputFile.Text.Trim().Length > 0 &&
			   File.Exists(m_tbOutputFile.Text.Trim()))
            {
                // An existing output file is preselected, so re-opening the dialog starts from the
                // current choice.
                dlg.FileName = m_tbOutputFile.Text.Trim();
            }
            else if (m_tbOutputFile.Text.Trim().Length > 0 &&
                     Directory.Exists(Path.GetDirectoryName(m_tbOutputFile.Text.Trim())))
            {
                dlg.InitialDirectory = Path.GetDirectoryName(m_tbOutputFile.Text.Trim());
            }
            else
            {
                // By default the dialog opens in the OutputData folder under the project group.
                dlg.InitialDirectory = csScreen.GetProjectGroupDirectory().ToString() + "\\OutputData";
            }
			// The built-in overwrite prompt is turned off because the chosen name itself is not
			// written. Overwrite checking is done by IsExistsPattern when the settings are
			// confirmed.
			dlg.OverwritePrompt = false;
			
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				HySString strRelativePath = new HySString("");
				HySString fullpath = new HySString(dlg.FileName);		// ユーザーが入力したフルパス
				csScreen.GetRelativePathBasedOnProjectGroup(fullpath, ref strRelativePath);
				
				m_tbOutputFile.Text = strRelativePath.ToString();
				
				// Kept for the same reason as the input paths; SetFullPath rebuilds it before it
				// is checked.
				sOutputFile_fullpath = dlg.FileName;
			}
			dlg.Dispose();
		}

		/// <summary>
		///  プロパティの詳細設定の画面の「設定」ボタンが押された場合の処理
		/// </summary>
		private void DecideButton_Click(object sender, EventArgs e)
        {
			// The existence checks below use the full paths rebuilt from the text boxes, which
			// hold what was typed or browsed.
			SetFullPath();

			// 作業フォルダ
			if (! Directory.Exists(sWorkingFolder_fullpath))
			{
				// On failure the box is focused and its text selected, and nothing is saved; every
				// check below follows the same pattern. An empty box still passes whenever the
				// group directory exists, because SetFullPath turns it into the group directory
				// plus a backslash.
				MessageBox.Show("作業フォルダとして指定されているフォルダは存在しません。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				m_tbWorkingFolder.Focus();
                m_tbWorkingFolder.SelectAll();
                return;
			}
			
			// 入力ファイル横断
			if (m_tbInputFile1.Text.Trim().Length < 1)
			{
				// The empty-text test comes first so an empty box gets its own message. Otherwise
				// SetFullPath would yield the group directory plus a backslash, and the user would
				// see "file does not exist" instead.
				MessageBox.Show("標準入力ファイルの横断ファイルが指定されていません。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				m_tbInputFile1.Focus();
				return;
			}
			// For box text "InputData\x.csv" this tests "<group>\InputData\x.csv"; text containing
			// ":" or ".." is tested as typed.
			if (!File.Exists(sInputFile1_fullpath))
			{
				MessageBox.Show("標準入力ファイルの横断ファイルとして指定されているファイルは存在しません。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				m_tbInputFile1.Focus();
				m_tbInputFile1.SelectAll();
				return;
			}
			// 入力ファイル縦断
			if (m_tbInputFile2.Text.Trim().Length < 1)
			{
				MessageBox.Show("標準入力ファイルの縦断ファイルが指定されていません。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				m_tbInputFile2.Focus();
				return;
			}
			// Same two-step check as the first input file, for the second box.
			if (!File.Exists(sInputFile2_fullpath))
			{
				MessageBox.Show("標準入力ファイルの縦断ファイルとして指定されているファイルは存在しません。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				m_tbInputFile2.Focus();
				m_tbInputFile2.SelectAll();
				return;
			}
			// 入力ファイル距離標
			if (m_tbInputFile3.Text.Trim().Length < 1)
			{
				MessageBox.Show("標準入力ファイルの距離標ファイルが指定されていません。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				m_tbInputFile3.Focus();
				return;
			}
			// Same two-step check, for the third box.
			if (!File.Exists(sInputFile3_fullpath))
			{
				MessageBox.Show("標準入力ファイルの距離標ファイルとして指定されているファイルは存在しません。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				m_tbInputFile3.Focus();
				m_tbInputFile3.SelectAll();
				return;
			}
			
			// 出力ファイル
			if (m_tbOutputFile.Text.Trim().Length < 1)
			{
				// The output box is checked only for text here; the next check needs the folder
				// part of its full path.
				MessageBox.Show("出力ファイルが指定されていません。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				m_tbOutputFile.Focus();
				return;
			}
			// Only the output folder must exist, because the output file itself is created by the
			// run.
			if (!Directory.Exists(Path.GetDirectoryName(sOutputFile_fullpath)))
			{
				MessageBox.Show("出力ファイルを出力するフォルダは存在しません。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				m_tbOutputFile.Focus();
				m_tbOutputFile.SelectAll();
				return;

			}
			// The model writes numbered outputs derived from the chosen name rather than the name
			// itself, so this check looks for "name_N.ext" files instead of the chosen file.
			if (IsExistsPattern(sOutputFile_fullpath))
			{
				// 指定された出力ファイルが存在する場合
				string fileName;	// ファイル名（拡張子なし）
				string fileExt;		// 拡張子 (.)付き
			
				// The name and extension are split only to build the warning text.
				fileName = Path.GetFileNameWithoutExtension(sOutputFile_fullpath);
				fileExt = Path.GetExtension(sOutputFile_fullpath);
				// For "out.csv" the message names out_1.csv to out_999.csv. The pattern test
				// accepts any number of digits, so out_1000.csv also triggers it.
				string warningMsg = string.Format("指定された出力ファイル[{0}_1{1}]～[{0}_999{1}]は存在します。上書きされますがよろしいですか？", 
					fileName, fileExt);
					
				// Anything but OK returns the user to the output box and saves nothing.
				if (MessageBox.Show(warningMsg, "上書き確認", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) != DialogResult.OK)
				{
					// Only an OK answer lets confirmation go on to the step-time check.
					m_tbOutputFile.Focus();
					m_tbOutputFile.SelectAll();
					return;
				}
			}
			// Step time is checked last, so path problems are reported before it.
			if (m_tbStepTime.Text.Trim().Length < 1)
			{
				MessageBox.Show("計算間隔が指定されていません。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				m_tbStepTime.Focus();
				return;
			}
			double dStepTime;
			// The number is parsed with the current culture. The unit is seconds, as the label
			// states, and no range is enforced, so zero or negative values pass.
			if (!double.TryParse(m_tbStepTime.Text.Trim(), out dStepTime))
			{
				MessageBox.Show("計算間隔に数値が指定されていません。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				m_tbStepTime.Focus();
				return;
			}
			// prop is used without a null check from here on, so the property info must be a
			// McModelPropertyInfo.
			McModelPropertyInfo prop = m_csPropertyInfo as McModelPropertyInfo;
			McModelInitialInfo init = m_csInitialInfo as McModelInitialInfo;
			
			// The flag collects changes across all five paths and the step time, and it decides
			// the dialog result at the end.
			bool bSetData = false;		// 1つ以上内容が変更されたかを示すフラグ
			// Each GetInfo call overwrites editText with the value for its own key before the
			// comparison.
			string editText = null;
			// GetInfo has to succeed before a value is compared. If a key is absent, that field is
			// never written here.
			if (prop.GetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_WORKING_DIR, ref editText))
			{
                // Text is compared after trimming, so a value that differs only by surrounding
                // spaces counts as unchanged.
                if(m_tbWorkingFolder.Text.Trim() != editText)
                {
				     // The trimmed box text is stored, not the rebuilt full path, so a relative
				     // entry stays relative in the saved property.
				     prop.SetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_WORKING_DIR, m_tbWorkingFolder.Text.Trim());
				     bSetData = true;
                }
			}
			if (prop.GetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_INPUT_FILE1, ref editText))
			{
                if(m_tbInputFile1.Text.Trim() != editText)
                {
				     prop.SetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_INPUT_FILE1, m_tbInputFile1.Text.Trim());
				     bSetData = true;
                }
			}
			if (prop.GetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_INPUT_FILE2, ref editText))
			{
                if( m_tbInputFile2.Text.Trim() != editText)
                {
				prop.SetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_INPUT_FILE2, m_tbInputFile2.Text.Trim());
				bSetData = true;
                }
			}
			if (prop.GetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_INPUT_FILE3, ref editText))
			{
                if(m_tbInputFile3.Text.Trim() != editText)
                {
				prop.SetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_INPUT_FILE3, m_tbInputFile3.Text.Trim());
				bSetData = true;
                }
			}
			if (prop.GetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_OUTPUT_FILE, ref editText))
			{
                if(m_tbOutputFile.Text.Trim() != editText)
                {
				prop.SetInfo(McQuasi2DSteadyFlowModelDefine.PROPERTY_KEY_OUTPUT_FILE, m_tbOutputFile.Text.Trim());
				bSetData = true;
                }
			}
			// This is an exact floating-point comparison. Re-entering the same number does not
			// mark the data as changed.
			if ( dStepTime != prop.GetStepTime())
			 {
				// Written only after every check has passed, like the path values above.
				prop.SetStepTime(dStepTime);
				bSetData = true;
			}
	
			// OK is returned only when at least one value really changed. An unchanged confirm
			// reports Cancel, the same as the cancel button.
			DialogResult = (bSetData) ? DialogResult.OK : DialogResult.Cancel;
			// DialogResult is set before Close, so the caller reads OK or Cancel once the form has
			// closed.
			Close();
		}

		/// <summary>
		/// プロパティの詳細設定の画面の「キャンセル」ボタンが押された場合の処理
		/// </summary>
		private void AbortButton_Click(object sender, EventArgs e)
		{
			// Nothing needs rolling back: the browse buttons only fill the text boxes.
			DialogResult = DialogResult.Cancel;
			// Cancel is reported without touching the property info.
			Close();
		}


		/// <summary>
		/// 指定されたパターンファイルが存在するかを調べる（上書き確認のため）
		/// </summary>
		/// <param name="sFileNamePath">ファイル名（フルパス）</param>
		/// <returns>ファイルが存在する場合はtrue, 存在しない場合はfalse</returns>
		private bool IsExistsPattern(string sFileNamePath)
		{
			// For "C:\w\out.csv" this gives dir "C:\w", fileName "out" and fileExt ".csv".
			string dir = Path.GetDirectoryName(sFileNamePath);		// ファイル名の無いディレクトリ名
			string fileName = Path.GetFileNameWithoutExtension(sFileNamePath);	// ファイル名（拡張子、ディレクトリ名なし）
			string fileExt = Path.GetExtension(sFileNamePath);		// 拡張子
			
			// The pattern needs at least one digit after the underscore and the exact extension at
			// the end of the match, so for "result.csv" it matches "result_1.csv" and
			// "result_12.csv" but not "result_a.csv". Escaping keeps dots and other regex
			// characters in the name literal.
			string regPattern = Regex.Escape(fileName) + @"_[0-9]+" + Regex.Escape(fileExt);
			
			// ファイル名が"ファイル名_1.拡張子"～"ファイル名_999.拡張子"のいずれかを含む物をとりあえず求める
			// その中で、正規表現チェックすればいい
			string[] files = Directory.GetFiles(dir, string.Format("{0}_*{1}",fileName, fileExt));
			
			// The wildcard "out_*.csv" also returns names such as "out_a.csv", so each hit is
			// filtered again by the regex.
			foreach(string name in files)
			{
				string name2 = Path.GetFileName(name);
				// Only the file name is tested, so digits or underscores in the directory part
				// cannot cause a match.
				if (Regex.IsMatch(name2, regPattern))
				{
					// A single numbered file is enough to trigger the overwrite warning.
					return true;
				}
			}
			// Also false when the folder holds only the chosen file itself, because it has no
			// "_digits" suffix.
			return false;
		}

		/// <summary>
		/// 作業フォルダ、入力ファイル、出力ファイルをフルパスで保持する
		/// </summary>
		private void SetFullPath()
		{
			// The screen supplies the group directory that each relative box value is joined to.
			McModelPropertyInfo csPropertyInfo = m_csPropertyInfo as McModelPropertyInfo;
			McQuasi2DSteadyFlowModelPropertyScreen csScreen = m_csScreen as McQuasi2DSteadyFlowModelPropertyScreen;

			// When the property info is not a McModelPropertyInfo, all five fields keep the values
			// left by the browse buttons, or empty strings.
			if (csPropertyInfo != null)
			{
				string editText = null;
				// The text is trimmed before the ":" and ".." tests, matching how
				// DecideButton_Click checks the boxes.
				editText = m_tbWorkingFolder.Text.Trim();
				// A path containing a drive colon or ".." is taken as it is stored. Anything else
				// is joined to the project group directory, so "InputData\a.txt" becomes
				// "<group>\InputData\a.txt".
				if (editText.IndexOf(":") >= 0 || editText.IndexOf("..") >= 0)
				{
					// 指定されたパスが ":" または ".." を含む場合はそのまま使用する
					sWorkingFolder_fullpath = editText;
				}
				else 
				{
					// 指定されたパスがプロジェクトグループからの相対パスの場合
					sWorkingFolder_fullpath = csScreen.GetProjectGroupDirectory().ToString() + "\\" + editText;
				}

				// The same rule applies to each input box: a colon or ".." means the text is used
				// as typed, and anything else is joined to the group directory.
				editText = m_tbInputFile1.Text.Trim();
				if (editText.IndexOf(":") >= 0 || editText.IndexOf("..") >= 0)
				{
					// 指定されたパスが ":" または ".." を含む場合はそのまま使用する
					sInputFile1_fullpath = editText;
				}
				else 
				{
					// 指定されたパスがプロジェクトグループからの相対パスの場合
					sInputFile1_fullpath = csScreen.GetProjectGroupDirectory().ToString() + "\\" + editText;
				}

				editText = m_tbInputFile2.Text.Trim();
				if (editText.IndexOf(":") >= 0 || editText.IndexOf("..") >= 0)
				{
					// 指定されたパスが ":" または ".." を含む場合はそのまま使用する
					sInputFile2_fullpath = editText;
				}
				else 
				{
					// 指定されたパスがプロジェクトグループからの相対パスの場合
					sInputFile2_fullpath = csScreen.GetProjectGroupDirectory().ToString() + "\\" + editText;
				}
				editText = m_tbInputFile3.Text.Trim();
				if (editText.IndexOf(":") >= 0 || editText.IndexOf("..") >= 0)
				{
					// 指定されたパスが ":" または ".." を含む場合はそのまま使用する
					sInputFile3_fullpath = editText;
				}
				else 
				{
					// 指定されたパスがプロジェクトグループからの相対パスの場合
					sInputFile3_fullpath = csScreen.GetProjectGroupDirectory().ToString() + "\\" + editText;
				}

				// The output path follows the same rule; DecideButton_Click then checks only its
				// folder part.
				editText = m_tbOutputFile.Text.Trim();
				if (editText.IndexOf(":") >= 0 || editText.IndexOf("..") >= 0)
				{
					// 指定されたパスが ":" または ".." を含む場合はそのまま使用する
					sOutputFile_fullpath = editText;
				}
				else 
				{
					// 指定されたパスがプロジェクトグループからの相対パスの場合
					sOutputFile_fullpath = csScreen.GetProjectGroupDirectory().ToString() + "\\" + editText;
				}
			}
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only when disposing is true are the designer components released; base.Dispose runs
			// in both cases.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(McQuasi2DSteadyFlowModelPropertyDetailForm));
            this.m_lbWorkingFolder = new System.Windows.Forms.Label();
            this.m_lbInputFile1 = new System.Windows.Forms.Label();
            this.m_lbInputFile2 = new System.Windows.Forms.Label();
            this.m_lbInputFile3 = new System.Windows.Forms.Label();
            this.m_tbWorkingFolder = new System.Windows.Forms.TextBox();
            this.m_btWorkingFolder = new System.Windows.Forms.Button();
            this.m_tbInputFile1 = new System.Windows.Forms.TextBox();
            this.m_btInputFile1 = new System.Windows.Forms.Button();
            this.m_tbInputFile2 = new System.Windows.Forms.TextBox();
            this.m_btInputFile2 = new System.Windows.Forms.Button();
            this.m_tbInputFile3 = new System.Windows.Forms.TextBox();
            this.DecideButton = new System.Windows.Forms.Button();
            this.AbortButton = new System.Windows.Forms.Button();
            this.m_btInputFile3 = new System.Windows.Forms.Button();
            this.m_lbOutputFile = new System.Windows.Forms.Label();
            this.m_btOutputFile = new System.Windows.Forms.Button();
            this.m_tbOutputFile = new System.Windows.Forms.TextBox();
            this.m_lbInputFile = new System.Windows.Forms.Label();
            this.m_lbStepTime = new System.Windows.Forms.Label();
            this.m_tbStepTime = new System.Windows.Forms.TextBox();
            this.m_lbResultFile = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_lbWorkingFolder
            // 
            this.m_lbWorkingFolder.AutoSize = true;
            this.m_lbWorkingFolder.Location = new System.Drawing.Point(44, 215);
            this.m_lbWorkingFolder.Name = "m_lbWorkingFolder";
            this.m_lbWorkingFolder.Size = new System.Drawing.Size(86, 13);
            this.m_lbWorkingFolder.TabIndex = 0;
            this.m_lbWorkingFolder.Text = "CHECKファイル ：";
            // 
            // m_lbInputFile1
            // 
            this.m_lbInputFile1.AutoSize = true;
            this.m_lbInputFile1.Location = new System.Drawing.Point(43, 53);
            this.m_lbInputFile1.Name = "m_lbInputFile1";
            this.m_lbInputFile1.Size = new System.Drawing.Size(74, 13);
            this.m_lbInputFile1.TabIndex = 3;
            this.m_lbInputFile1.Text = "横断ファイル ：";
            // 
            // m_lbInputFile2
            // 
            this.m_lbInputFile2.AutoSize = true;
            this.m_lbInputFile2.Location = new System.Drawing.Point(43, 83);
            this.m_lbInputFile2.Name = "m_lbInputFile2";
            this.m_lbInputFile2.Size = new System.Drawing.Size(74, 13);
            this.m_lbInputFile2.TabIndex = 6;
            this.m_lbInputFile2.Text = "縦断ファイル ：";
            // 
            // m_lbInputFile3
            // 
            this.m_lbInputFile3.AutoSize = true;
            this.m_lbInputFile3.Location = new System.Drawing.Point(43, 112);
            this.m_lbInputFile3.Name = "m_lbInputFile3";
            this.m_lbInputFile3.Size = new System.Drawing.Size(86, 13);
            this.m_lbInputFile3.TabIndex = 9;
            this.m_lbInputFile3.Text = "距離標ファイル ：";
            // 
            // m_tbWorkingFolder
            // 
            this.m_tbWorkingFolder.Location = new System.Drawing.Point(160, 214);
            this.m_tbWorkingFolder.Name = "m_tbWorkingFolder";
            this.m_tbWorkingFolder.Size = new System.Drawing.Size(276, 20);
            this.m_tbWorkingFolder.TabIndex = 1;
            // 
            // m_btWorkingFolder
            // 
            this.m_btWorkingFolder.Location = new System.Drawing.Point(442, 212);
            this.m_btWorkingFolder.Name = "m_btWorkingFolder";
            this.m_btWorkingFolder.Size = new System.Drawing.Size(75, 23);
            this.m_btWorkingFolder.TabIndex = 2;
            this.m_btWorkingFolder.Text = "設定";
            this.m_btWorkingFolder.UseVisualStyleBackColor = true;
            this.m_btWorkingFolder.Click += new System.EventHandler(this.m_btWorkingFolder_Click);
            // 
            // m_tbInputFile1
            // 
            this.m_tbInputFile1.Location = new System.Drawing.Point(160, 51);
            this.m_tbInputFile1.Name = "m_tbInputFile1";
            this.m_tbInputFile1.Size = new System.Drawing.Size(276, 20);
            this.m_tbInputFile1.TabIndex = 4;
            // 
            // m_btInputFile1
            // 
            this.m_btInputFile1.Location = new System.Drawing.Point(442, 49);
            this.m_btInputFile1.Name = "m_btInputFile1";
            this.m_btInputFile1.Size = new System.Drawing.Size(75, 23);
            this.m_btInputFile1.TabIndex = 5;
            this.m_btInputFile1.Text = "設定";
            this.m_btInputFile1.UseVisualStyleBackColor = true;
            this.m_btInputFile1.Click += new System.EventHandler(this.m_btInputFile1_Click);
            // 
            // m_tbInputFile2
            // 
            this.m_tbInputFile2.Location = new System.Drawing.Point(160, 81);
            this.m_tbInputFile2.Name = "m_tbInputFile2";
            this.m_tbInputFile2.Size = new System.Drawing.Size(276, 20);
            this.m_tbInputFile2.TabIndex = 7;
            // 
            // m_btInputFile2
            // 
            this.m_btInputFile2.Location = new System.Drawing.Point(442, 79);
            this.m_btInputFile2.Name = "m_btInputFile2";
            this.m_btInputFile2.Size = new System.Drawing.Size(75, 23);
            this.m_btInputFile2.TabIndex = 8;
            this.m_btInputFile2.Text = "設定";
            this.m_btInputFile2.UseVisualStyleBackColor = true;
            this.m_btInputFile2.Click += new System.EventHandler(this.m_btInputFile2_Click);
            // 
            // m_tbInputFile3
            // 
            this.m_tbInputFile3.Location = new System.Drawing.Point(160, 110);
            this.m_tbInputFile3.Name = "m_tbInputFile3";
            this.m_tbInputFile3.Size = new System.Drawing.Size(276, 20);
            this.m_tbInputFile3.TabIndex = 10;
            // 
            // DecideButton
            // 
            this.DecideButton.Location = new System.Drawing.Point(361, 305);
            this.DecideButton.Name = "DecideButton";
            this.DecideButton.Size = new System.Drawing.Size(75, 23);
            this.DecideButton.TabIndex = 22;
            this.DecideButton.Text = "設定";
            this.DecideButton.UseVisualStyleBackColor = true;
            this.DecideButton.Click += new System.EventHandler(this.DecideButton_Click);
            // 
            // AbortButton
            // 
            this.AbortButton.Location = new System.Drawing.Point(442, 305);
            this.AbortButton.Name = "AbortButton";
            this.AbortButton.Size = new System.Drawing.Size(75, 23);
            this.AbortButton.TabIndex = 23;
            this.AbortButton.Text = "キャンセル";
            this.AbortButton.UseVisualStyleBackColor = true;
            this.AbortButton.Click += new System.EventHandler(this.AbortButton_Click);
            // 
            // m_btInputFile3
            // 
            this.m_btInputFile3.Location = new System.Drawing.Point(442, 108);
            this.m_btInputFile3.Name = "m_btInputFile3";
            this.m_btInputFile3.Size = new System.Drawing.Size(75, 23);
            this.m_btInputFile3.TabIndex = 11;
            this.m_btInputFile3.Text = "設定";
            this.m_btInputFile3.UseVisualStyleBackColor = true;
            this.m_btInputFile3.Click += new System.EventHandler(this.m_btInputFile3_Click);
            // 
            // m_lbOutputFile
            // 
            this.m_lbOutputFile.AutoSize = true;
            this.m_lbOutputFile.Location = new System.Drawing.Point(25, 150);
            this.m_lbOutputFile.Name = "m_lbOutputFile";
            this.m_lbOutputFile.Size = new System.Drawing.Size(74, 13);
            this.m_lbOutputFile.TabIndex = 15;
            this.m_lbOutputFile.Text = "出力ファイル ：";
            // 
            // m_btOutputFile
            // 
            this.m_btOutputFile.Location = new System.Drawing.Point(442, 170);
            this.m_btOutputFile.Name = "m_btOutputFile";
            this.m_btOutputFile.Size = new System.Drawing.Size(75, 23);
            this.m_btOutputFile.TabIndex = 17;
            this.m_btOutputFile.Text = "設定";
            this.m_btOutputFile.UseVisualStyleBackColor = true;
            this.m_btOutputFile.Click += new System.EventHandler(this.m_btOutputFile_Click);
            // 
            // m_tbOutputFile
            // 
            this.m_tbOutputFile.Location = new System.Drawing.Point(160, 172);
            this.m_tbOutputFile.Name = "m_tbOutputFile";
            this.m_tbOutputFile.Size = new System.Drawing.Size(276, 20);
            this.m_tbOutputFile.TabIndex = 16;
            // 
            // m_lbInputFile
            // 
            this.m_lbInputFile.AutoSize = true;
            this.m_lbInputFile.Location = new System.Drawing.Point(25, 25);
            this.m_lbInputFile.Name = "m_lbInputFile";
            this.m_lbInputFile.Size = new System.Drawing.Size(74, 13);
            this.m_lbInputFile.TabIndex = 0;
            this.m_lbInputFile.Text = "入力ファイル ：";
            // 
            // m_lbStepTime
            // 
            this.m_lbStepTime.AutoSize = true;
            this.m_lbStepTime.Location = new System.Drawing.Point(25, 263);
            this.m_lbStepTime.Name = "m_lbStepTime";
            this.m_lbStepTime.Size = new System.Drawing.Size(118, 13);
            this.m_lbStepTime.TabIndex = 15;
            this.m_lbStepTime.Text = "計算間隔（単位：秒） ：";
            // 
            // m_tbStepTime
            // 
            this.m_tbStepTime.Location = new System.Drawing.Point(333, 261);
            this.m_tbStepTime.Name = "m_tbStepTime";
            this.m_tbStepTime.Size = new System.Drawing.Size(103, 20);
            this.m_tbStepTime.TabIndex = 16;
            // 
            // m_lbResultFile
            // 
            this.m_lbResultFile.AutoSize = true;
            this.m_lbResultFile.Location = new System.Drawing.Point(42, 175);
            this.m_lbResultFile.Name = "m_lbResultFile";
            this.m_lbResultFile.Size = new System.Drawing.Size(98, 13);
            this.m_lbResultFile.TabIndex = 0;
            this.m_lbResultFile.Text = "計算結果ファイル ：";
            // 
            // McQuasi2DSteadyFlowModelPropertyDetailForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(542, 355);
            this.Controls.Add(this.AbortButton);
            this.Controls.Add(this.DecideButton);
            this.Controls.Add(this.m_tbStepTime);
            this.Controls.Add(this.m_tbOutputFile);
            this.Controls.Add(this.m_tbInputFile3);
            this.Controls.Add(this.m_btOutputFile);
            this.Controls.Add(this.m_btInputFile3);
            this.Controls.Add(this.m_btInputFile2);
            this.Controls.Add(this.m_tbInputFile2);
            this.Controls.Add(this.m_btInputFile1);
            this.Controls.Add(this.m_tbInputFile1);
            this.Controls.Add(this.m_lbStepTime);
            this.Controls.Add(this.m_btWorkingFolder);
            this.Controls.Add(this.m_lbOutputFile);
            this.Controls.Add(this.m_tbWorkingFolder);
            this.Controls.Add(this.m_lbInputFile3);
            this.Controls.Add(this.m_lbInputFile2);
            this.Controls.Add(this.m_lbInputFile1);
            this.Controls.Add(this.m_lbInputFile);
            this.Controls.Add(this.m_lbResultFile);
            this.Controls.Add(this.m_lbWorkingFolder);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "McQuasi2DSteadyFlowModelPropertyDetailForm";
            this.Text = "McQuasi2DSteadyFlowModelPropertyDetailForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion
		#endregion
	}
}
