/*
 * Gives read-only access to a response's complete data as raw bytes.
 */
namespace TORDABEX.CalviLia.Communications.Protocol
{
    public interface IAllResponses
    {
        byte[] AllResponseData {  get; }
    }
}
