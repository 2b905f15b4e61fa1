/*
 * Lets code without constructor injection resolve services statically; ServiceProvider must be set
 * first, or GetRequiredService throws, as it also does for unregistered types.
 */
namespace Shared.DI.Infrastructure
{
	public static class ServiceLocator
	{
		public static IServiceProvider? ServiceProvider { get; set; }

		public static T GetRequiredService<T>() where T : notnull
		{
			var provider = ServiceProvider ?? throw new InvalidOperationException("ServiceLocator.ServiceProvider has not been set.");
			return (T)(provider.GetService(typeof(T)) ?? throw new InvalidOperationException($"No service for type '{typeof(T)}' has been registered."));
		}
	}
}
