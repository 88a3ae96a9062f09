using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ixtador.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Forms.Cad.Edit;
using Ixtador.Forms.Cad.Factory;
using Ixtador.Forms.Cad.Operation;
using Ixtador.Forms.Cad.Snap;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;

namespace A
{
    internal sealed class CJ
    {
        internal static CanvasEnvironmentVariables A(IActionReceiver receiver)
        {
            return receiver.Environment;
        }
    }

    internal sealed class VZB
    {
        internal static SnapInfo A(CanvasEnvironmentVariables environment)
        {
            return environment.SnapInfo;
        }
    }

    internal sealed class XZB
    {
        internal static float A(SnapInfo snapInfo)
        {
            return snapInfo.ObjectSnappingPixelThreshold;
        }
    }

    internal sealed class YZB
    {
        internal static float A(SnapInfo snapInfo)
        {
            return snapInfo.SnapMarkerPixelSize;
        }
    }

    internal sealed class EAC
    {
        internal static float A(CanvasEnvironmentVariables environment)
        {
            return environment.HotspotPixelSize;
        }
    }

    internal sealed class BAC
    {
        internal static float A(CanvasEnvironmentVariables environment)
        {
            return environment.SelectionPixelDistance;
        }
    }

    internal sealed class OAC
    {
        internal static int A(CanvasEnvironmentVariables environment)
        {
            return environment.EditingSelectedHotspotColor;
        }
    }

    internal sealed class PAC
    {
        internal static int A(CanvasEnvironmentVariables environment)
        {
            return environment.EditableHotspotColor;
        }
    }

    internal sealed class IAC
    {
        internal static int A(CanvasEnvironmentVariables environment)
        {
            return environment.EditingShapeColor;
        }
    }

    internal sealed class NQB
    {
        internal static int A(CanvasEnvironmentVariables environment)
        {
            return environment.InsertingShapeColor;
        }
    }

    internal sealed class CM
    {
        internal static float A(IActionReceiver receiver, float pixelDistance)
        {
            return receiver.DistanceToReal(pixelDistance);
        }
    }

    internal sealed class EQB
    {
        internal static UndoRedoStack A(IActionReceiver receiver)
        {
            return receiver.UndoRedoStack;
        }
    }

    internal sealed class GQB
    {
        internal static int A(IActionReceiver receiver)
        {
            return receiver.CanvasId;
        }
    }

    internal sealed class GGE
    {
        internal static int A(IActionReceiver receiver)
        {
            return receiver.UndoRedoTargetDocumentId;
        }
    }

    internal sealed class XW
    {
        internal static ActionToken A(UndoRedoStack stack, int componentId, string actionName)
        {
            return stack.IssueNewToken(componentId, actionName);
        }
    }

    internal sealed class VW
    {
        internal static void A(UndoRedoStack stack, ActionToken token)
        {
            stack.ReturnToken(token);
        }
    }

    internal sealed class XS
    {
        internal static void A(ActionToken token, Ixtador.Framework.UndoRedo.ICommand command)
        {
            token.AddCommand(command);
        }
    }

    internal sealed class XT
    {
        internal static ShapeDocument A(IActionReceiver receiver)
        {
            return receiver.Document;
        }
    }

    internal sealed class HL
    {
        internal static IList<IxtadorLayer> A(ShapeDocument document)
        {
            return document.Layers;
        }
    }

    internal sealed class GL
    {
        internal static IxtadorLayer A(IList<IxtadorLayer> layers, int index)
        {
            return layers[index];
        }
    }

    internal sealed class OHC
    {
        internal static void A(Canvas canvas, IxtadorLayer layer)
        {
            canvas.SelectLayer(layer);
        }
    }

    internal sealed class MGE
    {
        internal static CompositeIndex A(IActionReceiver receiver, IxtadorShape shape)
        {
            return receiver.FindShapeIndex(shape);
        }
    }

    internal sealed class RGE
    {
        internal static CompositeIndex A(ShapeDocument document, IxtadorShape shape)
        {
            return document.FindShapeIndex(shape);
        }
    }

    internal sealed class FW
    {
        internal static IList<IxtadorShape> A(IActionReceiver receiver)
        {
            return receiver.SelectedShapes;
        }
    }

    internal sealed class UW
    {
        internal static void A(IActionReceiver receiver)
        {
            receiver.ClearSelectedShapes();
        }
    }

    internal sealed class DQB
    {
        internal static void A(IActionReceiver receiver, IxtadorShape shape)
        {
            receiver.AddToSelectedShapes(shape);
        }
    }

    internal sealed class HOF
    {
        internal static void A(IActionReceiver receiver, IList<IxtadorShape> shapes)
        {
            receiver.AddToSelectedShapes(shapes);
        }
    }

    internal sealed class FQB
    {
        internal static void A(IActionReceiver receiver, IxtadorShape shape)
        {
            receiver.AddNewShapes(shape);
        }
    }

    internal sealed class TFE
    {
        internal static void A(IActionReceiver receiver, IEnumerable<IxtadorShape> shapes)
        {
            receiver.AddNewShapes(shapes);
        }
    }

    internal sealed class SFE
    {
        internal static void A(IActionReceiver receiver, IxtadorShape shape)
        {
            receiver.DeleteShapes(shape);
        }
    }

