/*
 * Holds a point's two coordinates, a float direction and a PathTextDirection as a plain mutable
 * record. Each property reads and writes its own backing field directly, with no validation,
 * normalization or change notification, so any float, including NaN or a negative value, is stored
 * as given. No member uses another, and nothing in the class ties Direction to TextDirection or
 * the coordinates to each other.
 */
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Cad.Insert
{
    #region 方向情報クラス

    /// <summary>
    /// 方向情報を格納しているクラス
    /// </summary>
    public class DirectionPoint
    {
        #region フィールド

        /// <summary>
        /// With the parameterless constructor every field keeps its default: the three floats are 0
        /// and mTextDirection holds the enum's zero value.
        /// </summary>
        private float mPointX;
        private float mPointY;
        private float mDirection;
        private PathTextDirection mTextDirection;
        #endregion

        #region コンストラクタ

        #region パブリック
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DirectionPoint()
            : base()
        {
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="x">左座標</param>
        /// <param name="y">下座標</param>
        /// <param name="direction">方向</param>
        /// <param name="textDirection">方向</param>
        public DirectionPoint(float x, float y, float direction, PathTextDirection textDirection)
        {
            mPointX = x;
            mPointY = y;
            mDirection = direction;
            mTextDirection = textDirection;
        }
        #endregion

        #endregion

        #region public プロパティ
        /// <summary>
        /// 左座標を取得、設定します。
        /// </summary>
        public float PointX
        {
            get { return mPointX; }
            set { mPointX = value; }
        }
        /// <summary>
        /// 下座標を取得、設定します。
        /// </summary>
        public float PointY
        {
            get { return mPointY; }
            set { mPointY = value; }
        }
        /// <summary>
        /// 方向を取得、設定します。
        /// </summary>
        public float Direction
        {
            get { return mDirection; }
            set { mDirection = value; }
        }
        public PathTextDirection TextDirection
        {
            get { return mTextDirection; }
            set { mTextDirection = value; }
        }
        #endregion
    }
    #endregion
}
