/*
 * Keeps the client-side performance-collection settings: a gathering interval plus a list of
 * PerformanceInformation entries, synchronized with the management server. Init fetches the
 * server's setting and merges it in with Set. SetSetting sends a setting to the server unless
 * Check finds it equal to this one. Add and SetInformation lock the instance and reject an entry
 * whose title or content duplicates another. Set and Check pair entries by ID, and
 * BeforeOtherSetInit rewrites this instance's IDs from same-titled entries of another setting.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using System.Collections.Generic;

namespace MireZa.Performance
{
	/// <summary>
	/// クライアント性能情報設定用の例外クラス
	/// </summary>
	public class ClientPerformanceSettingException : Exception
	{
		public ClientPerformanceSettingException(string message) : base (message)
		{
		}
	}
	/// <summary>
	/// クライアント性能情報設定用クラス
	/// </summary>

	[Serializable]
	public class ClientPerformanceSetting
	{
		/// <summary>
		/// 性能情報リスト
		/// </summary>
		public ArrayList _PerformanceInformations;
		/// <summary>
		/// 性能情報収集間隔
		/// </summary>
		TimeSpan _GatheringTimeSpan;
		/// <summary>
		/// 性能情報収集間隔
		/// </summary>
		public TimeSpan GatheringTimeSpan
		{
			get{ return _GatheringTimeSpan; }

			set
			{
                lock (this)
                {
                    // The value goes through RmTime.CheckTimeSpan, given
                    // RmClient.ErrIllegalGatherSpan, before it is stored.
                    RmTime.CheckTimeSpan(value, RmClient.ErrIllegalGatherSpan);
                    _GatheringTimeSpan = value;
                }
			}
		}

		/// <summary>
		/// Not serialized, so a deserialized instance has no manager; GetCounterList, ToString,
		/// Init and SetSetting dereference it.
		/// </summary>
		[NonSerialized]
		public ManagementServerManager ManagementServerManager;

        /// <summary>
        /// 性能情報を取得する
        /// </summary>
        public List<PerfCounterInformation> GetCounterList(int serverID, ProviderType providerType, string categoryName)
        {
            // Each call asks the server through the remote service; nothing is cached here.
            return this.ManagementServerManager.RemoteService.GetPerformanceSetting().GetPerformanceCounter(serverID, providerType, categoryName);
        }

		/// <summary>
		/// 文字列を作る
		/// </summary>
		/// <returns>文字列</returns>
		public override string ToString()
		{
			return ManagementServerManager.Server;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="manager">管理サーバ</param>
		public ClientPerformanceSetting(ManagementServerManager manager)
		{
			this._PerformanceInformations = new ArrayList();
			this.ManagementServerManager = manager;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ClientPerformanceSetting()
		{
			this._PerformanceInformations = new ArrayList();
			this.ManagementServerManager = null;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init()
		{
			try
			{
				PerformanceSettingInterface manager
					= ManagementServerManager.RemoteService.GetPerformanceSetting();
				
				// The server's setting is merged with Set, so existing entries with matching IDs
				// are updated in place rather than replaced.
				this.Set((ClientPerformanceSetting)(object)manager.GetSetting());
			}
			catch(Exception err)
			{
				// The failure is reported to the manager and then rethrown with its original
				// stack.
				ManagementServerManager.ErrorConnect(err, true);
				throw ;
			}
		}

		/// <summary>
		/// 性能情報を探す
		/// </summary>
		/// <param name="id">シリアル</param>
		/// <returns>性能情報</returns>
		public PerformanceInformation Find(int id)
		{
			lock(this)
			{
				// Returns the first entry with the ID; a missing ID throws instead of returning
				// null.
				foreach(PerformanceInformation clpfminf in this._PerformanceInformations)
					if(clpfminf.ID == id)
						return clpfminf;
				throw(new ClientPerformanceSettingException(RmClient.ErrNotExistPfmInf));
			}
		}

		/// <summary>
		/// 性能情報を探す
		/// </summary>
		/// <param name="title">タイトル</param>
		/// <returns>性能情報</returns>
		public PerformanceInformation Find(string title)
		{
			lock(this)
			{
				foreach(PerformanceInformation clpfminf in this._PerformanceInformations)
					if(clpfminf.Title == title)
						return clpfminf;
				throw(new ClientPerformanceSettingException(RmClient.ErrNotExistPfmInf));
			}
		}

		/// <summary>
		/// 性能情報を追加する
		/// </summary>
		/// <param name="clpfminf">性能情報</param>
		public void	Add(PerformanceInformation clpfminf)
		{
			lock(this)
			{
				// The title check runs first, so an entry duplicating both title and content
				// reports the title error; nothing is added when either check throws.
				if(IsThereSameTitle(clpfminf))
					throw(new ClientPerformanceSettingException(RmClient.ErrExistSamePfmTitle));

				if(IsThereSamePfmInf(clpfminf))
					throw(new ClientPerformanceSettingException(RmClient.ErrExistSamePfmInf));
				
				this._PerformanceInformations.Add(clpfminf);
			}
		}

		/// <summary>
		/// 性能情報を設定する
		/// </summary>
		/// <param name="oldinf">もとの性能情報</param>
		/// <param name="newinf">新しい性能情報</param>
		public void SetInformation(PerformanceInformation oldinf, PerformanceInformation newinf)
		{
			lock(this)
			{
				// The entry being edited is skipped, so keeping its own title is allowed. The list
				// itself is not changed: oldinf is updated in place, so every holder of that
				// object sees the new values.
				foreach(PerformanceInformation clpfminf in this._PerformanceInformations)
				{
					if(clpfminf != oldinf)
					{
						if(clpfminf.Title == newinf.Title)
							throw(new ClientPerformanceSettingException(RmClient.ErrExistSamePfmTitle));

						if(clpfminf.IsSamePfmInf(newinf))
							throw(new ClientPerformanceSettingException(RmClient.ErrExistSamePfmInf));
					}
				}
				oldinf.Set(newinf);
			}
		}

		/// <summary>
		/// 性能情報を消去する
		/// </summary>
		/// <param name="clpfminf">性能情報</param>
		public void Remove(PerformanceInformation clpfminf)
		{
			lock(this)
			{
				// ArrayList.Remove does nothing when the entry is absent.
				this._PerformanceInformations.Remove(clpfminf);
			}
		}

		/// <summary>
		/// 設定を行う
		/// </summary>
		/// <param name="setting">設定用インスタンス</param>
		public void SetSetting(ClientPerformanceSetting setting)
		{
			// Check returns true for equal settings, so an unchanged setting makes no server call.
			if ( this.Check(setting) )
			{
				return;
			}
				
			try
			{
				PerformanceSettingInterface perfSetting = 
					ManagementServerManager.RemoteService.GetPerformanceSetting();
				
				// Only the argument is sent; this instance's fields are not modified here.
				perfSetting.SetSetting(setting);
			}
			catch(Exception err)
			{
				this.ManagementServerManager.ErrorConnect(err, true);
				throw;
			}
		}
		/// <summary>
		/// 性能情報を得る
		/// </summary>
		public PerformanceInformation[] PerformanceInformations
		{
			get
			{
				lock(this)
				{
					// A new array filled under the lock gives callers a snapshot they can iterate
					// while the list changes; the entries themselves are shared.
					PerformanceInformation[] infs = new PerformanceInformation[this._PerformanceInformations.Count];
					for(int i = 0; i < this._PerformanceInformations.Count; i++)
						infs[i] = (PerformanceInformation)this._PerformanceInformations[i];
					return infs;
				}
			}
		}

		/// <summary>
		/// 比較する
		/// </summary>
		/// <param name="wk">比較対象</param>
		/// <returns>オブジェクトが等しいかどうか</returns>
		public bool Check(ClientPerformanceSetting wk)
		{
			// The other instance's snapshot is taken, under its own lock, before this lock is
			// taken, so both instances are never locked at once.
			PerformanceInformation[] perfInfs = wk.PerformanceInformations;
			lock(this)
			{
				if(this._GatheringTimeSpan != wk._GatheringTimeSpan)
					return false;

				ArrayList infs = new ArrayList();
				ArrayList workinfs = new ArrayList();

				foreach(PerformanceInformation thisinf in this._PerformanceInformations)
					infs.Add(thisinf);

				foreach(PerformanceInformation workinf in perfInfs)
					workinfs.Add(workinf);

				// Each ID match pairs two entries and removes both from the leftover lists; the
				// first pair that fails its Check returns false. Leftovers mean an ID present on
				// one side only. Example: IDs {1,2} against {1,3} leave 2 and 3 unpaired, so the
				// result is false.
				foreach(PerformanceInformation thisinf in this._PerformanceInformations)
				{
					foreach(PerformanceInformation workinf in perfInfs)
					{
						if(thisinf.ID == workinf.ID)
						{
							infs.Remove(thisinf);
							workinfs.Remove(workinf);
							if(thisinf.Check(workinf) == false)
								return false;
							break;
						}
					}
				}

				if(infs.Count > 0 || workinfs.Count > 0)
					return false;

				return true;
			}
		}
		/// <summary>
		/// 同名のタイトルがあるかどうかを見る
		/// </summary>
		public bool IsThereSameTitle(PerformanceInformation check)
		{
			lock(this)
			{
				foreach(PerformanceInformation clpfminf in this._PerformanceInformations)
				{
					if(clpfminf.Title == check.Title)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// 同じ性能情報があるかどうかを見る
		/// </summary>
		public bool IsThereSamePfmInf(PerformanceInformation check)
		{
			lock(this)
			{
				foreach(PerformanceInformation clpfminf in this._PerformanceInformations)
				{
					if(clpfminf.IsSamePfmInf(check))
					{
						return true;
					}
				}
				return false;
			}
		}


		/// <summary>
		/// リソース設定のコピーを作る
		/// </summary>
		public ClientPerformanceSetting Copy()
		{	
			lock(this)
			{
				ClientPerformanceSetting clpfmsc = new ClientPerformanceSetting();
				clpfmsc._GatheringTimeSpan = this._GatheringTimeSpan;
				clpfmsc.ManagementServerManager = this.ManagementServerManager;
				
				// Entries go through Add, so the copy runs the same title and content duplicate
				// checks.
				foreach(PerformanceInformation clpfminf in this._PerformanceInformations)
					clpfmsc.Add(clpfminf.Copy());
		
				return clpfmsc;
			}
		}

		/// <summary>
		/// 設定を行う
		/// </summary>
		/// <param name="wk">クライアント性能情報設定クラスのインスタンス</param>
		public void Set(ClientPerformanceSetting wk)
		{
			// Entries with a matching ID are updated in place, entries found only here are
			// removed, and entries found only in wk are appended as the same objects, not copies.
			// No duplicate checks run. Example: here {1,2}, wk {1,3}: entry 1 takes wk's values, 2
			// is removed, wk's 3 is appended.
			PerformanceInformation[] perfInfs = wk.PerformanceInformations;
			lock(this)
			{
				this._GatheringTimeSpan = wk._GatheringTimeSpan;
				ArrayList adds = new ArrayList();
				ArrayList deletes = new ArrayList();

				foreach(PerformanceInformation thisinf in this._PerformanceInformations)
				{
					deletes.Add(thisinf);
				}
					
				foreach(PerformanceInformation workinf in perfInfs)
				{
					adds.Add(workinf);
				}

				foreach(PerformanceInformation thisinf in this._PerformanceInformations)
				{					
					foreach(PerformanceInformation workinf in perfInfs)
					{
						if(thisinf.ID == workinf.ID)
						{
                            deletes.Remove(thisinf);
							adds.Remove(workinf);						
							thisinf.Set(workinf);
							break;
						}
					}
				}

				// Deletion waits until the pairing loops end, because they enumerate the list
				// being changed.
				foreach(PerformanceInformation delinf in deletes)
				{
					this._PerformanceInformations.Remove(delinf);
				}

				foreach(PerformanceInformation addinf in adds)
				{
					this._PerformanceInformations.Add(addinf);
				}
			}
		}

		/// <summary>
		/// 他の設定を読み込む前の初期化を行う
		/// </summary>
		public void BeforeOtherSetInit(ClientPerformanceSetting wk)
		{
			PerformanceInformation[] perfInfs = wk.PerformanceInformations;
			lock(this)
			{
				foreach(PerformanceInformation thisinf in this._PerformanceInformations)
				{
					// The ID is cleared first, so an entry with no same-titled counterpart ends
					// with ID 0; the first title match wins.
					thisinf.ID = 0;
					foreach(PerformanceInformation workinf in perfInfs)
					{
						if(thisinf.Title == workinf.Title)
						{
							thisinf.ID = workinf.ID;
							break;
						}
					}
				}
			}
		}
	}
}
