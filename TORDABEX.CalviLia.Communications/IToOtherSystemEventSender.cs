using TORDABEX.CalviLia.Common.Configurations;
using System.Collections.Concurrent;
using System.Threading;

namespace TORDABEX.CalviLia.Communications
{
    /// <summary>
    /// Interface for the sender to the other system.
    /// </summary>
    public interface IToOtherSystemEventSender
    {
        /// <summary>
        /// Called before Start so the sender has the settings, the queue it drains and the event
        /// that signals new items.
        /// </summary>
        void Init(CalviLiaSettings settings, ConcurrentQueue<IntraSystemsMessage> sharedQueue, AutoResetEvent sharedARE);
        void Start();
        void Stop();
    }
}
