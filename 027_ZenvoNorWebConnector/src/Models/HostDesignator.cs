/*
 * Parses a host reference given either as a machine UUID or as a path, and keeps the parts it
 * contains. The string constructor tries a GUID first. Otherwise it splits off a schema with
 * PathUtils: "virtual:" needs three or four segments, and "operations:", "operation:" or no schema
 * needs a normalized path below at least one group. Bad input throws HTTP argument exceptions,
 * which TryParse and IsValid turn into false. Equality and hashing use the Designator string, so
 * values with different raw text can still count as the same host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Utils;

namespace ZenvoNor.WebConnector.Models
{
    public class HostDesignator
    {
        /// <summary>
        /// The first Distinct drops repeated inputs. The second drops designators that compare
        /// equal by Designator.
        /// </summary>
        public static IEnumerable<HostDesignator> Create(IEnumerable<Guid> machineUuids)
        {
            return machineUuids.Distinct().Select(e => new HostDesignator(e)).Distinct().ToArray();
        }

        public static IEnumerable<HostDesignator> Create(IEnumerable<string> hosts)
        {
            // For example, the upper-case and lower-case text of the same GUID are different
            // strings, so they survive the first Distinct. They parse to equal designators, so the
            // second Distinct merges them.
            return hosts.Distinct().Select(e => new HostDesignator(e)).Distinct().ToArray();
        }

        public static bool IsValid(string designator)
        {
            HostDesignator dummy;
            return TryParse(designator, out dummy);
        }

        /// <summary>
        /// Any exception, including one for a blank string, gives false with result null. A valid
        /// designator of a type other than expected also gives false.
        /// </summary>
        public static bool TryParse(string designator, out HostDesignator result,
            HostDesignatorType? expected = null)
        {
            result = null;
            try
            {
                var e = new HostDesignator(designator);
                if (expected.HasValue && e.Type != expected.Value)
                {
                    return false;
                }

                result = e;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        ///     指定子の種類を取得します。
        /// </summary>
        public HostDesignatorType Type { get; private set; }

        /// <summary>
        ///     ホスト指定子の empty 以外の生の文字列表現を取得します。
        /// </summary>
        public string RawDesignator { get; private set; }

        /// <summary>
        ///     この ホスト指定子の文字列表現を取得します。
        /// </summary>
        /// <returns>
        ///     SystemProvisiong POST REST API に渡す host 引数に設定する文字列。
        /// </returns>
        public string Designator
        {
            get
            {
                // A UUID designator returns the Guid's own string form, not the raw input. A
                // virtual path returns the raw text including its schema, and a full path returns
                // the normalized path without a schema.
                if (Type == HostDesignatorType.MachineUuid)
                {
                    return MachineUuid.ToString();
                }

                return FullPath;
            }
        }

        public string FullPath { get; private set; }

        public Guid MachineUuid { get; private set; }

        public string GroupPath { get; private set; }

        public string HostName { get; private set; }

        public string VirtualManagerName { get; private set; }

        public string DatacenterName { get; private set; }

        public string VMServerName { get; private set; }

        /// <summary>
        /// No path fields are set, so FullPath, GroupPath and HostName stay null for UUID
        /// designators.
        /// </summary>
        public HostDesignator(Guid machineUuid)
        {
            RawDesignator = machineUuid.ToString();
            MachineUuid = machineUuid;
            Type = HostDesignatorType.MachineUuid;
        }

        public HostDesignator(string designator)
        {
            if (designator.IsBlank())
            {
                throw new HttpArgumentNullException("Host", designator);
            }

            RawDesignator = designator;
            try
            {
                // The Guid constructor throws for non-GUID text, and the catch treats the string
                // as a path instead.
                MachineUuid = new Guid(designator);
                Type = HostDesignatorType.MachineUuid;
            }
            catch
            {
                string sche;
                var path = PathUtils.ExtractSchema(designator, out sche);

                if (sche == "virtual:")
                {
                    var groups = PathUtils.Split(path, 4);
                    // The manager, datacenter and VM server names are required; the fourth
                    // segment, the host name, is optional.
                    if (groups.Length != 3 && groups.Length != 4)
                    {
                        throw new HttpInvalidArgumentException(
                            string.Format("Invalid virtual view path: {0}", designator));
                    }

                    Type = HostDesignatorType.VirtualViewPath;
                    VirtualManagerName = groups[0];
                    DatacenterName = groups[1];
                    VMServerName = groups[2];
                    if (groups.Length == 4)
                    {
                        HostName = groups[3];
                    }
                    FullPath = designator;
                }
                else if (sche == "operations:" || sche == "operation:" || sche == "")
                {
                    path = PathUtils.Normalize(path);

                    var parent = PathUtils.GetParentPath(path);
                    // A path whose parent is blank or the root is rejected, so the host must sit
                    // under at least one group.
                    if (parent.IsBlank() || parent == "/")
                    {
                        throw new HttpInvalidArgumentException(
                            string.Format("Invalid host path: {0}", designator));
                    }

                    Type = HostDesignatorType.FullPath;
                    HostName = PathUtils.GetBaseName(path);
                    FullPath = path;
                }
                else
                {
                    throw new HttpInvalidArgumentException($"Unsupported path schema: {sche}");
                }

                // For virtual paths FullPath is the raw designator, so GroupPath is taken from
                // text that still includes the "virtual:" schema.
                GroupPath = PathUtils.GetParentPath(FullPath);
            }
        }

        public override bool Equals(object obj)
        {
            // Only instances of exactly the same runtime type can be equal.
            if (obj == null || obj.GetType() != GetType())
            {
                return false;
            }
            return Designator.Equals(((HostDesignator)obj).Designator);
        }

        public override int GetHashCode()
        {
            return Designator.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("<HostDesignator {0}={1}>", Type, Designator);
        }
    }
}
