// Stands in for the game-memory reader library (Sharlayan): the player's own character details.
namespace Sharlayan.Core
{
    /// <summary>
    /// The player's character details (the widgets only pass it on).
    /// </summary>
    public partial class CurrentPlayer
    {
    }
}
