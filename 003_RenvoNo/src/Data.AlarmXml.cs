/*
 * Attaches an XML document to alarm data that is left out when settings are serialized. GetId
 * returns the id attribute of the root element only when that root is named info; it returns null
 * if the document, the element or the attribute is missing.
 */
using System.Xml;
using System.Xml.Serialization;

namespace RenvoNo
{
    /// <summary>
    /// アラームデータの定義（XMLファイルのアラーム）
    /// </summary>
    public partial class AlarmData
    {
        /// <summary>
        /// アラームのXML（読み上げルールとして設定に保存する時は保存しない）
        /// </summary>
        [XmlIgnore]
        public XmlDocument XmlDom { get; set; }

        /// <summary>
        /// アラームIDを取得する（XMLの info 要素の id 属性、無ければnull）
        /// </summary>
        /// <returns>アラームID</returns>
        public string GetId()
        {
            XmlNode node = XmlDom == null ? null : XmlDom.SelectSingleNode("/info");
            XmlAttribute attr = (node == null || node.Attributes == null) ? null : node.Attributes["id"];
            return attr == null ? null : attr.Value;
        }
    }
}
