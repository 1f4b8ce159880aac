namespace TORDABEX.CalviLia.Common.Entities
{
    /// <summary>
    /// Settings of one zone as the panel reports them.
    /// </summary>
    public class ZoneSettings
    {
        /// <param name="programs">How many programs the RelatedPrograms flags cover.</param>
        public ZoneSettings(int programs)
        {
            RelatedPrograms = new bool[programs];
        }

        /// <summary>
        /// Flag i tells whether program i+1 is related to the zone.
        /// </summary>
        public bool[] RelatedPrograms { get; }

        public ZoneStatusType ZoneStatusType { get; set; }

        public bool CommonZone { get; set; }

        public bool CoincidingZone { get; set; }

        public bool ZoneCanBePartset { get; set; }

        public bool ZoneCannotBeExcluded { get; set; }
    }
}
