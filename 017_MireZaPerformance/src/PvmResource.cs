namespace MireZa.Performance
{
	/// <summary>
	/// Holds the one link to PVM (the management server) that the resource manager and the
	/// gathering instances share.
	/// </summary>
	public class PvmResource
	{
		private PvmResources _Resources;

		public PvmResources GetPvmResources()
		{
			lock (this)
			{
				if (_Resources == null)
				{
					_Resources = new PvmResources();
					_Resources.Init();
				}
				return _Resources;
			}
		}

		/// <summary>
		/// Connects to PVM again (the service configuration changed).
		/// </summary>
		public void Init()
		{
			GetPvmResources().Init();
		}

		public void End()
		{
			lock (this)
			{
				if (_Resources != null)
				{
					_Resources.End();
					_Resources = null;
				}
			}
		}
	}
}
