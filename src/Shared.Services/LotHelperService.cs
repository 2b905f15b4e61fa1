/*
 * Builds lot codes from a series code, a date and a trailing marker, and creates hatchery lots
 * stamped with such a code.
 */
using System;
using Shared.Data.Entities;

namespace Shared.Services;

public static class LotHelperService
{
    public static string GenerateProductionCode(string seriesCode, DateTime productionDate, int eggProductionSystemCode)
    {
        // The date and system code are joined with no separator, so series S1 with system code 3
        // gives "P-S1-", then the eight date digits, then "3".
        return $"P-{seriesCode}-{productionDate.ToString("yyyyMMdd")}{eggProductionSystemCode}";
    }

    public static Lot CreateHatcheryLot(
        LotType lotType, Series series, Product product, DateTime layDate, string producerCode
    )
    {
        return new Lot
        {
            LotTypeId = lotType.Id,
            SeriesId = series.Id,
            ProductId = product.Id,
            EggProducerCode = producerCode,
            LayDate = layDate,
            Code = GenerateHatcheryCode(series.Code, layDate, producerCode),
            LotType = lotType,
            Series = series
        };
    }

    public static string GenerateHatcheryCode(string seriesCode, DateTime layDate, string producerCode)
    {
        // Only the first character of the producer code is used, and an empty producer code makes
        // First() throw.
        return $"{seriesCode}-{layDate.ToString("yyyyMMdd")}{producerCode.First()}";
    }
}
