/*
 * Maps each composite-image canvas operation to a new action object bound to one shared
 * ImageEditingTargetDocument. The rotate, move, skew, trimming and scale operations each get their
 * own action class. Every alignment, same-size and distribution operation builds a
 * CompositeImageAlignmentingAction from a style value and the same document. Operations not listed
 * in the switch produce null.
 */
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Factory;
using ScanMaster.CompositeImage;
using ScanMaster.GUI.Actions.Shapes;

namespace ScanMaster.GUI.Factory
{
    /// <summary>
    /// 合成画像のアクションファクトリ。
    /// </summary>
    internal class CompositeImageAlignmentingActionFactory : CanvasOperationActionFactory
    {
        /// <summary>
        /// 編集対象ドキュメント
        /// </summary>
        private ImageEditingTargetDocument _targetDocument;

        /// <summary>
        /// 画像編集アクションファクトリを生成する。
        /// </summary>
        internal CompositeImageAlignmentingActionFactory(ImageEditingTargetDocument documentManager)
        {
            // Every action created by this factory receives this same document instance, so they
            // all work on one document.
            _targetDocument = documentManager;
        }
        
        /// <summary>
        /// カスタムキャンバス操作に対するアクションを生成する。
        /// 派生クラスではこのメソッドはオーバーライドして、必ずbase側の呼び出しを行ってください。
        /// </summary>
        /// <param name="operationType">アクション種別</param>
        /// <returns>operationTypeを実行するアクションのインスタンス</returns>
        protected override IAction CreateCustomOperationAction(CanvasOperation operationType)
        {
            // Stays null for any operation not matched below, and that null is returned to the
            // caller.
            IAction action = null;

            // Each call builds a fresh action instance; nothing is cached or reused between calls.
            switch (operationType)
            {
                // 以下で合成画像編集の各アクションをpush
                // カスタムアクション
                case CanvasOperation.ImageRotate:
                    // The rotate action only receives the document here; it reads the current
                    // selection and sets its pivot later, in Initialize.
                    action = new ImageRotationAction(_targetDocument);
                    break;
                case CanvasOperation.ImageMove:
                    action = new ImageMovingAction(_targetDocument);
                    break;
                case CanvasOperation.ImageSkew:
                    // The skew operation maps to ImageAffineDeformationAction.
                    action = new ImageAffineDeformationAction(_targetDocument);
                    break;
                case CanvasOperation.ImageTrimming:
                    action = new ImageTrimmingAction(_targetDocument);
                    break;
                case CanvasOperation.ImageScale:
                    action = new ImageScalingAction(_targetDocument);
                    break;
                case CanvasOperation.CompositeImageAlignmentLeft:
                    // The alignment cases differ only in the style value. The constructor overload
                    // is chosen by its type: AlignStyle for position, MakeSameSizeStyle for size
                    // and DistributeStyle for spacing.
                    action = new CompositeImageAlignmentingAction(Ixtador.Framework.Shapes.AlignStyle.Left, _targetDocument);
                    break;
                case CanvasOperation.CompositeImageAlignmentCenter:
                    action = new CompositeImageAlignmentingAction(Ixtador.Framework.Shapes.AlignStyle.Center, _targetDocument);
                    break;
                case CanvasOperation.CompositeImageAlignmentRight:
                    action = new CompositeImageAlignmentingAction(Ixtador.Framework.Shapes.AlignStyle.Right, _targetDocument);
                    break;
                case CanvasOperation.CompositeImageAlignmentTop:
                    action = new CompositeImageAlignmentingAction(Ixtador.Framework.Shapes.AlignStyle.Top, _targetDocument);
                    break;
                case CanvasOperation.CompositeImageAlignmentCentering:
                    // CompositeImageAlignmentCentering maps to AlignStyle.Middle, while
                    // CompositeImageAlignmentCenterMiddle below maps to AlignStyle.CenterMiddle.
                    action = new CompositeImageAlignmentingAction(Ixtador.Framework.Shapes.AlignStyle.Middle, _targetDocument);
                    break;
                case CanvasOperation.CompositeImageAlignmentBottom:
                    action = new CompositeImageAlignmentingAction(Ixtador.Framework.Shapes.AlignStyle.Bottom, _targetDocument);
                    break;
                case CanvasOperation.CompositeImageAlignmentCenterMiddle:
                    action = new CompositeImageAlignmentingAction(Ixtador.Framework.Shapes.AlignStyle.CenterMiddle, _targetDocument);
                    break;
                case CanvasOperation.CompositeImageAlignmentMakeSameWidth:
                    // The same-size operations pass a MakeSameSizeStyle for width, height or both.
                    action = new CompositeImageAlignmentingAction(Ixtador.Framework.Shapes.MakeSameSizeStyle.Width, _targetDocument);
                    break;
                case CanvasOperation.CompositeImageAlignmentMakeSameHeight:
                    action = new CompositeImageAlignmentingAction(Ixtador.Framework.Shapes.MakeSameSizeStyle.Height, _targetDocument);
                    break;
                case CanvasOperation.CompositeImageAlignmentMakeSameSize:
                    action = new CompositeImageAlignmentingAction(Ixtador.Framework.Shapes.MakeSameSizeStyle.Size, _targetDocument);
                    break;
                case CanvasOperation.CompositeImageAlignmentHorizontalSpaceCentering:
                    // The distribution operations pass a DistributeStyle. The two SpaceCentering
                    // operations map to HorizontalSpace and VerticalSpace.
                    action = new CompositeImageAlignmentingAction(Ixtador.Framework.Shapes.DistributeStyle.HorizontalSpace, _targetDocument);
                    break;
                case CanvasOperation.CompositeImageAlignmentLeftEdgeDistribution:
                    action = new CompositeImageAlignmentingAction(Ixtador.Framework.Shapes.DistributeStyle.LeftEdge, _targetDocument);
                    break;
                case CanvasOperation.CompositeImageAlignmentVerticalCenterDistribution:
                    action = new CompositeImageAlignmentingAction(Ixtador.Framework.Shapes.DistributeStyle.VerticalCenter, _targetDocument);
                    break;
                case CanvasOperation.CompositeImageAlignmentRightEdgeDistribution:
                    action = new CompositeImageAlignmentingAction(Ixtador.Framework.Shapes.DistributeStyle.RightEdge, _targetDocument);
                    break;
                case CanvasOperation.CompositeImageAlignmentVerticalSpaceCentering:
                    action = new CompositeImageAlignmentingAction(Ixtador.Framework.Shapes.DistributeStyle.VerticalSpace, _targetDocument);
                    break;
                case CanvasOperation.CompositeImageAlignmentTopEdgeDistribution:
                    action = new CompositeImageAlignmentingAction(Ixtador.Framework.Shapes.DistributeStyle.TopEdge, _targetDocument);
                    break;
                case CanvasOperation.CompositeImageAlignmentHorizontalCenterDistribution:
                    action = new CompositeImageAlignmentingAction(Ixtador.Framework.Shapes.DistributeStyle.HorizontalCenter, _targetDocument);
                    break;
                case CanvasOperation.CompositeImageAlignmentBottomEdgeDistribution:
                    action = new CompositeImageAlignmentingAction(Ixtador.Framework.Shapes.DistributeStyle.BottomEdge, _targetDocument);
                    break; 
            }

            // Returns the action before initialisation. ImageRotationAction, for example, still
            // needs Initialize with a receiver before it holds shapes or a pivot.
            return action;
        }
    }
}
