/*
 * Groups the character attributes of the text editor's cursor area. Most are wrapped in a
 * CursorSettingProperty, so each value can carry a flag saying the selected objects share no
 * common value. The class only stores references: the constructor assigns nothing, so every
 * property is null until set. The implicit conversion from the plain type lets callers assign
 * values such as 2.5f directly.
 */
using Ixtador.Framework.UndoRedo;

namespace Ixtador.Forms.Cad.TextEditor
{
    /// <summary>
    /// カーソルエリアの文字設定情報
    /// </summary>
    public class CursorSetting
    {
        /// <summary>
        /// Leaves every property null; callers must fill in each one they later read.
        /// </summary>
        public CursorSetting()
        {
        }


        /// <summary>
        /// カーソルエリアのハッチング情報
        /// </summary>
        private CursorHatchSettingProperty hatchPatternList;
        
        /// <summary>
        /// ハッチング情報を取得・設定します
        /// </summary>
        public CursorHatchSettingProperty HatchPatternList
        {
            get
            {
                // The hatch and font face settings use their own types rather than
                // CursorSettingProperty, so the implicit conversions do not apply to them.
                return hatchPatternList;
            }
            set
            {
                hatchPatternList = value;
            }
        }

        /// <summary>
        /// フォント設定
        /// </summary>
        private CursorSettingFontFaceProperty fontFace;

        /// <summary>
        /// フォント設定を取得・設定します
        /// </summary>
        public CursorSettingFontFaceProperty FontFace
        {
            get
            {
                return fontFace;
            }
            set
            {
                fontFace = value;
            }
        }

        /// <summary>
        /// 文字高
        /// </summary>
        private CursorSettingProperty<float> textHeight;

        /// <summary>
        /// 文字高を取得・設定します。
        /// </summary>
        public CursorSettingProperty<float> TextHeight
        {
            get
            {
                // Converting a null value here to float goes through FromCursorSettingProperty,
                // which dereferences it and throws NullReferenceException.
                return textHeight;
            }
            set
            {
                // Assigning a float such as 2.5f goes through the implicit conversion and creates
                // a new wrapper with NotCommon false, replacing any flag the previous wrapper
                // held.
                textHeight = value;
            }
        }

        /// <summary>
        /// 上ツキサイズ倍率
        /// </summary>
        private CursorSettingProperty<float> superscriptScale;

        /// <summary>
        /// 上ツキサイズ倍率を取得・設定します。
        /// </summary>
        public CursorSettingProperty<float> SuperscriptScale
        {
            get
            {
                // Scale and offset factors are plain float wrappers. No range is checked, so zero
                // or negative values are stored as given.
                return superscriptScale;
            }
            set
            {
                superscriptScale = value;
            }
        }

        /// <summary>
        /// 上ツキオフセット倍率
        /// </summary>
        private CursorSettingProperty<float> superscriptOffsetScale;

        /// <summary>
        /// 上ツキオフセット倍率を取得・設定します。
        /// </summary>
        public CursorSettingProperty<float> SuperscriptOffsetScale
        {
            get
            {
                return superscriptOffsetScale;
            }
            set
            {
                superscriptOffsetScale = value;
            }
        }


        /// <summary>
        /// 下ツキサイズ倍率
        /// </summary>
        private CursorSettingProperty<float> subscriptScale;

        /// <summary>
        /// 下ツキサイズ倍率を取得・設定します。
        /// </summary>
        public CursorSettingProperty<float> SubscriptScale
        {
            get
            {
                return subscriptScale;
            }
            set
            {
                subscriptScale = value;
            }
        }

        /// <summary>
        /// 下ツキオフセット倍率
        /// </summary>
        private CursorSettingProperty<float> subscriptOffsetScale;

        /// <summary>
        /// 下ツキオフセット倍率を取得・設定します。
        /// </summary>
        public CursorSettingProperty<float> SubscriptOffsetScale
        {
            get
            {
                return subscriptOffsetScale;
            }
            set
            {
                subscriptOffsetScale = value;
            }
        }

        /// <summary>
        /// 文字回転角
        /// </summary>
        private CursorSettingProperty<float> characterRotation;

        /// <summary>
        /// 文字回転角を取得・設定します。
        /// </summary>
        public CursorSettingProperty<float> CharacterRotation
        {
            get
            {
                // Stored as given, with no normalising or range check.
                return characterRotation;
            }
            set
            {
                characterRotation = value;
            }
        }      

        /// <summary>
        /// 文字 X スケール倍率
        /// </summary>
        private CursorSettingProperty<float> characterScaleX;

        /// <summary>
        /// 文字 X スケール倍率を取得・設定します。
        /// </summary>
        public CursorSettingProperty<float> CharacterScaleX
        {
            get
            {
                return characterScaleX;
            }
            set
            {
                characterScaleX = value;
            }
        }

        /// <summary>
        /// 文字 Y スケール倍率
        /// </summary>
        private CursorSettingProperty<float> characterScaleY;

        /// <summary>
        /// 文字 Y スケール倍率を取得・設定します。
        /// </summary>
        public CursorSettingProperty<float> CharacterScaleY
        {
            get
            {
                return characterScaleY;
            }
            set
            {
                characterScaleY = value;
            }
        }


        /// <summary>
        /// 文字斜角（スラント）
        /// </summary>
        private CursorSettingProperty<float> characterObliqueAngle;

