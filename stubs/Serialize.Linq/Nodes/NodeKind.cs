// Stand-in for package Serialize.Linq (which no registry serves): the kinds of expression node written to JSON.
namespace Serialize.Linq.Nodes
{
	public enum NodeKind
	{
		Lambda,
		Parameter,
		Constant,
		Member,
		Unary,
		Binary,
		Call,
		Invoke,
		Conditional,
		New,
		NewArray,
		TypeIs,
		Default
	}
}
