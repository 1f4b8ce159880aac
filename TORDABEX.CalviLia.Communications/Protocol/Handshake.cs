/*
 * Pairs one request with its response and treats the exchange as successful only when a response
 * exists and its command is Ack.
 */
using System.Collections.Generic;

namespace TORDABEX.CalviLia.Communications.Protocol
{
    public class Handshake : IAllResponses
    {
        public RequestMessage Request { get; internal set; }
        public ResponseMessage Response { get; internal set; }
        public string Message { get; internal set; }

        public bool Ok
        {
            get
            {
                if (Response == null) return false;
                return Response.Command == ProtocolCommandsForResponses.Ack;
            }
        }


        /// <summary>
        /// Returns a new array on each read; it is empty when no response has arrived.
        /// </summary>
        public byte[] AllResponseData
        {
            get
            {
                List<byte> result = new List<byte>();
                if (Response != null)
                {
                    result.AddRange(Response.Data);
                }
                return result.ToArray();
            }
        }

    }
}
