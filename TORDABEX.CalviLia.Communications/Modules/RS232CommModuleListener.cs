namespace TORDABEX.CalviLia.Communications.Modules
{
    /// <summary>
    /// The monitoring of the Ethernet listener over a serial module; the panel id comes from the
    /// settings given to Init.
    /// </summary>
    public class RS232CommModuleListener : EthernetCommModuleListener
    {
        public RS232CommModuleListener() : base(null)
        {
        }
    }
}
