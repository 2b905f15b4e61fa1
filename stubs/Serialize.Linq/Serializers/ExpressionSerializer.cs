// Stand-in for package Serialize.Linq (which no registry serves): expression trees to JSON text and back.
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.Json.Nodes;
using Serialize.Linq.Nodes;

namespace Serialize.Linq.Serializers
{
	public class ExpressionSerializer
	{
		private const BindingFlags DeclaredMembers = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;

		private static readonly ConcurrentDictionary<string, Type> ResolvedTypes = new();

		private readonly JsonSerializer _serializer;

		public ExpressionSerializer(JsonSerializer serializer)
		{
			_serializer = serializer;
		}

		public string SerializeText(Expression expression)
		{
			var node = Write(expression, new Dictionary<ParameterExpression, int>()) ?? throw new ArgumentNullException(nameof(expression));
			return _serializer.Serialize(node);
		}

		public Expression DeserializeText(string text)
		{
			return Read(_serializer.Deserialize(text), new Dictionary<int, ParameterExpression>())!;
		}

		private JsonNode? Write(Expression? expression, Dictionary<ParameterExpression, int> parameters)
		{
			if (expression == null)
				return null;

			// Captured variables (closure fields) are sent as their current values.
			if (expression is MemberExpression && TryEvaluate(expression, out var captured))
				return WriteConstant(captured, expression.Type);

			switch (expression)
			{
				case LambdaExpression lambda:
				{
					var node = NewNode(NodeKind.Lambda, lambda.Type);
					node["params"] = new JsonArray(lambda.Parameters.Select(p => Write(p, parameters)).ToArray());
					node["body"] = Write(lambda.Body, parameters);
					return node;
				}
				case ParameterExpression parameter:
				{
					if (!parameters.TryGetValue(parameter, out var id))
					{
						id = parameters.Count;
						parameters[parameter] = id;
					}
					var node = NewNode(NodeKind.Parameter, parameter.Type);
					node["id"] = id;
					node["name"] = parameter.Name;
					return node;
				}
				case ConstantExpression constant:
					return WriteConstant(constant.Value, constant.Type);
				case MemberExpression member:
				{
					var node = NewNode(NodeKind.Member, member.Type);
					node["expr"] = Write(member.Expression, parameters);
					node["member"] = WriteMember(member.Member);
					return node;
				}
				case UnaryExpression unary:
				{
					var node = NewNode(NodeKind.Unary, unary.Type);
					node["nodeType"] = unary.NodeType.ToString();
					node["operand"] = Write(unary.Operand, parameters);
					node["method"] = WriteMethod(unary.Method);
					return node;
				}
				case BinaryExpression binary:
				{
					var node = NewNode(NodeKind.Binary, binary.Type);
					node["nodeType"] = binary.NodeType.ToString();
					node["left"] = Write(binary.Left, parameters);
					node["right"] = Write(binary.Right, parameters);
					node["liftToNull"] = binary.IsLiftedToNull;
					node["method"] = WriteMethod(binary.Method);
					return node;
				}
				case MethodCallExpression call:
				{
					var node = NewNode(NodeKind.Call, call.Type);
					node["object"] = Write(call.Object, parameters);
					node["method"] = WriteMethod(call.Method);
					node["args"] = WriteAll(call.Arguments, parameters);
					return node;
				}
				case InvocationExpression invocation:
				{
					var node = NewNode(NodeKind.Invoke, invocation.Type);
					node["expr"] = Write(invocation.Expression, parameters);
					node["args"] = WriteAll(invocation.Arguments, parameters);
					return node;
				}
				case ConditionalExpression conditional:
				{
					var node = NewNode(NodeKind.Conditional, conditional.Type);
					node["test"] = Write(conditional.Test, parameters);
					node["ifTrue"] = Write(conditional.IfTrue, parameters);
					node["ifFalse"] = Write(conditional.IfFalse, parameters);
					return node;
				}
				case NewExpression newExpression:
				{
					var node = NewNode(NodeKind.New, newExpression.Type);
					node["ctor"] = WriteMethod(newExpression.Constructor);
					node["args"] = WriteAll(newExpression.Arguments, parameters);
					return node;
				}
				case NewArrayExpression newArray:
				{
					var node = NewNode(NodeKind.NewArray, newArray.Type);
					node["nodeType"] = newArray.NodeType.ToString();
					node["elementType"] = TypeName(newArray.Type.GetElementType()!);
					node["items"] = WriteAll(newArray.Expressions, parameters);
					return node;
				}
				case TypeBinaryExpression typeBinary:
				{
					var node = NewNode(NodeKind.TypeIs, typeBinary.Type);
					node["nodeType"] = typeBinary.NodeType.ToString();
					node["expr"] = Write(typeBinary.Expression, parameters);
					node["typeOperand"] = TypeName(typeBinary.TypeOperand);
					return node;
				}
				case DefaultExpression:
					return NewNode(NodeKind.Default, expression.Type);
				default:
					// Unlisted node kinds, such as member-init and list-init, stop here with
					// NotSupportedException, whereas Serialize.Linq's own node classes also cover
					// member-init and list-init expressions.
					throw new NotSupportedException($"Expression node '{expression.NodeType}' is not supported.");
			}
		}

