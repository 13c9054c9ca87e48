/*
 * Attaches NCalc compile options to a property and fills their prohibited-token set with the
 * string form of each constructor argument.
 */
namespace Common.Formula.FormulaEditor
{
	using System;
	using System.Linq;
	using NCalc;

	public class CompileOptionsAttribute : Attribute
	{
		public CompileOptions CompileOptions { get; }

		public CompileOptionsAttribute(params object[] prohibitedTokens)
		{
			CompileOptions = new CompileOptions();
			CompileOptions.ProhibitedTokens.UnionWith(prohibitedTokens.Select(x => x.ToString()));
		}
	}
}
