#pragma warning disable 1591

namespace ZenvoNor.ConfigurationManagement.Adapter.MachineTableAdapters {
    
    internal partial class TBL_MachineTableAdapter : ElementTableAdapterBase<global::ZenvoNor.Model.Machine>, IElementTableAdapter<global::ZenvoNor.Model.Machine>
    {
        #region IElementTableAdapter<Machine>メンバ

        /// <summary>
        /// Implements the interface lookup by primary key. It binds ElementId to the
        /// QueryIndex_GetDataById command and goes through Utility.ReadModel, so the caller gets
        /// back one Machine rather than a sequence.
        /// </summary>
        public global::ZenvoNor.Model.Machine Read(System.Guid ElementId)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataById], ElementId);

            //----- データの取得と返送 -----
            return Utility.ReadModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }

        /// <summary>
        /// Implements the interface listing. It runs the command at index 0 of CommandCollection as
        /// it stands, with no parameter bound, so whatever rows that command selects all pass
        /// through the shared row lambda.
        /// </summary>
        public System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> Enumerate()
        {
            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                CommandCollection[0],
                ExtendedParameterDao);
        }

        #endregion


        /// <summary>
        /// Lists machines tied to a physical group. Only model.Identifier is bound, so the model
        /// must be non-null, and none of its other properties affect the query. EnumerateAll
        /// further down uses a different query for the same model type.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> Enumerate(global::ZenvoNor.Model.PhysicalGroup model)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByPhysicalGroupId], model.Identifier);

            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }

        /// <summary>
        /// Lists machines for a manager by binding the manager's Identifier to the
        /// QueryIndex_GetDataByManagerId command. It has the same shape as the other single-id
        /// lookups.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> Enumerate(global::ZenvoNor.Model.Manager model)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByManagerId], model.Identifier);

            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }

        /// <summary>
        /// Lists machines for a parts group by its Identifier, using the
        /// QueryIndex_GetDataByPartsGroupId command.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> Enumerate(global::ZenvoNor.Model.PartsGroup model)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByPartsGroupId], model.Identifier);

            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }

        /// <summary>
        /// Lists machines for a single Parts element, keyed on its Identifier through the
        /// QueryIndex_GetDataByPartsId command.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> Enumerate(global::ZenvoNor.Model.Parts model)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByPartsId], model.Identifier);
            
            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }


        /// <summary>
        ///ネットワークデバイスIDから列挙するメソッド
        ///</summary>
        /// <param name="model">ネットワークデバイスID</param>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> Enumerate(global::ZenvoNor.Model.NetworkDevice model)
        {
            // The device type decides which query is used, while the identifier bound stays
            // model.Identifier in every branch. Load balancers and general switches each get their
            // own command, and every other type except Other falls through to the generic
            // network-device query.
            switch (model.Type)
            {
                case NetworkDeviceType.Other:
                    // For NetworkDeviceType.Other no command is built and the database is never
                    // touched. The caller gets an empty list rather than null, so it can enumerate
                    // the result without checking.
                    return new System.Collections.Generic.List<global::ZenvoNor.Model.Machine>();

                // A load-balancer device is looked up through the
                // QueryIndex_GetDataByLbTypeInNetworkDeviceId command instead of the generic
                // network-device one.
                case NetworkDeviceType.LoadBalancer:
                    {
                        //----- パラメータの設定 -----
                        global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByLbTypeInNetworkDeviceId], model.Identifier);

                        //----- データの取得と返送 -----
                        return Utility.EnumerateModel(
                            (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                            command,
                            ExtendedParameterDao);
                    }

                // General switches use their own QueryIndex_GetDataByGeneralSwitchId command,
                // which is keyed on the same device Identifier.
                case NetworkDeviceType.GeneralSwitch:
                    {
                        //----- パラメータの設定 -----
                        global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByGeneralSwitchId], model.Identifier);
                        
                        //----- データの取得と返送 -----
                        return Utility.EnumerateModel(
                            (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                            command,
                            ExtendedParameterDao);
                    }

                // Any type not handled above reaches this branch. That includes values added to
                // NetworkDeviceType later, which would silently use the generic network-device
                // query.
                default:
                    {
                        //----- パラメータの設定 -----
                        global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByNetworkDeviceId], model.Identifier);
                        
                        //----- データの取得と返送 -----
                        return Utility.EnumerateModel(
                            (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                            command,
                            ExtendedParameterDao);
                    }
            }
        }




        /// <summary>
        /// Lists machines attached to one device port, binding the port's Identifier to the
        /// QueryIndex_GetDataByPortId command.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> Enumerate(global::ZenvoNor.Model.DevicePort model)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByPortId], model.Identifier);
            
            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }

        /// <summary>
        /// Lists machines in a load-balancer group, keyed on the group's Identifier.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> Enumerate(global::ZenvoNor.Model.LoadBalancerGroup model)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByLoadBalancerGroupId], model.Identifier);
            
            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }

        /// <summary>
        /// Lists running machines across all groups. Like the parameterless Enumerate, it runs its
        /// command without binding any parameter.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> EnumerateRunning()
        {
            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                CommandCollection[QueryIndex_GetDataByRunningMachine],
                ExtendedParameterDao);
        }

        /// <summary>
        /// Narrows the running-machine list to one server group by binding only the group's
        /// Identifier.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> EnumerateRunning(global::ZenvoNor.Model.ServerGroup model)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByRunningMachineServeGroupId], model.Identifier);
            
            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }

        /// <summary>
        /// Further narrows the running machines of a server group by manager type. The enum is cast
        /// to int before binding, so the query compares the enum's numeric value. Renumbering
        /// ManagerType would change which rows match.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> EnumerateRunning(global::ZenvoNor.Model.ServerGroup model, ManagerType type)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(
                CommandCollection[QueryIndex_GetDataByRunningMachineServeGroupIdManagerType], model.Identifier, (int)type);
            
            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }

        /// <summary>
        /// Lists pool machines without any filter parameter. It pairs with EnumerateRunning(),
        /// using a different prepared command.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> EnumeratePool()
        {
            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                CommandCollection[QueryIndex_GetDataByPoolMachine],
                ExtendedParameterDao);
        }

        /// <summary>
        /// Pool machines for one server group. This is the pool counterpart of
        /// EnumerateRunning(ServerGroup) and has the same binding.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> EnumeratePool(global::ZenvoNor.Model.ServerGroup model)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByPoolMachineServeGroupId], model.Identifier);
            
            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }

        /// <summary>
        /// Pool machines filtered by both server group and manager type, with the ManagerType
        /// passed as its int value. It mirrors the running-machine overload above.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> EnumeratePool(global::ZenvoNor.Model.ServerGroup model, ManagerType type)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(
                CommandCollection[QueryIndex_GetDataByPoolMachineServeGroupIdManagerType], model.Identifier, (int)type);

            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }

        /// <summary>
        ///シナリオに選択されているマシンID一覧を取得するメソッド
        ///</summary>
        /// <param name="model">シナリオ</param>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> Enumerate(global::ZenvoNor.Model.Scenario model, ScenarioPoint scenarioPoint)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(
                CommandCollection[QueryIndex_GetDataByScenarioId], model.Identifier, (int)scenarioPoint, 0);

            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }


        /// <summary>
        ///シナリオタイプ時対応デプロイマシンID一覧を取得するメソッド
        ///</summary>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> EnumerateInstalled(global::ZenvoNor.Model.ScenarioImage model, ScenarioPoint scenarioPoint)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(
                this.CommandCollection[QueryIndex_GetDataByScenarioImageId], model.Identifier, (int)scenarioPoint);

            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }


        /// <summary>
        ///複製ボリュームデプロイ除外リスト
        ///</summary>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> EnumerateInstalled(global::ZenvoNor.Model.Duplicate model)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(
                this.CommandCollection[QueryIndex_GetDataByDuplicateId], model.Identifier);

            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }

        /// <summary>
        /// Looks up a single machine by a bare Guid, like Read. It uses the
        /// QueryIndex_GetDataByMachineId command instead of QueryIndex_GetDataById, so the two can
        /// select differently even for the same id.
        /// </summary>
        internal global::ZenvoNor.Model.Machine GetMachineForm(System.Guid machineId)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByMachineId], machineId);
            
            //----- データの取得と返送 -----
            return Utility.ReadModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }


        /// <summary>
        ///N+1待機プール遷移先マシンID一覧を取得するメソッド
        ///</summary>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> EnumerateSharedPool()
        {
            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                CommandCollection[QueryIndex_GetDataBySharedPool],
                ExtendedParameterDao);
        }

        /// <summary>
        /// There is no element identifier here, so Utility.GetCommand is used instead of
        /// GetCommandById, and the only value bound is the ManagerType as an int.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> EnumerateSharedPool(ManagerType type)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommand(
                CommandCollection[QueryIndex_GetDataBySharedPoolManagerType], (int)type);
            
            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }


        /// <summary>
        ///インスタンスデプロイ可能マシンID一覧を取得するメソッド
        ///</summary>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> EnumerateInstalled(global::ZenvoNor.Model.Scenario model, ScenarioPoint scenarioPoint)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(
                CommandCollection[QueryIndex_GetDataByInstalledScenarioId], model.Identifier, (int)scenarioPoint);

            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }

        /// <summary>
        /// Lists machines for a disk volume through the command at fixed position 9 of
        /// CommandCollection. Reordering the prepared commands would silently change which query
        /// runs.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> Enumerate(global::ZenvoNor.Model.DiskVolume model)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(
                CommandCollection[9], model.Identifier);

            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }




        /// <summary>
        /// A disk partition uses the command at fixed position 8. Keep in mind that an overload
        /// further down also takes a DiskPartition, with an extra DiskType argument and different
        /// queries.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> Enumerate(global::ZenvoNor.Model.DiskPartition model)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(
                CommandCollection[8], model.Identifier);
            
            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }

        /// <summary>
        /// A disk array uses the command at fixed position 7, bound to the array's Identifier.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> Enumerate(global::ZenvoNor.Model.DiskArray model)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(
                CommandCollection[7], model.Identifier);

            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }




        /// <summary>
        /// A second physical-group lookup that uses QueryIndex_GetDataByPhysicalGroupAll instead of
        /// QueryIndex_GetDataByPhysicalGroupId. Callers choose between it and
        /// Enumerate(PhysicalGroup) by name.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> EnumerateAll(global::ZenvoNor.Model.PhysicalGroup model)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByPhysicalGroupAll], model.Identifier);

            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }


        #region インターフェイス実装


        #region 配備リソース管理

        /// <param name="ids">機器IDリスト</param>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> Enumerate(System.Collections.Generic.IEnumerable<System.Guid> ids)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.EnumerateModelCommand(Session, "TBL_Machine", ids, m_SortKey);

            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }

        #endregion

        #region VM配備リソース管理

        /// <summary>
        ///VM配備リソースの対になっている物理サーバの取得
        ///</summary>
        internal global::ZenvoNor.Model.Machine GetVMServer(global::ZenvoNor.Model.Machine vm)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(
                CommandCollection[QueryIndex_GetDataByVM], vm.Identifier);

            //----- データの取得と返送 -----
            return Utility.ReadModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }

        /// <summary>
        ///シナリオオペレーションに割当てられた物理サーバの取得
        ///</summary>
        /// <param name="model">シナリオ</param>
        internal global::ZenvoNor.Model.Machine GetMasterMachine(global::ZenvoNor.Model.Scenario model)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(
                this.CommandCollection[QueryIndex_GetDataByScenarioIdForMasterMachine], model.Identifier);
            
            //----- データの取得と返送 -----
            return Utility.ReadModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }

        /// <summary>
        ///差分ボリュームデプロイ用VM取得
        ///</summary>
        /// <param name="model">インスタンステーブル手沙汰</param>
        /// <param name="location">配置場所</param>
        internal global::ZenvoNor.Model.Machine GetReplicaVM(global::ZenvoNor.Model.ScenarioImage model, string location)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(
                this.CommandCollection[QueryIndex_GetDataByScenarioImageIdForReplicaMachine], model.Identifier, location);
           
            //----- データの取得と返送 -----
            return Utility.ReadModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }

        /// <summary>
        ///差分ボリュームデプロイ用VM取得
        ///</summary>
        /// <param name="model">インスタンステーブル手沙汰</param>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> EnumerateReplicaVM(global::ZenvoNor.Model.ScenarioImage model)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByScenarioImageIdForReplicaMachineAll], model.Identifier);

            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }

        /// <summary>
        ///インスタンス数の取得
        ///</summary>
        /// <param name="model">インスタンス</param>
        internal int GetInstalledCount(global::ZenvoNor.Model.ScenarioImage model)
        {
            // Unlike the other methods, this one builds its SQL at run time. It starts from a
            // fresh command on the adapter's Session so the parameter can be added while the text
            // is still being assembled.
            System.Data.SqlClient.SqlCommand command = Utility.CreateQuery(Session);

            // Each fragment below ends in a space, which keeps the concatenated SQL tokens apart.
            // The strings contain no braces, so AppendFormat simply appends them.
            System.Text.StringBuilder FilterBuilder = new System.Text.StringBuilder();
            //一時テーブルラベル
            FilterBuilder.AppendFormat("WITH InstalledScenario AS ");
            // The common table expression gathers the deploy-history rows for this scenario image.
            // It keeps only the image, machine and CurrentNumber columns that the outer query
            // needs.
            FilterBuilder.AppendFormat("(SELECT ScenarioImageId, MachineId, CurrentNumber ");
            FilterBuilder.AppendFormat("FROM TBL_DeployHistory ");
            // The scenario image id is bound as the @ScenarioImageId parameter rather than written
            // into the text. It is added to the command at the point where its placeholder
            // appears.
            FilterBuilder.AppendFormat("WHERE ScenarioImageId = @ScenarioImageId ");
            command.Parameters.AddWithValue("@ScenarioImageId", model.Identifier);
            // Grouping on all three columns collapses repeated history rows with the same machine
            // and CurrentNumber into one. Repeats of a deployment therefore do not inflate the
            // count.
            FilterBuilder.AppendFormat("GROUP BY ScenarioImageId, MachineId, CurrentNumber) ");
            //インスタンス数の取得
            FilterBuilder.AppendFormat("SELECT COUNT(*) ");
            // Joining to TBL_Machine drops history rows whose machine no longer exists in the
            // machine table.
            FilterBuilder.AppendFormat("FROM TBL_Machine AS Machine ");
            FilterBuilder.AppendFormat("INNER JOIN InstalledScenario AS Installed ON ");
            FilterBuilder.AppendFormat("Machine.Identifier = Installed.MachineId ");
            // A machine counts only if its CurrentNumber for this image equals its highest
            // CurrentNumber across all of TBL_DeployHistory. For example, a machine with history
            // for this image at 3 and for another image at 5 has a maximum of 5, so it is
            // excluded. If this image was deployed at 5 it is counted once.
            FilterBuilder.AppendFormat("WHERE Installed.CurrentNumber IN  ");
            FilterBuilder.AppendFormat("(SELECT MAX(CurrentNumber) ");
            FilterBuilder.AppendFormat("FROM TBL_DeployHistory ");
            // The subquery looks at every deploy-history row for the machine and is not limited to
            // this image. As a result, a later deployment of any other image makes the machine
            // stop counting here.
            FilterBuilder.AppendFormat("WHERE TBL_DeployHistory.MachineId = Installed.MachineId)");

            // The text is assigned only after every fragment has been appended. The parameter
            // added earlier is already on the command.
            command.CommandText = FilterBuilder.ToString();

            // The result defaults to 0, and that 0 is returned whenever no row is read or the
            // first column is NULL.
            int count = 0;
            // The using block disposes the reader after the single value has been taken.
            using (System.Data.SqlClient.SqlDataReader reader = Utility.ExecuteReader(command))
            {
                // COUNT(*) yields one row, so the loop body runs at most once before one of the
                // breaks leaves it.
                while (reader.Read())
                {
                    // A NULL in the first column leaves count at 0 instead of letting GetInt32
                    // throw.
                    if (reader.IsDBNull(0))
                        break;

                    // The count is read as a 32-bit integer from column 0, then the loop is left
                    // without reading further.
                    count = reader.GetInt32(0);
                    break;
                }
            }

            return count;
        }

        /// <summary>
        ///端末情報（VM以外）一覧(IP)(ConnectType)(Array)を列挙するメソッド
        ///</summary>
        /// <param name="ipAddress">IPアドレス</param>
        /// <param name="cType">ConnectType</param>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> EnumerateByMatchIp(string ipAddress, ConnectType cType, AccountProtocolType aType)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommand(CommandCollection[QueryIndex_GetDataByMatchIp], ipAddress, cType, aType);

            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }

        #endregion

        #region VM配備リソース管理2

        /// <summary>
        ///VM配備リソースの列挙
        ///</summary>
        /// <param name="diskPartition">ディスクパーティション</param>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> Enumerate(global::ZenvoNor.Model.DiskPartition diskPartition, DiskType diskType)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command;

            // Only PhysicalDisk takes the first branch and binds the partition Identifier alone.
            // Every other DiskType goes to the typed query.
            if (diskType == DiskType.PhysicalDisk || diskType == DiskType.PhysicalDisk)
            {
                // The PhysicalDisk case selects VM servers by partition without any type filter.
                command = Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByVMServerPartitionId], diskPartition.Identifier);
            }
            else
            {
                // Other disk types bind both the partition Identifier and the DiskType as its int
                // value, so the query also filters on the disk type.
                command = Utility.GetCommand(CommandCollection[QueryIndex_GetDataByVMServerPartitionIdWithType], diskPartition.Identifier, (int)diskType);
            }

            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }

        /// <summary>
        ///シナリオ構成マシンを取得する（シナリオID廃版有効フラグのみ）
        ///</summary>
        /// <param name="model">シナリオ</param>
        internal System.Collections.Generic.IEnumerable<global::ZenvoNor.Model.Machine> EnumerateAllByScenarioId(global::ZenvoNor.Model.Scenario model)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommandById(
                CommandCollection[QueryIndex_GetDataByScenarioIdAll], model.Identifier, 0);

            //----- データの取得と返送 -----
            return Utility.EnumerateModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }

        #endregion

        /// <summary>
        ///端末情報（VM以外）一覧(UUIDList)を列挙するメソッド
        ///</summary>
        /// <param name="convertedUuidList">UUIDリスト</param>
        internal global::ZenvoNor.Model.Machine ReadByUuidList(System.Collections.Generic.List<System.Guid> convertedUuidList)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommand(CommandCollection[5],
                                                                                           convertedUuidList[0],
                                                                                           convertedUuidList[1],
                                                                                           convertedUuidList[2],
                                                                                           convertedUuidList[3]);
            //----- データの取得と返送 -----
            return Utility.ReadModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }

        /// <summary>
        ///物理サーバ一覧(UUIDList)を列挙するメソッド
        ///</summary>
        /// <param name="convertedUuidList">UUIDリスト</param>
        internal global::ZenvoNor.Model.Machine ReadPhysicalByUuidList(System.Collections.Generic.List<System.Guid> convertedUuidList)
        {
            //----- パラメータの設定 -----
            global::System.Data.SqlClient.SqlCommand command = Utility.GetCommand(CommandCollection[6],
                                                                                           convertedUuidList[0],
                                                                                           convertedUuidList[1],
                                                                                           convertedUuidList[2],
                                                                                           convertedUuidList[3]);
            
            //----- データの取得と返送 -----
            return Utility.ReadModel(
                (reader, epDao) => ReadAll(ModelReader.Machine(reader, epDao)),
                command,
                ExtendedParameterDao);
        }
        #endregion
    }
}

#pragma warning restore 1591
