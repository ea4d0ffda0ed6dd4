/*
 * Keeps the server's performance-information settings in memory and in four database tables: a
 * parent table keyed by CounterID, plus built-in, custom and Linux child tables whose rows carry
 * that CounterID. The constructor loads each parent row and its child entities into the shared
 * list. SetSetting compares a client's list with that list by ID and applies Change, Remove and
 * Add; each of these starts a transaction on all four tables and updates the list only after the
 * transaction block has finished. Methods that walk or rewrite the list take lock(this), and
 * GetSetting and PerformanceInformations hand out copies or a new array rather than the list
 * itself. After a change, tasks for the changed and removed settings and a client notice are
 * queued on the task manager.
 */
namespace MireZa.Performance
{
	using System;
	using System.Diagnostics;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.Windows.Forms;

	/// <summary>
	/// Derives from MarshalByRefObject, so remote callers reach this one server-side instance by
	/// reference; the public methods that walk or rewrite the list take lock(this).
	/// </summary>
	public class SvPerformanceSetting : MarshalByRefObject, PerformanceSettingInterface
	{
		/// <summary>
		/// Cache with one PerformanceInformation per parent-table row. Init fills it, and
		/// afterwards only Add and Remove change which objects it holds.
		/// </summary>
		private ArrayList _PerformanceInformations;

		/// <summary>
		/// Loads the cache at construction. The closing trace call is in finally, so it is written
		/// even when Init throws.
		/// </summary>
		public SvPerformanceSetting()
		{
			try
			{
				ServiceRegistry.Service.WriteTrace( "SvPerformanceSetting.PerformanceSetting", true );

				Init();
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace( "SvPerformanceSetting.PerformanceSetting", false );
			}
		}

		/// <summary>
		/// Builds the cache from the parent table. Each row supplies Title and DefinitionFlag to
		/// the constructor and CounterID as the ID; DateTime is set to today's UTC date. Child
		/// entities are then attached: built-in settings look in the built-in table only, and every
		/// other type looks in both the custom and the Linux tables, so a non-built-in setting can
		/// end up with zero, one or two entities.
		/// </summary>
		private void Init()
		{
			try
			{
				ServiceRegistry.Service.WriteTrace( "SvPerformanceSetting.Init", true );

				_PerformanceInformations = new ArrayList();

				DataTable PfmInfTbl = ServiceRegistry.DataBase.PfmInf.GetTable();
				foreach ( DataRow PfmInfRow in PfmInfTbl.Rows )
				{
					PerformanceInformation PerfInf = new PerformanceInformation( (String)PfmInfRow["Title"], (PerformanceInformationSettingType)PfmInfRow["DefinitionFlag"] );
					PerfInf.ID = (Int32)PfmInfRow["CounterID"];
					PerfInf.DateTime = DateTime.UtcNow.Date;
					// A database NULL description becomes an empty string instead of failing the
					// string cast on the next branch.
					if( PfmInfRow["Description"] is System.DBNull )
					{
						PerfInf.Description = String.Empty;
					}
					else
					{
						PerfInf.Description = (String)PfmInfRow["Description"];
					}

					// The object is listed before its children are loaded; the Init* helpers
					// attach entities to this same instance.
					_PerformanceInformations.Add( PerfInf );

					if( PerfInf.Type == PerformanceInformationSettingType.Built_in )
					{
						InitBuiltin( PerfInf );
					}
					else
					{
						InitCustom( PerfInf );
                        InitLinux(PerfInf);
					}
				}
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace( "SvPerformanceSetting.Init", false );
			}
		}

		/// <summary>
		/// Attaches at most one built-in entity: the first row whose CounterID equals the setting's
		/// ID. When Select returns no rows, [0] throws, the empty catch swallows it, the row stays
		/// null and the method returns. Example: a setting with ID 5 and no built-in row for
		/// CounterID 5 keeps an empty entity list.
		/// </summary>
		private void InitBuiltin( PerformanceInformation pfminf )
		{
			DataTable BuiltinPfmInfTbl = ServiceRegistry.DataBase.BuiltinPfmInf.GetTable();
			DataRow BuiltinPfmInfRow = null;

			try
			{
				BuiltinPfmInfRow = BuiltinPfmInfTbl.Select( "CounterID = " + pfminf.ID.ToString() )[0];
			}
			catch
			{
			}

			if( BuiltinPfmInfRow == null )
			{
				return;
			}

			// The entity's ID is the child row's own BuiltinID, which RemoveEntity later uses to
			// delete that row.
			BuiltinPerformanceInformation BiPerfInf = new BuiltinPerformanceInformation( (Int32)BuiltinPfmInfRow["ResourceID"], (Int32)BuiltinPfmInfRow["PerformanceIndexID"], (String)BuiltinPfmInfRow["MeasurementObject"] );
			BiPerfInf.ID = (Int32)BuiltinPfmInfRow["BuiltinID"];

			pfminf.Add( BiPerfInf );
		}

