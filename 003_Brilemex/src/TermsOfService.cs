/*
 * Records EULA agreement as a fixed string in a file under the persistent data path. IsAccepted
 * reads that file first and, when it is missing, falls back to a PlayerPrefs entry, copying a
 * matching value into the file.
 */
namespace Brilemex
{
    using System.IO;
    using UnityEngine;

    /// <summary>
    /// EULA に同意したかどうかの状態を管理するクラス
    /// </summary>
    public static class TermsOfService
    {
        /// <summary>
        /// 状態を保存するファイルのパス
        /// </summary>
        private static readonly string FilePath =
            Path.Combine(Application.persistentDataPath, "TermsOfServiceAgreement.agreement");

        /// <summary>
        /// 同意済みとして書き込む文字列
        /// </summary>
        private const string AGREED = "I Agree EULA 2026-11";

        /// <summary>
        /// 状態を保存するファイルに『同意済み』を書き込む
        /// </summary>
        public static void SaveAcceptance()
        {
            File.WriteAllText(FilePath, AGREED);
        }

        /// <summary>
        /// 状態を保存するファイルが存在し、同意済みならば true
        /// </summary>
        public static bool IsAccepted()
        {
            if (File.Exists(FilePath))
            {
                string[] lines = File.ReadAllLines(FilePath);
                // Only the first line is compared, so an empty file or different text means not
                // accepted, and PlayerPrefs is not consulted while the file exists.
                return lines.Length >= 1 && lines[0] == AGREED;
            }

            if (PlayerPrefs.GetString("TermsOfService/Accepted", "") == AGREED)
            {
                // Writes the file so later checks find acceptance there.
                SaveAcceptance();
                return true;
            }

            return false;
        }

        /// <summary>
        /// 状態を保存するために使われるすべてのファイルを削除する
        /// </summary>
        public static void ClearAcceptance()
        {
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }

            // Both stores are cleared so the PlayerPrefs fallback cannot restore acceptance.
            PlayerPrefs.DeleteKey("TermsOfService/Accepted");
        }
    }
}
