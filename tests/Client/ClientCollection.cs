using Tests.Server;

namespace Tests.Client
{
	// The client tests point the static ServiceLocator at their clients, so they run one at a time, against their own Server.
	[CollectionDefinition("Client")]
	public class ClientCollection : ICollectionFixture<ServerFixture>
	{
	}
}