		private JsonArray WriteAll(IEnumerable<Expression> expressions, Dictionary<ParameterExpression, int> parameters)
		{
			return new JsonArray(expressions.Select(e => Write(e, parameters)).ToArray());
		}

		private JsonNode WriteConstant(object? value, Type type)
		{
			var node = NewNode(NodeKind.Constant, type);
			var valueType = value?.GetType() ?? type;
			if (valueType != type)
				node["valueType"] = TypeName(valueType);
			node["value"] = _serializer.SerializeValue(value, valueType);
			return node;
		}

		private static JsonObject NewNode(NodeKind kind, Type type)
		{
			return new JsonObject
			{
				["kind"] = kind.ToString(),
				["type"] = TypeName(type)
			};
		}

		private static JsonNode WriteMember(MemberInfo member)
		{
			return new JsonObject
			{
				["declaringType"] = TypeName(member.DeclaringType!),
				["name"] = member.Name
			};
		}

		private static JsonNode? WriteMethod(MethodBase? method)
		{
			if (method == null)
				return null;

			var node = new JsonObject
			{
				["declaringType"] = TypeName(method.DeclaringType!),
				["name"] = method.Name,
				["params"] = new JsonArray(method.GetParameters().Select(p => (JsonNode)TypeName(p.ParameterType)).ToArray())
			};
			if (method.IsGenericMethod)
				node["genericArgs"] = new JsonArray(method.GetGenericArguments().Select(t => (JsonNode)TypeName(t)).ToArray());
			return node;
		}

		private static bool TryEvaluate(Expression expression, out object? value)
		{
			value = null;
			if (expression is ConstantExpression constant)
			{
				value = constant.Value;
				return true;
			}
			if (expression is MemberExpression member && member.Expression != null && TryEvaluate(member.Expression, out var target) && target != null)
			{
				value = member.Member is FieldInfo field ? field.GetValue(target) : ((PropertyInfo)member.Member).GetValue(target);
				return true;
			}
			return false;
		}

