/*
 * Builds once, in the static constructor, a map from RFB encoding type to the constructor of each
 * enabled encoding class in this namespace, plus a list of those types ordered by priority. Create
 * looks up the framebuffer's encoding type and invokes the matching constructor with that
 * framebuffer.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;

namespace ZenvoNor.Net.Rfb.Encodings {
	/// <summary>
	/// Rfbエンコーディングの切り替えを行っている。
	/// </summary>
	internal static class EncodingFactory {

		private static Dictionary<RfbEncodeType, ConstructorInfo> register;
		/// <summary>
		/// Highest Priority first; OrderBy is stable and Reverse flips ties too, so among equal
		/// priorities the class found later comes first. Example: RRE 3, CopyRect 2, then Raw and
		/// DesktopSize at 1.
		/// </summary>
		private static RfbEncodeType[] supportedEncodings;

		static EncodingFactory() {
			register = new Dictionary<RfbEncodeType, ConstructorInfo>();

			Type encodingType = typeof(IRfbEncoding);

			//
			// 使用できるエンコーディングのクラスをアセンブリから列挙する
			//
			// (Only this namespace is searched, so types that need WPF are not loaded where it is missing.)
			Type[] types = Assembly.GetExecutingAssembly().GetTypes().Where(t => t.Namespace == typeof(EncodingFactory).Namespace).ToArray();
			var encodings = new List<EncodingAttribute>();
			foreach (Type type in types) {
				// インタフェースを実装したクラスかを確認する。
				if (type.IsAbstract || !encodingType.IsAssignableFrom(type)) {
					// Skips abstract types and anything not implementing IRfbEncoding, including
					// the interface itself.
					continue;
				}

				// エンコーディングの属性を求める。
				EncodingAttribute einfo = EncodingAttribute.Get(type);

				// コンストラクタを求める。
				ConstructorInfo constructors = type.GetConstructor(new Type[] { typeof(RfbFramebuffer) });
				// A class needs the attribute, a public constructor taking exactly one
				// RfbFramebuffer, and Enable = true; if two classes claim one type, the later
				// overwrites the map entry but both stay in the list.
				if ((einfo != null) && (constructors != null) && einfo.Enable) {
					register[einfo.EncodeType] = constructors;
					encodings.Add(einfo);
				}
			}

			//
			// 設定された優先度の高い順にエンコーディングを列挙する。
			//
			supportedEncodings = encodings
				.OrderBy(e => e.Priority)
				.Reverse()
				.Select(e => e.EncodeType)
				.ToArray();
		}

		/// <summary>
		/// 現在サポートしているエンコーディングを、決められた優先度で列挙する。
		/// @return 優先度の高いRfbEncodeタイプ順のエンコーディング。
		/// </summary>
		internal static IEnumerable<RfbEncodeType> SupportedEncodings() {
			return supportedEncodings;
		}

		internal static IRfbEncoding Create(RfbFramebuffer framebuffer) {
			RfbEncodeType encoding = framebuffer.EncodeType;
			if (!register.ContainsKey(encoding)) {
				// Returns null for an unregistered type, disabled ones such as Hextile included,
				// so callers must handle null.
				return null;
			}

			ConstructorInfo constructor = register[encoding];
			// Makes a new instance per call; an exception thrown by the constructor arrives
			// wrapped in TargetInvocationException.
			return (IRfbEncoding)constructor.Invoke(new object[] { framebuffer });
		}

	}
}
