namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// How a threshold's notice (or its release) is passed to the management server (PVM): the
	/// notice type and its number. The PVM event ID that stands for it (RM_Threshold.NoticeToPVMID,
	/// the hexadecimal event IDs of PVM's thresholds) holds the type in its high byte and the number
	/// in the rest; 0 is "not defined".
	/// </summary>
	[Serializable]
	public class NoticeDivision
	{
		public int Num;
		public NoticeType NoticeType;

		public NoticeDivision(int num, NoticeType noticeType)
		{
			Num = num;
			NoticeType = noticeType;
		}

		public NoticeDivision Copy()
		{
			return (NoticeDivision)this.MemberwiseClone();
		}

		public static NoticeDivision ConvertToNoticeDivision(uint id)
		{
			if (id == 0)
				return new NoticeDivision(0, NoticeType.NotDefined);
			return new NoticeDivision((int)(id & 0xFFFFFF), (NoticeType)(id >> 24));
		}

		public static uint ConvertToPVMID(NoticeDivision div, PerformanceInformation perfInfo)
		{
			if (div == null || div.NoticeType == NoticeType.NotDefined)
				return 0;
			return ((uint)div.NoticeType << 24) | ((uint)div.Num & 0xFFFFFF);
		}

		/// <summary>
		/// The event category that a notice to PVM names: the notice type and number, and the
		/// indicator's title.
		/// </summary>
		public static string ConvertToEventCategoryMsg(NoticeDivision div, PerformanceInformation perfInfo)
		{
			string category = div == null ? NoticeType.NotDefined.ToString() : string.Format("{0} {1}", div.NoticeType, div.Num);
			return perfInfo == null ? category : category + " " + perfInfo.Title;
		}
	}
}
