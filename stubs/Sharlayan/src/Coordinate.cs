// Stands in for the game-memory reader library (Sharlayan): a position in the game's coordinates.
using System;

namespace Sharlayan.Core
{
    /// <summary>
    /// A position. X and Y are the horizontal axes and Z is the height.
    /// </summary>
    public class Coordinate
    {
        public Coordinate()
        {
        }

        /// <summary>
        /// The arguments come in the order the game stores them: x, height, y.
        /// </summary>
        public Coordinate(double x, double z, double y)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        /// <summary>
        /// The distance on the ground plane; the height is left out.
        /// </summary>
        public float Distance2D(Coordinate coordinate)
        {
            double dx = this.X - coordinate.X;
            double dy = this.Y - coordinate.Y;
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// The straight-line distance in three dimensions.
        /// </summary>
        public float DistanceTo(Coordinate coordinate)
        {
            double dx = this.X - coordinate.X;
            double dy = this.Y - coordinate.Y;
            double dz = this.Z - coordinate.Z;
            return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        /// <summary>
        /// A new coordinate with every axis multiplied by scale.
        /// </summary>
        public Coordinate Scale(float scale)
        {
            return new Coordinate(this.X * scale, this.Z * scale, this.Y * scale);
        }

        public override string ToString()
        {
            return "X(" + this.X + ") Y(" + this.Y + ") Z(" + this.Z + ")";
        }
    }
}
