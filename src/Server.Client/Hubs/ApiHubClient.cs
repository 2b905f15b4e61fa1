/*
 * Adds nothing of its own; it passes the entity event store straight to the base hub client.
 */
using Shared.Client.Hubs;
using Shared.Events.Interfaces;

namespace Server.Client.Hubs;

public class ApiHubClient : BaseApiHubClient
{

    public ApiHubClient(IEntityEventStore entityEventStore) : base(entityEventStore)
    {

    }

}
