// Stands in for the game-memory reader library (Sharlayan): one status effect on an actor.
namespace Sharlayan.Core
{
    /// <summary>
    /// A status effect, who cast it and how long it still lasts.
    /// </summary>
    public partial class StatusItem
    {
        public short StatusID { get; set; }

        public string StatusName { get; set; }

        /// <summary>
        /// The seconds left.
        /// </summary>
        public float Duration { get; set; }

        public uint CasterID { get; set; }

        /// <summary>
        /// Whether the entry holds a status: it has an id and a caster.
        /// </summary>
        public bool IsValid()
        {
            return this.StatusID > 0 && this.CasterID > 0;
        }
    }
}
