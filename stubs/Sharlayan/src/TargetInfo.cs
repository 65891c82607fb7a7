// Stands in for the game-memory reader library (Sharlayan): the player's targets as read from the game.
namespace Sharlayan.Core
{
    /// <summary>
    /// The player's current and focus targets; null where none is set.
    /// </summary>
    public class TargetInfo
    {
        public ActorItem CurrentTarget { get; set; }

        public ActorItem FocusTarget { get; set; }
    }
}
