// Stands in for the game-memory reader library (Sharlayan): an actor's ID and the player's own actor.
namespace Sharlayan.Core
{
    public partial class ActorItem
    {
        /// <summary>
        /// The actor's ID in the game.
        /// </summary>
        public uint ID { get; set; }

        /// <summary>
        /// The player's own actor; null while it hasn't been read.
        /// </summary>
        public static ActorItem CurrentUser { get; set; }
    }
}
