/*
 * Reads one XML node's attributes (time, viewtitle, viewtext, voicetext, sefile, setparam,
 * voiceinterupt) into properties shaped like an interrupt entry, and renders them as a one-line
 * labeled summary. The constructor stores the node and parses it once through SetData, so later
 * changes to the node are not picked up.
 */
using System.Collections.Generic;
using System.Xml;

namespace RenvoNo
{
    public class AlarmTimerInteruptDataForView
    {
        private XmlNode baseNode;

        public double Time { get; set; }

        public string ViewTitle { get; set; }

        public string ViewText { get; set; }

        public string VoiceText { get; set; }

        public bool IsVoiceInterupt { get; set; }

        public string SEFile { get; set; }

        public string SetParam { get; set; }

        public AlarmTimerInteruptDataForView(XmlNode node)
        {
            this.baseNode = node;
            this.SetData();
        }

        /// <summary>
        /// A null node gives empty strings, no interruption and Time 0. For the time attribute,
        /// TryParse overwrites timeD with 0 when the text is missing or not a number, so the
        /// initial 1 never survives.
        /// </summary>
        private void SetData()
        {
            if (baseNode == null)
            {
                this.Time = 0;
                this.ViewTitle = "";
                this.ViewText = "";
                this.VoiceText = "";
                this.IsVoiceInterupt = false;
                this.SEFile = "";
                this.SetParam = "";
                return;
            }

            string time = Utility.GetNodeAttrValue(this.baseNode, "time", "");
            double timeD = 1;
            double.TryParse(time, out timeD);
            this.Time = timeD;
            this.ViewTitle = Utility.GetNodeAttrValue(this.baseNode, "viewtitle", "");
            this.ViewText = Utility.GetNodeAttrValue(this.baseNode, "viewtext", "");
            this.VoiceText = Utility.GetNodeAttrValue(this.baseNode, "voicetext", "");
            this.SEFile = Utility.GetNodeAttrValue(this.baseNode, "sefile", "");
            this.SetParam = Utility.GetNodeAttrValue(this.baseNode, "setparam", "");

            // Only the exact lowercase text "true" enables interruption; "True" or "1" leave it
            // false.
            string tmpIsVoiceInterupt = Utility.GetNodeAttrValue(this.baseNode, "voiceinterupt", "");
            this.IsVoiceInterupt = "true".Equals(tmpIsVoiceInterupt);
        }

        /// <summary>
        /// Collects a labeled part for each non-empty field and joins the parts with ", ". The
        /// interrupt marker appears only when there is voice text, and the sound file shows just
        /// its file name. For example, VoiceText "go", IsVoiceInterupt true and SEFile
        /// "se/bell.wav" give "[棒読み]go, &lt;割込&gt;, [効果音]bell.wav". With all fields empty the
        /// result is an empty string.
        /// </summary>
        public override string ToString()
        {
            List<string> list = new List<string>();
            if (!"".Equals(this.VoiceText))
            {
                list.Add("[棒読み]" + this.VoiceText);
                if (this.IsVoiceInterupt) list.Add("<割込>");
            }
            if (!"".Equals(this.ViewTitle)) list.Add("[タイトル]" + this.ViewTitle);
            if (!"".Equals(this.ViewText)) list.Add("[テキスト]" + this.ViewText);
            if (!"".Equals(this.SEFile)) list.Add("[効果音]" + new System.IO.FileInfo(this.SEFile).Name);
            if (!"".Equals(this.SetParam)) list.Add("[パラメタ設定]" + this.SetParam);

            string ret = "";
            foreach (string item in list)
            {
                if (!"".Equals(ret)) ret += ", ";
                ret += item;
            }
            return ret;
        }
    }
}
