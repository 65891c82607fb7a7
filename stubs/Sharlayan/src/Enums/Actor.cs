// Stands in for the game-memory reader library (Sharlayan): the kinds of actor and the jobs, numbered as the game numbers them.
namespace Sharlayan.Core.Enums
{
    public partial class Actor
    {
        /// <summary>
        /// Classes and jobs.
        /// </summary>
        public enum Job : byte
        {
            Unknown = 0,
            GLD = 1,
            PGL = 2,
            MRD = 3,
            LNC = 4,
            ARC = 5,
            CNJ = 6,
            THM = 7,
            CPT = 8,
            BSM = 9,
            ARM = 10,
            GSM = 11,
            LTW = 12,
            WVR = 13,
            ALC = 14,
            CUL = 15,
            MIN = 16,
            BTN = 17,
            FSH = 18,
            PLD = 19,
            MNK = 20,
            WAR = 21,
            DRG = 22,
            BRD = 23,
            WHM = 24,
            BLM = 25,
            ACN = 26,
            SMN = 27,
            SCH = 28,
            ROG = 29,
            NIN = 30,
            MCH = 31,
            DRK = 32,
            AST = 33,
            SAM = 34,
            RDM = 35,
        }

        /// <summary>
        /// Kinds of actor.
        /// </summary>
        public enum Type : byte
        {
            Unknown = 0,
            PC = 1,
            Monster = 2,
        }
    }
}
