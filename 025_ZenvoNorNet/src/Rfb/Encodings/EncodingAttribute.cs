/*
 * Tags an encoding class with its RFB encoding type, whether the factory registers it, and the
 * priority that orders the supported list.
 */
using System;

namespace ZenvoNor.Net.Rfb.Encodings {
	/// <summary>
	/// エンコーディングの属性
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	internal class EncodingAttribute : Attribute {
		public RfbEncodeType EncodeType {
			get;
			private set;
		}
		public Boolean Enable {
			get;
			set;
		}
		public int Priority {
			get;
			set;
		}

		/// <summary>
		/// 指定したクラスに付与された属性を取得する。
		/// @param t 属性を取得するクラス。
		/// @return クラスに付与された属性。
		/// </summary>
		internal static EncodingAttribute Get(Type t) {
			// Inherited attributes are not searched, and AttributeUsage leaves AllowMultiple off,
			// so at most one is found; null comes back when the class has none.
			foreach (object attr in t.GetCustomAttributes(typeof(EncodingAttribute), false)) {
				EncodingAttribute f = attr as EncodingAttribute;
				if (f != null) {
					return f;
				}
			}
			return null;
		}

		internal EncodingAttribute(RfbEncodeType type) {
			EncodeType = type;
			Enable = true;
			Priority = 0;
		}
	}

}