    internal sealed class WW
    {
        internal static void A(IActionReceiver receiver, IEnumerable<IxtadorShape> shapes)
        {
            receiver.DeleteShapes(shapes);
        }
    }

    internal sealed class VDE
    {
        internal static void A(IActionReceiver receiver, IxtadorShape shape)
        {
            receiver.ShapePropertyChanged(shape);
        }
    }

    internal sealed class DNE
    {
        internal static void A(IActionReceiver receiver, IEnumerable<IxtadorShape> shapes)
        {
            receiver.ShapePropertyChanged(shapes);
        }
    }

    internal sealed class HP
    {
        internal static void A(IActionReceiver receiver, InvalidateViewLevels level)
        {
            receiver.InvalidateView(level);
        }
    }

    internal sealed class JN
    {
        internal static void A(IActionReceiver receiver, InvalidateViewLevels level, bool force)
        {
            receiver.InvalidateView(level, force);
        }
    }

    internal sealed class SEE
    {
        internal static void A(IActionReceiver receiver, float cursorRealX, float cursorRealY)
        {
            receiver.SetCursorPosition(cursorRealX, cursorRealY);
        }
    }

    internal sealed class ZK
    {
        internal static void A(IActionReceiver receiver, Cursor cursor)
        {
            receiver.CanvasCursor = cursor;
        }
    }

    internal sealed class AL
    {
        internal static Cursor A(CanvasCursorType cursorType)
        {
            return CanvasCursors.GetCursor(cursorType);
        }
    }

    internal sealed class AN
    {
        internal static void A(IActionReceiver receiver, IAction action)
        {
            receiver.PushAction(action);
        }
    }

    internal sealed class CN
    {
        internal static void A(IActionReceiver receiver, IAction action)
        {
            receiver.RemoveAction(action);
        }
    }

    internal sealed class RQB
    {
        internal static string A(IActionReceiver receiver, string key)
        {
            return receiver.GetLocalizeString(key);
        }
    }

    internal sealed class TVD
    {
        internal static void A(IActionReceiver receiver, EventHandler<ActionDialogEventArgs> handler)
        {
            receiver.ShowAllActionDialogs += handler;
        }
    }

    internal sealed class AIC
    {
        internal static CanvasDialogFactory A(IActionReceiver receiver)
        {
            return receiver.CanvasDialogFactory;
        }
    }

    internal sealed class ZHC
    {
        internal static ICanvasDialog A(CanvasDialogFactory factory, CanvasDialogType dialogType)
        {
            return factory.CreateDialog(dialogType);
        }
    }

    internal sealed class SQB
    {
        internal static PointGettingAction A(IActionReceiver receiver)
        {
            return receiver.CreatePointGettingAction();
        }
    }

    internal sealed class VXD
    {
        internal static AngleGettingAction A(IActionReceiver receiver)
        {
            return receiver.CreateAngleGettingAction();
        }
    }

    internal sealed class IXD
    {
        internal static LengthGettingAction A(IActionReceiver receiver)
        {
            return receiver.CreateLengthGettingAction();
        }
    }

    internal sealed class EXD
    {
        internal static LengthAndAngleGettingAction A(IActionReceiver receiver)
        {
            return receiver.CreateLengthAndAngleGettingAction();
        }
    }

    internal sealed class MWD
    {
        internal static ShapeGettingAction A(IActionReceiver receiver)
        {
            return receiver.CreateShapeGettingAction();
        }
    }

    internal sealed class CU
    {
        internal static PointGettingAction A()
        {
            return new PointGettingAction();
        }
    }

    internal sealed class OQB
    {
        internal static void A(PointGettingAction action, IActionReceiver receiver)
        {
            action.Initialize(receiver);
        }
    }

    internal sealed class DXC
    {
        internal static void A(PointGettingAction action, IActionReceiver receiver, IxtadorPoint snapDirectionPoint)
        {
            action.Initialize(receiver, snapDirectionPoint);
        }
    }

    internal sealed class QQB
    {
        internal static void A(PointGettingAction action, string tooltip)
        {
            action.Tooltip = tooltip;
        }
    }

    internal sealed class PQB
    {
        internal static void A(PointGettingAction action, EventHandler<ActionResultEventArgs> handler)
        {
            action.ActionCompleted += handler;
        }
    }

    internal sealed class LQB
    {
        internal static IxtadorPoint A(PointGettingAction action)
        {
            return action.AcquiredPoint;
        }
    }

    internal sealed class WQB
    {
        internal static void A(PointGettingAction action)
        {
            action.Terminate();
        }
    }

    internal sealed class JWD
    {
        internal static void A(PointGettingAction action)
        {
            action.Dispose();
        }
    }

    internal sealed class UXD
    {
        internal static void A(AngleGettingAction action, string tooltip)
        {
            action.AngleTooltip = tooltip;
        }
    }

    internal sealed class EDE
    {
        internal static void A(AngleGettingAction action, bool show)
        {
            action.ShowEndPointDirection = show;
        }
    }

    internal sealed class TXD
    {
        internal static void A(AngleGettingAction action, EventHandler<ActionResultEventArgs> handler)
        {
            action.ActionCompleted += handler;
        }
    }

    internal sealed class SXD
    {
        internal static void A(AngleGettingAction action, IActionReceiver receiver, IxtadorPoint referencePoint, IxtadorPoint angleStartingDirectionPoint)
        {
            action.Initialize(receiver, referencePoint, angleStartingDirectionPoint);
        }
    }

