/*
 * Plain record of one tracked entry: an index, three name strings, two long times and an alive
 * flag.
 */
namespace RenvoNo
{
    public class AllaganRotStatusData
    {
        public int Index { get; set; }

        public string Name { get; set; }

        public string ReadName { get; set; }

        public string RollName { get; set; }

        public long RotTime { get; set; }

        public long AntiBodyRotTime { get; set; }

        public bool IsAlive { get; set; }

        /// <summary>
        /// Uses -1 as the unset marker for Index and both times, and IsAlive starts true.
        /// </summary>
        public AllaganRotStatusData()
        {
            this.Index = -1;
            this.Name = "";
            this.ReadName = "";
            this.RollName = "";
            this.RotTime = -1;
            this.AntiBodyRotTime = -1;
            this.IsAlive = true;
        }
    }
}