        /// <summary>
        /// 文字斜角（スラント）を取得・設定します。
        /// </summary>
        public CursorSettingProperty<float> CharacterObliqueAngle
        {
            // Like the other numeric settings, the oblique angle is kept without any check.
            get
            {
                return characterObliqueAngle;
            }
            set
            {
                characterObliqueAngle = value;
            }
        }

        /// <summary>
        /// 文字間隔
        /// </summary>
        private CursorSettingProperty<float> horizontalCharGap;

        /// <summary>
        /// 文字間隔を取得・設定します。
        /// </summary>
        public CursorSettingProperty<float> HorizontalCharGap
        {
            get
            {
                return horizontalCharGap;
            }
            set
            {
                horizontalCharGap = value;
            }
        }

        /// <summary>
        /// 左右反転文字設定
        /// </summary>
        private CursorSettingProperty<bool> backwardCharacter;

        /// <summary>
        /// 左右反転文字設定を取得・設定します。
        /// </summary>
        public CursorSettingProperty<bool> BackwardCharacter
        {
            get
            {
                // Boolean wrappers start as null, not false; a null wrapper is distinct from one
                // holding false.
                return backwardCharacter;
            }
            set
            {
                backwardCharacter = value;
            }
        }

        /// <summary>
        /// 上下反転文字設定
        /// </summary>
        private CursorSettingProperty<bool> upsideDownCharacter;

        /// <summary>
        /// 上下反転文字設定を取得・設定します。
        /// </summary>
        public CursorSettingProperty<bool> UpsideDownCharacter
        {
            get
            {
                return upsideDownCharacter;
            }
            set
            {
                upsideDownCharacter = value;
            }
        }
      
        /// <summary>
        /// 自動カーニング
        /// </summary>
        private CursorSettingProperty<bool> autoKerning;

        /// <summary>
        /// 自動カーニングを取得・設定します。
        /// </summary>
        public CursorSettingProperty<bool> AutoKerning
        {
            get
            {
                return autoKerning;
            }
            set
            {
                autoKerning = value;
            }
        }

        /// <summary>
        /// 記述方向
        /// </summary>
        private CursorSettingProperty<Ixtador.Framework.MarkingOrder> markingOrder;

        /// <summary>
        /// 記述方向を取得・設定します。
        /// </summary>
        public CursorSettingProperty<Ixtador.Framework.MarkingOrder> MarkingOrder
        {
            get
            {
                // Wraps the framework's MarkingOrder enum. NotCommon works the same way as for the
                // numeric settings.
                return markingOrder;
            }
            set
            {
                markingOrder = value;
            }
        }

        /// <summary>
        /// 太字にするかどうかを指定します
        /// </summary>
        private CursorSettingProperty<bool> boldCharacter;

        /// <summary>
        /// 太字設定を取得・設定します。
        /// </summary>
        public CursorSettingProperty<bool> BoldCharacter
        {
            get
            {
                return boldCharacter;
            }
            set
            {
                boldCharacter = value;
            }
        }

        /// <summary>
        /// 斜体文字を行うかどうかを指定します
        /// </summary>
        private CursorSettingProperty<bool> italicCharacter;

        /// <summary>
        /// 斜体文字設定を取得・設定します。
        /// </summary>
        public CursorSettingProperty<bool> ItalicCharacter
        {
            get
            {
                return italicCharacter;
            }
            set
            {
                italicCharacter = value;
            }
        }

        /// <summary>
        /// 上ツキモード状態
        /// </summary>
        private CursorSettingProperty<bool> superscriptMode;

        /// <summary>
        /// 上ツキモードを取得・設定します。
        /// </summary>
        public CursorSettingProperty<bool> SuperscriptMode
        {
            get
            {
                // SuperscriptMode and SubscriptMode are separate wrappers, and nothing here stops
                // both from holding true.
                return superscriptMode;
            }
            set
            {
                superscriptMode = value;
            }
        }

        /// <summary>
        /// 下ツキモード状態
        /// </summary>
        private CursorSettingProperty<bool> subscriptMode;

        /// <summary>
        /// 下ツキモードを取得・設定します。
        /// </summary>
        public CursorSettingProperty<bool> SubscriptMode
        {
            get
            {
                return subscriptMode;
            }
            set
            {
                subscriptMode = value;
            }
        }

        /// <summary>
        /// エクステンダ
        /// </summary>
        private CursorExtendedProperty extender;

        /// <summary>
        /// エクステンダを取得・設定します。
        /// </summary>
        public CursorExtendedProperty Extender
        {
            get
            {
                // Extender uses its own CursorExtendedProperty type and is stored as given.
                return extender;
            }
            set
            {
                extender = value;
            }
        }

        /// <summary>
        /// The text editor's underscore, vertical writing and character line spacing.
        /// </summary>
        public CursorSettingProperty<bool> IsUnderscored { get; set; }

        /// <summary>
        /// Auto-implemented like IsUnderscored, with no declared backing field; both stay null
        /// until assigned.
        /// </summary>
        public CursorSettingProperty<bool> IsVertical { get; set; }

        /// <summary>
        /// LineSpaceFactor accepts a plain float through the same implicit conversion as the other
        /// numeric settings.
        /// </summary>
        public CursorSettingProperty<float> LineSpaceFactor { get; set; }
    }

}
