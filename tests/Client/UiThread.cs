using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;

namespace Tests.Client
{
	// One thread that runs what is posted to it one piece at a time, as the desktop program's UI thread runs its view models
	// (their async refreshes continue there, never two at once).
	public sealed class UiThread : SynchronizationContext, IDisposable
	{
		private readonly BlockingCollection<Action> _work = new BlockingCollection<Action>();

		public UiThread()
		{
			// A background thread, so an undisposed UiThread cannot keep the test process alive.
			new Thread(() =>
			{
				// Continuations of awaits started in posted work come back through Post onto this
				// thread.
				SetSynchronizationContext(this);
				foreach (var work in _work.GetConsumingEnumerable())
					work();
			}) { IsBackground = true }.Start();
		}

		public override void Post(SendOrPostCallback d, object? state) => _work.Add(() => d(state));

		/// <summary>
		/// Blocks until the work has run; calling it from this same thread would wait forever.
		/// </summary>
		public T Invoke<T>(Func<T> func)
		{
			T result = default!;
			ExceptionDispatchInfo? error = null;
			using var done = new ManualResetEventSlim();
			_work.Add(() =>
			{
				try { result = func(); }
				catch (Exception ex) { error = ExceptionDispatchInfo.Capture(ex); }
				done.Set();
			});
			done.Wait();
			// Rethrown on the caller with the original stack trace.
			error?.Throw();
			return result;
		}

		/// <summary>
		/// The loop finishes the queued work and then the thread ends.
		/// </summary>
		public void Dispose() => _work.CompleteAdding();
	}
}
