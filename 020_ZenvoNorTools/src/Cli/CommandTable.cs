using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools
{
    /// <summary>
    /// The commands of this assembly by their words: every [Command] attribute (primary words and
    /// aliases) of the classes derived from CommandBase. Words match case-insensitively, the
    /// longest (up to three words) first.
    /// </summary>
    internal class CommandTable
    {
        public const int MaxWords = 3;

        private readonly Dictionary<string, Type> commands = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        private readonly List<CommandAttribute> primaries = new List<CommandAttribute>();

        public CommandTable()
            : this(typeof(CommandTable).Assembly)
        {
        }

        public CommandTable(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes())
            {
                if (type.IsAbstract || !typeof(CommandBase).IsAssignableFrom(type))
                {
                    continue;
                }
                foreach (CommandAttribute attribute in type.GetCustomAttributes(typeof(CommandAttribute), false))
                {
                    this.commands[Normalize(attribute.Words)] = type;
                    if (string.IsNullOrEmpty(attribute.Alias))
                    {
                        this.primaries.Add(attribute);
                    }
                }
            }
            this.primaries.Sort((a, b) => string.CompareOrdinal(a.Words, b.Words));
        }

        /// <summary>The primary [Command] attributes, by their words.</summary>
        public IList<CommandAttribute> Primaries
        {
            get { return this.primaries; }
        }

        /// <summary>
        /// The command that the first one to three tokens name; wordCount says how many tokens
        /// the words took. Null when no command matches.
        /// </summary>
        public Type Find(string[] tokens, out int wordCount)
        {
            for (wordCount = Math.Min(MaxWords, tokens.Length); wordCount > 0; wordCount--)
            {
                Type type;
                if (this.commands.TryGetValue(string.Join(" ", tokens, 0, wordCount), out type))
                {
                    return type;
                }
            }
            return null;
        }

        /// <summary>The primary attribute of a command class.</summary>
        public static CommandAttribute Primary(Type type)
        {
            return type.GetCustomAttributes(typeof(CommandAttribute), false).Cast<CommandAttribute>()
                .FirstOrDefault(attribute => string.IsNullOrEmpty(attribute.Alias));
        }

        private static string Normalize(string words)
        {
            return string.Join(" ", words.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
