// Stand-in for PowerShellHandle, which ran a PowerShell script (System.Management.Automation)
// over a user's attributes. PowerShell is not in Mono and not served for net48, so this class
// runs only assignment lines of PowerShell's form, one per line:
//     $attribute = "text with $otherAttribute inside"
//     $attribute = 'literal text'
//     $attribute = $otherAttribute
// Each $name is the attribute of that name in the Hashtable (missing ones read as "").
// Blank lines and lines starting with '#' are skipped. It cannot run anything else (cmdlets,
// pipelines, method calls, expressions, control flow): such a line throws NotSupportedException.
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace FenleRo.Utils
{
    public class PowerShellHandle
    {
        private static readonly Regex Assignment = new Regex(@"^\$(\w[\w-]*)\s*=\s*(.*)$");
        private static readonly Regex Variable = new Regex(@"\$(\w[\w-]*)");

        /// <summary>
        /// Runs script over attributes and gives back the same Hashtable with the assigned values.
        /// </summary>
        public Hashtable UpdateAttributes(string script, Hashtable attributes)
        {
            if (string.IsNullOrEmpty(script))
            {
                return attributes;
            }
            foreach (string rawLine in script.Split('\n'))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                Match m = Assignment.Match(line);
                if (!m.Success)
                {
                    throw new NotSupportedException("PowerShell is not available; only assignment lines run: " + line);
                }
                attributes[m.Groups[1].Value] = Evaluate(m.Groups[2].Value.Trim(), attributes, line);
            }
            return attributes;
        }

        private static string Evaluate(string expression, Hashtable attributes, string line)
        {
            if (expression.Length >= 2 && expression.StartsWith("'") && expression.EndsWith("'"))
            {
                return expression.Substring(1, expression.Length - 2).Replace("''", "'");
            }
            if (expression.Length >= 2 && expression.StartsWith("\"") && expression.EndsWith("\""))
            {
                return Variable.Replace(expression.Substring(1, expression.Length - 2), v => Value(attributes, v.Groups[1].Value));
            }
            Match single = Variable.Match(expression);
            if (single.Success && single.Length == expression.Length)
            {
                return Value(attributes, single.Groups[1].Value);
            }
            throw new NotSupportedException("PowerShell is not available; this expression cannot run: " + line);
        }

        private static string Value(Hashtable attributes, string name)
        {
            object value = attributes[name];
            return value == null ? string.Empty : value.ToString();
        }
    }
}
