// Stands in for the game-memory reader library (Sharlayan): an actor (player, NPC, monster) as read from the game.
namespace Sharlayan.Core
{
    /// <summary>
    /// The members every kind of actor shares.
    /// </summary>
    public partial class ActorItemBase
    {
        public string Name { get; set; }

        public int HPCurrent { get; set; }

        public int HPMax { get; set; }

        /// <summary>
        /// HPCurrent as a fraction of HPMax (0 to 1); 0 while HPMax is unknown.
        /// </summary>
        public double HPPercent
        {
            get { return this.HPMax == 0 ? 0 : (double)this.HPCurrent / this.HPMax; }
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        /// <summary>
        /// The position as a Coordinate, built from and written back to X, Y and Z.
        /// </summary>
        public Coordinate Coordinate
        {
            get { return new Coordinate(this.X, this.Z, this.Y); }
            set
            {
                this.X = value.X;
                this.Y = value.Y;
                this.Z = value.Z;
            }
        }
    }

    /// <summary>
    /// One actor.
    /// </summary>
    public partial class ActorItem : ActorItemBase
    {
    }
}
