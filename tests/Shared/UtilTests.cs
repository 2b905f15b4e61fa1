/*
 * Tests small shared helpers: unit conversion with optional rounding, GTIN validation, sort
 * criteria and filter lambdas that must still sort and filter the same way after a JSON round
 * trip, and the format and links of generated lots.
 */
using System.Linq.Expressions;
using System.Text.Json;
using Shared.Common;
using Shared.Common.JsonConverters;
using Shared.Common.Util;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Services;
using Shared.Util;

namespace Tests.Shared
{
	public class UtilTests
	{
		[Fact]
		public void UOMConverter_converts_between_factors_and_rounds()
		{
			// The first argument is multiplied by the third and divided by the second, then
			// rounded to the given decimals. So 30·1/12 = 2.5 and 30·12/1 = 360, while 10/3 gives
			// 3.33, or 3 at zero decimals, and stays unrounded when no decimals are given.
			Assert.Equal(2.5, UOMConverter.Convert(30, 12, 1, 2));
			Assert.Equal(360, UOMConverter.Convert(30, 1, 12, 2));
			Assert.Equal(3.33, UOMConverter.Convert(10, 3, 1, 2));
			Assert.Equal(3, UOMConverter.Convert(10, 3, 1, 0));
			Assert.Equal(10.0 / 3, UOMConverter.Convert(10, 3, 1));
		}

		[Theory]
		[InlineData("4006381333931", true)]
		[InlineData("96385074", true)]
		[InlineData("036000291452", true)]
		[InlineData("10012345678902", true)]
		[InlineData("4006381333932", false)]
		[InlineData("400638133393A", false)]
		// Leading zeros keep the check digit right: only the length is wrong.
		[InlineData("096385074", false)]
		[InlineData("010012345678902", false)]
		[InlineData("", false)]
		public void ValidateGTIN_checks_length_and_check_digit(string gtin, bool valid)
		{
			// The valid cases have 8, 12, 13 and 14 digits. For 96385074, the first seven digits
			// weighted 3,1,3,… from the left sum to 86, and 4 brings that to 90, so 4 is the check
			// digit. A wrong last digit or a letter fails.
			Assert.Equal(valid, BarcodeUtil.ValidateGTIN(gtin));
		}

		[Fact]
		public void SerializableOrderCriterion_round_trips_through_json()
		{
			var products = new[] { new Product { Name = "b", ExpirationDays = 5 }, new Product { Name = "a", ExpirationDays = 9 } };

			var byDays = SerializableOrderCriterion.FromOrderCriterion(new OrderCriterion<Product>(p => p.ExpirationDays, SortDirection.Descending));
			var byName = SerializableOrderCriterion.FromOrderCriterion(new OrderCriterion<Product>(p => p.Name, SortDirection.Ascending));
			Assert.Equal(("ExpirationDays", SortDirection.Descending), (byDays.PropertyName, byDays.Direction));
			Assert.Equal("Name", byName.PropertyName);

			var received = JsonSerializer.Deserialize<SerializableOrderCriterion>(JsonSerializer.Serialize(byDays))!;
			var days = SerializableOrderCriterion.ToOrderCriterion<Product>(received);
			Assert.Equal(SortDirection.Descending, days.Direction);
			Assert.Equal(new object[] { 9, 5 }, products.AsQueryable().OrderByDescending(days.KeySelector).Select(p => (object)p.ExpirationDays));
			var name = SerializableOrderCriterion.ToOrderCriterion<Product>(byName);
			Assert.Equal(new[] { "a", "b" }, products.AsQueryable().OrderBy(name.KeySelector).Select(p => p.Name));

			// A selector that calls a method has no single property to name, so FromOrderCriterion
			// throws ArgumentException.
			Assert.Throws<ArgumentException>(() => SerializableOrderCriterion.FromOrderCriterion(new OrderCriterion<Product>(p => p.Name.ToUpper(), SortDirection.Ascending)));
		}

		[Fact]
		public void ExpressionJsonConverter_round_trips_a_filter_lambda()
		{
			var options = new JsonSerializerOptions { Converters = { new ExpressionJsonConverter() } };
			var term = "x";
			// The lambda captures the local term, so its value has to travel in the JSON. After
			// reading it back, box matches x and egg does not.
			Expression<Func<Product, bool>> filter = p => p.Name.Contains(term) && p.HasQualityControl;

			var json = JsonSerializer.Serialize<Expression>(filter, options);
			var read = Assert.IsAssignableFrom<Expression<Func<Product, bool>>>(JsonSerializer.Deserialize<Expression>(json, options));
			var compiled = read.Compile();

			Assert.True(compiled(new Product { Name = "box", HasQualityControl = true }));
			Assert.False(compiled(new Product { Name = "box", HasQualityControl = false }));
			Assert.False(compiled(new Product { Name = "egg", HasQualityControl = true }));
		}

		[Fact]
		public void LotHelperService_builds_lot_codes()
		{
			var date = new DateTime(2024, 3, 5);
			// The production code is P-, the series, a dash, the date as yyyyMMdd and the number
			// 2. The hatchery code is the series, a dash, the date and then P, given producer
			// PT123.
			Assert.Equal("P-S1-202403052", LotHelperService.GenerateProductionCode("S1", date, 2));
			Assert.Equal("H-20240305P", LotHelperService.GenerateHatcheryCode("H", date, "PT123"));

			var lotType = new LotType { Id = Guid.NewGuid() };
			var series = new Series { Id = Guid.NewGuid(), Code = "H" };
			var product = new Product { Id = Guid.NewGuid() };
			var lot = LotHelperService.CreateHatcheryLot(lotType, series, product, date, "PT123");
			Assert.Equal("H-20240305P", lot.Code);
			// The lot holds both the ids and the very objects passed in, as the Assert.Same checks
			// confirm.
			Assert.Equal((lotType.Id, series.Id, product.Id, "PT123", (DateTime?)date), (lot.LotTypeId, lot.SeriesId, lot.ProductId, lot.EggProducerCode, lot.LayDate));
			Assert.Same(lotType, lot.LotType);
			Assert.Same(series, lot.Series);
		}
	}
}
