/*
 * Connection request data: local client id, remote endpoint and device ids, payload bytes.
 */
namespace GooglePlayGames.BasicApi.Nearby
{
    public interface IConnectionRequest
    {
        long LocalClientId { get; }

        string RemoteEndpointId { get; }

        byte[] Payload { get; }

        string RemoteDeviceId { get; }
    }
}
