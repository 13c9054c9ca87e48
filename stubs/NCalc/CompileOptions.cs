// Stand-in for NCalc.CompileOptions, which the CoreCLR-NCalc package lacks: the tokens a formula may not use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace NCalc
{
    public class CompileOptions
    {
        /// <summary>Options that forbid nothing.</summary>
        public static CompileOptions None => new CompileOptions();

        /// <summary>Function names and other identifiers a formula must not contain (compared ignoring case).</summary>
        public HashSet<string> ProhibitedTokens { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The prohibited tokens used by the expression as identifiers (outside quoted text).</summary>
        public IEnumerable<string> FindProhibitedTokens(string expression)
        {
            if (string.IsNullOrEmpty(expression))
                return Enumerable.Empty<string>();
            var withoutStrings = Regex.Replace(expression, @"'([^'\\]|\\.)*'", "''");
            return Regex.Matches(withoutStrings, @"[\p{L}_][\p{L}\p{N}_]*").Cast<Match>()
                .Select(x => x.Value)
                .Where(ProhibitedTokens.Contains)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
        }
    }
}