        /// <summary>
        /// Same lookup as InitBuiltin, run against the Linux table. A miss leaves the setting
        /// unchanged, and the entity ID is taken from the EntityID column.
        /// </summary>
        private void InitLinux(PerformanceInformation pfminf)
        {
            DataTable LinuxPfmInfTbl = ServiceRegistry.DataBase.LinuxPfmInf.GetTable();
            DataRow LinuxPfmInfRow = null;

            try
            {
                LinuxPfmInfRow = LinuxPfmInfTbl.Select("CounterID = " + pfminf.ID.ToString())[0];
            }
            catch
            {
            }

            if (LinuxPfmInfRow == null)
            {
                return;
            }

            LinuxPerformanceInformation LinuxPerfInf = new LinuxPerformanceInformation((Int32)LinuxPfmInfRow["ResourceID"], (Int32)LinuxPfmInfRow["PerformanceIndexID"], (String)LinuxPfmInfRow["MeasurementObject"]);
            LinuxPerfInf.ID = (Int32)LinuxPfmInfRow["EntityID"];

            pfminf.Add(LinuxPerfInf);
        }

		/// <summary>
		/// Same lookup against the custom table. The ProviderType column, which AddCustom writes as
		/// Int32, is cast back to the ProviderType enum.
		/// </summary>
		private void InitCustom( PerformanceInformation pfminf )
		{
			DataTable CustomPfmInfTbl = ServiceRegistry.DataBase.CustomPfmInf.GetTable();
			DataRow CustomPfmInfRow = null;

			try
			{
				CustomPfmInfRow = CustomPfmInfTbl.Select( "CounterID = " + pfminf.ID.ToString() )[0];
			}
			catch
			{
			}

			if( CustomPfmInfRow == null )
			{
				return;
			}

			CustomPerformanceInformation CuPerfInf = new CustomPerformanceInformation( (String)CustomPfmInfRow["CategoryName"], (String)CustomPfmInfRow["CounterName"], (String)CustomPfmInfRow["InstanceName"], (ProviderType)CustomPfmInfRow["ProviderType"] );
			CuPerfInf.ID = (Int32)CustomPfmInfRow["EntityID"];

			pfminf.Add( CuPerfInf );
		}

		#region プロパティ
		/// <summary>
		/// Returns a new array filled under the lock, so callers such as GetError and WriteData can
		/// iterate it while the list changes. The elements are the cached objects themselves.
		/// </summary>
		public PerformanceInformation[] PerformanceInformations
		{
			get
			{
				PerformanceInformation[] retPerformanceInformations;

				lock( this )
				{
					PerformanceInformation[] PfmInfs = new PerformanceInformation[_PerformanceInformations.Count];
					for( Int32 i = 0; i < _PerformanceInformations.Count; i++ )
					{
						PfmInfs[i] = (PerformanceInformation)_PerformanceInformations[i];
					}
					retPerformanceInformations = PfmInfs;
				}
				return retPerformanceInformations;
			}
		}

		/// <summary>
		/// Reads the list size without taking the lock.
		/// </summary>
		public Int32 Count
		{
			get
			{
				return _PerformanceInformations.Count;
			}
		}

		/// <summary>
		/// Linear search by ID under the lock. A miss throws SvPerformanceSettingException, which
		/// the catch logs and rethrows, so callers get an exception rather than null; SetError
		/// catches it.
		/// </summary>
		public PerformanceInformation Find( Int32 id )
		{
			try
			{
				lock( this )
				{
					foreach( PerformanceInformation PerfInf in _PerformanceInformations )
					{
						if( PerfInf.ID == id )
						{
							return PerfInf;
						}
					}
				}
				throw new SvPerformanceSettingException( RmServer.ErrNotExistPfmInf );
			}
			catch( Exception e )
			{
				ServiceRegistry.Service.WriteLine( System.Diagnostics.TraceLevel.Error, RmServer.LoggingErrorMessageFormatString, "SvPerformanceSetting.Find", e.Message );
				throw;
			}
		}
		
		/// <summary>
		/// Title lookup that returns the first match. Unlike the ID overload, a miss or any other
		/// exception is logged and becomes a null return. Titles are compared with ==, so case and
		/// spacing must match exactly.
		/// </summary>
		public PerformanceInformation Find( String title )
		{
			try
			{
				lock( this )
				{
					foreach( PerformanceInformation PerfInf in _PerformanceInformations )
					{
						if( PerfInf.Title == title )
						{
							return PerfInf;
						}
					}
				}
				throw new SvPerformanceSettingException(RmServer.ErrNotExistPfmInf + ": " + title);
			}
			catch( Exception e )
			{
				ServiceRegistry.Service.WriteLine( System.Diagnostics.TraceLevel.Error, RmServer.LoggingErrorMessageFormatString, "SvPerformanceSetting.Find", e.Message );
				return null;
			}
		}

		#endregion
		#region テーブル操作（トランザクション制御）
		/// <summary>
		/// Add, Remove and Change call this before they touch any table, and they pair it with
		/// EndTransaction in a finally block.
		/// </summary>
		private void BeginTransaction()
		{
			ServiceRegistry.DataBase.PfmInf.BeginTransaction();
			ServiceRegistry.DataBase.BuiltinPfmInf.BeginTransaction();
            ServiceRegistry.DataBase.LinuxPfmInf.BeginTransaction();
            ServiceRegistry.DataBase.CustomPfmInf.BeginTransaction();
		}
		
		/// <summary>
		/// Runs from the callers' finally block on both the success path and the error path; the
		/// commit is issued through the parent table object only.
		/// </summary>
		private void EndTransaction()
		{
			ServiceRegistry.DataBase.PfmInf.CommitTransaction();
		}

		private void RollbackTransaction()
		{
			// The four tables share one transaction, so this undoes every write already made. The
			// finally block in the callers then calls EndTransaction, which finds no transaction
			// left to commit.
			ServiceRegistry.DataBase.PfmInf.RollbackTransaction();
		}
		#endregion
		

