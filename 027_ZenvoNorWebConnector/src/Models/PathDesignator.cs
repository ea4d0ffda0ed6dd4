/*
 * Parses a path string with an optional "virtual:", "resource:" or "operations:" schema prefix
 * into a typed designator, using the caller's default type when no prefix is given. The
 * constructor does all of the parsing and validation. Create and TryParse wrap it for batches or
 * for use without exceptions, and Split and EnsureType work on an instance that is already built.
 * Equality, hashing and the text form all rest on the rebuilt Designator, so inputs that differ
 * only in the "operation:" alias or an implied prefix compare equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Utils;

namespace ZenvoNor.WebConnector.Models
{
    public class PathDesignator
    {
        #region Property

        public string RawDesignator { get; private set; }
        public string Designator { get; private set; }
        public PathDesignatorType Type { get; private set; }
        public string Schema { get; private set; }
        public string FullPath { get; private set; }
        public string VirtualManagerName { get; private set; }
        public string DatacenterName { get; private set; }
        public string VMServerName { get; private set; }

        #endregion

        #region Public Static Method

        public static IEnumerable<PathDesignator> Create(IEnumerable<string> paths, PathDesignatorType defaultType)
        {
            // Distinct runs twice: first on the raw strings, then on the built designators, so
            // "operation:x" and "operations:x" collapse into one entry. ToArray forces
            // construction here, so an invalid path throws from Create itself and not later during
            // enumeration.
            return paths.Distinct().Select(e => new PathDesignator(e, defaultType)).Distinct().ToArray();
        }

        public static bool TryParse(string designator, out PathDesignator result, PathDesignatorType defaultType)
        {
            result = null;
            // Any exception from the constructor, such as a blank path or an unknown schema, is
            // swallowed and reported as false with result null.
            try
            {
                result = new PathDesignator(designator, defaultType);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        #endregion

        #region Public Method

        public PathDesignator(string designator, PathDesignatorType defaultType)
        {
            if (designator.IsBlank())
            {
                throw new HttpArgumentNullException("Path", designator);
            }
            RawDesignator = designator;
            string schema = "";
            var path = PathUtils.ExtractSchema(designator, out schema);
            // "operation:" is accepted as an alias and rewritten, so Type, Schema and Designator
            // all carry the plural form.
            if (schema == "operation:")
            {
                schema = "operations:";
            }
            if (schema == "")
            {
                // With no prefix, defaultType's lower-case name plus a colon becomes the schema. A
                // defaultType whose name matches none of the three cases falls to the default
                // branch and throws.
                schema = defaultType.ToLowerString() + ":";
            }
            string[] subPath;
            switch (schema)
            {
                case "virtual:":
                    Type = PathDesignatorType.Virtual;
                    // Only the virtual schema fills the name properties. A split of three items
                    // sets the manager, datacenter and server names; two items leave VMServerName
                    // null.
                    subPath = PathUtils.Split(path, 4);
                    if (subPath.Length > 0)
                    {
                        VirtualManagerName = subPath[0];
                    }
                    if (subPath.Length > 1)
                    {
                        DatacenterName = subPath[1];
                    }
                    if (subPath.Length > 2)
                    {
                        VMServerName = subPath[2];
                    }
                    break;

                case "resource:":
                    Type = PathDesignatorType.Resource;
                    break;

                case "operations:":
                    Type = PathDesignatorType.Operations;
                    break;

                default:
                    throw new HttpInvalidArgumentException(string.Format("Invalid path: {0}", designator));
            }
            Schema = schema;
            FullPath = path;
            // Designator joins the schema and path back together. It is the only key used by
            // Equals, GetHashCode and ToString.
            Designator = schema + path;
        }

        public string[] Split(bool normalize = true)
        {
            var path = FullPath;
            if (normalize)
            {
                path = PathUtils.Normalize(path);
            }
            // Normalization is on by default; pass false to split FullPath exactly as it is
            // stored.
            return PathUtils.Split(path);
        }

        public void EnsureType(PathDesignatorType expected)
        {
            if (Type == expected)
            {
                return;
            }
            throw new HttpInvalidArgumentException(string.Format("{0} view path not supported: {1}", Type, RawDesignator));
        }

        public override bool Equals(object obj)
        {
            // The types must match exactly, so a subclass instance never equals a base-class
            // instance.
            if (obj == null || obj.GetType() != GetType())
            {
                return false;
            }
            return Designator.Equals(((PathDesignator)obj).Designator);
        }
        public override int GetHashCode()
        {
            return Designator.GetHashCode();
        }
        public override string ToString()
        {
            return Designator;
        }

        #endregion
    }
}
