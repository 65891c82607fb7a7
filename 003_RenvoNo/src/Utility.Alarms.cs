/*
 * Adds file and data helpers to Utility, built on the one-argument ResolvePath and LoadTSVByArray
 * in Utility.cs. The tab-separated pair mirrors itself: SaveTSVByArray joins cells with tabs and
 * writes UTF-8 without a byte order mark, and LoadTSVByArray splits lines back, here also dropping
 * rows of the wrong width. Both report failure as null or false after writing the message to the
 * console, instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace RenvoNo
{
    /// <summary>
    /// 共通処理（アラーム、データファイル）
    /// </summary>
    public static partial class Utility
    {
        /// <summary>
        /// プログラムのフォルダからの相対パスを絶対パスにする
        /// </summary>
        /// <param name="path">パス</param>
        /// <param name="isCreateDirectory">trueなら、無いフォルダを作成する</param>
        /// <returns>絶対パス</returns>
        public static string ResolvePath(string path, bool isCreateDirectory)
        {
            string fullPath = ResolvePath(path);
            if (isCreateDirectory)
            {
                // Creates the file's parent folder, not the path itself; an existing folder is
                // left as is.
                Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            }
            return fullPath;
        }

        /// <summary>
        /// 一時フォルダに新しいファイル名を作る
        /// </summary>
        /// <param name="extension">拡張子（「.」なし）</param>
        /// <returns>一時ファイルのパス</returns>
        public static string CreateTmpFileName(string extension)
        {
            // Only a name is built and no file is created; the 32 hex digits of a GUID make
            // clashes unlikely.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "." + extension);
        }

        /// <summary>
        /// ファイルのMD5（小文字16進数32桁）
        /// </summary>
        /// <param name="file">対象ファイル</param>
        /// <returns>MD5の文字列</returns>
        public static string MD5Sum(this FileInfo file)
        {
            // Each hash byte becomes two lowercase hex digits, so 10 gives 0a and 16 bytes make 32
            // characters.
            using (MD5 md5 = MD5.Create())
            using (FileStream fs = file.OpenRead())
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(fs))
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// XMLノードの属性値を取得する
        /// </summary>
        /// <param name="node">対象ノード</param>
        /// <param name="attrName">属性名</param>
        /// <param name="defaultValue">属性が無い場合の値</param>
        /// <returns>属性値（無い場合はdefaultValue）</returns>
        public static string GetNodeAttrValue(this XmlNode node, string attrName, string defaultValue = null)
        {
            // Attributes is null for nodes that are not elements, such as text nodes; names match
            // case-sensitively.
            XmlAttribute attr = node.Attributes == null ? null : node.Attributes[attrName];
            return attr == null ? defaultValue : attr.Value;
        }

        /// <summary>
        /// UTF-8のタブ区切りファイルを行ごとの配列で読み込む（列数の違う行は読み込まない）
        /// </summary>
        /// <param name="path">ファイルのパス</param>
        /// <param name="columnCount">列数</param>
        /// <returns>行のリスト（読み込めない場合はnull）</returns>
        public static List<string[]> LoadTSVByArray(string path, int columnCount)
        {
            List<string[]> rows = LoadTSVByArray(path);
            if (rows != null)
            {
                // With columnCount 4, a line of four tab-separated cells stays, while a line of
                // two cells, or an empty line (one empty cell), is dropped.
                rows.RemoveAll(row => row.Length != columnCount);
            }
            return rows;
        }

        /// <summary>
        /// 行ごとの配列をUTF-8のタブ区切りファイルに書き込む
        /// </summary>
        /// <param name="path">ファイルのパス</param>
        /// <param name="rows">行のリスト</param>
        /// <returns>書き込めたかどうか</returns>
        public static bool SaveTSVByArray(string path, List<string[]> rows)
        {
            try
            {
                // A null rows list and an unwritable path both end in the catch and give false.
                List<string> lines = new List<string>();
                foreach (string[] row in rows)
                {
                    lines.Add(string.Join("\t", row));
                }
                // WriteAllLines overwrites any existing file and ends the last line with a newline
                // too.
                File.WriteAllLines(path, lines, new UTF8Encoding(false));
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// UNIX時間（秒、UTC）を日時にする
        /// </summary>
        /// <param name="epoch">UNIX時間</param>
        /// <returns>日時</returns>
        public static DateTime EpochToDateTime(long epoch)
        {
            // Example: 86400 gives midnight one day after the epoch; Kind stays Utc, so convert
            // before showing local time.
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(epoch);
        }
    }
}
