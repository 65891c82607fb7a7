// Stands in for the game-memory reader library (Sharlayan): the enums that describe an actor.
namespace Sharlayan.Core.Enums
{
    /// <summary>
    /// Holds the actor enums.
    /// </summary>
    public class Actor
    {
        /// <summary>
        /// Job or class, numbered as the game numbers them.
        /// </summary>
        public enum Job : byte
        {
            Unknown = 0,
            CPT = 8,
            BSM = 9,
            ARM = 10,
            GSM = 11,
            LTW = 12,
            WVR = 13,
            ALC = 14,
            CUL = 15,
        }
    }
}
