namespace TORDABEX.CalviLia.Common.Configurations.ConfigurationSavingProcess
{
    /// <summary>
    /// Progress of a configuration saver, handed to its caller in the progress and completion
    /// event arguments.
    /// </summary>
    public interface IConfigurationSaverState
    {
        /// <summary>
        /// From 0 to 100.
        /// </summary>
        int Percentage { get; }

        string Message { get; }
    }
}
