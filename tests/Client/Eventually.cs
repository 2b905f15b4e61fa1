namespace Tests.Client
{
	public static class Eventually
	{
		// Waits (at most 10 s) for what another connection or a fire-and-forget refresh does.
		public static async Task True(Func<bool> condition, string what, Func<string>? state = null)
		{
			var deadline = DateTime.UtcNow.AddSeconds(10);
			while (!condition())
			{
				if (DateTime.UtcNow > deadline)
					Assert.Fail("Timed out waiting for: " + what + (state == null ? "" : "; now: " + state()));
				// Polls every 20 ms. The state text is built only on timeout, when Assert.Fail
				// throws and ends the loop.
				await Task.Delay(20);
			}
		}
	}
}
