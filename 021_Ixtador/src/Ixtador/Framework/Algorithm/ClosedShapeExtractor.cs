namespace Ixtador.Framework.Algorithm
{
    using System.Collections.Generic;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Util;

    /// <summary>
    /// Katmanlardaki birbirine bağlı çizgi zincirlerini kapalı ve açık şekiller olarak ayırır.
    /// </summary>

    public sealed class ClosedShapeExtractor
    {
        #region Constructors

        public ClosedShapeExtractor() : base() { }

        #endregion

        #region Methods

        /// <summary>
        /// Zincirin başlangıç ve bitiş noktaları arasındaki mesafe eşikten küçükse zinciri kapalı, değilse açık katman olarak ekler.
        /// </summary>
        private static void AddChain(IxtadorPoint startPoint, IxtadorPoint endPoint, float maximumDistance, List<IxtadorShape> chain, ref int layerNumber, List<IxtadorLayer> openedLayers, List<IxtadorLayer> closedLayers)
        {
            // A chain counts as closed only when the distance is strictly below the threshold, so
            // a maximumDistance of zero sends every chain to the open list.
            if (endPoint.DistanceTo(startPoint) < maximumDistance)
            {
                // AddAsDash clears the chain, so the caller can keep adding to the same list after
                // this call.
                AddAsDash(chain, layerNumber, closedLayers);
                // Only closed chains advance the counter, so open layers reuse the number of the
                // next closed layer and two Solid layers can share a name.
                layerNumber = layerNumber + 1;
            }
            else
            {
                AddAsSolid(chain, layerNumber, openedLayers);
                // AddAsSolid has already emptied the chain, so this clear has no further effect.
                chain.Clear();
            }
        }

        /// <summary>
        /// Listeyi kapalı parça çizgi olarak diziye ekler ve listeyi temizler
        /// </summary>
        private static void AddAsDash(List<IxtadorShape> chain, int layerNumber, List<IxtadorLayer> layers)
        {
            IxtadorLayer D = new IxtadorLayer();
            D.LayerName = ("Dash" + layerNumber.ToString());
            CopyShapes(chain, D);
            layers.Add(D);
            chain.Clear();
        }

        /// <summary>
        /// Listeyi açık parça çizgi olarak diziye ekler ve listeyi temizler
        /// </summary>
        private static void AddAsSolid(List<IxtadorShape> chain, int layerNumber, List<IxtadorLayer> layers)
        {
            IxtadorLayer D = new IxtadorLayer();
            D.LayerName = ("Solid" + layerNumber.ToString());
            CopyShapes(chain, D);
            layers.Add(D);
            chain.Clear();
        }

        private static void CopyShapes(List<IxtadorShape> chain, IxtadorLayer layer)
        {
            foreach (IxtadorShape item in chain)
            {
                // Shapes are added by reference, so the same shape objects end up in both the
                // source layer and the new layer.
                layer.ShapeList.Add(item);
            }
        }

        /// <summary>
        /// Closed and open results are both built in one pass, and the flag only picks which list
        /// is returned.
        /// </summary>
        private static IList<IxtadorLayer> Extract(IList<IxtadorLayer> layers, float maximumDistance, bool closed)
        {
            List<IxtadorLayer> item = new List<IxtadorLayer>();
            List<IxtadorLayer> list = new List<IxtadorLayer>();
            // A null input gives an empty list, not an exception.
            if (layers != null)
            {
                // Dash and Solid numbering starts at 1 and runs across all input layers, not per
                // layer.
                int num = 1;
                foreach (IxtadorLayer item2 in layers)
                {
                    // Layers with zero or one shape are skipped entirely and never appear in
                    // either result.
                    if (item2.ShapeList.Count > 1)
                    {
                        List<IxtadorShape> list2 = new List<IxtadorShape>();
                        IxtadorShape ixtadorShape = item2.ShapeList[0];
                        IxtadorPoint startPoint = new IxtadorPoint();
                        IxtadorPoint endPoint = new IxtadorPoint();
                        // If the first shape has no reference points, the whole layer is dropped.
                        if (ShapeUtil.UpdateEndPoints(ixtadorShape, startPoint, endPoint))
                        {
                            list2.Add(ixtadorShape);
                            for (int i = 1; i < item2.ShapeList.Count; i++)
                            {
                                IxtadorShape shapeAt = item2.ShapeList[i];
                                IxtadorPoint ixtadorPoint = new IxtadorPoint();
                                IxtadorPoint ixtadorPoint2 = new IxtadorPoint();
                                // Shapes without reference points are silently skipped, and the
                                // chain is not broken at them.
                                if (ShapeUtil.UpdateEndPoints(shapeAt, ixtadorPoint, ixtadorPoint2))
                                {
                                    // Links are only tested end to start in list order, so
                                    // reversed or out-of-order segments start a new chain.
                                    if (endPoint.DistanceTo(ixtadorPoint) < maximumDistance)
                                    {
                                        list2.Add(shapeAt);
                                        endPoint = ixtadorPoint2;
                                        continue;
                                    }
                                    // A gap closes the current chain, and the shape after the gap
                                    // becomes the first shape of a new chain.
                                    AddChain(startPoint, endPoint, maximumDistance, list2, ref num, list, item);
                                    list2.Add(shapeAt);
                                    startPoint = ixtadorPoint;
                                    endPoint = ixtadorPoint2;
                                }
                            }
                            // The last open chain of the layer is flushed here, so it is not lost
                            // when the loop ends.
                            AddChain(startPoint, endPoint, maximumDistance, list2, ref num, list, item);
                        }
                    }
                }
            }
            if (closed)
            {
                return item;
            }
            return list;
        }

        /// <summary>
        /// Kapanan çizgi zincirlerini açık zincirlerden ayıklayıp döner. Zincirin başlangıç ve bitiş noktaları arasındaki mesafe
        /// verilen <paramref name="maximumDistance"/> değerinden küçük ise kapalı şekil olarak kabul edilir.
        /// </summary>
        /// <param name="inputLayerList"> Çizgilerin bulunduğu dizi</param>
        /// <param name="maximumDistance"> Çizgilerin birbirine bağlı kabul edilebilmesi için izin verilen en fazla mesafe</param>
        public static IList<IxtadorLayer> ExtractClosedShapes(IList<IxtadorLayer> inputLayerList, float maximumDistance)
        {
            return Extract(inputLayerList, maximumDistance, true);
        }

        /// <summary>
        /// Açık çizgi zincirlerini kapanan zincirlerden ayıklayıp döner. Zincirin başlangıç ve bitiş noktaları arasındaki mesafe
        /// verilen <paramref name="maximumDistance"/> değerinden büyük ise açık şekil olarak kabul edilir.
        /// </summary>
        /// <param name="inputLayerList"> Çizgilerin bulunduğu dizi</param>
        /// <param name="maximumDistance"> Çizgilerin birbirine bağlı kabul edilebilmesi için izin verilen en fazla mesafe</param>
        public static IList<IxtadorLayer> ExtractOpenedShapes(IList<IxtadorLayer> inputLayerList, float maximumDistance)
        {
            return Extract(inputLayerList, maximumDistance, false);
        }

        #endregion
    }
}
