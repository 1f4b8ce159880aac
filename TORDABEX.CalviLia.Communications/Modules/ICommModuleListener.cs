/*
 * Defines how a listener for one communications module is controlled. Init receives the settings,
 * a shared AutoResetEvent, a shared queue of messages to process and the module. Start receives
 * the model and user configuration, and IsRunning reports its state.
 */
using TORDABEX.CalviLia.Common.Configurations;
using TORDABEX.CalviLia.Common.Configurations.UserConfiguration;
using System.Collections.Concurrent;
using System.Threading;

namespace TORDABEX.CalviLia.Communications.Modules
{
    interface ICommModuleListener
    {
        void Init(CalviLiaSettings settings,
            AutoResetEvent SharedARE,
            ConcurrentQueue<IntraSystemsMessage> sharedQueueOfMessagesToProcess,
            ICommModule commModule);

        void Start(ICalviLiaModel calviLiaModel, CalviLiaUserConfiguration conf);
        void Stop();
        bool IsRunning { get; }
    }
}