    internal sealed class DDE
    {
        internal static void A(AngleGettingAction action, IActionReceiver receiver, IxtadorPoint referencePoint, IxtadorPoint angleStartingDirectionPoint, IxtadorPoint angleEndDirectionPoint, EventHandler<AngleValidationEventArgs> validateAngle)
        {
            action.Initialize(receiver, referencePoint, angleStartingDirectionPoint, angleEndDirectionPoint, validateAngle);
        }
    }

    internal sealed class WXD
    {
        internal static void A(AngleGettingAction action, IActionReceiver receiver, IxtadorPoint referencePoint, IxtadorPoint angleStartingDirectionPoint, EventHandler<AngleValidationEventArgs> validateAngle)
        {
            action.Initialize(receiver, referencePoint, angleStartingDirectionPoint, validateAngle);
        }
    }

    internal sealed class AXC
    {
        internal static float B(AngleGettingAction action)
        {
            return action.AcquiredAngle;
        }
    }

    internal sealed class KXC
    {
        internal static void B(AngleGettingAction action, float angle)
        {
            action.AcquiredAngle = angle;
        }
    }

    internal sealed class ZXD
    {
        internal static void A(AngleGettingAction action)
        {
            action.Terminate();
        }
    }

    internal sealed class DXD
    {
        internal static void A(LengthAndAngleGettingAction action, string tooltip)
        {
            action.LengthAndAngleTooltip = tooltip;
        }
    }

    internal sealed class CXD
    {
        internal static void A(LengthAndAngleGettingAction action, EventHandler<ActionResultEventArgs> handler)
        {
            action.ActionCompleted += handler;
        }
    }

    internal sealed class BXD
    {
        internal static void A(LengthAndAngleGettingAction action, IActionReceiver receiver, IxtadorPoint referencePoint, bool positiveLengthOnly, EventHandler<LengthValidationEventArgs> validateLength)
        {
            action.Initialize(receiver, referencePoint, positiveLengthOnly, validateLength);
        }
    }

    internal sealed class BYC
    {
        internal static float B(LengthAndAngleGettingAction action)
        {
            return action.AcquiredAngle;
        }
    }

    internal sealed class CYC
    {
        internal static float B(LengthAndAngleGettingAction action)
        {
            return action.AcquiredLength;
        }
    }

    internal sealed class JXD
    {
        internal static IxtadorPoint A(LengthAndAngleGettingAction action)
        {
            return action.AcquiredPoint;
        }
    }

    internal sealed class RXD
    {
        internal static void A(LengthAndAngleGettingAction action)
        {
            action.Terminate();
        }
    }

    internal sealed class HXD
    {
        internal static void A(LengthGettingAction action, string tooltip)
        {
            action.EndPointTooltip = tooltip;
        }
    }

    internal sealed class GXD
    {
        internal static void A(LengthGettingAction action, EventHandler<ActionResultEventArgs> handler)
        {
            action.ActionCompleted += handler;
        }
    }

    internal sealed class FXD
    {
        internal static void A(LengthGettingAction action, IActionReceiver receiver, IxtadorPoint referencePoint, float directionalAngle, bool positiveLengthOnly, EventHandler<LengthValidationEventArgs> validateLength)
        {
            action.Initialize(receiver, referencePoint, directionalAngle, positiveLengthOnly, validateLength);
        }
    }

    internal sealed class MYC
    {
        internal static float B(LengthGettingAction action)
        {
            return action.AcquiredLength;
        }
    }

    internal sealed class OXD
    {
        internal static IxtadorPoint A(LengthGettingAction action)
        {
            return action.EndPoint;
        }
    }

    internal sealed class QXD
    {
        internal static void A(LengthGettingAction action)
        {
            action.Terminate();
        }
    }

    internal sealed class LWD
    {
        internal static void A(ShapeGettingAction action, string tooltip)
        {
            action.Tooltip = tooltip;
        }
    }

    internal sealed class MR
    {
        internal static void A(ShapeGettingAction action, bool enabled)
        {
            action.MultipleSelectionEnabled = enabled;
        }
    }

    internal sealed class NJF
    {
        internal static void A(ShapeGettingAction action, IActionReceiver receiver, EventHandler<ShapeValidationEventArgs> validationHandler)
        {
            action.Initialize(receiver, validationHandler);
        }
    }

    internal sealed class BL
    {
        internal static void A(ShapeGettingAction action, EventHandler<ActionResultEventArgs> handler)
        {
            action.ActionCompleted += handler;
        }
    }

    internal sealed class NN
    {
        internal static List<IxtadorShape> A(ShapeGettingAction action)
        {
            return action.AcquiredShapes;
        }
    }

    internal sealed class XWD
    {
        internal static void A(ShapeGettingAction action)
        {
            action.Terminate();
        }
    }

    internal sealed class VWD
    {
        internal static IList<IxtadorShape> A(ShapeValidationEventArgs args)
        {
            return args.SelectedShapeList;
        }
    }

    internal sealed class YXD
    {
        internal static float A(AngleValidationEventArgs args)
        {
            return args.Angle;
        }
    }

    internal sealed class XXD
    {
        internal static void A(AngleValidationEventArgs args, bool valid)
        {
            args.AngleIsValid = valid;
        }
    }