        /// <summary>
        /// Public entry for adding one setting. It runs the private Add under lock(this) and
        /// returns the object Add put in the cache, which carries the CounterID and entity IDs
        /// generated by the database rather than those of the argument.
        /// </summary>
        public PerformanceInformation AddPerInfoFromPVM(PerformanceInformation pfminf)
        {
            PerformanceInformation R_PerInf;

            PerformanceInformation PerInf;
            lock (this)
            {
                PerInf = this.Add(pfminf);
            }
            R_PerInf = PerInf;
            return R_PerInf;
        }

		/// <summary>
		/// Inserts the parent row, reads its new CounterID, writes one child row per entity under
		/// that CounterID, and then adds a fresh object built from the argument's Title, Type and
		/// Description to the cache. The argument itself is never stored, so any ID the caller set
		/// is ignored. If a write throws, RollbackTransaction runs and the exception propagates
		/// before the cache is touched.
		/// </summary>
		private PerformanceInformation Add( PerformanceInformation pfminf )
		{
			PerformanceInformation wPerformanceInformation = new PerformanceInformation();
			try
			{
				String wCategory = String.Empty;
				String wCounter = String.Empty;
				String wInstance = String.Empty;
				String wResource = String.Empty;
				String wPerformanceIndex = String.Empty;
				String wEntityInstance = String.Empty;
				String wProviderType = String.Empty;
				// These strings exist only for the trace message below. They stay empty for
				// entities that GetDebugParameters does not resolve.
				GetDebugParameters( pfminf, ref wCategory, ref wCounter, ref wInstance, ref wResource, ref wPerformanceIndex, ref wEntityInstance, ref wProviderType );

				// Placeholder {7} carries the measurement object of a built-in or Linux entity,
				// while {4} is the custom instance name, so the label Instance appears twice.
				ServiceRegistry.Service.WriteTrace( 
					  "SvPerformanceSetting.Add" + Environment.NewLine
					+ "Title                   : {0}" + Environment.NewLine
					+ "Type                    : {1}" + Environment.NewLine
					+ "Category                : {2}" + Environment.NewLine
					+ "Counter                 : {3}" + Environment.NewLine
					+ "Instance                : {4}" + Environment.NewLine
					+ "Resource                : {5}" + Environment.NewLine
					+ "PerformanceIndex        : {6}" + Environment.NewLine
					+ "Instance                : {7}" + Environment.NewLine
					+ "ProviderType            : {8}"
				, true, System.Diagnostics.TraceLevel.Info, 
				pfminf.Title, pfminf.Type.ToString(), wCategory, wCounter , wInstance , wResource , wPerformanceIndex , wEntityInstance, wProviderType);
				
				try
				{
					BeginTransaction();
					
					DataTable PfmInfTbl = ServiceRegistry.DataBase.PfmInf.GetTable();
					DataRow PfmInfRow = PfmInfTbl.NewRow();
					PfmInfRow["Title"] = pfminf.Title;
					PfmInfRow["DefinitionFlag"] = pfminf.Type;
					PfmInfRow["Description"] = pfminf.Description;
					
					PfmInfTbl.Rows.Add( PfmInfRow );
					// CounterID is read from the row after this Update, and AddEntity writes that
					// value into every child row, so the parent insert has to come first.
					ServiceRegistry.DataBase.PfmInf.Update();
					
					wPerformanceInformation.ID = (Int32)PfmInfRow["CounterID"];
					wPerformanceInformation.Title = pfminf.Title;
					wPerformanceInformation.Type = pfminf.Type;
					wPerformanceInformation.Description = pfminf.Description;
					wPerformanceInformation.IsError = false;
					
					AddEntity( wPerformanceInformation, pfminf );
				}
				catch
				{
					RollbackTransaction();
					throw;
				}
				finally
				{
					EndTransaction();
				}				

				// Reached only when the transaction block did not throw, so the cache gains the
				// object only after its rows have been written.
				_PerformanceInformations.Add( wPerformanceInformation );

				wPerformanceInformation.UpdateTime();
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace( "SvPerformanceSetting.Add", false );
			}

			return wPerformanceInformation;
		}

		/// <summary>
		/// Copies each source entity into a new child row tied to newinf.ID and adds the returned
		/// object, which holds the database-generated ID, to newinf. Entities of any other type are
		/// skipped without error. Example: a source with one custom and one Linux entity produces
		/// one row in each of those tables and two entities on newinf.
		/// </summary>
		private void AddEntity( PerformanceInformation newinf, PerformanceInformation pfminf )
		{
			foreach( PerformanceInformationEntity SourceEntity in pfminf.Entities )
			{
				switch( SourceEntity.Type )
				{
					case PerformanceInformationEntityType.Built_in:
						newinf.Add( AddBuiltin( (BuiltinPerformanceInformation)SourceEntity, newinf.ID ) );
						break;
					case PerformanceInformationEntityType.Custom:
						newinf.Add( AddCustom( (CustomPerformanceInformation)SourceEntity, newinf.ID ) );
						break;
				    case PerformanceInformationEntityType.Linux:
                        newinf.Add(AddLinux((LinuxPerformanceInformation)SourceEntity, newinf.ID));
						break;
				}
			}
		}

