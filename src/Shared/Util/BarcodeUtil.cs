/*
 * Validates a GTIN by accepting only lengths 8, 12, 13 or 14, then checking it with the
 * Modulus10_13 check-digit algorithm.
 */
using CheckDigits.Net.GeneralAlgorithms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shared.Util
{
	public static class BarcodeUtil
	{
		public static bool ValidateGTIN(string gtin)
		{
			if (!new HashSet<int> { 8, 12, 13, 14 }.Contains(gtin.Length))
				return false;

			var alg = new Modulus10_13Algorithm();
			return alg.Validate(gtin);
		}
	}
}
