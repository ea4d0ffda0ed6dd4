/*
 * Defines class attributes that tag a type with SSCSupportFeatures values.
 * FeatureQualifierAttribute stores the value, an optional operation interface type and an
 * IsTargetClass flag, and splits the value into a feature part and a component part with bit
 * masks. ClassFeatureQualifierAttribute's constructors always set IsTargetClass to true. Unlike
 * its base, it is not inherited by derived classes; both may appear several times on one class.
 */
using System;
using PvmLogWrapper;

namespace ZenvoNor.Provider
{
    /// <summary>
    /// クラスに対して付与する機能判定用属性です。
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class FeatureQualifierAttribute : Attribute
    {
        /// <summary>
        /// 指定した機能値を設定して初期化します。
        /// </summary>
        /// <param name="val">機能値。</param>
        public FeatureQualifierAttribute(SSCSupportFeatures val)
        {
            // With only a value, no interface is recorded and IsTargetClass is false.
            Value = val;
            OperationInterface = null;
            IsTargetClass = false;
        }

        /// <summary>
        /// 指定した機能値を設定して初期化します。
        /// </summary>
        /// <param name="val">機能値。</param>
        /// <param name="targetClass">クラス機能指定ならtrue ※ClassFeatureQualifierAttributeの継承では使用しない。</param>
        public FeatureQualifierAttribute(SSCSupportFeatures val, bool targetClass)
        {
            Value = val;
            OperationInterface = null;
            IsTargetClass = targetClass;
        }

        /// <summary>
        /// 機能情報と関連するオペレーションインターフェースを指定して初期化します。
        /// </summary>
        /// <param name="val">機能値。</param>
        /// <param name="op">オペレーションインターフェースの型。</param>
        public FeatureQualifierAttribute(SSCSupportFeatures val, Type op)
        {
            // Giving an interface type always marks the attribute as a class feature, and op is
            // stored without a null check.
            Value = val;
            OperationInterface = op;
            IsTargetClass = true;
        }

        /// <summary>
        /// 機能定義部分の機能値を取得。
        /// </summary>
        public SSCSupportFeatures FeatureValue
        {
            get
            {
                // 0x001FFFFF keeps bits 0 to 20; for a Value of 0x00200003 this returns 0x3.
                return (Value & (SSCSupportFeatures)0x001FFFFF);
            }
        }

        /// <summary>
        /// コンポーネント定義部分の機能値を取得。
        /// </summary>
        public SSCSupportFeatures ComponentValue
        {
            get
            {
                // 0x0FE00000 keeps bits 21 to 27, so for 0x00200003 this returns 0x00200000; bits
                // 28 and above fall in neither part.
                return (Value & (SSCSupportFeatures)0x0FE00000);
            }
        }

        /// <summary>
        /// 機能値。
        /// </summary>
        public SSCSupportFeatures Value { get; set; }

        /// <summary>
        /// オペレーションインターフェースの型。
        /// </summary>
        public Type OperationInterface { get; set; }

        /// <summary>
        /// クラス機能指定ならtrue。
        /// </summary>
        public bool IsTargetClass { get; set; }
    }

    /// <summary>
    /// クラスに対して付与するクラス機能用属性です。 tagetClassの指定なしとtrue指定を仮定します。
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class ClassFeatureQualifierAttribute : FeatureQualifierAttribute
    {
        /// <summary>
        /// 指定した機能値を設定して初期化します。
        /// </summary>
        /// <param name="val">機能値。</param>
        public ClassFeatureQualifierAttribute(SSCSupportFeatures val)
            : base(val, true)
        {
        }

        /// <summary>
        /// 機能情報と関連するオペレーションインターフェースを指定して初期化します。
        /// </summary>
        /// <param name="val">機能値。</param>
        /// <param name="op">オペレーションインターフェースの型。</param>
        public ClassFeatureQualifierAttribute(SSCSupportFeatures val, Type op)
            : base(val, op)
        {
        }
    }
}