		/// <summary>
		/// Writes one built-in child row for parent cid and returns a new entity carrying ent's
		/// values and the BuiltinID the row holds after Update; ent itself is not modified.
		/// </summary>
		private BuiltinPerformanceInformation AddBuiltin( BuiltinPerformanceInformation ent, Int32 cid )
		{
			DataTable BuiltinPfmInfTbl = ServiceRegistry.DataBase.BuiltinPfmInf.GetTable();
			DataRow BuiltinPfmInfRow = BuiltinPfmInfTbl.NewRow();
			
			BuiltinPfmInfRow["CounterID"] = cid;
			BuiltinPfmInfRow["ResourceID"] = ent.ResourceID;
			BuiltinPfmInfRow["PerformanceIndexID"] = ent.PerformanceIndexID;
			BuiltinPfmInfRow["MeasurementObject"] = ent.MeasurementObject;

			BuiltinPfmInfTbl.Rows.Add( BuiltinPfmInfRow );
			ServiceRegistry.DataBase.BuiltinPfmInf.Update();

			BuiltinPerformanceInformation BiPerfInf = new BuiltinPerformanceInformation( ent.ResourceID, ent.PerformanceIndexID, ent.MeasurementObject );
			BiPerfInf.ID = (Int32)BuiltinPfmInfRow["BuiltinID"];
			
			return BiPerfInf;
		}

        /// <summary>
        /// Linux counterpart of AddBuiltin; the returned entity's ID is the row's EntityID.
        /// </summary>
        private LinuxPerformanceInformation AddLinux(LinuxPerformanceInformation ent, Int32 cid)
        {
            DataTable LinuxPfmInfTbl = ServiceRegistry.DataBase.LinuxPfmInf.GetTable();
            DataRow LinuxPfmInfRow = LinuxPfmInfTbl.NewRow();

            LinuxPfmInfRow["CounterID"] = cid;
            LinuxPfmInfRow["ResourceID"] = ent.ResourceID;
            LinuxPfmInfRow["PerformanceIndexID"] = ent.PerformanceIndexID;
            LinuxPfmInfRow["MeasurementObject"] = ent.MeasurementObject;

            LinuxPfmInfTbl.Rows.Add(LinuxPfmInfRow);
            ServiceRegistry.DataBase.LinuxPfmInf.Update();

            LinuxPerformanceInformation LinuxPerfInf = new LinuxPerformanceInformation(ent.ResourceID, ent.PerformanceIndexID, ent.MeasurementObject);
            LinuxPerfInf.ID = (Int32)LinuxPfmInfRow["EntityID"];

            return LinuxPerfInf;
        }
        
        /// <summary>
        /// Custom counterpart of AddBuiltin. The category, counter and instance names are stored as
        /// given, and the returned entity's ID is the row's EntityID.
        /// </summary>
        private CustomPerformanceInformation AddCustom( CustomPerformanceInformation ent, Int32 cid )
		{
			DataTable CustomPfmInfTbl = ServiceRegistry.DataBase.CustomPfmInf.GetTable();
			DataRow CustomPfmInfRow = CustomPfmInfTbl.NewRow();
			
			CustomPfmInfRow["CounterID"] = cid;
			CustomPfmInfRow["CategoryName"] = ent.CategoryName;
			CustomPfmInfRow["CounterName"] = ent.CounterName;
			CustomPfmInfRow["InstanceName"] = ent.InstanceName;
			CustomPfmInfRow["ProviderType"] = (Int32)ent.ProviderType;

			CustomPfmInfTbl.Rows.Add( CustomPfmInfRow );
			ServiceRegistry.DataBase.CustomPfmInf.Update();

			CustomPerformanceInformation CuPerfInf = new CustomPerformanceInformation( ent.CategoryName, ent.CounterName, ent.InstanceName, ent.ProviderType );
			CuPerfInf.ID = (Int32)CustomPfmInfRow["EntityID"];
			
			return CuPerfInf;
		}

		/// <summary>
		/// Deletes the parent row by CounterID and each child row by its own entity ID in one
		/// transaction, then drops the object from the cache. On failure the rollback runs and the
		/// exception propagates before the cache is changed, so the object stays listed.
		/// RemoveEntity also empties the object's entity list, so the object SetSetting later
		/// passes to its remove task has no entities left.
		/// </summary>
		private void Remove( PerformanceInformation delInfo )
		{
			try
			{
				String wCategory = String.Empty;
				String wCounter = String.Empty;
				String wInstance = String.Empty;
				String wResource = String.Empty;
				String wPerformanceIndex = String.Empty;
				String wEntityInstance = String.Empty;
				String wProviderType = String.Empty;
				GetDebugParameters( delInfo, ref wCategory, ref wCounter, ref wInstance, ref wResource, ref wPerformanceIndex, ref wEntityInstance, ref wProviderType );

				ServiceRegistry.Service.WriteTrace( 
					  "SvPerformanceSetting.Remove" + Environment.NewLine
					+ "Title                   : {0}" + Environment.NewLine
					+ "Type                    : {1}" + Environment.NewLine
					+ "Category                : {2}" + Environment.NewLine
					+ "Counter                 : {3}" + Environment.NewLine
					+ "Instance                : {4}" + Environment.NewLine
					+ "Resource                : {5}" + Environment.NewLine
					+ "PerformanceIndex        : {6}" + Environment.NewLine
					+ "Instance                : {7}" + Environment.NewLine
					+ "ProviderType            : {8}"
				, true, System.Diagnostics.TraceLevel.Info,
				delInfo.Title, delInfo.Type.ToString(), wCategory, wCounter, wInstance, wResource, wPerformanceIndex, wEntityInstance, wProviderType);

				try
				{
					BeginTransaction();
					
					// Delete takes a filter expression; this one matches the parent row whose
					// CounterID equals the setting's ID.
					ServiceRegistry.DataBase.PfmInf.Delete( "CounterID=" + delInfo.ID.ToString() );

					RemoveEntity( delInfo );
				}
				catch
				{
					RollbackTransaction();
					throw;
				}
				finally
				{
					EndTransaction();
				}

				_PerformanceInformations.Remove( delInfo );
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace( "SvPerformanceSetting.Remove", false );
			}
			
			return;
		}

