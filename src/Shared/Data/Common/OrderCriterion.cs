/*
 * One ordering step for a query: a key selector kept as an expression, so a query provider can
 * translate it, plus its direction.
 */
using System.Linq.Expressions;

namespace Shared.Data.Common
{
	public class OrderCriterion<T>
	{
		public Expression<Func<T, object>> KeySelector { get; set; }

		public SortDirection Direction { get; set; }

		public OrderCriterion(Expression<Func<T, object>> keySelector, SortDirection direction)
		{
			KeySelector = keySelector;
			Direction = direction;
		}
	}
}
