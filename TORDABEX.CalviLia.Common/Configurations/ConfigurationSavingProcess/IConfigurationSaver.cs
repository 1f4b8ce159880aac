using TORDABEX.CalviLia.Common.Configurations.UserConfiguration;
using System.Collections.Generic;

namespace TORDABEX.CalviLia.Common.Configurations.ConfigurationSavingProcess
{
    /// <summary>
    /// Contract for writing user-edited programs, zones and outputs to the panel. Each dictionary
    /// is keyed by int; progress and completion go to Caller when it is set, so RunSync is for use
    /// without one.
    /// </summary>
    public interface IConfigurationSaver
    {
        /// <summary>
        /// Gets or set an dictionary with programs configuration.
        /// </summary>
        IDictionary<int, IItemData> Programs { get; set; }

        /// <summary>
        /// Gets or set an dictionary with zones configuration.
        /// </summary>
        IDictionary<int, IItemData> Zones { get; set; }

        /// <summary>
        /// Gets or set an dictionary with outputs configuration.
        /// </summary>
        IDictionary<int, IItemData> Outputs { get; set; }

        /// <summary>
        /// Set the call back object or null for not receive notifications.
        /// </summary>
        ICallerToConfigurationSaver Caller { get; set; }

        /// <summary>
        /// Reports whether the last run completed as expected; its meaning before any run or after
        /// Cancel depends on the implementation.
        /// </summary>
        bool FinishedOk { get; }

        /// <summary>
        /// Run the entire process of configuration in an asynchronous background thread.
        /// </summary>
        void RunAsync();

        /// <summary>
        /// Run the entire process of configuration synchronously.
        /// Use when Caller is null.
        /// </summary>
        void RunSync();

        /// <summary>
        /// Cancel the current saving operation.
        /// </summary>
        void Cancel();
    }
}
