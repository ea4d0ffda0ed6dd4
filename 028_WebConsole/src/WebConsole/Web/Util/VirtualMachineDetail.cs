/*
 * Serializable pairing of two MachineDetail records under the names VM and VMS.
 * VirtualMachineDetailCollection is a serializable List of these pairs and adds no members of its
 * own.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// VirtualMachineDetail情報
    /// </summary>
    [Serializable]
    public class VirtualMachineDetail
    {
        #region 定義

        #region フィールド

        /// <summary>
        /// Holds the record exposed as VM. It is null until set.
        /// </summary>
        private MachineDetail VMField; 
        /// <summary>
        /// Holds the record exposed as VMS. It is null until set, and it is set separately from VM.
        /// </summary>
        private MachineDetail VMSField; 

        #endregion

        #region プロパティ

        /// <summary>
        /// VMプロパティ
        /// </summary>
        public MachineDetail VM
        {
            get { return this.VMField; }
            set { this.VMField = value; }
        }

        /// <summary>
        /// VMSプロパティ
        /// </summary>
        public MachineDetail VMS
        {
            get { return this.VMSField; }
            set { this.VMSField = value; }
        }

        #endregion

        #region メソッド

        #endregion

        #endregion
    }

    /// <summary>
    /// VirtualMachineDetail情報コレクション
    /// </summary>
    [Serializable]
    public class VirtualMachineDetailCollection : List<VirtualMachineDetail>
    {
        #region 定義

        #region フィールド

        #endregion

        #region プロパティ

        #endregion

        #region メソッド

        #endregion

        #endregion
    }
}
