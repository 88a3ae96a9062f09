/*
 * Turns a shape type into the name shown for it in the sequence editor. A subclass gets the first
 * say through GetCustomShapeName. Only when that returns null or an empty string does GetShapeName
 * fall back to a localized string from GuiApp.Language, and types with no case in the switch fall
 * back to the enum member's own name. The language strings are read at each call, not cached here.
 */
using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.SequenceEditor
{
    public abstract class ShapeResources : ICustomShapeResources
    {
        /// <summary>
        /// Override point for subclass-specific names; returning null or string.Empty means use the
        /// default, as EmptyShapeResource does for every type.
        /// </summary>
        public abstract string GetCustomShapeName(IxtadorShapeType shapeType);

        protected ShapeResources()
        {
        }

        /// <summary>
        /// Resolves a name in two stages, custom then built-in, so an override only has to handle
        /// the types it renames. Example: with EmptyShapeResource, Start resolves to
        /// GuiApp.Language.Lang_CommonObject_Start.
        /// </summary>
        public string GetShapeName(IxtadorShapeType shapeType)
        {
            string shapeName = string.Empty;
            shapeName = GetCustomShapeName(shapeType);
            // Null and empty are both treated as no custom name, so a subclass cannot force a
            // blank label.
            if (string.IsNullOrEmpty(shapeName))
            {
                switch (shapeType)
                {
                    case IxtadorShapeType.BrueTest:
                        shapeName = GuiApp.Language.Lang_BlueTest;
                        break;
                    case IxtadorShapeType.Connector:
                        shapeName = GuiApp.Language.Lang_CommonObject_Connector;
                        break;
                    case IxtadorShapeType.Cooler:
                        shapeName = GuiApp.Language.Lang_CommonObject_Cooler;
                        break;
                    case IxtadorShapeType.CustomGroup:
                        shapeName = GuiApp.Language.Lang_CustomGroup;
                        break;
                    case IxtadorShapeType.End:
                        shapeName = GuiApp.Language.Lang_CommonObject_End;
                        break;
                    case IxtadorShapeType.Group:
                        shapeName = GuiApp.Language.Lang_CommonObject_Group;
                        break;
                    case IxtadorShapeType.GroupEnd:
                        shapeName = GuiApp.Language.Lang_GroupEnd;
                        break;
                    // The hold and wait types reuse the I/O operate-action strings instead of
                    // shape-specific ones.
                    case IxtadorShapeType.HoldLow:
                        shapeName = GuiApp.Language.Lang_OperateOne_OperateAction_IOLow;
                        break;
                    case IxtadorShapeType.HoldHigh:
                        shapeName = GuiApp.Language.Lang_OperateOne_OperateAction_IOHigh;
                        break;
                    case IxtadorShapeType.Delay:
                        shapeName = GuiApp.Language.Lang_CommonObject_Wait;
                        break;
                    case IxtadorShapeType.Heater:
                        shapeName = GuiApp.Language.Lang_CommonObject_Heater;
                        break;
                    case IxtadorShapeType.IFBeginEndIf:
                        shapeName = GuiApp.Language.Lang_IfBeginEndIf;
                        break;
                    case IxtadorShapeType.IFBeginElseEndIf:
                        shapeName = GuiApp.Language.Lang_Flow_IfElseEndIf;
                        break;
                    case IxtadorShapeType.KtUnload:
                        shapeName = GuiApp.Language.Lang_KtUnload;
                        break;
                    case IxtadorShapeType.Pause:
                        shapeName = GuiApp.Language.Lang_CommonObject_Pause;
                        break;
                    case IxtadorShapeType.Ramping:
                        shapeName = GuiApp.Language.Lang_CommonObject_Ramping;
                        break;
                    case IxtadorShapeType.Stack:
                        shapeName = GuiApp.Language.Lang_Stack;
                        break;
                    case IxtadorShapeType.Start:
                        shapeName = GuiApp.Language.Lang_CommonObject_Start;
                        break;
                    case IxtadorShapeType.SubProcess:
                        shapeName = GuiApp.Language.Lang_SubProcess;
                        break;
                    case IxtadorShapeType.WaitHigh:
                        shapeName = GuiApp.Language.Lang_OperateOne_OperateAction_WaitHigh;
                        break;
                    case IxtadorShapeType.WaitLow:
                        shapeName = GuiApp.Language.Lang_OperateOne_OperateAction_WaitLow;
                        break;
                    // Any type without a case here shows its enum identifier from ToString, so an
                    // unlisted member still gets a non-empty, though untranslated, label.
                    default:
                        shapeName = shapeType.ToString();
                        break;
                }
            }
            return shapeName;
        }
    }
}
