using System;
using System.Collections.Generic;

namespace ZenvoNor.Model
{
    /// <summary>
    /// A model that carries extended parameters (name to value) beside its own columns.
    /// </summary>
    public interface IExtendedParameters
    {
        Dictionary<String, String> ExtendedParameters { get; }
    }

    /// <summary>
    /// A model that passes through the data-contract serializer and records its changes for an
    /// update (ModelBase).
    /// </summary>
    public interface IModelSerializable
    {
        string GetUpdateString(bool updatePassword);

        void ResetDiff();
    }
}
