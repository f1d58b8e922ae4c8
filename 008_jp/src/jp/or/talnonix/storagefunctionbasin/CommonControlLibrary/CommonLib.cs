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
            // Null and empty input are returned unchanged, because the Uri constructor would not
            // resolve them against the base.
            if (fileNamePath == null || fileNamePath.Length == 0)
            {
                return fileNamePath;
            }

            // The trailing backslash makes the startup folder act as a directory base; without it,
            // the last folder name would be replaced during resolution. An absolute fileNamePath
            // overrides the base entirely.
            Uri uri = new Uri(new Uri(Application.StartupPath + @"\"), fileNamePath);
            // LocalPath gives an OS file path with escaped characters decoded, for example %20
            // becomes a space.
            return uri.LocalPath;
        }
    }
}
