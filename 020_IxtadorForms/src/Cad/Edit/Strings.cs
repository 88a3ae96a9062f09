namespace Ixtador.Forms.Cad.Edit
{
    /// <summary>
    /// Texts of the shape editing actions: undo step names, menu texts, tooltips and argument
    /// messages. The actions name them under several helper names; they all read them here.
    /// </summary>
    internal static class Strings
    {
        internal static string AC_RECTANGLE_EDITING_ACTION_NAME => "Edit rectangle";

        internal static string AC_RECTANGLE_MOVING_ACTION_NAME => "Move rectangle";

        internal static string AC_RECTANGLE_ROTATING_ACTION_NAME => "Rotate rectangle";

        internal static string ActionName_ImageDragged => "Move image";

        internal static string ActionName_ImageResized => "Resize image";

        internal static string ActionName_ImageRotated => "Rotate image";

        internal static string ActionMissingParamater => "The action is missing its parameter.";

        internal static string ActionMissingReceiver => "The action is missing its receiver.";

        internal static string ArgumentIsNull => "Argument cannot be null.";

        internal static string BackEndMsg_ArgumentIsEmpty => "The argument is empty.";

        internal static string BackEndMsg_EntityIsNull => "The shape is null.";

        internal static string CadRotation_Caption => "Rotate";

        internal static string CannotChange => "Cannot change the shape.";

        internal static string CannotChangeNoOfSides => "Cannot change the number of sides.";

        internal static string CannotMove => "Cannot move the shape.";

        internal static string CannotRotate => "Cannot rotate the shape.";

        internal static string ChangeNoOfSides => "Change the number of sides";

        internal static string Commands_DragCurve => "Drag curve";

        internal static string Commands_ModifyBezierPath => "Modify bezier path";

        internal static string ContextEdit => "Ungroup";

        internal static string Edit => "Edit";

        internal static string EventArgsShouldNotBeNull => "Event arguments should not be null.";

        internal static string Exception_Param_Null => "Parameter is null: ";

        internal static string ExceptionCaption_Error => "Error";

        internal static string ExceptionMsg_GraphicRecordFailed => "The image change cannot be recorded: the image is not in the document.";

        internal static string GdsEditMenu_FlipVerticallyHint => "Flip the image vertically";

        internal static string GdsEditMenu_FlipVerticallyText => "Flip vertically";

        internal static string General_Key_keyEventArgs => "keyEventArgs";

        internal static string General_Key_menus => "menus";

        internal static string General_Key_mouseEventArgs => "mouseEventArgs";

        internal static string InitReferencePoint => "Reference point";

        internal static string INPUT_EVENT_ARGUMENTS_MISSING => "Input event arguments are missing.";

        internal static string InputParameterCannotBeNull => "Input parameter cannot be null.";

        internal static string KActionMissingParamater => "The key action is missing its parameter.";

        internal static string M20L24 => "The menu list is null.";

        internal static string M20L35 => "The shape is not in the document.";

        internal static string M20L36 => "aNewShape";

        internal static string M20L37 => "The target point is null.";

        internal static string M20L38 => "The mouse event arguments are null.";

        internal static string M20L39 => "Edit text box";

        internal static string M20L40 => "End text box editing";

        internal static string Modify_Draw_Command => "Modify shape";

        internal static string Modify_Draw_Move_Command => "Move shape";

        internal static string Modify_Draw_Rotation_Command => "Rotate shape";

        internal static string mouseEventArgs_IsNull => "The mouse event arguments are null.";

        internal static string MouseEventArgs_IsNull => "The mouse event arguments are null.";

        internal static string MovePointOfShape => "Move point of shape";

        internal static string MoveShape => "Move shape";

        internal static string NoOfSides => "Number of sides";

        internal static string OperationEdit => "Edit group";

        internal static string OperationEditToPolyline => "Ungroup the group";

        internal static string OperationMove => "Move group";

        internal static string OperationRotate => "Rotate group";

        internal static string ParameterShouldNotBeNull => "Parameter should not be null.";

        internal static string PleaseInputXSpacingOrYSpacingNotZero => "Please input an X spacing or Y spacing other than zero.";

        internal static string PropertyText => "Properties";

        internal static string RotateShape => "Rotate shape";

        internal static string ShapeEditing_AddRoundingPoint => "Close path";

        internal static string ShapeEditing_AddRoundingPoint_Definition => "Adds a segment from the last point back to the first one.";

        internal static string ShapeEditing_PointOfInterest => "A handle lies under this point";

        internal static string ShapeEditing_SwitchToAntisymmetric => "Smooth connection";

        internal static string ShapeEditing_SwitchToAntisymmetric_Definition => "Keeps both handles on one line, each with its own length.";

        internal static string ShapeEditing_SwitchToIsolated => "Corner connection";

        internal static string ShapeEditing_SwitchToIsolated_Definition => "Lets each handle move on its own.";

        internal static string ShapeEditing_SwitchToSmoothConnection => "Open path";

        internal static string ShapeEditing_SwitchToSmoothConnection_Definition => "Removes the segment that closes the path.";

        internal static string ShapeEditing_SwitchToSymmetric => "Symmetrical connection";

        internal static string ShapeEditing_SwitchToSymmetric_Definition => "Keeps both handles on one line with the same length.";

        internal static string ShapeNudge => "Nudge shape";
    }
}
