using System.Collections.Generic;
using System.IO.Ports;
using TORDABEX.CalviLia.Common.Configurations;

namespace TORDABEX.CalviLia.Communications.Modules
{
    /// <summary>
    /// The requests of the Ethernet module over a serial line, where the frames go plain: no IV
    /// and no cipher.
    /// </summary>
    public class RS232CommModule : EthernetCommModule
    {
        private SerialPort _port;

        public RS232CommModule() : base(null)
        {
        }

        /// <summary>
        /// Opens the port that the settings name, with SerialPort's default line settings; a reply
        /// is awaited as long as over a socket.
        /// </summary>
        public override void Init(CalviLiaSettings settings)
        {
            _port = new SerialPort(settings.RS232_PortName);
            _port.ReadTimeout = CalviLiaSettings.Default.DevMode_SocketReceiveTimeout;
            _port.Open();
        }

        public override void Stop()
        {
            _port.Close();
        }

        /// <summary>
        /// Writes the request frame as it is and reads one reply frame: STX, command, data length,
        /// then the data and the two CRC bytes.
        /// </summary>
        protected override byte[] Exchange(byte[] rawRequestData, int blockSize, int expectedDataSize, out List<byte> response)
        {
            _port.DiscardInBuffer();
            _port.Write(rawRequestData, 0, rawRequestData.Length);
            response = new List<byte>(Read(3));
            response.AddRange(Read(response[2] + 2));
            return response.ToArray();
        }

        private byte[] Read(int count)
        {
            var bytes = new byte[count];
            for (int read = 0; read < count;)
            {
                read += _port.Read(bytes, read, count - read);
            }
            return bytes;
        }
    }
}
