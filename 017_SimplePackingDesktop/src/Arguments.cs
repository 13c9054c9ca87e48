using System.Collections.Generic;

namespace SimplePackingDesktop
{
    /// <summary>
    /// Command line as keys with values: "-p file.spb" (or "--p") gives this["p"] == "file.spb";
    /// a key without a value reads as "true", a missing key as null.
    /// </summary>
    public class Arguments
    {
        private readonly Dictionary<string, string> m_values = new Dictionary<string, string>();

        public Arguments(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                if (arg.Length < 2 || arg[0] != '-')
                    continue;

                string key = arg.TrimStart('-');
                bool hasValue = i + 1 < args.Length && !args[i + 1].StartsWith("-");
                m_values[key] = hasValue ? args[++i] : "true";
            }
        }

        public string this[string key] => m_values.TryGetValue(key, out var value) ? value : null;
    }
}
