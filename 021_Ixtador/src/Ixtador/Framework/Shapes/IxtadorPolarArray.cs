/*
 * Holds a set of base shapes and lazily expands them into a polar array of copies around a centre
 * point. When expanded, each copy is either rotated by a growing angle or only moved so that its
 * base point follows the rotation. Changing the angle, count, centre or rotation mode, adding
 * shapes, copying or calling InvalidateShape sets a flag. The expansion is rebuilt from deep
 * clones only when ExplodedArrayShapes is next read with that flag set. Base shapes and expanded
 * copies all receive a scope delegate that enumerates whichever expanded list is current.
 * Serialization stores the base shapes with their types followed by the array settings, and the
 * expansion itself is never stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// 極配列を表す形状クラスです。
    /// </summary>
    public class IxtadorPolarArray : IxtadorShape, IBinarySerializable, IDisposable
    {
        #region メンバ変数

        /// <summary>
        /// 極配列化する基となる形状のリスト
        /// </summary>
        private IList<IxtadorShape> basicShapes;

        /// <summary>
        /// 中心位置
        /// </summary>
        private IxtadorPoint center;

        /// <summary>
        /// 基準点
        /// </summary>
        private IxtadorPoint collectBaseOrigin;

        /// <summary>
        /// 各アイテムの間での角度
        /// </summary>
        private float angleBetweenItems;

        /// <summary>
        /// アイテムの数
        /// </summary>
        private int itemCount;

        /// <summary>
        /// 各アイテム毎で回転させるかどうか
        /// </summary>
        private bool rotateEachItem;

        /// <summary>
        /// 展開されたアレイ形状
        /// </summary>
        private List<IxtadorShape> expandedArrayShape;

        /// <summary>
        /// 再展開が必要かどうか
        /// </summary>
        private bool needsExpansion;

        /// <summary>
        /// <see langword="true"/>はDisposeが完了していることを表します。
        /// </summary>
        private bool isDisposed = false;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// <see cref="IxtadorPolarArray"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        public IxtadorPolarArray()
        {
            this.basicShapes = new List<IxtadorShape>();
            // Going through the Center setter also sets needsExpansion, so a new instance expands
            // on the first read of ExplodedArrayShapes.
            this.Center = new IxtadorPoint();
            this.ShapeListBasePoint = new IxtadorPoint();
            this.expandedArrayShape = new List<IxtadorShape>();
        }

        #endregion

        #region プロパティ
        /// <summary>
        /// ベースになる位置を取得・設定します。
        /// </summary>
        /// <value>
        /// ベースになる位置を取得・設定します。
        /// </value>
        public IxtadorPoint ShapeListBasePoint
        {
            get
            {
                return this.collectBaseOrigin;
            }
            set
            {
                this.collectBaseOrigin = value;
            }
        }

        /// <summary>
        /// 各アイテム毎で回転させるかどうかを取得・設定します。
        /// </summary>
        public bool RotateEachItem
        {
            get
            {
                return this.rotateEachItem;
            }
            set
            {
                // Any change to the array settings only sets the flag; copies are rebuilt on the
                // next read of ExplodedArrayShapes.
                this.needsExpansion = true;
                this.rotateEachItem = value;
            }
        }

        /// <summary>
        /// 中心位置を取得・設定します。
        /// </summary>
        public IxtadorPoint Center
        {
            get
            {
                return this.center;
            }
            set
            {
                // The point object itself is stored. Moving it in place does not set
                // needsExpansion, so call InvalidateShape afterwards.
                this.needsExpansion = true;
                this.center = value;
            }
        }

        /// <summary>
        /// 各アイテム間の角度を取得・設定します。
        /// </summary>
        public float AngleBetweenItems
        {
            get
            {
                return this.angleBetweenItems;
            }
            set
            {
                this.needsExpansion = true;
                this.angleBetweenItems = value;
            }
        }

        /// <summary>
        /// アイテム数を取得・設定します。
        /// </summary>
        public int NumberOfItems
        {
            get
            {
                return this.itemCount;
            }
            set
            {
                this.needsExpansion = true;
                // The value is not checked. A count of zero or less expands to an empty list.
                this.itemCount = value;
            }
        }

        /// <summary>
        /// 基となる形状のリストを取得します。
        /// </summary>
        public IList<IxtadorShape> BasicShapeList
        {
            // This is the live list. Adding to or removing from it directly does not set
            // needsExpansion, unlike AddBasicShapes.
            get { return this.basicShapes; }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 極配列化する基となる形状を追加します。
        /// </summary>
        /// <param name="shapes">追加する形状</param>
        public void AddBasicShapes(IEnumerable<IxtadorShape> shapes)
        {
            foreach (IxtadorShape eachShape in shapes)
            {
                // The caller's shape object is kept as it is, not copied. Its scope delegate is
                // pointed at this array's expanded list.
                IxtadorShape detachedShape = eachShape;
                detachedShape.GetShapeScope = this.GetExpandedShapeEnumerator;
                this.basicShapes.Add(detachedShape);
            }
            this.needsExpansion = true;
        }

        /// <summary>
        /// 展開された形状のリストを取得します。
        /// </summary>
        public IEnumerable<IxtadorShape> ExplodedArrayShapes
        {
            get
            {
                // The flag is cleared before rebuilding, so a read with nothing changed returns
                // the existing list with no new clones.
                if (this.needsExpansion)
                {
                    this.needsExpansion = false;

                    if (this.rotateEachItem)
                    {
                        this.expandedArrayShape = new List<IxtadorShape>();
                        float matrixAngle = 0.0f;
                        for (int indexItemCont = 0; indexItemCont < this.itemCount; indexItemCont += 1)
                        {
                            // Each item gets fresh deep clones, so the copies never share objects
                            // with the base shapes or with each other.
                            IList<IxtadorShape> basicShape = ShapeUtil.CreateDeepClone(this.basicShapes);
                            ShapeUtil.Rotate(basicShape, matrixAngle, this.Center);
                            this.expandedArrayShape.AddRange(basicShape);
                            // Item i is rotated by i times the angle about the centre, so the
                            // first copy stays where the base shapes are.
                            matrixAngle += this.angleBetweenItems;
                        }
                    }
                    else
                    {
                        this.expandedArrayShape = new List<IxtadorShape>();
                        for (int indexItemCont = 0; indexItemCont < this.itemCount; indexItemCont += 1)
                        {
                            // In this mode the copies keep their orientation. For example, if item
                            // 2's rotation is half a turn, the base point (10,0) about the centre
                            // (0,0) lands at (-10,0), and that item's clones move by (-20,0).
                            IxtadorPoint rotatedBasePoint = new IxtadorPoint(this.collectBaseOrigin);
                            rotatedBasePoint.Rotate(indexItemCont * angleBetweenItems, this.Center);
                            IList<IxtadorShape> basicShape = ShapeUtil.CreateDeepClone(this.basicShapes);
                            ShapeUtil.Move(basicShape, rotatedBasePoint.X - this.collectBaseOrigin.X, rotatedBasePoint.Y - this.collectBaseOrigin.Y);
                            this.expandedArrayShape.AddRange(basicShape);
                        }
                    }

                    // Every copy's scope delegate points back at this array.
                    foreach (IxtadorShape eachArrayShape in this.expandedArrayShape)
                    {
                        eachArrayShape.GetShapeScope = this.GetExpandedShapeEnumerator;
                    }
                }
                // The same list instance is returned until the next rebuild replaces it.
                return this.expandedArrayShape;
            }
        }

        /// <summary>
        /// 展開前の情報を再構築するためのメソッドです。
        /// </summary>
        public override void InvalidateShape()
        {
            this.needsExpansion = true;
        }

        /// <summary>
        /// ソース図形インスタンスから追加の構成要素情報をコピーします。
        /// </summary>
        /// <param name="sourceShape">
        /// 派生情報をコピーするソース図形インスタンス
        /// </param>
        protected override void CopyShape(IxtadorShape sourceShape)
        {
            IxtadorPolarArray source = (IxtadorPolarArray)sourceShape;
            this.angleBetweenItems = source.angleBetweenItems;
            this.itemCount = source.itemCount;
            this.center = new IxtadorPoint(source.center);
            this.collectBaseOrigin = new IxtadorPoint(source.collectBaseOrigin);
            // The copy owns deep clones of the base shapes, with their scope delegates repointed
            // here, and InvalidateShape makes its expansion rebuild on the next read.
            this.basicShapes = ShapeUtil.CreateDeepClone(source.basicShapes);
            foreach (IxtadorShape eachBasicShape in this.basicShapes)
            {
                eachBasicShape.GetShapeScope = this.GetExpandedShapeEnumerator;
            }
            this.rotateEachItem = source.rotateEachItem;
            this.InvalidateShape();
        }

        #endregion

        #region IxtadorShape

        /// <summary>
        /// <see cref="IxtadorShape" />のインスタンスを表す列挙値を取得します。
        /// </summary>
        /// <value>
        /// <see cref="IxtadorShape" />のインスタンスを表す列挙値
        /// </value>
        public override IxtadorShapeType ShapeType
        {
            get { return IxtadorShapeType.PolarArray; }
        }
        #endregion

        private IEnumerator<IxtadorShape> GetExpandedShapeEnumerator()
        {
            // The field is read when the delegate runs, so shapes that received the delegate
            // before a rebuild enumerate the new list.
            return this.expandedArrayShape.GetEnumerator();
        }

        #region IBinarySerializable メンバ
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);
            // A presence flag comes first, then the count, then each shape as its type followed by
            // its own data.
            if (this.basicShapes == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                writer.Write(this.basicShapes.Count);
                for (int indexBasicGridShape = 0; indexBasicGridShape < this.basicShapes.Count; indexBasicGridShape += 1)
                {
                    if (this.basicShapes[indexBasicGridShape] == null)
                    {
                        // A null entry is written as the None type with no body, which keeps the
                        // count and the positions of later entries intact.
                        writer.Write((int)IxtadorShapeType.None);
                        continue;
                    }
                    writer.Write((int)this.basicShapes[indexBasicGridShape].ShapeType);
                    this.basicShapes[indexBasicGridShape].Serialize(writer, serializeVersion);
                }
            }
            if (this.center == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                // The centre and the base point each carry a presence flag, followed by the point
                // data.
                this.center.Serialize(writer);
            }

            if (this.collectBaseOrigin == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                this.collectBaseOrigin.Serialize(writer);
            }

            writer.Write(this.angleBetweenItems);
            writer.Write(this.itemCount);
            writer.Write(this.rotateEachItem);
        }

        /// <summary>
        /// Fields are read in the order Serialize writes them. The expanded copies are not stored
        /// and are rebuilt on the first read after construction.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);
            if (reader.ReadBoolean())
            {
                // Loaded shapes are appended to the current list, which is the empty one the
                // constructor creates.
                int listCount = reader.ReadInt32();
                for (int indexBasicGridShape = 0; indexBasicGridShape < listCount; indexBasicGridShape += 1)
                {
                    IxtadorShape loadingShape = ShapeFactory.CreateShape((IxtadorShapeType)reader.ReadInt32());
                    // When the factory returns nothing for the stored type, such as an entry
                    // written as None, a null placeholder keeps the later indices aligned.
                    if (loadingShape == null)
                    {
                        this.basicShapes.Add(null);
                        continue;
                    }
                    loadingShape.Deserialize(reader, deserializeVersion);
                    loadingShape.GetShapeScope = this.GetExpandedShapeEnumerator;
                    this.basicShapes.Add(loadingShape);
                }
            }
            else
            {
                this.basicShapes = null;
            }
            if (reader.ReadBoolean())
            {
                // The centre and base point are read into the point objects the constructor
                // created, so those must still be present.
                this.center.Deserialize(reader);
            }
            else
            {
                this.center = null;
            }
            if (reader.ReadBoolean())
            {
                this.collectBaseOrigin.Deserialize(reader);
            }
            else
            {
                this.collectBaseOrigin = null;
            }
            this.angleBetweenItems = reader.ReadSingle();
            this.itemCount = reader.ReadInt32();
            this.rotateEachItem = reader.ReadBoolean();
        }
        #endregion

        #region IDisposable メンバ
        /// <summary>
        /// インスタンスによって使用されているアンマネージリソースを解放し、オプションでマネージリソースも解放します。
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// インスタンスによって使用されているアンマネージリソースを解放し、オプションでマネージリソースも解放します。
        /// </summary>
        /// <param name="disposing"><see langword="true" /> でマネージ リソースと アンマネージリソースの両方を解放します。 <see langword="false" /> の場合は、アンマネージリソースだけを解放します。</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated calls harmless, since the shapes are disposed only once.
            if (!this.isDisposed)
            {
                if (this.basicShapes != null)
                {
                    foreach (IxtadorShape loadingShape in this.basicShapes)
                    {
                        // Null entries and shapes that do not implement IDisposable are skipped.
                        IDisposable loadingDisposable = loadingShape as IDisposable;
                        if (loadingDisposable != null)
                        {
                            loadingDisposable.Dispose();
                        }
                    }
                }
                this.isDisposed = true;
            }
        }
        #endregion
    }
}
