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

        internal static string ActionMissingParamater => "The action is missing its parameter.";

        internal static string ActionMissingReceiver => "The action is missing its receiver.";

        internal static string ArgumentIsNull => "Argument cannot be null.";

        internal static string CannotChange => "Cannot change the shape.";

        internal static string CannotChangeNoOfSides => "Cannot change the number of sides.";

        internal static string CannotMove => "Cannot move the shape.";

        internal static string CannotRotate => "Cannot rotate the shape.";

        internal static string ChangeNoOfSides => "Change the number of sides";

        internal static string ContextEdit => "Ungroup";

        internal static string Edit => "Edit";

        internal static string EventArgsShouldNotBeNull => "Event arguments should not be null.";

        internal static string InitReferencePoint => "Reference point";

        internal static string INPUT_EVENT_ARGUMENTS_MISSING => "Input event arguments are missing.";

        internal static string InputParameterCannotBeNull => "Input parameter cannot be null.";

        internal static string KActionMissingParamater => "The key action is missing its parameter.";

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

        internal static string ShapeNudge => "Nudge shape";
    }
}