    internal sealed class NXD
    {
        internal static float A(LengthValidationEventArgs args)
        {
            return args.Length;
        }
    }

    internal sealed class LXD
    {
        internal static void A(LengthValidationEventArgs args, bool valid)
        {
            args.LengthIsValid = valid;
        }
    }

    internal sealed class MXD
    {
        internal static void A(LengthValidationEventArgs args, string message)
        {
            args.ErrorMessage = message;
        }
    }

    internal sealed class PVD
    {
        internal static bool A(ActionDialogEventArgs args)
        {
            return args.ShowDialog;
        }
    }

    internal sealed class CQB
    {
        internal static ActionResultEventArgs A()
        {
            return new ActionResultEventArgs();
        }
    }

    internal sealed class VQB
    {
        internal static ActionResultEventArgs A(bool terminationOccurred)
        {
            return new ActionResultEventArgs(terminationOccurred);
        }
    }

    internal sealed class XXC
    {
        internal static ActionResultEventArgs A(bool terminationOccurred, bool keepSelectedShapes)
        {
            return new ActionResultEventArgs(terminationOccurred, keepSelectedShapes);
        }
    }

    internal sealed class IO
    {
        internal static bool A(ActionResultEventArgs args)
        {
            return args.TerminationOccurred;
        }
    }

    internal sealed class BQB
    {
        internal static void A(EventHandler<ActionResultEventArgs> handler, object sender, ActionResultEventArgs args)
        {
            handler(sender, args);
        }
    }

    internal sealed class NL
    {
        internal static Delegate A(Delegate first, Delegate second)
        {
            return Delegate.Combine(first, second);
        }
    }

    internal sealed class OL
    {
        internal static Delegate A(Delegate source, Delegate value)
        {
            return Delegate.Remove(source, value);
        }
    }

    internal sealed class IZ
    {
        internal static float A(CanvasMouseEventArgs args)
        {
            return args.X;
        }
    }

    internal sealed class HZ
    {
        internal static float A(CanvasMouseEventArgs args)
        {
            return args.Y;
        }
    }

    internal sealed class OUD
    {
        internal static void A(CanvasMouseEventArgs args, float x)
        {
            args.X = x;
        }
    }

    internal sealed class NUD
    {
        internal static void A(CanvasMouseEventArgs args, float y)
        {
            args.Y = y;
        }
    }

    internal sealed class RX
    {
        internal static MouseButtons A(CanvasMouseEventArgs args)
        {
            return args.Button;
        }
    }

    internal sealed class UQB
    {
        internal static void A(CanvasMouseEventArgs args, bool handled)
        {
            args.Handled = handled;
        }
    }

    internal sealed class QZ
    {
        internal static Keys A(CanvasKeyEventArgs args)
        {
            return args.KeyCode;
        }
    }

    internal sealed class AYC
    {
        internal static void A(CanvasKeyEventArgs args, bool handled)
        {
            args.Handled = handled;
        }
    }

    internal sealed class EM
    {
        internal static void A(IShapeDraw graphics, int color)
        {
            graphics.SetDrawingColor(color);
        }
    }

    internal sealed class JUD
    {
        internal static void A(IShapeDraw graphics, float x, float y)
        {
            graphics.DrawDot(x, y);
        }
    }

    internal sealed class EWD
    {
        internal static void A(IShapeDraw graphics, float x, float y, float hotspotRealSize, int color)
        {
            graphics.DrawEditableHotspot(x, y, hotspotRealSize, color);
        }
    }

    internal sealed class GUD
    {
        internal static void A(IShapeDraw graphics, float centerX, float centerY, float radius)
        {
            graphics.DrawCircle(centerX, centerY, radius);
        }
    }

    internal sealed class PM
    {
        internal static void A(IShapeDraw graphics, float x1, float y1, float x2, float y2)
        {
            graphics.DrawLine(x1, y1, x2, y2);
        }
    }

    internal sealed class ZUD
    {
        internal static void A(IShapeDraw graphics, IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            graphics.DrawLine(startPoint, endPoint);
        }
    }

    internal sealed class SXC
    {
        internal static void A(IShapeDraw graphics, float centerX, float centerY, float majorLength, float ratioMinorMajor, float axisAngle, float startAngle, float sweepAngle)
        {
            graphics.DrawEllipticalArc(centerX, centerY, majorLength, ratioMinorMajor, axisAngle, startAngle, sweepAngle);
        }
    }

    internal sealed class PXD
    {
        internal static void A(IShapeDraw graphics, IxtadorEllipticalArc arc)
        {
            graphics.DrawEllipticalArc(arc);
        }
    }

    internal sealed class QVD
    {
        internal static void A(IShapeDraw graphics, IxtadorBezierPath bezierPath)
        {
            graphics.DrawBezierPath(bezierPath);
        }
    }

    internal sealed class KUD
    {
        internal static void A(IShapeDraw graphics, IxtadorShape shape)
        {
            graphics.DrawShapes(shape);
        }
    }

    internal sealed class JOC
    {
        internal static void A(IShapeDraw graphics, IEnumerable<IxtadorShape> shapes)
        {
            graphics.DrawShapes(shapes);
        }
    }

    internal sealed class RPC
    {
        internal static void A(System.Drawing.Drawing2D.Matrix matrix)
        {
            matrix.Dispose();
        }
    }