		/// <summary>
		/// Deletes each entity's child row, by BuiltinID for built-in entities and by EntityID for
		/// custom and Linux ones, then removes every entity from pfminf, including types the switch
		/// does not delete. The entities are gathered in DeleteList and removed after the loop
		/// because changing Entities while foreach walks it would break the enumeration.
		/// </summary>
		private void RemoveEntity( PerformanceInformation pfminf )
		{
			ArrayList DeleteList = new ArrayList();
			foreach( PerformanceInformationEntity Entity in pfminf.Entities )
			{
				switch( Entity.Type )
				{
					case PerformanceInformationEntityType.Built_in:
						ServiceRegistry.DataBase.BuiltinPfmInf.Delete( "BuiltinID=" + Entity.ID.ToString() );
						break;
					case PerformanceInformationEntityType.Custom:
						ServiceRegistry.DataBase.CustomPfmInf.Delete("EntityID=" + Entity.ID.ToString());
						break;
					case PerformanceInformationEntityType.Linux:
                        ServiceRegistry.DataBase.LinuxPfmInf.Delete("EntityID=" + Entity.ID.ToString());
						break;
				}
				
				DeleteList.Add( Entity );
			}
			
			foreach( PerformanceInformationEntity Entity in DeleteList )
			{
				pfminf.Remove( Entity );
			}
		}
		
		/// <summary>
		/// Rewrites one cached setting (chinf) to match a client version (pfminf) with the same ID.
		/// The parent row keeps its CounterID and receives the new Title, DefinitionFlag and
		/// Description. Every child row listed on the working copy is deleted and new rows are
		/// written from pfminf's entities, so entity IDs change even when the entities themselves
		/// are unchanged.
		/// </summary>
		private void Change( PerformanceInformation chinf, PerformanceInformation pfminf )
		{
			try
			{
				String wCH_Category = String.Empty;
				String wCH_Counter = String.Empty;
				String wCH_Instance = String.Empty;
				String wCH_Resource = String.Empty;
				String wCH_PerformanceIndex = String.Empty;
				String wCH_EntityInstance = String.Empty;
				String wCH_ProviderType = String.Empty;

				String wPF_Category = String.Empty;
				String wPF_Counter = String.Empty;
				String wPF_Instance = String.Empty;
				String wPF_Resource = String.Empty;
				String wPF_PerformanceIndex = String.Empty;
				String wPF_EntityInstance = String.Empty;
				String wPF_ProviderType = String.Empty;
				GetDebugParameters( chinf, ref wCH_Category, ref wCH_Counter, ref wCH_Instance, ref wCH_Resource, ref wCH_PerformanceIndex, ref wCH_EntityInstance, ref wCH_ProviderType );
				GetDebugParameters( pfminf, ref wPF_Category, ref wPF_Counter, ref wPF_Instance, ref wPF_Resource, ref wPF_PerformanceIndex, ref wPF_EntityInstance, ref wPF_ProviderType );

				// Each placeholder shows a single value when old and new agree, and "old ==> new"
				// otherwise. For example, a title changed from CPU to CPU Total is logged as CPU
				// ==> CPU Total.
				ServiceRegistry.Service.WriteTrace( 
					  "SvPerformanceSetting.Change" + Environment.NewLine
					+ "Title                   : {0}" + Environment.NewLine
					+ "Type                    : {1}" + Environment.NewLine
					+ "Category                : {2}" + Environment.NewLine
					+ "Counter                 : {3}" + Environment.NewLine
					+ "Instance                : {4}" + Environment.NewLine
					+ "Resource                : {5}" + Environment.NewLine
					+ "PerformanceIndex        : {6}" + Environment.NewLine
					+ "Instance                : {7}" + Environment.NewLine
					+ "ProviderType            : {8}"
				, true, System.Diagnostics.TraceLevel.Info,
				pfminf.Title == chinf.Title ? chinf.Title : chinf.Title + " ==> " + pfminf.Title, 
				pfminf.Type.ToString() == chinf.Type.ToString() ? chinf.Type.ToString() : chinf.Type.ToString() + " ==> " + pfminf.Type.ToString(), 
				wPF_Category == wCH_Category ? wCH_Category : wCH_Category + " ==> " + wPF_Category, 
				wPF_Counter == wCH_Counter ? wCH_Counter : wCH_Counter + " ==> " + wPF_Counter, 
				wPF_Instance == wCH_Instance ? wCH_Instance : wCH_Instance + " ==> " + wPF_Instance, 
				wPF_Resource == wCH_Resource ? wCH_Resource : wCH_Resource + " ==> " + wPF_Resource, 
				wPF_PerformanceIndex  == wCH_PerformanceIndex ? wCH_PerformanceIndex : wCH_PerformanceIndex + " ==> " + wPF_PerformanceIndex, 
				wPF_EntityInstance == wCH_EntityInstance ? wCH_EntityInstance : wCH_EntityInstance + " ==> " + wPF_EntityInstance, 
				wPF_ProviderType == wCH_ProviderType ? wCH_ProviderType : wCH_ProviderType + " ==> " + wPF_ProviderType);

				// New values are assembled on this copy and applied to chinf with Set only after
				// the transaction block has completed without an exception.
				PerformanceInformation wPerformanceInformation = chinf.Copy();
				
				try
				{
					BeginTransaction();

					DataTable PfmInfTbl = ServiceRegistry.DataBase.PfmInf.GetTable();
					// Select(...)[0] throws when no parent row has this CounterID; the catch below
					// then rolls back and rethrows.
					DataRow PfmInfRow = PfmInfTbl.Select( "CounterID = " + chinf.ID.ToString() )[0];
					PfmInfRow["Title"] = pfminf.Title;
					PfmInfRow["DefinitionFlag"] = pfminf.Type;
					PfmInfRow["Description"] = pfminf.Description;
					ServiceRegistry.DataBase.PfmInf.Update();

					wPerformanceInformation.ID = chinf.ID;
					wPerformanceInformation.Title = pfminf.Title;
					wPerformanceInformation.Type = pfminf.Type;
					wPerformanceInformation.Description = pfminf.Description;
					wPerformanceInformation.IsError = false;

					// The old child rows are deleted before pfminf's entities are inserted,
					// leaving only the new entities under this CounterID.
					RemoveEntity( wPerformanceInformation );
					AddEntity( wPerformanceInformation, pfminf );
				}
				catch
				{
					RollbackTransaction();
					throw;
				}
				finally
				{
					EndTransaction();
				}

				chinf.Set( wPerformanceInformation );
				chinf.UpdateTime();
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace( "SvPerformanceSetting.Change", false );
			}
		}

