/*
 * Builds one rule entry, derived from Feature, that holds four child rules: add/remove, modify,
 * view and export. The constructor hands its three strings to the base class. It then creates each
 * child from a resource text, a string-table entry and this object's ParentNamespace. The children
 * are assigned only there, through private setters. Every accessor passes any exception to
 * ErrorHandling.ExceptionHandler and then rethrows it.
 */
namespace ScanMasterDesigner.Framework.UsersAndGroups
{
	using System;

	public class DatabaseRule : Feature
	{
		private AddRemoveRule addRemove;

		private ModifyRule modify;

		private ViewRule view;

		private ExportRule export;

		#region Constructor, Destructor

		public DatabaseRule(string ruleText, string ruleName, string parentNamespace)
			: base(ruleText, ruleName, parentNamespace)
		{
			// The base constructor has already run, so ParentNamespace holds what the base stored,
			// and all four children receive that same value.
			this.AddRemove = new AddRemoveRule(Resources.DynamicUiData_RuleMatrix_AddRemove, StringTable.Get(46331), this.ParentNamespace);
			this.Modify = new ModifyRule(Resources.DynamicUiData_RuleMatrix_Modify, StringTable.Get(46350), this.ParentNamespace);
			this.View = new ViewRule(Resources.DynamicUiData_RuleMatrix_View, StringTable.Get(46579), this.ParentNamespace);
			this.Export = new ExportRule(Resources.DynamicUiData_RuleMatrix_Export, StringTable.Get(46588), this.ParentNamespace);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Returns the child created with new in the constructor, so it is not null once
		/// construction has finished.
		/// </summary>
		public AddRemoveRule AddRemove
		{
			#region Getter
			get
			{
				try
				{
					return (this.addRemove);
				}
				catch (System.Exception e)
				{
					ErrorHandling.ExceptionHandler(e, this);
					throw;
				}
			}
			#endregion

			#region Setter
			// Private, so only this class can replace the child. The handler also receives the
			// value being assigned, and the bare throw keeps the original stack trace.
			private set
			{
				try
				{
					this.addRemove = value;
				}
				catch (System.Exception e)
				{
					ErrorHandling.ExceptionHandler(e, this, value);
					throw;
				}
			}
			#endregion
		}

		public ModifyRule Modify
		{
			#region Getter
			get
			{
				try
				{
					return (this.modify);
				}
				catch (System.Exception e)
				{
					ErrorHandling.ExceptionHandler(e, this);
					throw;
				}
			}
			#endregion

			#region Setter
			private set
			{
				try
				{
					this.modify = value;
				}
				catch (System.Exception e)
				{
					ErrorHandling.ExceptionHandler(e, this, value);
					throw;
				}
			}
			#endregion
		}

		public ViewRule View
		{
			#region Getter
			get
			{
				try
				{
					return (this.view);
				}
				catch (System.Exception e)
				{
					ErrorHandling.ExceptionHandler(e, this);
					throw;
				}
			}
			#endregion

			#region Setter
			private set
			{
				try
				{
					this.view = value;
				}
				catch (System.Exception e)
				{
					ErrorHandling.ExceptionHandler(e, this, value);
					throw;
				}
			}
			#endregion
		}

		/// <summary>
		/// Follows the same read-only pattern as the other three children.
		/// </summary>
		public ExportRule Export
		{
			#region Getter
			get
			{
				try
				{
					return (this.export);
				}
				catch (System.Exception e)
				{
					ErrorHandling.ExceptionHandler(e, this);
					throw;
				}
			}
			#endregion

			#region Setter
			private set
			{
				try
				{
					this.export = value;
				}
				catch (System.Exception e)
				{
					ErrorHandling.ExceptionHandler(e, this, value);
					throw;
				}
			}
			#endregion
		}

		#endregion
	}
}
