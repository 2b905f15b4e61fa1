/*
 * Data holder for one stock entry of a product under an LPN code, batch and lot. Values are set
 * only at initialization, and the text fields default to empty rather than null.
 */
using System;

namespace Shared.Data.Models
{
    public class ProductStockInfo
    {
        public string LPNCode { get; init; } = string.Empty;
        public Guid ProductId { get; init; }
        public string BatchNumber { get; init; } = string.Empty;
        public string LotNumber { get; init; } = string.Empty;
        public DateTime? ProductionDate { get; init; }
        public int ExpirationDays { get; init; }
        public DateTime? ExpirationDate { get; init; }
        public double Stock { get; init; }
    }

}
