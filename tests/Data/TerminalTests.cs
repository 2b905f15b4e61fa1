/*
 * Checks the data layer's terminal entities in one sequence of steps over a single DataServices,
 * so each step works on rows saved by the steps before it. A template is saved with screen links,
 * reloaded, then saved again with a changed set of links. Terminals are saved with their type,
 * template, location, series and label printer terminal, and a terminal without a type is refused.
 * Printer sync then replaces a print server's printer list.
 */
using Shared.Data.Entities;
using Shared.DB.Services;
using Shared.Interfaces;

namespace Tests.Data
{
	public class TerminalTests
	{
		[Fact]
		public async Task TemplatesAreSavedWithTheirScreensAndTerminalsWithTheirPrinters()
		{
			using var data = new DataServices();
			var md = await MasterData.CreateAsync(data);
			// The cast throws InvalidCastException if the registered ITerminalScreenService is not
			// a TerminalScreenService.
			var screens = (TerminalScreenService)data.Get<ITerminalScreenService>();
			var receive = await screens.AddAsync(new TerminalScreen { Name = "Receção" });
			var move = await screens.AddAsync(new TerminalScreen { Name = "Movimentos" });
			var stock = await screens.AddAsync(new TerminalScreen { Name = "Stock" });

			var templates = data.Get<ITerminalTemplateService>();
			// The first link is given by its screen object and the second only by its screen id,
			// and both must come back with their screen.
			var template = await templates.AddAsync(new TerminalTemplate
			{
				Name = "Armazém",
				TerminalTemplateScreens = [new TerminalTemplateScreen { TerminalScreen = receive, SortOrder = 1 }, new TerminalTemplateScreen { TerminalScreenId = move.Id, SortOrder = 2 }]
			});
			// Without this include path the screens are not loaded, and s.TerminalScreen! would
			// throw when the names are read.
			string[] screensOf = ["TerminalTemplateScreens.TerminalScreen"];
			var stored = (await templates.FindByIdAsync(template.Id!.Value, screensOf))!;
			// Links are ordered by SortOrder because the assertion does not rely on the stored
			// order.
			Assert.Equal(["Receção", "Movimentos"], stored.TerminalTemplateScreens!.OrderBy(s => s.SortOrder).Select(s => s.TerminalScreen!.Name));

			// Saved again: one screen kept and moved first, one dropped, one added.
			var kept = stored.TerminalTemplateScreens!.Single(s => s.TerminalScreenId == move.Id);
			// SortOrder 0 against the new link's 3 puts Movimentos before Stock.
			kept.SortOrder = 0;
			// Leaving out the Receção link means the update must delete it, as the assertion after
			// the reload shows.
			stored.TerminalTemplateScreens = [kept, new TerminalTemplateScreen { TerminalScreen = stock, SortOrder = 3 }];
			await templates.UpdateAsync(stored);
			// Reloading reads what was stored rather than the object that was just edited.
			stored = (await templates.FindByIdAsync(template.Id!.Value, screensOf))!;
			Assert.Equal(["Movimentos", "Stock"], stored.TerminalTemplateScreens!.OrderBy(s => s.SortOrder).Select(s => s.TerminalScreen!.Name));

			var types = await data.Get<ITerminalTypeService>().GetAllAsync();
			var terminals = data.Get<ITerminalService>();
			// Single throws unless the type codes printServer and handheld each exist exactly
			// once.
			var printServer = await terminals.AddAsync(new Terminal { Code = "PS", Name = "Impressão", Active = true, TerminalType = types.Single(t => t.Code == "printServer") });
			await terminals.AddAsync(new Terminal
			{
				Code = "T1",
				Name = "Terminal 1",
				Active = true,
				TerminalType = types.Single(t => t.Code == "handheld"),
				TerminalTemplate = template,
				Location = md.Warehouse1,
				Series = md.Series,
				LabelPrinterTerminalId = printServer.Id,
				LabelPrinter = "Zebra"
			});
			// AddAsync is expected to throw ArgumentNullException for a terminal with no
			// TerminalType.
			await Assert.ThrowsAsync<ArgumentNullException>(() => terminals.AddAsync(new Terminal { Code = "T2", Name = "Sem tipo" }));

			var found = await terminals.FindByCodeAsync("T1", ["TerminalType", "TerminalTemplate.TerminalTemplateScreens", "Location", "Series", "LabelPrinterTerminal"]);
			// W1 and A come from MasterData, and 2 is the template's screen count after the second
			// save.
			Assert.Equal(("handheld", 2, "W1", "A", "PS"), (found.TerminalType!.Code, found.TerminalTemplate!.TerminalTemplateScreens!.Count, found.Location!.Code, found.Series!.Code, found.LabelPrinterTerminal!.Code));
			// Only PS is expected, so no other terminal of type printServer may exist.
			Assert.Equal([printServer.Id], (await terminals.GetByTerminalTypeCodeAsync("printServer")).Select(t => t.Id));

			var printers = data.Get<ITerminalPrinterService>();
			// The result comes back sorted by name, whatever the order the names are given in.
			Assert.Equal(["Brother", "Zebra"], (await printers.SyncAllAsync(printServer.Id!.Value, ["Zebra", "Brother"])).Select(p => p.Name));
			// The second sync keeps Zebra, drops Brother and adds HP.
			Assert.Equal(["HP", "Zebra"], (await printers.SyncAllAsync(printServer.Id!.Value, ["Zebra", "HP"])).Select(p => p.Name));
			// A count of 2 shows that Brother is gone from all printers, not only from the sync
			// result.
			Assert.Equal(2, (await printers.GetAllAsync()).Count);
		}
	}
}