		/// <summary>
		/// Asks the provider that matches providerType for the counters of the server with ID
		/// serverID. Windows access uses the server's own converted access name, its account and
		/// the category filter. ESX access goes through the VM's host, found by its host
		/// identifier, and uses the host's address and account plus the VM's UUID. VIM access uses
		/// the server's own account with an empty Guid, and any other provider type returns an
		/// empty list.
		/// </summary>
		public List<PerfCounterInformation> GetPerformanceCounter( Int32 serverID, ProviderType providerType, String categoryName )
		{
			// Looked up before the try because the catch builds its message from svserver.Name.
			SvServerNode svserver = ServiceRegistry.Resources.SvServerNode(serverID);

			try
			{
				ServiceRegistry.Service.WriteTrace( "SvPerformanceSetting.GetPerformanceCounter [ID:{0} Provider:{1} Category:{2}]", true, System.Diagnostics.TraceLevel.Verbose, serverID, providerType.ToString(), (categoryName == null) ? "" : categoryName );

				switch( providerType )
				{
					case ProviderType.Win_Access_Provider:
						return svserver.WinAccessProvider.GetCounter( svserver.WinAccessProvider.ConvertAccessName(svserver.AccessName), svserver.Account.UserName, svserver.Account.Password, categoryName );
					case ProviderType.ESX_Access_Provider:
						{
							SvServerNode vserver = ServiceRegistry.Resources.FindVMServer( svserver.VMManagerDetail.VMServerHostIdentifier );
							// A VM whose host is not registered fails here, and the catch below
							// wraps this message as well.
							if( vserver == null )
							{
								throw new Exception( String.Format( RmServer.ErrHostServerNotExist, svserver.Name ) );
							}
							return vserver.EsxAccessProvider.GetCounter( vserver.AccessName, vserver.Account.UserName, vserver.Account.Password, svserver.VMUUID );
						}
					case ProviderType.VIM_Access_Provider:
						return svserver.EsxAccessProvider.GetCounter( svserver.AccessName, svserver.Account.UserName, svserver.Account.Password, Guid.Empty );
				}
				return new List<PerfCounterInformation>();
			}
			catch( Exception e )
			{
				// The original exception type is lost; callers receive a plain Exception whose
				// text names the server and includes the original message.
				String message = String.Format( RmServer.ErrCannotGetCounterInformation, svserver.Name ) + Environment.NewLine + RmServer.Detail + ":" + Environment.NewLine + e.Message;
				ServiceRegistry.Service.WriteLine( System.Diagnostics.TraceLevel.Error, RmServer.LoggingErrorMessageFormatString, "SvPerformanceSetting.GetPerformanceCounter", message );
				throw new Exception( message );
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace( "SvPerformanceSetting.GetPerformanceCounter [ID:{0} Provider:{1} Category:{2}]", false, System.Diagnostics.TraceLevel.Verbose, serverID, providerType.ToString(), (categoryName == null) ? "" : categoryName );
			}
		}

		/// <summary>
		/// Builds a ClientPerformanceSetting from a Copy() of each cached object, taken under the
		/// lock, and returns it as Object; SetSetting casts its argument back to this type.
		/// </summary>
		public Object GetSetting()
		{
			try
			{
				ServiceRegistry.Service.WriteTrace( "SvPerformanceSetting.GetSetting", true );

				ClientPerformanceSetting CliPerSet;
				lock( this )
				{
					CliPerSet = new ClientPerformanceSetting();
					foreach( PerformanceInformation PerfInf in _PerformanceInformations )
					{
						CliPerSet.Add( PerfInf.Copy() );
					}
				}
				return CliPerSet;
			}
			catch( Exception e )
			{
				ServiceRegistry.Service.WriteLine( System.Diagnostics.TraceLevel.Error, RmServer.LoggingErrorMessageFormatString, "SvPerformanceSetting.GetSetting", e.Message );
				throw;
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("SvPerformanceSetting.GetSetting", false);
			}
		}