		private Expression? Read(JsonNode? node, Dictionary<int, ParameterExpression> parameters)
		{
			if (node == null)
				return null;

			var kind = Enum.Parse<NodeKind>((string)node["kind"]!);
			var type = ResolveType((string)node["type"]!);

			switch (kind)
			{
				case NodeKind.Lambda:
				{
					var lambdaParameters = node["params"]!.AsArray().Select(p => (ParameterExpression)Read(p, parameters)!).ToList();
					return Expression.Lambda(type, Read(node["body"], parameters)!, lambdaParameters);
				}
				case NodeKind.Parameter:
				{
					var id = (int)node["id"]!;
					if (!parameters.TryGetValue(id, out var parameter))
					{
						parameter = Expression.Parameter(type, (string?)node["name"]);
						parameters[id] = parameter;
					}
					return parameter;
				}
				case NodeKind.Constant:
				{
					var valueType = node["valueType"] != null ? ResolveType((string)node["valueType"]!) : type;
					return Expression.Constant(_serializer.DeserializeValue(node["value"], valueType), type);
				}
				case NodeKind.Member:
					return Expression.MakeMemberAccess(Read(node["expr"], parameters), ReadMember(node["member"]!));
				case NodeKind.Unary:
					return Expression.MakeUnary(ReadNodeType(node), Read(node["operand"], parameters)!, type, (MethodInfo?)ReadMethod(node["method"]));
				case NodeKind.Binary:
					return Expression.MakeBinary(ReadNodeType(node), Read(node["left"], parameters)!, Read(node["right"], parameters)!, (bool)node["liftToNull"]!, (MethodInfo?)ReadMethod(node["method"]));
				case NodeKind.Call:
					return Expression.Call(Read(node["object"], parameters), (MethodInfo)ReadMethod(node["method"])!, ReadAll(node["args"], parameters));
				case NodeKind.Invoke:
					return Expression.Invoke(Read(node["expr"], parameters)!, ReadAll(node["args"], parameters));
				case NodeKind.Conditional:
					return Expression.Condition(Read(node["test"], parameters)!, Read(node["ifTrue"], parameters)!, Read(node["ifFalse"], parameters)!, type);
				case NodeKind.New:
				{
					var constructor = (ConstructorInfo?)ReadMethod(node["ctor"]);
					return constructor == null ? Expression.New(type) : Expression.New(constructor, ReadAll(node["args"], parameters));
				}
				case NodeKind.NewArray:
				{
					var elementType = ResolveType((string)node["elementType"]!);
					var items = ReadAll(node["items"], parameters);
					return ReadNodeType(node) == ExpressionType.NewArrayBounds ? Expression.NewArrayBounds(elementType, items) : Expression.NewArrayInit(elementType, items);
				}
				case NodeKind.TypeIs:
				{
					var operand = Read(node["expr"], parameters)!;
					var typeOperand = ResolveType((string)node["typeOperand"]!);
					return ReadNodeType(node) == ExpressionType.TypeEqual ? Expression.TypeEqual(operand, typeOperand) : Expression.TypeIs(operand, typeOperand);
				}
				case NodeKind.Default:
					return Expression.Default(type);
				default:
					throw new NotSupportedException($"Node kind '{kind}' is not supported.");
			}
		}

		private List<Expression> ReadAll(JsonNode? nodes, Dictionary<int, ParameterExpression> parameters)
		{
			return nodes!.AsArray().Select(n => Read(n, parameters)!).ToList();
		}

		private static ExpressionType ReadNodeType(JsonNode node)
		{
			return Enum.Parse<ExpressionType>((string)node["nodeType"]!);
		}

		private static MemberInfo ReadMember(JsonNode node)
		{
			var declaringType = ResolveType((string)node["declaringType"]!);
			var name = (string)node["name"]!;
			return declaringType.GetMember(name, DeclaredMembers).FirstOrDefault(m => m is PropertyInfo || m is FieldInfo)
				?? throw new InvalidOperationException($"Member '{declaringType}.{name}' not found.");
		}

		private static MethodBase? ReadMethod(JsonNode? node)
		{
			if (node == null)
				return null;

			var declaringType = ResolveType((string)node["declaringType"]!);
			var name = (string)node["name"]!;
			var parameterTypes = node["params"]!.AsArray().Select(t => ResolveType((string)t!)).ToArray();
			var genericArgs = node["genericArgs"]?.AsArray().Select(t => ResolveType((string)t!)).ToArray() ?? Type.EmptyTypes;

			if (name == ConstructorInfo.ConstructorName || name == ConstructorInfo.TypeConstructorName)
				return declaringType.GetConstructor(DeclaredMembers & ~BindingFlags.DeclaredOnly, parameterTypes)
					?? throw new InvalidOperationException($"Constructor of '{declaringType}' not found.");

			foreach (var candidate in declaringType.GetMethods(DeclaredMembers))
			{
				if (candidate.Name != name || candidate.GetGenericArguments().Length != genericArgs.Length)
					continue;

				var method = candidate;
				if (genericArgs.Length > 0)
				{
					try
					{
						method = candidate.MakeGenericMethod(genericArgs);
					}
					catch (ArgumentException)
					{
						continue;
					}
				}

				if (method.GetParameters().Select(p => p.ParameterType).SequenceEqual(parameterTypes))
					return method;
			}
			throw new InvalidOperationException($"Method '{declaringType}.{name}' not found.");
		}

		private static string TypeName(Type type)
		{
			return type.AssemblyQualifiedName ?? throw new NotSupportedException($"Type '{type}' has no assembly-qualified name.");
		}

		private static Type ResolveType(string name)
		{
			return ResolvedTypes.GetOrAdd(name, n => Type.GetType(n, ResolveAssembly, null, true)!);
		}

		private static Assembly? ResolveAssembly(AssemblyName name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name.Name) ?? Assembly.Load(name);
		}
	}
}
