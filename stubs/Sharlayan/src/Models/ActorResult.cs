// Stands in for the game-memory reader library (Sharlayan): the actors read around the player.
using System.Collections.Concurrent;
using Sharlayan.Core;

namespace Sharlayan.Models.ReadResults
{
    /// <summary>
    /// The actors around the player, by actor ID.
    /// </summary>
    public class ActorResult
    {
        public ConcurrentDictionary<uint, ActorItem> CurrentPCs { get; } = new ConcurrentDictionary<uint, ActorItem>();

        public ConcurrentDictionary<uint, ActorItem> CurrentNPCs { get; } = new ConcurrentDictionary<uint, ActorItem>();

        public ConcurrentDictionary<uint, ActorItem> CurrentMonsters { get; } = new ConcurrentDictionary<uint, ActorItem>();
    }
}
