/*
 * Lists the codes a reply can carry, each small enough to fit in one byte.
 */
namespace TORDABEX.CalviLia.Communications.Protocol
{
    public enum ProtocolCommandsForResponses
    {
        Ack = 0x06,
        NAck = 0x15,
        USY = 0x0F,
        Unknown = 0x10,
    }
}