    internal sealed class UXC
    {
        internal static ContextMenuItemInfo A(string key, string text, EventHandler onClick)
        {
            return new ContextMenuItemInfo(key, text, onClick);
        }
    }

    internal sealed class TXC
    {
        internal static void A(ICollection<ContextMenuItemInfo> menus, ContextMenuItemInfo item)
        {
            menus.Add(item);
        }
    }

    internal sealed class AHE
    {
        internal static void A(ContextMenuItemInfo item, bool enabled)
        {
            item.Enabled = enabled;
        }
    }

    internal sealed class LHF
    {
        internal static int A(IActionReceiver receiver, IList<IxtadorShape> shapes)
        {
            return CanvasUtil.GetLayerFromUserAndReturnTheSelectedLayerNumber(receiver, shapes);
        }
    }

    internal sealed class KIF
    {
        internal static bool A(IEnumerable<IxtadorShape> shapes, IActionReceiver receiver)
        {
            return CanvasUtil.IsLockedShapeInShapeList(shapes, receiver);
        }
    }

    internal sealed class HHF
    {
        internal static IList<IxtadorShape> A(IEnumerable<IxtadorShape> shapes, IActionReceiver receiver)
        {
            return CanvasUtil.FilterLockedShapes(shapes, receiver);
        }
    }

    internal sealed class GHF
    {
        internal static IList<IxtadorShape> A(IEnumerable<IxtadorShape> shapes)
        {
            return new List<IxtadorShape>(shapes);
        }
    }

    internal sealed class TQB
    {
        internal static ArgumentNullException A(string paramName)
        {
            return new ArgumentNullException(paramName);
        }
    }

    internal sealed class LGE
    {
        internal static ArgumentException A(string message, string paramName)
        {
            return new ArgumentException(message, paramName);
        }
    }

    internal sealed class SLE
    {
        internal static Ixtador.Framework.UndoRedo.ICommand A(int undoRedoTargetDocumentId, IxtadorShape shape, IxtadorShape snapshot, int shapeIndex, int layerIndex)
        {
            return new ShapePropertyChangeCmd(undoRedoTargetDocumentId, shape, snapshot, shapeIndex, layerIndex);
        }
    }

    internal sealed class QGE
    {
        internal static Ixtador.Framework.UndoRedo.ICommand A(int undoRedoTargetDocumentId, IxtadorImage image, int shapeIndex, int layerIndex)
        {
            return new ImageWithoutRasterPropertyChangeCmd(undoRedoTargetDocumentId, image, shapeIndex, layerIndex);
        }
    }

    internal sealed class SGE
    {
        internal static void A(ImageWithoutRasterPropertyChangeCmd command, IxtadorImage image)
        {
            command.UpdateCommandAfterImageChanged(image);
        }
    }

    internal sealed class FIF
    {
        internal static bool A(IArrayCreatingDialog dialog)
        {
            return dialog.IsPolarArray;
        }
    }

    internal sealed class KHF
    {
        internal static bool A(IArrayCreatingDialog dialog)
        {
            return dialog.RemoveSource;
        }
    }

    internal sealed class JIF
    {
        internal static void A(IArrayCreatingDialog dialog, IList<IxtadorShape> shapeList, bool startWithPolarArray, IActionReceiver receiver, bool canRemoveSource)
        {
            dialog.Initialize(shapeList, startWithPolarArray, receiver, canRemoveSource);
        }
    }

    internal sealed class IIF
    {
        internal static void A(IArrayCreatingDialog dialog, EventHandler handler)
        {
            dialog.ValuesEntered += handler;
        }
    }

    internal sealed class HIF
    {
        internal static void A(IArrayCreatingDialog dialog, EventHandler handler)
        {
            dialog.Terminated += handler;
        }
    }

    internal sealed class GIF
    {
        internal static void A(IArrayCreatingDialog dialog, EventHandler handler)
        {
            dialog.DialogClosed += handler;
        }
    }

    internal sealed class DIF
    {
        internal static void A(IArrayCreatingDialog dialog)
        {
            dialog.ShowForm();
        }
    }

    internal sealed class CIF
    {
        internal static void A(IArrayCreatingDialog dialog)
        {
            dialog.HideForm();
        }
    }

    internal sealed class EIF
    {
        internal static void A(IArrayCreatingDialog dialog)
        {
            dialog.CloseForm();
        }
    }

    internal sealed class THF
    {
        internal static float A(IArrayCreatingDialog dialog)
        {
            return dialog.RectangularRowOffset;
        }
    }

    internal sealed class SHF
    {
        internal static int A(IArrayCreatingDialog dialog)
        {
            return dialog.RectangularRowCount;
        }
    }

    internal sealed class RHF
    {
        internal static float A(IArrayCreatingDialog dialog)
        {
            return dialog.RectangularColumnOffset;
        }
    }

    internal sealed class QHF
    {
        internal static int A(IArrayCreatingDialog dialog)
        {
            return dialog.RectangularColumnCount;
        }
    }

    internal sealed class PHF
    {
        internal static float A(IArrayCreatingDialog dialog)
        {
            return dialog.RectangularArrayAngle;
        }
    }

    internal sealed class OHF
    {
        internal static RectangularArrayScanningDirection A(IArrayCreatingDialog dialog)
        {
            return dialog.RectangularArrayScanningDirection;
        }
    }

