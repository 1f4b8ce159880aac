/*
 * A message object that carries a panel state together with the source type, item id, description,
 * panel id and related-program flags of the item it concerns.
 */
using TORDABEX.CalviLia.Common.Definitions;

namespace TORDABEX.CalviLia.Communications
{
    public class IntraSystemsMessage
    {
        /// <summary>
        /// Set only by the constructor; there is no setter.
        /// </summary>
        private CalviLiaState _messageId;

        public CalviLiaState MessageId
        {
            get { return _messageId; }
        }

        public CalviLiaItemType Source { get; set; }

        public string ItemDescription { get; internal set; }

        public int ItemId { get; internal set; }

        public string PanelId { get; internal set; }

        public bool[] RelatedProgramsToZone { get; internal set; }

        public IntraSystemsMessage(CalviLiaState messageId)
        {
            _messageId = messageId;
        }
    }
}
