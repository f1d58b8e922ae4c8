using System;

using System.Windows;
using System.Windows.Forms;
using System.IO;

namespace jp.or.talnonix.storagefunctionbasin.CommonControlLibrary
{
    /// <summary>
    /// 共通ライブラリクラス
    /// </summary>
    /// 
    public class CommonLib
    {
        /// <summary>
        /// 入力エラーを出力
        /// </summary>
        /// <param name="sMessage"></param>
        public static void ShowInputError(string sMessage)
        {
            // The caption is a fixed English string, while the message text comes from the caller.
            MessageBox.Show(sMessage, "input error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// ファイルがあるかどうかを判定
        /// </summary>
        /// <param name="fileNamePath">ファイルパス</param>
        /// <returns>ファイルの有無</returns>
        public static bool FileExists(String fileNamePath)
        {
            // Null or empty paths pass straight through GetFullPath to File.Exists, which returns
            // false for them.
            String path = GetFullPath(fileNamePath);
            if (!File.Exists(path))
            {
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// 絶対パスが渡された場合はfullpath
        /// </summary>
        /// <param name="fileNamePath">相対パス</param>
        /// <returns>絶対パス</returns>
        public static String GetFullPath(String fileNamePath)
        {
            // Null and empty input are returned unchanged, since they name no file.
            if (fileNamePath == null || fileNamePath.Length == 0)
            {
                return fileNamePath;
            }

            // A relative path is taken from the startup folder; an absolute fileNamePath overrides
            // it entirely. The name is kept as written, "#" and "%20" included.
            return Path.GetFullPath(Path.Combine(Application.StartupPath, fileNamePath));
        }
    }
}