    internal sealed class NHF
    {
        internal static RectangularArrayCellScanningDirection A(IArrayCreatingDialog dialog)
        {
            return dialog.RectangularArrayCellScanningDirection;
        }
    }

    internal sealed class AIF
    {
        internal static IxtadorPoint A(IArrayCreatingDialog dialog)
        {
            return dialog.BasePoint;
        }
    }

    internal sealed class ZHF
    {
        internal static IxtadorPoint A(IArrayCreatingDialog dialog)
        {
            return dialog.Center;
        }
    }

    internal sealed class XHF
    {
        internal static float A(IArrayCreatingDialog dialog)
        {
            return dialog.AngleBetweenItems;
        }
    }

    internal sealed class VHF
    {
        internal static int A(IArrayCreatingDialog dialog)
        {
            return dialog.NumberOfItems;
        }
    }

    internal sealed class UHF
    {
        internal static bool A(IArrayCreatingDialog dialog)
        {
            return dialog.RotateEachItem;
        }
    }

    internal sealed class EKE
    {
        internal static void A(IxtadorRectangularArray array, float offset)
        {
            array.RowOffset = offset;
        }
    }

    internal sealed class FKE
    {
        internal static void A(IxtadorRectangularArray array, int count)
        {
            array.RowCount = count;
        }
    }

    internal sealed class DKE
    {
        internal static void A(IxtadorRectangularArray array, float offset)
        {
            array.ColumnOffset = offset;
        }
    }

    internal sealed class GKE
    {
        internal static void A(IxtadorRectangularArray array, int count)
        {
            array.ColumnCount = count;
        }
    }

    internal sealed class SKE
    {
        internal static void A(IxtadorRectangularArray array, float angle)
        {
            array.ArrayAngle = angle;
        }
    }

    internal sealed class MKE
    {
        internal static void A(IxtadorRectangularArray array, RectangularArrayScanningDirection direction)
        {
            array.ArrayScanDirection = direction;
        }
    }

    internal sealed class KKE
    {
        internal static void A(IxtadorRectangularArray array, RectangularArrayCellScanningDirection direction)
        {
            array.CellScanDirection = direction;
        }
    }

    internal sealed class ZIE
    {
        internal static void A(IxtadorPolarArray array, IxtadorPoint point)
        {
            array.ShapeListBasePoint = point;
        }
    }

    internal sealed class YHF
    {
        internal static void A(IxtadorPolarArray array, IxtadorPoint center)
        {
            array.Center = center;
        }
    }

    internal sealed class WHF
    {
        internal static void A(IxtadorPolarArray array, float angle)
        {
            array.AngleBetweenItems = angle;
        }
    }

    internal sealed class XIE
    {
        internal static void A(IxtadorPolarArray array, int count)
        {
            array.NumberOfItems = count;
        }
    }

    internal sealed class TIE
    {
        internal static void A(IxtadorPolarArray array, bool rotate)
        {
            array.RotateEachItem = rotate;
        }
    }

    internal sealed class GOF
    {
        internal static MirroringType A(IMirrorDialog dialog)
        {
            return dialog.MirrorType;
        }
    }

    internal sealed class FOF
    {
        internal static bool A(IMirrorDialog dialog)
        {
            return dialog.MirrorWithACopy;
        }
    }

    internal sealed class UOF
    {
        internal static void A(IMirrorDialog dialog, IActionReceiver receiver, bool canRemoveSource)
        {
            dialog.Initialize(receiver, canRemoveSource);
        }
    }

    internal sealed class YOF
    {
        internal static void A(IMirrorDialog dialog, EventHandler handler)
        {
            dialog.ValueEntered += handler;
        }
    }

    internal sealed class XOF
    {
        internal static void A(IMirrorDialog dialog, EventHandler handler)
        {
            dialog.Terminated += handler;
        }
    }

    internal sealed class WOF
    {
        internal static void A(IMirrorDialog dialog, EventHandler handler)
        {
            dialog.DialogClosed += handler;
        }
    }

    internal sealed class VOF
    {
        internal static void A(IMirrorDialog dialog, EventHandler handler)
        {
            dialog.PreviewRequested += handler;
        }
    }

    internal sealed class JOF
    {
        internal static void A(IMirrorDialog dialog)
        {
            dialog.ShowForm();
        }
    }

    internal sealed class IOF
    {
        internal static void A(IMirrorDialog dialog)
        {
            dialog.HideForm();
        }
    }

    internal sealed class EOF
    {
        internal static void A(IMirrorDialog dialog)
        {
            dialog.CloseForm();
        }
    }

    internal sealed class TOF
    {
        internal static void A(MirroringAction action)
        {
            action.Terminate();
        }
    }

    internal sealed class URD
    {
        internal static IList<ObjectSnapPoint> A(ObjectSnappingEventArgs args)
        {
            return args.ObjectSnapPoints;
        }
    }

    internal sealed class WRD
    {
        internal static ObjectSnappingEventArgs A()
        {
            return new ObjectSnappingEventArgs();
        }
    }

    internal sealed class VRD
    {
        internal static void A(EventHandler<ObjectSnappingEventArgs> handler, object sender, ObjectSnappingEventArgs args)
        {
            handler(sender, args);
        }
    }

    internal sealed class NRD
    {
        internal static float A(ObjectSnapPoint point)
        {
            return point.X;
        }
    }

