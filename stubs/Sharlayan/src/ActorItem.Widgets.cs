// Stands in for the game-memory reader library (Sharlayan): the actor members the widgets and the extended-target dialog read.
using System.Collections.Generic;
using Sharlayan.Core.Enums;

namespace Sharlayan.Core
{
    public partial class ActorItemBase
    {
        public uint ID { get; set; }

        public Actor.Job Job { get; set; }

        /// <summary>
        /// The status effects on the actor.
        /// </summary>
        public List<StatusItem> StatusItems { get; set; } = new List<StatusItem>();

        /// <summary>
        /// The HP as text, "current/max".
        /// </summary>
        public string HPString
        {
            get { return this.HPCurrent + "/" + this.HPMax; }
        }
    }

    public partial class ActorItem
    {
        /// <summary>
        /// The player's own actor, as last read; null while none has been read.
        /// </summary>
        public static ActorItem CurrentUser { get; set; }

        public Actor.Type Type { get; set; }

        /// <summary>
        /// The facing in radians.
        /// </summary>
        public float Heading { get; set; }
    }
}
