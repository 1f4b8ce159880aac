/*
 * A list of request/response pairs that presents all responses from a split request as one,
 * concatenating their data and succeeding only if every part succeeded.
 */
using System.Collections.Generic;
using System.Linq;

namespace TORDABEX.CalviLia.Communications.Protocol
{
    public class Handshakes :  List<Handshake>, IAllResponses
    {
        public Handshakes(IEnumerable<Handshake> collection) : base(collection)
        {
        }

        public Handshakes()
        {
        }

        /// <summary>
        /// Joins the data in list order, skipping handshakes with no response or no data, so the
        /// bytes of consecutive packets end up back to back.
        /// </summary>
        public byte[] AllResponseData
        {
            get
            {
                List<byte> result = new List<byte>();
                foreach (var handshake in this)
                {
                    if (handshake.Response?.Data != null)
                    {
                        result.AddRange(handshake.Response.Data);
                    }
                }
                return result.ToArray();
            }
        }

        /// <summary>
        /// An empty list counts as failure; otherwise a single handshake that is not Ok makes the
        /// whole set fail.
        /// </summary>
        public bool Ok
        {
            get
            {
                if (Count == 0) return false;
                foreach (var handshake in this)
                {
                    if (!handshake.Ok) return false;
                }

                return true;
            }
        }
    }
}
