// Stands in for the game-memory reader library (Sharlayan): the result of reading the player's own details.
using Sharlayan.Core;

namespace Sharlayan.Models.ReadResults
{
    /// <summary>
    /// The player's own details.
    /// </summary>
    public class CurrentPlayerResult
    {
        public CurrentPlayer CurrentPlayer { get; set; }
    }
}