    internal sealed class MRD
    {
        internal static float A(ObjectSnapPoint point)
        {
            return point.Y;
        }
    }

    internal sealed class AUD
    {
        internal static ObjectSnappingTypes A(ObjectSnapPoint point)
        {
            return point.SnappingType;
        }
    }

    internal sealed class ASD
    {
        internal static List<IxtadorShape> A(ObjectSnapPoint point)
        {
            return point.Shapes;
        }
    }

    internal sealed class LRD
    {
        internal static void B(ObjectSnapPoint point, List<IxtadorShape> shapes)
        {
            point.Shapes = shapes;
        }
    }

    internal sealed class BUD
    {
        internal static bool A(ObjectSnapPoint point, float x, float y, float threshold)
        {
            return point.InsideThresholdBox(x, y, threshold);
        }
    }

    internal sealed class VTD
    {
        internal static bool A(ObjectSnapPoint point, ObjectSnapPoint other)
        {
            return point.Equals(other);
        }
    }

    internal sealed class DMF
    {
        internal static bool A(IxtadorShape shape, IxtadorShape other)
        {
            return shape.Equals(other);
        }
    }

    internal sealed class XSD
    {
        internal static ObjectSnapPoint A(float x, float y)
        {
            return new ObjectSnapPoint(x, y);
        }
    }

    internal sealed class QTD
    {
        internal static ObjectSnapPoint A(IxtadorPoint point, IxtadorShape shape, ObjectSnappingTypes snappingType)
        {
            return new ObjectSnapPoint(point, shape, snappingType);
        }
    }

    internal sealed class ZTD
    {
        internal static ObjectBasicSnapPoint A(IxtadorPoint snapPoint, ObjectSnappingTypes snappingType, IActionReceiver receiver)
        {
            return new ObjectBasicSnapPoint(snapPoint, snappingType, receiver);
        }
    }

    internal sealed class CUD
    {
        internal static ObjectExtensionTrackSnapPoint A(IxtadorPoint snapPoint, IList<IxtadorShape> shapes, ObjectSnappingTypes snappingType, IActionReceiver receiver)
        {
            return new ObjectExtensionTrackSnapPoint(snapPoint, shapes, snappingType, receiver);
        }
    }

    internal sealed class SDE
    {
        internal static IActionReceiver A(ShapeEditingAction action)
        {
            return action.IActionReceiver;
        }
    }

    internal sealed class AEE
    {
        internal static List<HotspotDescription> A(ShapeEditingAction action)
        {
            return action.SelectedHotspots;
        }
    }

    internal sealed class CEE
    {
        internal static HotspotDescription A(List<HotspotDescription> hotspots, int index)
        {
            return hotspots[index];
        }
    }

    internal sealed class ZDE
    {
        internal static int A(List<HotspotDescription> hotspots)
        {
            return hotspots.Count;
        }
    }

    internal sealed class BEE
    {
        internal static int A(HotspotDescription hotspot)
        {
            return hotspot.HotspotId;
        }
    }

    internal sealed class DEE
    {
        internal static bool A(ShapeEditingAction action, IxtadorShape shape)
        {
            return action.IsShapeEditable(shape);
        }
    }

    internal sealed class GFE
    {
        internal static bool A(ShapeEditingAction action, float x, float y, float hotspotX, float hotspotY)
        {
            return action.OnHotspot(x, y, hotspotX, hotspotY);
        }
    }

    internal sealed class HEE
    {
        internal static void A(ShapeEditingAction action, int hotspotId)
        {
            action.ToggleHotspot(hotspotId);
        }
    }

    internal sealed class JEE
    {
        internal static void A(ShapeEditingAction action, int hotspotId)
        {
            action.AddHotspot(hotspotId);
        }
    }

    internal sealed class HFE
    {
        internal static bool A(ShapeEditingAction action)
        {
            return action.ShapeRotatable;
        }
    }

    internal sealed class MEE
    {
        internal static void A(ShapeEditingAction action, IShapeDraw graphics, bool rotationInProgress)
        {
            action.DrawRotationSupportedHotspots(graphics, rotationInProgress);
        }
    }

    internal sealed class PEE
    {
        internal static bool A(ShapeEditingAction action, CanvasKeyEventArgs keyEventArgs, IxtadorShape shape)
        {
            return action.Nudge(keyEventArgs, shape);
        }
    }

    internal sealed class UDE
    {
        internal static Ixtador.Framework.UndoRedo.ICommand A(ShapeEditingAction action, IxtadorShape snapshotOfShapeBeforeChange, IxtadorShape changedShape)
        {
            return action.CreateShapePropertyChangedCmd(snapshotOfShapeBeforeChange, changedShape);
        }
    }

    internal sealed class XDE
    {
        internal static void A(ShapeEditingAction action)
        {
            action.PerformActionCompleted();
        }
    }

    internal sealed class QEE
    {
        internal static void A(ShapeEditingAction action, ActionResultEventArgs args)
        {
            action.PerformActionCompleted(args);
        }
    }

    internal sealed class CSD
    {
        internal static ObjectSnapPoint A(List<ObjectSnapPoint> points, int index)
        {
            return points[index];
        }
    }

    internal sealed class BSD
    {
        internal static int A(List<ObjectSnapPoint> points)
        {
            return points.Count;
        }
    }

