using System;
using System.Runtime.InteropServices;
using System.Text;

namespace MelteNo
{
    /// <summary>
    /// DLL「EswL.dll」ラッパー
    /// </summary>
    /// <remarks>
    /// EswLP経由で起動したランチャ用DLL
    /// </remarks>
    public static class EswL
    {
        /// <summary>
        /// The name has no extension; Windows adds ".dll" when loading, so EswL.dll is the file
        /// searched for.
        /// </summary>
        private const string DLLName = "EswL";

        #region 動作パラメータを取得

        [DllImport(DLLName, SetLastError = false)]
        private static extern int GetPassV(StringBuilder Pass, uint nSize);

        /// <summary> 環境設定ファイルのパスワードを取得 </summary>
        /// <returns> パスワード </returns>
        /// <remarks>
        /// ESCON Plusから起動された場合、環境設定ファイルのパスワードを返す。
        /// このプログラム単体で起動された場合、空文字を返す。
        /// </remarks>
        public static String GetPass()
        {
            StringBuilder sb = new StringBuilder(256);
            // The builder's capacity, 256, is passed as the buffer size the library may fill. The
            // int result is discarded, so the text left in the builder is all the caller gets; the
            // two getters below follow the same pattern.
            GetPassV(sb, (uint)sb.Capacity);
            return sb.ToString();
        }

        [DllImport(DLLName, SetLastError = false)]
        private static extern int GetDbNameV(StringBuilder DbName, uint nSize);

        /// <summary> 会社DB名を取得 </summary>
        /// <returns> 会社DB名 </returns>
        /// <remarks>
        /// ESCON Plusから起動された場合、会社DB名を返す。
        /// このプログラム単体で起動された場合、空文字を返す。
        /// </remarks>
        public static String GetDbName()
        {
            StringBuilder sb = new StringBuilder(256);
            GetDbNameV(sb, (uint)sb.Capacity);
            return sb.ToString();
        }

        [DllImport(DLLName, SetLastError = false)]
        private static extern int GetCallPassV(StringBuilder CallPass, uint nSize);

        /// <summary> EswLP起動によるロックを確認するパスワードを取得 </summary>
        /// <returns> パスワード </returns>
        /// <remarks>
        /// ESCON Plusから起動された場合、起動して良いかのチェック用パスワードを返す。
        /// このプログラム単体で起動された場合、空文字を返す。
        /// </remarks>
        public static String GetCallPass()
        {
            StringBuilder sb = new StringBuilder(256);
            GetCallPassV(sb, (uint)sb.Capacity);
            return sb.ToString();
        }
        #endregion
    }
}
