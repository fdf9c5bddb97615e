/*
 * Listener told when an endpoint is found, with details, or lost, by id.
 */
namespace GooglePlayGames.BasicApi.Nearby
{
    public interface IEndpointDiscoveryListener
    {
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        void OnEndpointLost(string lostEndpointId);
    }
}