    internal sealed class SRD
    {
        internal static void A(List<ObjectSnapPoint> points, ObjectSnapPoint point)
        {
            points.Add(point);
        }
    }

    internal sealed class ZRD
    {
        internal static void A(List<ObjectSnapPoint> points)
        {
            points.Clear();
        }
    }

    internal sealed class TRD
    {
        internal static ObjectSnapPoint A(IList<ObjectSnapPoint> points, int index)
        {
            return points[index];
        }
    }

    internal sealed class RRD
    {
        internal static int A(ICollection<ObjectSnapPoint> points)
        {
            return points.Count;
        }
    }

    internal sealed class STD
    {
        internal static void A(IList<ObjectSnapPoint> points, int index)
        {
            points.RemoveAt(index);
        }
    }

    internal sealed class TTD
    {
        internal static void A(ICollection<ObjectSnapPoint> points, ObjectSnapPoint point)
        {
            points.Add(point);
        }
    }

    internal sealed class UTD
    {
        internal static bool A(ICollection<ObjectSnapPoint> points, ObjectSnapPoint point)
        {
            return points.Remove(point);
        }
    }

    internal sealed class XTD
    {
        internal static void A(ICollection<ObjectSnapPoint> points)
        {
            points.Clear();
        }
    }

    internal sealed class YRD
    {
        internal static IEnumerator<ObjectSnapPoint> A(IEnumerable<ObjectSnapPoint> points)
        {
            return points.GetEnumerator();
        }
    }

    internal sealed class XRD
    {
        internal static ObjectSnapPoint A(IEnumerator<ObjectSnapPoint> enumerator)
        {
            return enumerator.Current;
        }
    }

    internal sealed class YTD
    {
        internal static IEnumerable<ObjectSnapPoint> A()
        {
            return new List<ObjectSnapPoint>();
        }
    }

    internal sealed class ORD
    {
        internal static void A(ICollection<BasicSnapPoint> points, BasicSnapPoint point)
        {
            points.Add(point);
        }
    }

    internal sealed class LTD
    {
        internal static ObjectSnappingTechnique.Track A(List<ObjectSnappingTechnique.Track> items, int index)
        {
            return items[index];
        }
    }

    internal sealed class MTD
    {
        internal static ObjectSnappingTechnique.TrackIntersection A(List<ObjectSnappingTechnique.TrackIntersection> items, int index)
        {
            return items[index];
        }
    }

    internal sealed class QSD
    {
        internal static ObjectSnappingTechnique.TrackedShape A(List<ObjectSnappingTechnique.TrackedShape> items, int index)
        {
            return items[index];
        }
    }

    internal sealed class ETD
    {
        internal static ObjectSnappingTechnique.SegmentParameter A(List<ObjectSnappingTechnique.SegmentParameter> items, int index)
        {
            return items[index];
        }
    }

    internal sealed class TSD
    {
        internal static int A(List<ObjectSnappingTechnique.Track> items)
        {
            return items.Count;
        }
    }

    internal sealed class NTD
    {
        internal static int A(List<ObjectSnappingTechnique.TrackIntersection> items)
        {
            return items.Count;
        }
    }

    internal sealed class PSD
    {
        internal static int A(List<ObjectSnappingTechnique.TrackedShape> items)
        {
            return items.Count;
        }
    }

    internal sealed class DTD
    {
        internal static int A(List<ObjectSnappingTechnique.SegmentParameter> items)
        {
            return items.Count;
        }
    }

    internal sealed class USD
    {
        internal static void A(List<ObjectSnappingTechnique.Track> items, ObjectSnappingTechnique.Track item)
        {
            items.Add(item);
        }
    }

    internal sealed class PTD
    {
        internal static void A(List<ObjectSnappingTechnique.TrackIntersection> items, ObjectSnappingTechnique.TrackIntersection item)
        {
            items.Add(item);
        }
    }

    internal sealed class OSD
    {
        internal static void A(List<ObjectSnappingTechnique.TrackedShape> items, ObjectSnappingTechnique.TrackedShape item)
        {
            items.Add(item);
        }
    }

    internal sealed class KTD
    {
        internal static void A(List<ObjectSnappingTechnique.SegmentParameter> items, ObjectSnappingTechnique.SegmentParameter item)
        {
            items.Add(item);
        }
    }

    internal sealed class FTD
    {
        internal static void A(List<ObjectSnappingTechnique.SegmentParameter> items)
        {
            items.Sort();
        }
    }

    internal sealed class EUD
    {
        internal static List<ObjectSnappingTechnique.Track> A()
        {
            return new List<ObjectSnappingTechnique.Track>();
        }
    }

    internal sealed class OTD
    {
        internal static List<ObjectSnappingTechnique.TrackIntersection> A()
        {
            return new List<ObjectSnappingTechnique.TrackIntersection>();
        }
    }

    internal sealed class SSD
    {
        internal static List<ObjectSnappingTechnique.TrackedShape> A()
        {
            return new List<ObjectSnappingTechnique.TrackedShape>();
        }
    }

    internal sealed class GTD
    {
        internal static List<ObjectSnappingTechnique.SegmentParameter> A()
        {
            return new List<ObjectSnappingTechnique.SegmentParameter>();
        }
    }

    internal sealed class VXC
    {
        internal static void A(PointGettingAction action, IxtadorPoint point)
        {
            action.AcquiredPoint = point;
        }
    }
}
