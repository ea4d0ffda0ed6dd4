/*
 * Wraps either a host or a restriction group behind one set of accessors, with Type choosing which
 * source Name, Identifier and ParentGroupId read from. A None item returns null or Guid.Empty and
 * touches neither source.
 */
using System;
using ZenvoNor.WebConnector.Base;

namespace ZenvoNor.WebConnector.Models
{
    public partial class RestrictionItem
    {
        #region Property

        public WebRestrictionItemType Type { get; set; }
        public HostModels Host { get; set; }
        public bool IsGroup { get { return Type == WebRestrictionItemType.RestrictionGroup; } }
        public bool IsHost { get { return Type == WebRestrictionItemType.Host; } }
        public bool IsNone { get { return Type == WebRestrictionItemType.None; } }
        public bool IsNotNone { get { return !IsNone; } }
        public string Name
        {
            get
            {
                // When Type is Host, Host must be non-null, because its HostName is read directly.
                // Every other type that is not None reads from RestrictionGroup.
                if (IsNone)
                {
                    return null;
                }
                if (Type == WebRestrictionItemType.Host)
                {
                    return Host.HostName;
                }
                return RestrictionGroup.Name;
            }
        }
        public Guid Identifier
        {
            get
            {
                if (IsNone)
                {
                    return Guid.Empty;
                }
                if (Type == WebRestrictionItemType.Host)
                {
                    return Host.HostId;
                }
                return RestrictionGroup.Identifier;
            }
        }
        /// <summary>
        /// For a host, the parent is the group the host runs in (RunningGroupId).
        /// </summary>
        public Guid ParentGroupId
        {
            get
            {
                if (IsNone)
                {
                    return Guid.Empty;
                }
                if (Type == WebRestrictionItemType.Host)
                {
                    return Host.RunningGroupId;
                }
                return RestrictionGroup.ParentGroupId;
            }
        }

        #endregion

        #region Public Method

        public RestrictionItem()
        {
            // The parameterless form starts as None, so all three accessors return empty values
            // until Type is changed.
            Type = WebRestrictionItemType.None;
        }

        public RestrictionItem(HostModels host)
        {
            Host = host;
            Type = WebRestrictionItemType.Host;
        }

        public override string ToString()
        {
            if (IsNone)
            {
                return "<None>";
            }
            // Example output for a host: "<Host: web01 (guid)>". A None item prints as "<None>".
            return string.Format("<{0}: {1} ({2})>", Type, Name, Identifier);
        }

        #endregion
    }
}
