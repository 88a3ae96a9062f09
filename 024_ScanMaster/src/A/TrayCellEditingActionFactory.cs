/*
 * Gives the CAD editor a custom editing action for shapes whose type number is 1255, built around
 * the stored host. Any other shape gets null, with noEditing set to false.
 */
namespace A;

using Ixtador.Forms.Cad.Edit;
using Ixtador.Forms.Cad.Factory;
using Ixtador.Framework.Shapes;
using System;

internal class TrayCellEditingActionFactory : EditingActionFactory
{
	private ITrayCellEditor host;

	public TrayCellEditingActionFactory(ITrayCellEditor host)
	{
		this.host = host;
	}

	protected override ShapeEditingAction CreateCustomEditingAction(IxtadorShape shape, ref bool noEditing)
	{
		try
		{
			// Only shape type 1255 gets a custom action, which edits that shape through TrayCellImageEditingAction.
			if ((int)shape.ShapeType == 1255)
			{
				noEditing = true;
				// `as` gives null when the shape's type number is 1255 but its runtime class is
				// not TrayCellImageShape, so the action can receive a null ImageShape.
				return new TrayCellImageEditingAction(host)
				{
					ImageShape = shape as TrayCellImageShape
				};
			}
			noEditing = false;
			return null;
		}
		catch (Exception error)
		{
			QPK.B(error, this, shape, noEditing);
			// `throw;` rethrows the caught exception with its original stack trace once the QPK.B
			// call returns.
			throw;
		}
	}
}
