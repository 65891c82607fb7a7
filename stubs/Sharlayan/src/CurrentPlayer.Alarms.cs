// Stands in for the game-memory reader library (Sharlayan): the player's job, class levels and crafting stats.
using Sharlayan.Core.Enums;

namespace Sharlayan.Core
{
    public partial class CurrentPlayer
    {
        public Actor.Job Job { get; set; }

        public int CPMax { get; set; }

        public short Craftmanship { get; set; }

        public short Control { get; set; }

        public byte CPT { get; set; }

        public byte BSM { get; set; }

        public byte ARM { get; set; }

        public byte GSM { get; set; }

        public byte LTW { get; set; }

        public byte WVR { get; set; }

        public byte ALC { get; set; }

        public byte CUL { get; set; }
    }
}
