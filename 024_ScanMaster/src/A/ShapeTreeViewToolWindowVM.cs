/*
 * Tool window shown through the ShapeTreeView data template. The constructor sets its localized
 * name from MJJ and its docking content id from QOK.A. The only state it adds is the project
 * editor it presents.
 */
using ScanMaster.Data;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using ScanMaster.View;

namespace A;

[DataTemplateView(typeof(ShapeTreeView))]
internal sealed class ShapeTreeViewToolWindowVM : ToolWindowVM
{
	public ShapeTreeViewToolWindowVM()
	{
		Name = MJJ.ToolWindow_Name_ShapeTree;
		base.ContentId = QOK.A(158880);
	}

	public TwoDScanProjectEditorVM ScanProjectVM
	{
		get
		{
			try
			{
				// The value lives in the base class store, keyed by an expression that names this
				// property's getter, so the getter and setter must build the same key. Failures
				// are passed to QPK with the instance, and with the value when setting, then
				// rethrown.
				return GetFromStore(Expression.Lambda<Func<TwoDScanProjectEditorVM>>((Expression)Expression.Property((Expression)Expression.Constant(this, typeof(ShapeTreeViewToolWindowVM)), typeof(ShapeTreeViewToolWindowVM).GetMethod("get_ScanProjectVM", new global::System.Type[0])), new global::System.Linq.Expressions.ParameterExpression[0]));
			}
			catch (global::System.Exception x)
			{
				QPK.A(x, this);
				throw;
			}
		}
		set
		{
			try
			{
				SetToStore(Expression.Lambda<Func<TwoDScanProjectEditorVM>>((Expression)Expression.Property((Expression)Expression.Constant(this, typeof(ShapeTreeViewToolWindowVM)), typeof(ShapeTreeViewToolWindowVM).GetMethod("get_ScanProjectVM", new global::System.Type[0])), new global::System.Linq.Expressions.ParameterExpression[0]), value);
			}
			catch (global::System.Exception x)
			{
				QPK.D(x, this, value);
				throw;
			}
		}
	}
}
