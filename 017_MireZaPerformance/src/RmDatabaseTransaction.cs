/*
 * Applies one transaction step to several table adapters in array order, skipping null entries and
 * doing nothing when the array itself is null. Each adapter handles its own transaction, and the
 * class holds nothing beyond the stored array.
 */
namespace MireZa.Performance
{
	/// <summary>
	/// DB処理をトランザクション的に扱うためのクラスです。
	/// </summary>
	/// <remarks>
	/// このクラスを使用すれば、複数の DatabaseAdapter クラスに対して一括操作
	/// が可能になります。
	/// </remarks>
	public class RmDatabaseTransaction
	{
		private DataBaseTableAdapter[] _adapters;

		/// <summary>
		/// RmDatabaseTransactionのコンストラクタ。
		/// </summary>
		/// <param name="adapters">DatabaseAdapterの配列</param>
		public RmDatabaseTransaction(params DataBaseTableAdapter[] adapters)
		{
			// The array is kept as passed, not copied, so later changes to it by the caller are
			// seen here.
			_adapters = adapters;
		}

		/// <summary>
		/// トランザクションを開始します。
		/// </summary>
		public void BeginTransaction()
		{
			// Passing null explicitly to the params argument leaves the array null rather than
			// empty.
			if (_adapters == null)
			{
				return;
			}

			foreach (DataBaseTableAdapter adapter in _adapters)
			{
				if (adapter != null)
				{
					adapter.BeginTransaction();
				}
			}
		}

		/// <summary>
		/// トランザクションをコミットします。
		/// </summary>
		public void CommitTransaction()
		{
			if (_adapters == null)
			{
				return;
			}

			foreach (DataBaseTableAdapter adapter in _adapters)
			{
				if (adapter != null)
				{
					// An exception from one adapter ends the loop, so later adapters are not
					// committed.
					adapter.CommitTransaction();
				}
			}
		}

		/// <summary>
		/// トランザクション処理をリセットします。
		/// </summary>
		public void RollbackTransaction()
		{
			if (_adapters == null)
			{
				return;
			}

			foreach (DataBaseTableAdapter adapter in _adapters)
			{
				if (adapter != null)
				{
					adapter.RollbackTransaction();
				}
			}
		}
	}
}