		/// <summary>
		/// Marks the setting with this ID as failed and queues a TFSetError task for it. An unknown
		/// ID is not treated as an error: Find's exception is swallowed here, after Find has logged
		/// it, and the method returns. RefreshAllStatus and the task are issued after the lock has
		/// been released.
		/// </summary>
		public void SetError( Int32 id )
		{
			try
			{
				ServiceRegistry.Service.WriteTrace( "SvPerformanceSetting.SetError [ID:{0}]", true, System.Diagnostics.TraceLevel.Info, id );

				PerformanceInformation PerfInf = null;
				lock( this )
				{
					try
					{
						PerfInf = Find( id );
					}
					catch
					{}
					if( PerfInf != null )
					{
						PerfInf.IsError = true;
					}
					else
					{
						return;
					}
				}

				ServiceRegistry.Resources.RefreshAllStatus();
				ServiceRegistry.TaskManager.Add( new TFSetError( PerfInf ) );
			}
			catch( Exception e )
			{
				ServiceRegistry.Service.WriteLine( System.Diagnostics.TraceLevel.Error, RmServer.LoggingErrorMessageFormatString, "SvPerformanceSetting.SetError", e.Message );
				throw;
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("SvPerformanceSetting.SetError", false);
			}
		}


		/// <summary>
		/// Summarises the error flags across all settings. It returns Error when every setting is
		/// flagged, Warning when only some are, and None when none are or the list is empty.
		/// Example: three settings with one flagged give Warning, and three flagged give Error.
		/// </summary>
		public PfmInfStatus GetError()
		{
			Int32 count = 0;
			PerformanceInformation[] infs = ServiceRegistry.PerformanceSetting.PerformanceInformations;

			foreach( PerformanceInformation inf in infs )
			{
				if( inf.IsError == true )
				{
					count = count + 1;
				}
			}

			// count > 0 keeps an empty list, where 0 == infs.Length, from being reported as Error.
			if( count > 0 && count == infs.Length )
			{
				return PfmInfStatus.Error;
			}
			else if( count > 0 )
			{
				return PfmInfStatus.Warning;
			}

			return PfmInfStatus.None;
		}

		/// <summary>
		/// Replaces the server's settings with those in a client's ClientPerformanceSetting. The
		/// two lists are matched by ID. Server items with no client match are removed, client items
		/// with no server match are added under newly generated IDs, and matched pairs whose Check
		/// returns false are changed. Example: with server IDs {1, 2, 3} and client IDs {2, 3, 9},
		/// 1 is removed, 9 is inserted under a new CounterID, and 2 and 3 are changed only if Check
		/// finds a difference.
		/// </summary>
		public void SetSetting( Object setting_arg )
		{
			try
			{
				ServiceRegistry.Service.WriteTrace( "SvPerformanceSetting.SetSetting", true );
				
				// Throws InvalidCastException when the argument is not a ClientPerformanceSetting.
				ClientPerformanceSetting ClientSetting = (ClientPerformanceSetting)setting_arg;

				ArrayList ChangePfmInfList = new ArrayList();
				ArrayList ChangePfmInfCopyList = new ArrayList();
				ArrayList RemovePfmInfList = new ArrayList();
				ArrayList AddPfmInfList = new ArrayList();
				// RemovePfmInfCopyList starts with every server item and AddPfmInfList with every
				// client item; each match strikes the pair from both, leaving only unmatched
				// items.
				ArrayList RemovePfmInfCopyList = new ArrayList();
				
				lock( this )
				{
					foreach( PerformanceInformation inf in _PerformanceInformations )
					{
						RemovePfmInfCopyList.Add( inf );
					}

					foreach( PerformanceInformation inf in ClientSetting.PerformanceInformations )
					{
						AddPfmInfList.Add( inf );
					}
					
					foreach( PerformanceInformation SvInf in _PerformanceInformations )
					{
						foreach( PerformanceInformation CliInf in ClientSetting.PerformanceInformations )
						{
							if( SvInf.ID == CliInf.ID )
							{
								RemovePfmInfCopyList.Remove( SvInf );
								AddPfmInfList.Remove( CliInf );

								// ChangePfmInfList and ChangePfmInfCopyList grow together, so
								// index i pairs a server object with its client version.
								if( SvInf.Check( CliInf ) == false )
								{
									ChangePfmInfList.Add( SvInf );
									ChangePfmInfCopyList.Add( CliInf );
								}
								
								// Stops at the first client item with this ID, so a second client
								// item with the same ID stays in AddPfmInfList and is added as a
								// new setting.
								break;
							}
						}
					}
					
					// Changes run before removals and additions, all under the lock, so
					// lock-taking readers such as GetSetting see the list only before or after the
					// whole update. Each call commits its own transaction, so an exception stops
					// the remaining steps while earlier ones stay applied.
					for( Int32 i=0; i<ChangePfmInfList.Count; i++ )
					{
						this.Change( (PerformanceInformation)ChangePfmInfList[i], (PerformanceInformation)ChangePfmInfCopyList[i] );
					}

					foreach( PerformanceInformation wPerformanceInformation in RemovePfmInfCopyList )
					{
						this.Remove( wPerformanceInformation );
					}

					foreach( PerformanceInformation wPerformanceInformation in AddPfmInfList )
					{
						RemovePfmInfList.Add( this.Add( wPerformanceInformation ) );
					}
				}
				
				// Refreshing status and queueing tasks happen after the lock has been released.
				ServiceRegistry.Resources.RefreshAllStatus();

				foreach( PerformanceInformation wPerformanceInformation in ChangePfmInfList )
				{
					ServiceRegistry.TaskManager.Add( new TFPerformanceInformationChange( wPerformanceInformation ) );
				}

				foreach( PerformanceInformation wPerformanceInformation in RemovePfmInfCopyList )
				{
					ServiceRegistry.TaskManager.Add( new TFPerformanceInformationRemove( wPerformanceInformation ) );
				}
				// Passing true makes the factory emit a resources-changed client notice as well.
				TFPerformanceSettingChange wTFPerformanceSettingChange = new TFPerformanceSettingChange(true);
				ServiceRegistry.TaskManager.Add( wTFPerformanceSettingChange );
				
				ServiceRegistry.Service.Notify( 56, null );
			}
			catch( Exception e )
			{
				ServiceRegistry.Service.WriteLine( System.Diagnostics.TraceLevel.Error, RmServer.LoggingErrorMessageFormatString, "SvPerformanceSetting.SetSetting", e.Message );
				throw;
			}
			finally
			{
				// Runs in finally, so the resulting list is written to the verbose log even when
				// an exception is propagating.
				WriteData();
				ServiceRegistry.Service.WriteTrace( "SvPerformanceSetting.SetSetting", false );
			}
		}

