namespace TORDABEX.CalviLia.Cryptography.Managed
{
    /// <summary>
    /// The cipher of an Ethernet connection to the panel.
    /// </summary>
    public interface ICryptoManager
    {
        byte[] Encrypt(byte[] data);

        byte[] Decrypt(byte[] data);

        /// <summary>
        /// Moves to the next IV; both sides do it after each exchange to stay in step.
        /// </summary>
        void RecreateIV();
    }
}
