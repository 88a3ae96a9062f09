/*
 * Supplies the view models and selectors for a docking layout. DockAreaVM keeps its name, icon,
 * content id, selection and activity in the store of its base class, and ToolWindowVM adds a
 * visibility flag the same way. PanesStyleSelector picks a style by view model type.
 * ViewTemplateSelector builds a data template at run time from a DataTemplateViewAttribute on the
 * item's class. Each member passes any exception to a method of A.HEL and then rethrows it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ScanMasterDesigner.Framework.Wpf.Controls.Docking
{
	/// <summary>
	/// Every property reads and writes through GetFromStore and SetToStore, each given a lambda
	/// that names the property, so there are no backing fields here.
	/// </summary>
	public class DockAreaVM : PropertyStoreViewModelBase
	{
		public DockAreaVM()
		{
		}

		public virtual string Name
		{
			get
			{
				try
				{
					return GetFromStore(() => Name);
				}
				catch (Exception e)
				{
					A.HEL.A(e, this);
					// A bare throw rethrows the same exception with its stack trace intact, after
					// A.HEL.A has received it and this instance. The setters do the same with
					// A.HEL.D and add the value being set.
					throw;
				}
			}
			set
			{
				try
				{
					SetToStore(() => Name, value);
				}
				catch (Exception exception)
				{
					A.HEL.D(exception, this, value);
					throw;
				}
			}
		}

		public ImageSource IconSource
		{
			get
			{
				try
				{
					return GetFromStore(() => IconSource);
				}
				catch (Exception e)
				{
					A.HEL.A(e, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetToStore(() => IconSource, value);
				}
				catch (Exception exception)
				{
					A.HEL.D(exception, this, value);
					throw;
				}
			}
		}

		public string ContentId
		{
			get
			{
				try
				{
					return GetFromStore(() => ContentId);
				}
				catch (Exception exception)
				{
					A.HEL.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetToStore(() => ContentId, value);
				}
				catch (Exception exception)
				{
					A.HEL.D(exception, this, value);
					throw;
				}
			}
		}

		public virtual bool IsSelected
		{
			get
			{
				try
				{
					return GetFromStore(() => IsSelected);
				}
				catch (Exception e)
				{
					A.HEL.A(e, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetToStore(() => IsSelected, value);
				}
				catch (Exception exception)
				{
					A.HEL.D(exception, this, value);
					throw;
				}
			}
		}

		public bool IsActive
		{
			get
			{
				try
				{
					return GetFromStore(() => IsActive);
				}
				catch (Exception e)
				{
					A.HEL.A(e, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetToStore(() => IsActive, value);
				}
				catch (Exception e)
				{
					A.HEL.D(e, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Lets lists and debug views show a pane by its Name.
		/// </summary>
		public override string ToString()
		{
			try
			{
				return Name;
			}
			catch (Exception exception)
			{
				A.HEL.A(exception, this);
				throw;
			}
		}
	}
}

namespace ScanMasterDesigner.Framework.Wpf.Controls.Docking
{
	/// <summary>
	/// Holds two styles set from outside and hands one of them out based on the item's type.
	/// </summary>
	public class PanesStyleSelector : StyleSelector
	{
		private Style _toolWindowStyle;

		private Style _documentStyle;

		public PanesStyleSelector()
		{
		}

		public Style ToolWindowStyle
		{
			get
			{
				try
				{
					return _toolWindowStyle;
				}
				catch (Exception e)
				{
					A.HEL.A(e, this);
					throw;
				}
			}
			set
			{
				try
				{
					_toolWindowStyle = value;
				}
				catch (Exception e)
				{
					A.HEL.D(e, this, value);
					throw;
				}
			}
		}

		public Style DocumentStyle
		{
			get
			{
				try
				{
					return _documentStyle;
				}
				catch (Exception e)
				{
					A.HEL.A(e, this);
					throw;
				}
			}
			set
			{
				try
				{
					_documentStyle = value;
				}
				catch (Exception e)
				{
					A.HEL.D(e, this, value);
					throw;
				}
			}
		}

		public override Style SelectStyle(object item, DependencyObject container)
		{
			try
			{
				// ToolWindowVM derives from DockAreaVM, so it must be tested first. With the
				// checks swapped, a ToolWindowVM would match the DockAreaVM test and get
				// DocumentStyle. Other items fall to the base StyleSelector, which returns null.
				if (item is ToolWindowVM)
				{
					return ToolWindowStyle;
				}
				if (item is DockAreaVM)
				{
					return DocumentStyle;
				}
				return base.SelectStyle(item, container);
			}
			catch (Exception e)
			{
				A.HEL.B(e, this, item, container);
				throw;
			}
		}
	}
}

namespace ScanMasterDesigner.Framework.Wpf.Controls.Docking
{
	/// <summary>
	/// Tool window pane that adds IsVisible, stored like the inherited properties.
	/// </summary>
	public class ToolWindowVM : DockAreaVM
	{
		public ToolWindowVM()
		{
			// The starting visibility comes from comparing A.IDL.A(21480) with zero and goes
			// through the setter, so the value lands in the store.
			IsVisible = A.IDL.A(21480) != 0;
		}

		public bool IsVisible
		{
			get
			{
				try
				{
					return GetFromStore(() => IsVisible);
				}
				catch (Exception e)
				{
					A.HEL.A(e, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetToStore(() => IsVisible, value);
				}
				catch (Exception e)
				{
					A.HEL.D(e, this, value);
					throw;
				}
			}
		}
	}
}

namespace ScanMasterDesigner.Framework.Wpf.Controls.Docking
{
	public class ViewTemplateSelector : DataTemplateSelector
	{
		public ViewTemplateSelector()
		{
		}

		/// <summary>
		/// A class marked with DataTemplateViewAttribute gets a new template, and the template's
		/// visual tree creates an instance of the attribute's ViewType for each item it shows.
		/// </summary>
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// Declared before try so the catch can pass them on; they stay null if the failure
			// comes before they are assigned.
			DataTemplateViewAttribute dataTemplateViewAttribute = null;
			FrameworkElementFactory frameworkElementFactory = null;
			try
			{
				if (item != null)
				{
					// The bool argument of GetCustomAttributes decides whether base classes are
					// searched too; here it comes from comparing A.IDL.A(21484) with zero. Only
					// the first attribute found is used, and the as cast yields null when there is
					// none.
					dataTemplateViewAttribute = item.GetType().GetCustomAttributes(typeof(DataTemplateViewAttribute), A.IDL.A(21484) != 0).FirstOrDefault() as DataTemplateViewAttribute;
					if (dataTemplateViewAttribute != null)
					{
						DataTemplate dataTemplate = new DataTemplate();
						frameworkElementFactory = new FrameworkElementFactory(dataTemplateViewAttribute.ViewType);
						dataTemplate.VisualTree = frameworkElementFactory;
						return dataTemplate;
					}
				}
				// Null items and classes without the attribute fall to the base selector, which
				// returns null.
				return base.SelectTemplate(item, container);
			}
			catch (Exception e)
			{
				A.HEL.C(e, this, item, container, dataTemplateViewAttribute, frameworkElementFactory);
				throw;
			}
		}
	}
}