		/// <summary>
		/// Static dump of each setting's DebugString at Verbose level between separator lines; it
		/// reads the list through ServiceRegistry.PerformanceSetting rather than through an
		/// instance.
		/// </summary>
		public static void WriteData()
		{
			if( ServiceRegistry.PerformanceSetting.PerformanceInformations != null )
			{
				ServiceRegistry.Service.WriteLine( System.Diagnostics.TraceLevel.Verbose, "-----PerformanceInformations" );
				foreach( PerformanceInformation PfmInf in ServiceRegistry.PerformanceSetting.PerformanceInformations )
				{
					ServiceRegistry.Service.WriteLine( System.Diagnostics.TraceLevel.Verbose, PfmInf.DebugString() );
				}
				ServiceRegistry.Service.WriteLine( System.Diagnostics.TraceLevel.Verbose, "-----" );
			}
		}

		/// <summary>
		/// Fills the ref strings with readable details of pfminf's entities for trace messages. The
		/// branch is chosen by the setting's Type; for a Custom setting, each entity's own type
		/// decides between the custom names and the Linux lookup. Entities are visited in order and
		/// each later matching entity overwrites earlier values, so the trace shows the last one.
		/// Strings that no entity or lookup entry fills keep the caller's empty value.
		/// </summary>
		private void GetDebugParameters( PerformanceInformation pfminf, ref String wCategory, ref String wCounter, ref String wInstance, ref String resource, ref String performanceIndex, ref String instance, ref String providerType )
		{
			foreach( PerformanceInformationEntity wEnt in pfminf.Entities )
			{
				switch( pfminf.Type )
				{
					case PerformanceInformationSettingType.Built_in:
						{
							BuiltinPerformanceInformation BuPfmInf = (BuiltinPerformanceInformation)wEnt;
							// Names come from the built-in data entry whose PerformanceIndex ID
							// equals the entity's. The search stops at the first match, and a miss
							// leaves resource, index and instance unchanged.
							foreach( BuiltinPerformanceInformationData data in ServiceRegistry.BuiltinPfmData.BuiltinDatas )
							{
								if( BuPfmInf.PerformanceIndexID == data.PerformanceIndex.ID )
								{
									resource = data.Resource.Name;
									performanceIndex = data.PerformanceIndex.Name;
									instance = BuPfmInf.MeasurementObject;
									break;
								}
							}
						}
						break;
					case PerformanceInformationSettingType.Custom:
						{
							if( wEnt.Type == PerformanceInformationEntityType.Custom )
							{
								CustomPerformanceInformation CusInf = (CustomPerformanceInformation)wEnt;
								wCategory = CusInf.CategoryName;
								wCounter = CusInf.CounterName;
								wInstance = CusInf.InstanceName;
								providerType = CusInf.ProviderType.ToString();
							}
                            else if (wEnt.Type == PerformanceInformationEntityType.Linux)
                            {
                                LinuxPerformanceInformation LinPfmInf = (LinuxPerformanceInformation)wEnt;
                                // Linux entities are resolved in the same way against the Linux
                                // data list, and the search stops at the first matching
                                // PerformanceIndex ID.
                                foreach (LinuxPerformanceInformationData data in ServiceRegistry.LinuxPfmData.LinuxDatas)
                                {
                                    if (LinPfmInf.PerformanceIndexID == data.PerformanceIndex.ID)
                                    {
                                        resource = data.Resource.Name;
                                        performanceIndex = data.PerformanceIndex.Name;
                                        instance = LinPfmInf.MeasurementObject;
                                        break;
                                    }
                                }
                            }
							break;
						}
				}
			}
		}
	}
}
