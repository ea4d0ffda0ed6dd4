/*
 * Holds the form state for one extended disk as plain get/set properties over private fields, with
 * no logic, validation or conversion. ExtendDiskInfomation adds a model-type menu, a datastore
 * string and a file value to the base ExtendDiskInfo. ExtendDiskInfomationList pairs a single such
 * object with an integer Index rather than holding a collection. Sizes, LUNs, the empty flag and
 * the tag flag are kept as strings, so any parsing is left to the code that reads them.
 */
using System;
using System.Web;
using System.Web.Util;
using System.Web.UI.WebControls;
using WebConsole.Serialize;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// Until they are set, reference fields are null, IsExtendDiskIndependent is false and
    /// Identifier is Guid.Empty.
    /// </summary>
    public class ExtendDiskInfo
    {
        private  string extendDiskSource;
        private  SSCMenu extendDiskType;
        private  bool isExtendDiskIndependent;
        /// <summary>
        /// Stored as text, so no unit, number format or range is enforced when it is set.
        /// </summary>
        private string extendDiskSize;
        private SSCMenu extendDiskDatastore;
        /// <summary>
        /// Kept as a string rather than a bool, so any value, including null, is accepted.
        /// </summary>
        private string extendIsEmpty;
        private string extendDiskTag;
        private string extendDiskTagFlag;
        private SSCMenu extendDiskBusNumber;
        private SSCMenu extendDiskPosition;
        /// <summary>
        /// Instances whose Identifier was never set all compare equal on it, since each holds
        /// Guid.Empty.
        /// </summary>
        private Guid identifier;
        private string extendDiskTargetLun;
        private string path;
        private string storageName;

        public string Path
        {
            get { return path; }
            set { path = value; }
        }
 
        public string StorageName
        {
            get { return storageName; }
            set { storageName = value; }
        }
        public string ExtendDiskSource
        {
            get { return extendDiskSource; }
            set { extendDiskSource = value; }
        }

        public SSCMenu ExtendDiskType
        {
            get { return extendDiskType; }
            set { extendDiskType = value; }
        }

        public bool IsExtendDiskIndependent
        {
            get { return isExtendDiskIndependent; }
            set { isExtendDiskIndependent = value; }
        }
        public string ExtendDiskSize
        {
            get { return extendDiskSize; }
            set { extendDiskSize = value; }
        }

        public SSCMenu ExtendDiskDatastore
        {
            get { return extendDiskDatastore; }
            set { extendDiskDatastore = value; }
        }
        public string ExtendIsEmpty
        {
            get { return extendIsEmpty; }
            set { extendIsEmpty = value; }
        }
        public string ExtendDiskTag
        {
            get { return extendDiskTag; }
            set { extendDiskTag = value; }
        }
        public string ExtendDiskTagFlag
        {
            get { return extendDiskTagFlag; }
            set { extendDiskTagFlag = value; }
        }
        public Guid Identifier
        {
            get { return identifier; }
            set { identifier = value; }
        }
        public SSCMenu ExtendDiskBusNumber
        {
            get { return extendDiskBusNumber; }
            set { extendDiskBusNumber = value; }
        }
        public SSCMenu ExtendDiskPosition
        {
            get { return extendDiskPosition; }
            set { extendDiskPosition = value; }
        }
        public string ExtendDiskTargetLun
        {
            get { return extendDiskTargetLun; }
            set { extendDiskTargetLun = value; }
        }

    }
    /// <summary>
    /// Inherits every ExtendDiskInfo property and adds three values that are set independently of
    /// them.
    /// </summary>
    public class ExtendDiskInfomation : ExtendDiskInfo
    {
        private  SSCMenu extendDiskModelType;
       
        /// <summary>
        /// Separate from the inherited ExtendDiskDatastore menu; nothing here keeps the two in
        /// step.
        /// </summary>
        private string extDiskDatastore;
        private string extendDiskfile;

        public SSCMenu ExtendDiskModelType
        {
            get { return extendDiskModelType; }
            set { extendDiskModelType = value; }
        }
        public string ExtDiskDatastore
        {
            get { return extDiskDatastore; }
            set { extDiskDatastore = value; }
        }
        public string ExtendDiskfile
        {
            get { return extendDiskfile; }
            set { extendDiskfile = value; }
        }
    }

    /// <summary>
    /// Despite the name, it holds a single ExtendDiskInfomation and no collection; Index is stored
    /// as given.
    /// </summary>
    public class ExtendDiskInfomationList
    {
        /// <summary>
        /// Defaults to 0 and accepts any int, including negative values.
        /// </summary>
        private int index;
        private ExtendDiskInfomation extendDiskInfo;

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public ExtendDiskInfomation ExtendDisk
        {
            get { return extendDiskInfo; }
            set { extendDiskInfo = value; }
        }
    }
}
