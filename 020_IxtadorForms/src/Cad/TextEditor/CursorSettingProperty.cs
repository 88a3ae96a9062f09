/*
 * Wraps one setting value together with a NotCommon flag that records whether several compared
 * values differed. Implicit conversions in both directions let a plain T be assigned where a
 * wrapper is expected and a wrapper be read as a T. CheckPropertyForCommon compares further values
 * against the stored one and sets the flag on the first mismatch.
 */
using System;

namespace Ixtador.Forms.Cad.TextEditor
{
    /// <summary>
    /// 各プロパティを格納するクラスを汎用化しました。
    /// </summary>
    /// <typeparam name="T">汎用体のパラメータ</typeparam>
    public class CursorSettingProperty<T>
    {
        /// <summary>
        /// 選択オブジェクトに対して共通した設定値が存在しないかどうか
        /// </summary>
        private bool notCommon;

        /// <summary>
        /// 値
        /// </summary>
        private T propertyValue;

        /// <summary>
        /// パラメーターを初期化します。
        /// </summary>
        /// <param name="propertyValue">プロパティ値</param>
        public CursorSettingProperty(T propertyValue)
        {
            // NotCommon is left at its default of false.
            this.propertyValue = propertyValue;
        }

        /// <summary>
        /// パラメーターを初期化します。
        /// </summary>
        public CursorSettingProperty()
        {
            // For reference types this leaves the value null, so a later CheckPropertyForCommon
            // call throws NullReferenceException.
            this.propertyValue = default(T);
        }

        /// <summary>
        /// 変更後のプロパティ値を取得・設定します。
        /// </summary>
        public T PropertyValue
        {
            get
            {
                return propertyValue;
            }
            set
            {
                propertyValue = value;
            }
        }

        /// <summary>
        /// 選択オブジェクトに対して共通した設定値が存在しないかどうかを取得・設定します
        /// </summary>
        public bool NotCommon
        {
            get
            {
                return notCommon;
            }
            set
            {
                notCommon = value;
            }
        }

        /// <summary>
        /// CursorSettingPropertyに変換します
        /// </summary>
        /// <typeparam name="TDestination">型</typeparam>
        /// <param name="value">変換したい値</param>
        /// <returns>プロパティ値を格納したオブジェクト</returns>
        public static CursorSettingProperty<TDestination> ToCursorSettingProperty<TDestination>(TDestination value)
        {
            // This method has its own type parameter, so the enclosing T plays no part. The new
            // wrapper starts with NotCommon false.
            return new CursorSettingProperty<TDestination>(value);
        }

        /// <summary>
        /// 暗黙的な型変換演算子の定義
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>プロパティ値を格納したオブジェクト</returns>
        public static implicit operator CursorSettingProperty<T>(T value)
        {
            // Each conversion builds a fresh wrapper, so assigning a raw value drops any NotCommon
            // flag.
            return CursorSettingProperty<T>.ToCursorSettingProperty<T>(value);
        }

        /// <summary>
        /// CursorSettingPropertyの値を取得します
        /// </summary>
        /// <typeparam name="TFrom">型</typeparam>
        /// <param name="value">プロパティ値を格納したオブジェクト</param>
        /// <returns>プロパティ値</returns>
        public static TFrom FromCursorSettingProperty<TFrom>(CursorSettingProperty<TFrom> value)
        {
            // A null wrapper throws NullReferenceException here, and through it so does the
            // implicit conversion to T.
            return value.PropertyValue;
        }

        /// <summary>
        /// 暗黙的な型変換演算子の定義
        /// </summary>
        /// <param name="value">プロパティ値を格納したオブジェクト</param>
        /// <returns>プロパティ値</returns>
        public static implicit operator T(CursorSettingProperty<T> value)
        {
            return CursorSettingProperty<T>.FromCursorSettingProperty<T>(value);
        }

        /// <summary>
        /// 対象プロパティのインスタンスと渡された値を比較します
        /// </summary>
        /// <param name="propertyValue">比較したいデータ</param>
        public void CheckPropertyForCommon(T propertyValue)
        {
            // The flag is only ever set, never cleared. Example: with 2.5 stored, checking 2.5
            // leaves it false, checking 3.0 sets it, and a later 2.5 leaves it true. The
            // comparison uses the stored value's Equals, so a null stored reference throws.
            if (!this.propertyValue.Equals(propertyValue))
            {
                this.notCommon = true;
            }
        }
    }

}
