using System.Security.Cryptography;

namespace TORDABEX.CalviLia.Cryptography.Managed
{
    /// <summary>
    /// AES (128-bit blocks) in CFB mode with 8-bit feedback, so any length is ciphered as it is,
    /// with the pass phrase as the key.
    /// </summary>
    public class CryptoManager_NetFramework : ICryptoManager
    {
        private readonly byte[] _key;
        private byte[] _iv;

        public CryptoManager_NetFramework(byte[] key, byte[] iv)
        {
            _key = key;
            _iv = iv;
        }

        public byte[] Encrypt(byte[] data)
        {
            return Transform(data, CipherMode.CFB, true);
        }

        public byte[] Decrypt(byte[] data)
        {
            return Transform(data, CipherMode.CFB, false);
        }

        /// <summary>
        /// The next IV is the current one encrypted once with the key.
        /// </summary>
        public void RecreateIV()
        {
            _iv = Transform(_iv, CipherMode.ECB, true);
        }

        private byte[] Transform(byte[] data, CipherMode mode, bool encrypt)
        {
            using (var aes = new RijndaelManaged { BlockSize = 128, FeedbackSize = 8, Mode = mode, Padding = PaddingMode.None, Key = _key, IV = _iv })
            using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
            {
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }
    }
}
