/*
 * Extends the resource-allocation profile with a list of custom properties whose getter never
 * returns null.
 */
using System.Collections.Generic;

using System.Runtime.Serialization;

namespace ZenvoNor.Model {
    /// <summary>
    /// カスタム設定情報プロファイル
    /// </summary>
    public class CustomSettingProfile : ResourceAllocationBase {

        private IList<CustomProperty> m_Properties = new List<CustomProperty>();
        /// <summary>カスタム設定のプロパティ</summary>
        [DataMember]
        public IList<CustomProperty> Properties {
            get {
                // The setter accepts null, so an empty list is created here on the next read and
                // then kept.
                if (m_Properties == null) {
                    m_Properties = new List<CustomProperty>();
                }
                return m_Properties;
            }
            set {
                m_Properties = value;
            }
        }
    }
}
