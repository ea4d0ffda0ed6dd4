/*
 * Maps ZenvoNor.Model.InstalledSoftware objects to and from TBL_InstalledSoftware rows using the
 * fixed SQL commands built in InitCommandCollection. The session constructor binds its Transaction
 * to the adapter and command array. Create, Update and Delete then write through the
 * insert-with-output, update-by-id and delete-by-id commands, stamping each write with the current
 * thread id and DateTime.Now. Read, Enumerate and EnumerateByTargetId pass select commands to
 * Utility helpers with ModelReader.InstalledSoftware and ExtendedParameterDao to build the models.
 */
namespace ZenvoNor.ConfigurationManagement.Adapter.InstalledSoftwareTableAdapters
{
    using Machine = ZenvoNor.Model.Machine;
    using InstalledSoftware = ZenvoNor.Model.InstalledSoftware;
	using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Data.Common;
    using System.Data.SqlClient;
    using ZenvoNor.ConfigurationManagement;
    using ZenvoNor.ConfigurationManagement.Properties;
    using System.Collections.Generic;
    using ZenvoNor.Model;
    using ZenvoNor.ConfigurationManagement.Dao;
    using ZenvoNor.Common;

    [ToolboxItem(true), DesignerCategoryAttribute("code"), DataObjectAttribute(true), DesignerAttribute("Microsoft.VSDesigner.DataSource.Design.TableAdapterDesigner, Microsoft.VSDesigner, Version=10.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"), HelpKeywordAttribute("vs.data.TableAdapter")]
    internal partial class TBL_InstalledSoftwareTableAdapter : ElementTableAdapterBase<InstalledSoftware>, IElementTableAdapter<InstalledSoftware>, ITableAdapter<InstalledSoftware>
    {
        /// <summary>
        /// Slots in the command array filled by InitCommandCollection. GetDataById, DeleteById and
        /// the other methods index that array with literal numbers, so a reorder must change both
        /// places.
        /// </summary>
        private const int QueryIndex_GetData = 0;
        private const int QueryIndex_DeleteById = 1;
        private const int QueryIndex_GetDataById = 2;
        private const int QueryIndex_GetDataByTargetId = 3;
        private const int QueryIndex_InsertAndGetId = 4;
        private const int QueryIndex_UpdateById = 5;

        /// <summary>
        /// Chains to the parameterless constructor, so ClearBeforeFill starts true.
        /// </summary>
        internal TBL_InstalledSoftwareTableAdapter(Transaction session)
            : this()
        {
            m_Session = session;
            m_SortKey = "Type, Name";
            // Reading Adapter and CommandCollection builds them lazily, so every command exists
            // before the session is handed over.
            SetSessionToCommand(session, this.Adapter, this.CommandCollection);
            // Yields TBL_InstalledSoftware, from the only mapping InitAdapter adds.
            this.m_TableName = Adapter.TableMappings[0].DataSetTable;
        }
        #region IDisposable メンバ
        private bool disposed;
        /// <summary>
        /// The disposed flag makes a second call do nothing. Reading Connection here creates one
        /// from settings if none was made yet.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (!this.disposed) {
                DisposeTableAdapter(this.Adapter, this.Connection, this.CommandCollection);
                base.Dispose(disposing);
                this.disposed = true;
            }
        }
        #endregion

        #region IElementTableAdapter<InstalledSoftware> メンバ

        /// <summary>
        /// ソフトウェア情報リストにソフトウェア情報を追加する
        /// </summary>
        /// <param name="model">登録を行うソフトウェア情報</param>
        /// <returns>処理結果</returns>
        public int Create( InstalledSoftware model )
        {
            // The insert leaves Identifier out and reads the database-assigned value back through
            // OUTPUT. If InsertAndGetId returns null, unboxing it to Guid throws. The method
            // returns 1 whatever the row count.
            model.Identifier = (System.Guid)InsertAndGetId(model.TargetId, (Nullable<int>)model.Type, model.Name, model.Version, model.Description, Utility.GetThreadID(), DateTime.Now );
            return 1;
        }

        /// <summary>
        /// ソフトウェア情報リストの指定されたインスタンスを更新する
        /// </summary>
        /// <param name="model">更新を行うインスタンス</param>
        /// <returns>処理結果</returns>
        public int Update(InstalledSoftware model)
        {
            // The WHERE clause matches Identifier only, so no original values are compared. The
            // method returns 0 when no row has that id.
            return this.UpdateById(model.TargetId, (Nullable<int>)model.Type, model.Name, model.Version, model.Description, Utility.GetThreadID(), DateTime.Now, model.Identifier );
        }

        /// <summary>
        /// ソフトウェア情報リストの指定されたインスタンスを削除する
        /// </summary>
        /// <param name="model">削除を行うインスタンス</param>
        /// <returns>処理結果</returns>
        public int Delete(InstalledSoftware model)
        {
            // Returns the number of rows deleted, which is 0 for an unknown id.
            return this.DeleteById(model.Identifier);
        }

        /// <summary>
        /// 指定されたIDに一致するインスタンスを取得する
        /// </summary>
        /// <param name="ElementId">取得を行うインスタンスのID</param>
        /// <returns>指定したIDのインスタンス</returns>
        public InstalledSoftware Read(System.Guid ElementId)
        {
            SqlCommand command = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataById], ElementId);
            return Utility.ReadModel<InstalledSoftware>(ModelReader.InstalledSoftware, command, this.ExtendedParameterDao);
        }

        /// <summary>
        /// すべてのインスタンスを取得する
        /// </summary>
        /// <returns>インスタンスのリスト</returns>
        public IEnumerable<InstalledSoftware> Enumerate()
        {
            return Utility.EnumerateModel<InstalledSoftware>(ModelReader.InstalledSoftware, this.CommandCollection[QueryIndex_GetData], this.ExtendedParameterDao);
        }

        /// <summary>
        /// Lists software rows whose TargetId equals the given machine's Identifier.
        /// </summary>
        internal IEnumerable<InstalledSoftware> EnumerateByTargetId(Machine model)
        {
            SqlCommand command = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByTargetId], model.Identifier);
            return Utility.EnumerateModel<InstalledSoftware>(ModelReader.InstalledSoftware, command, this.ExtendedParameterDao);
        }

        #endregion
    }
}
