/*
 * Splits command-line tokens into named switches and positional arguments: matching tokens go into
 * a case-insensitive dictionary, and all other tokens keep their order in a read-only list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;

namespace EvdaZa
{
    public class CommandLine
    {
        public static CommandLine Parse(IEnumerable<string> args)
        {
            return new CommandLine(args);
        }

        CommandLine(IEnumerable<string> args)
        {
            var arguments = new List<string>();
            this.Switches = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            foreach (var arg in args)
            {
                var match = switchPattern.Match(arg);
                if (match.Success)
                {
                    // Repeated switches overwrite each other, so the last occurrence wins.
                    var switchName = match.Groups[1].Value;
                    // No '=' part means a bare flag, stored as "True"; "-out=a.txt" stores
                    // "a.txt", while "-out=" stores an empty string.
                    if (String.IsNullOrEmpty(match.Groups[2].Value))
                    {
                        this.Switches[switchName] = Boolean.TrueString;
                    }
                    else
                    {
                        this.Switches[switchName] = match.Groups[3].Value;
                    }
                }
                else
                {
                    arguments.Add(arg);
                }
            }

            this.Arguments = new ReadOnlyCollection<string>(arguments);
        }

        /// <summary>
        /// Only the start is anchored, so "-a:b" yields switch "a" with ":b" dropped, and "--x"
        /// stays an argument.
        /// </summary>
        static readonly Regex switchPattern = new Regex(@"^[-/](\w+)(=(.*))?",
            RegexOptions.Compiled);

        public ReadOnlyCollection<string> Arguments { get; private set; }
        public IDictionary<string, string> Switches { get; private set; }
    }
}
