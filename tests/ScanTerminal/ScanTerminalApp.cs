using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Server.Client;
using Server.Client.Layout;
using Shared.Client.Interfaces;
using Shared.DI.Infrastructure;

namespace Tests.ScanTerminal
{
	// The scan terminal app in bUnit: its services as Program.cs registers them, connected to the Server under test as the
	// terminal chosen on this browser (or none yet), its pages rendered inside its layout as the Router shows them.
	public sealed class ScanTerminalApp : IAsyncDisposable
	{
		// How long a page may take for what the Server answers.
		public static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

		public BunitContext Context { get; } = new BunitContext();

		public IApiClient ApiClient => Get<IApiClient>();

		public static async Task<ScanTerminalApp> StartAsync(int port, Guid? terminalId)
		{
			var app = new ScanTerminalApp();
			app.Context.Services.AddScanTerminalServices();
			// Loose mode lets the pages' JS calls, such as localStorage, return defaults instead
			// of failing the render, and still records each call for tests to inspect.
			app.Context.JSInterop.Mode = JSRuntimeMode.Loose;
			// The static locator is pointed at this app's services before the client starts, so
			// code resolving through it sees this app. Being static, it serves one app at a time.
			ServiceLocator.ServiceProvider = app.Context.Services;
			await app.ApiClient.InitAsync("127.0.0.1", port, terminalId);
			await app.ApiClient.ConnectAsync();
			return app;
		}

		public T Get<T>() where T : notnull => Context.Services.GetRequiredService<T>();

		// One page at a time, as in the browser: the page shown before goes.
		public IRenderedComponent<MainLayout> Render<TPage>(params (string Name, object Value)[] parameters) where TPage : IComponent
		{
			// The earlier page is disposed before the next renders, so no handlers of the old page
			// act on the shared client. Render is synchronous, so the disposal is awaited by
			// blocking.
			Context.DisposeComponentsAsync().GetAwaiter().GetResult();
			return Context.Render<MainLayout>(layout => layout.Add(l => l.Body, builder =>
			{
				builder.OpenComponent<TPage>(0);
				foreach (var (name, value) in parameters)
					builder.AddComponentParameter(1, name, value);
				builder.CloseComponent();
			}));
		}

		// A keyboard-wedge scan, as index.html hands it to the layout.
		public static Task Scan(IRenderedComponent<MainLayout> layout, string code) => layout.InvokeAsync(() => layout.Instance.OnScannerInput(code));

		// The button of the dialog on top (or of the page) that reads `text`.
		public static void ClickButton(IRenderedComponent<MainLayout> layout, string text)
		{
			// Dialogs render after the page markup, so the last matching button is the one on top.
			// The click is retried until such a button appears or Wait runs out.
			layout.WaitForAssertion(() => layout.FindAll("button").Last(b => b.TextContent.Trim() == text).Click(), Wait);
		}

		public static void WaitForText(IRenderedComponent<MainLayout> layout, string text)
		{
			layout.WaitForAssertion(() => Assert.Contains(text, layout.Markup), Wait);
		}

		// A choice in a select, as the user's pick reaches the page.
		public static Task ChooseAsync<T>(IRenderedComponent<MudSelect<T>> select, T value) => select.InvokeAsync(() => select.Instance.ValueChanged.InvokeAsync(value));

		public async ValueTask DisposeAsync()
		{
			// Disconnects only when connected, then disposes the bUnit context and its components.
			if (ApiClient.IsConnected)
				await ApiClient.DisconnectAsync();
			await Context.DisposeAsync();
		}
	}
}
