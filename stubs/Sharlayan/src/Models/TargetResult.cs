// Stands in for the game-memory reader library (Sharlayan): the result of reading the player's targets.
using Sharlayan.Core;

namespace Sharlayan.Models.ReadResults
{
    /// <summary>
    /// The targets read.
    /// </summary>
    public partial class TargetResult
    {
        public TargetInfo TargetInfo { get; set; }
    }
}
