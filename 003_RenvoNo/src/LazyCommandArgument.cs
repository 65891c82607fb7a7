/*
 * Pairs an alarm and an XML node with the tick count at which to run them.
 */
using System.Xml;

namespace RenvoNo
{
    public class LazyCommandArgument
    {
        public long RunAtTicks { get; set; }

        public AlarmData Data { get; set; }

        public XmlNode Node { get; set; }
    }
}
