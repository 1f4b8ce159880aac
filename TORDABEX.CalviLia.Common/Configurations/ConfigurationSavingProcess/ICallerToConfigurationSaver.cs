using System.ComponentModel;

namespace TORDABEX.CalviLia.Common.Configurations.ConfigurationSavingProcess
{
    /// <summary>
    /// Defines the callback for the ConfigurationSaving process
    /// </summary>
    public interface ICallerToConfigurationSaver
    {
        /// <summary>
        /// Update the UI to shows the configurator saver progress.
        /// </summary>
        /// <param name="args">An object with progress details.</param>
        void ShowSaveProgress(ProgressChangedEventArgs args);

        /// <summary>
        /// Shows that the configuration save operation has finished.
        /// </summary>
        /// <param name="args">An object with information about cancellation and errors.</param>
        void ShowSaveProgressEnd(RunWorkerCompletedEventArgs args);
    }
}
