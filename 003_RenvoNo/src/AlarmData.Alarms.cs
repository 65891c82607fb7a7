/*
 * Ties an AlarmData to an XML file. The constructor keeps the path and the already loaded
 * document, the getters read /info nodes from XmlDom, and Save writes the in-memory document back
 * to that same path. SetId only edits the document, so it lasts only if Save follows.
 */
using System.IO;
using System.Xml;

namespace RenvoNo
{
    /// <summary>
    /// アラームデータの定義（data/alarms のXMLファイルから読み込んだアラーム）
    /// </summary>
    public partial class AlarmData
    {
        /// <summary>
        /// 読み込み元のXMLファイルのパス
        /// </summary>
        private string filePath;

        /// <summary>
        /// XMLファイルから読み込んだアラームのコンストラクタ
        /// </summary>
        /// <param name="filePath">XMLファイルのパス</param>
        /// <param name="dom">読み込み済みのXML</param>
        public AlarmData(string filePath, XmlDocument dom) : this()
        {
            this.filePath = filePath;
            this.XmlDom = dom;
        }

        /// <summary>
        /// アラームIDを設定する（保存はSaveで行う）
        /// </summary>
        public void SetId(string id)
        {
            ((XmlElement)this.XmlDom.SelectSingleNode("/info")).SetAttribute("id", id);
        }

        /// <summary>
        /// アラーム名称（/info/name）
        /// </summary>
        public string GetName()
        {
            // The node is dereferenced directly, so a document without /info/name throws here.
            return this.XmlDom.SelectSingleNode("/info/name").InnerText;
        }

        /// <summary>
        /// 並び順（/info/index、数値でなければ0）
        /// </summary>
        public int GetIndex()
        {
            int index;
            // Non-numeric text makes TryParse leave index at 0; for example, "abc" sorts the same
            // as "0".
            int.TryParse(this.XmlDom.SelectSingleNode("/info/index").InnerText, out index);
            return index;
        }

        /// <summary>
        /// 読み込み元のXMLファイルのパス
        /// </summary>
        public string GetFilePath()
        {
            return this.filePath;
        }

        /// <summary>
        /// XMLファイルに書き戻す
        /// </summary>
        public void Save()
        {
            this.XmlDom.Save(this.filePath);
        }

        /// <summary>
        /// XMLファイルを削除する
        /// </summary>
        public void Delete()
        {
            // Removes only the file on disk; the in-memory document is left as it is.
            File.Delete(this.filePath);
        }
    }
}
