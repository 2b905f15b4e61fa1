/*
 * Converts a typed sort criterion, whose key is a lambda expression, to a plain property name and
 * direction that can be serialized, and converts it back. FromOrderCriterion reads the member name
 * out of the selector. ToOrderCriterion rebuilds an entity => entity.Property lambda typed as
 * Func<TEntity, object>. Only selectors whose body is a member access, or a member access wrapped
 * in one unary node, can be converted, and anything else throws ArgumentException.
 */
using Shared.Data.Common;
using System;
using System.Text;

namespace Shared.Common
{
	public class SerializableOrderCriterion
	{
		public string PropertyName { get; set; }

		public SortDirection Direction { get; set; }

		public SerializableOrderCriterion(string propertyName, SortDirection direction)
		{
			PropertyName = propertyName;
			Direction = direction;
		}

		public static SerializableOrderCriterion FromOrderCriterion<TEntity>(OrderCriterion<TEntity> orderCriterion)
		{
			var expr = orderCriterion.KeySelector;
			var direction = orderCriterion.Direction;
			// A value-type key boxed to object appears as a Convert node around the member access,
			// as in x => (object)x.Id, so the member name is read from the node's operand.
			if(expr != null && expr.Body is System.Linq.Expressions.UnaryExpression unaryExpression && unaryExpression.Operand is System.Linq.Expressions.MemberExpression memberExpression)
			{
				var propertyName = memberExpression.Member.Name;
				return new SerializableOrderCriterion(propertyName, direction);
			}

			if (expr != null && expr.Body is System.Linq.Expressions.MemberExpression bodyMemberExpression)
			{
				var propertyName = bodyMemberExpression.Member.Name;
				return new SerializableOrderCriterion(propertyName, direction);
			}

			throw new ArgumentException("Invalid expression form");
		}
		public static OrderCriterion<TEntity> ToOrderCriterion<TEntity>(SerializableOrderCriterion serializableCriterion)
        {
            // Criar o parâmetro do lambda: entity => ...
            var parameter = System.Linq.Expressions.Expression.Parameter(typeof(TEntity), "entity");

            // Criar a expressão para aceder à propriedade: entity => entity.PropertyName
            System.Linq.Expressions.Expression propertyAccess = System.Linq.Expressions.Expression.PropertyOrField(parameter, serializableCriterion.PropertyName);

            // Se for tipo de valor, converte para object
            if (propertyAccess.Type.IsValueType)
            {
                propertyAccess = System.Linq.Expressions.Expression.Convert(propertyAccess, typeof(object));
            }

            // Criar a lambda expression
            var keySelector = System.Linq.Expressions.Expression.Lambda<Func<TEntity, object>>(propertyAccess, parameter);

            // Retornar o OrderCriterion
            return new OrderCriterion<TEntity>(keySelector, serializableCriterion.Direction);
        }
    }
}
