/*
 * Each platform ID equals its manager ID plus 46, for example 34 and 80. The group kinds serg and
 * vmsg share the same values, as do the server kinds sv and vh, so the two kinds within each pair
 * cannot be told apart by ID. Each server ID is the matching group ID plus one. Within each kind a
 * release ID is its notice ID plus 4, and a serious ID is 2 below the matching warning ID.
 */
namespace MireZa.Performance
{
	/// <summary>
	/// Event IDs (EventMessenger's catalogue) of threshold notices and their releases, for server groups (serg,
	/// vmsg) and servers (sv, vh), warning or serious; "manager" is the event itself and "platform" the
	/// notice to the management server.
	/// </summary>
	public static class MessageOutputToEventDivision
	{
		/// <summary>
		/// Group IDs use the even numbers 32 to 38 for events and 78 to 84 for platform notices.
		/// </summary>
		public const int ht_manager_threshold_serg_warn_notice = 34;
		public const int ht_platform_threshold_serg_warn_notice = 80;
		public const int ht_manager_threshold_serg_warn_release = 38;
		public const int ht_platform_threshold_serg_warn_release = 84;
		public const int ht_manager_threshold_serg_serious_notice = 32;
		public const int ht_platform_threshold_serg_serious_notice = 78;
		public const int ht_manager_threshold_serg_serious_release = 36;
		public const int ht_platform_threshold_serg_serious_release = 82;
		public const int ht_manager_threshold_vmsg_warn_notice = 34;
		public const int ht_platform_threshold_vmsg_warn_notice = 80;
		public const int ht_manager_threshold_vmsg_warn_release = 38;
		public const int ht_platform_threshold_vmsg_warn_release = 84;
		public const int ht_manager_threshold_vmsg_serious_notice = 32;
		public const int ht_platform_threshold_vmsg_serious_notice = 78;
		public const int ht_manager_threshold_vmsg_serious_release = 36;
		public const int ht_platform_threshold_vmsg_serious_release = 82;
		/// <summary>
		/// Server IDs use the odd numbers 33 to 39 for events and 79 to 85 for platform notices.
		/// </summary>
		public const int ht_manager_threshold_sv_warn_notice = 35;
		public const int ht_platform_threshold_sv_warn_notice = 81;
		public const int ht_manager_threshold_sv_warn_release = 39;
		public const int ht_platform_threshold_sv_warn_release = 85;
		public const int ht_manager_threshold_sv_serious_notice = 33;
		public const int ht_platform_threshold_sv_serious_notice = 79;
		public const int ht_manager_threshold_sv_serious_release = 37;
		public const int ht_platform_threshold_sv_serious_release = 83;
		public const int ht_manager_threshold_vh_warn_notice = 35;
		public const int ht_platform_threshold_vh_warn_notice = 81;
		public const int ht_manager_threshold_vh_warn_release = 39;
		public const int ht_platform_threshold_vh_warn_release = 85;
		public const int ht_manager_threshold_vh_serious_notice = 33;
		public const int ht_platform_threshold_vh_serious_notice = 79;
		public const int ht_manager_threshold_vh_serious_release = 37;
		public const int ht_platform_threshold_vh_serious_release = 83;
	}
}
