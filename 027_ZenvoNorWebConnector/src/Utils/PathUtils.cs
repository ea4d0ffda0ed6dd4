using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZenvoNor.WebConnector.Utils
{
    /// <summary>
    /// Slash-separated paths of groups, hosts and pools, optionally led by a schema such as
    /// "virtual:" or "operations:".
    /// </summary>
    internal static class PathUtils
    {
        private static readonly Regex SchemaRegex = new Regex(@"\A([A-Za-z]+:)(.*)\z", RegexOptions.Singleline);

        /// <summary>
        /// Splits "schema:path" into the schema with its colon and the path; with no schema the
        /// schema is "" and the whole designator is the path.
        /// </summary>
        public static string ExtractSchema(string designator, out string schema)
        {
            var m = SchemaRegex.Match(designator ?? "");
            if (!m.Success)
            {
                schema = "";
                return designator;
            }
            schema = m.Groups[1].Value.ToLowerInvariant();
            return m.Groups[2].Value;
        }

        /// <summary>
        /// The path's non-empty components; with count, at most count of them, the last keeping
        /// the rest of the path.
        /// </summary>
        public static string[] Split(string path, int count = int.MaxValue)
        {
            var parts = (path ?? "").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length <= count)
            {
                return parts;
            }
            var head = parts.Take(count - 1);
            return head.Concat(new[] { string.Join("/", parts.Skip(count - 1)) }).ToArray();
        }

        /// <summary>
        /// One leading slash, no empty components, no trailing slash: "a//b/" becomes "/a/b".
        /// </summary>
        public static string Normalize(string path)
        {
            return "/" + string.Join("/", Split(path));
        }

        /// <summary>
        /// "/a/b" gives "/a", "/a" gives "/", and "/" or "" gives "". A path as the request's
        /// URI gives it has no leading slash and is taken from the top: "a" gives "/".
        /// </summary>
        public static string GetParentPath(string path)
        {
            if (string.IsNullOrEmpty(path)) return "";
            var trimmed = path.TrimEnd('/');
            int i = trimmed.LastIndexOf('/');
            if (trimmed.Length == 0) return "";
            return i <= 0 ? "/" : trimmed.Substring(0, i);
        }

        public static string GetBaseName(string path)
        {
            var trimmed = (path ?? "").TrimEnd('/');
            return trimmed.Substring(trimmed.LastIndexOf('/') + 1);
        }

        public static string Join(string parent, string name)
        {
            return (parent ?? "").TrimEnd('/') + "/" + (name ?? "").TrimStart('/');
        }

        /// <summary>
        /// count components from index start; missing ones are null.
        /// </summary>
        public static string[] TakePathComponents(string path, int start, int count)
        {
            var parts = Split(path);
            var result = new string[count];
            for (int i = 0; i < count && start + i < parts.Length; i++)
            {
                result[i] = parts[start + i];
            }
            return result;
        }
    }
}
