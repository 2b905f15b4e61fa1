// Stand-in for package CheckDigits.Net (which no registry serves): the GS1 modulus 10 check digit (weights 3 and 1).
namespace CheckDigits.Net.GeneralAlgorithms
{
	public class Modulus10_13Algorithm
	{
		public bool Validate(string value)
		{
			if (string.IsNullOrEmpty(value) || value.Length < 2)
				return false;

			var sum = 0;
			var weight = 3;
			for (var i = value.Length - 2; i >= 0; i--)
			{
				var c = value[i];
				if (c < '0' || c > '9')
					return false;
				sum += (c - '0') * weight;
				weight = weight == 3 ? 1 : 3;
			}

			var check = value[value.Length - 1];
			if (check < '0' || check > '9')
				return false;

			return (10 - sum % 10) % 10 == check - '0';
		}
	}
}
