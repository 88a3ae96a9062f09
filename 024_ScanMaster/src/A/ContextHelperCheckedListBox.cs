using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;

namespace A
{
	/// <summary>
	/// Defines the user control that contains a check list box of underscore
	/// variables attached to shapes.
	/// </summary>
	internal partial class ContextHelperCheckedListBox : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// When false, ListBox_ItemCheck undoes every check change. Code must set it to true around
		/// its own SetItemCheckState calls, or those calls are discarded.
		/// </summary>
		private bool allowStateChange;
		private EventHandler<ItemSelectedEventArgs> itemSelected;
		private EventHandler<CheckedItemChangedEventArgs> itemStateChanged;
		private System.ComponentModel.IContainer components;
		private CheckedListBox listBox;
		private TextBoxX filterText;
		private List<RJJ> variables = new List<RJJ>();

		public ContextHelperCheckedListBox()
		{
			InitializeComponent();
		}

		public event EventHandler<ItemSelectedEventArgs> ItemSelected
		{
			add
			{
				EventHandler<ItemSelectedEventArgs> current = default, previous = default, combined = default;

				try
				{
					current = itemSelected;
					// Lock-free subscription. The loop retries the CompareExchange until no other
					// thread has swapped the delegate between the read and the write.
					do
					{
						previous = current;
						combined = (EventHandler<ItemSelectedEventArgs>)Delegate.Combine(previous, value);
						current = Interlocked.CompareExchange(ref itemSelected, combined, previous);
					}
					while ((object)current != (object)previous);
				}
				catch (Exception ex)
				{
					QPK.C(ex, this, value, current, previous, combined);
					throw;
				}
			}
			remove
			{
				EventHandler<ItemSelectedEventArgs> current = default, previous = default, combined = default;

				try
				{
					current = itemSelected;
					do
					{
						previous = current;
						combined = (EventHandler<ItemSelectedEventArgs>)Delegate.Remove(previous, value);
						current = Interlocked.CompareExchange(ref itemSelected, combined, previous);
					}
					while ((object)current != (object)previous);
				}
				catch (Exception ex)
				{
					QPK.C(ex, this, value, current, previous, combined);
					throw;
				}
			}
		}

		public event EventHandler<CheckedItemChangedEventArgs> ItemStateChanged
		{
			add
			{
				EventHandler<CheckedItemChangedEventArgs> current = default, previous = default, combined = default;

				try
				{
					current = itemStateChanged;
					// Uses the same compare-and-swap pattern as ItemSelected.
					do
					{
						previous = current;
						combined = (EventHandler<CheckedItemChangedEventArgs>)Delegate.Combine(previous, value);
						current = Interlocked.CompareExchange(ref itemStateChanged, combined, previous);
					}
					while ((object)current != (object)previous);
				}
				catch (Exception ex)
				{
					QPK.C(ex, this, value, current, previous, combined);
					throw;
				}
			}
			remove
			{
				EventHandler<CheckedItemChangedEventArgs> current = default, previous = default, combined = default;

				try
				{
					current = itemStateChanged;
					do
					{
						previous = current;
						combined = (EventHandler<CheckedItemChangedEventArgs>)Delegate.Remove(previous, value);
						current = Interlocked.CompareExchange(ref itemStateChanged, combined, previous);
					}
					while ((object)current != (object)previous);
				}
				catch (Exception ex)
				{
					QPK.C(ex, this, value, current, previous, combined);
					throw;
				}
			}
		}

		public System.Collections.Generic.IList<RJJ> Variables
		{
			get
			{
				try
				{
					return variables;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// The check state of the items is retained internally as well as in the
		/// CheckListBox.
		///  
		/// Given the list of variable names, pre-populate the CheckedList box and the underlying
		/// list.
		/// </summary>
		public void SetVariables(System.Collections.Generic.IList<RJJ> newVariables)
		{
			int count = default;
			System.Collections.Generic.IEnumerator<RJJ> enumerator = default;
			RJJ variable = default;

			try
			{
				// Clear the bound list.
				listBox.Items.Clear();
				variables.Clear();

				count = 0;
				foreach (RJJ item in newVariables)
				{
					variable = item;

					// Allow state handling while we add the item with its state.
					allowStateChange = true;
					// The second argument is passed as the initial check state. allowStateChange
					// is turned on around this call so that ItemCheck keeps that state.
					listBox.Items.Add(variable.A, variable.A);
					allowStateChange = false;
					// Add the name to this object's internal list.
					variables.Add(variable);

					count++;
				}
			}
			catch (Exception ex)
			{
				QPK.C(ex, this, newVariables, count, enumerator, variable);
				throw;
			}
		}

		/// <summary>
		/// Set the presentation state by setting the selected index.
		/// </summary>
		public void SelectIndex(int index)
		{
			try
			{
				// Valid selection?
				if (listBox.Items.Count > index)
				{
					// Set the value.
					listBox.SelectedIndex = index;
				}
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, index);
				throw;
			}
		}

		/// <summary>
		/// Returns the number of items that are checked.
		/// </summary>
		public int GetCheckedCount()
		{
			try
			{
				// Result I need is the number of options that are checked.
				return listBox.CheckedItems.Count;
			}
			catch (Exception ex)
			{
				QPK.A(ex, this);
				throw;
			}
		}

		/// <summary>
		/// Set the CheckState of the currently selected item and its possible
		/// duplicate in our private list.
		/// </summary>
		public void CheckItem(int index)
		{
			bool priorState = default;
			System.Collections.Generic.List<RJJ>.Enumerator enumerator = default;
			RJJ variable = default;

			try
			{
				// Valid selection?
				if (listBox.Items.Count > index)
				{
					// Save the prior state so we don't forget it.
					priorState = allowStateChange;

					// OK to process a state change.
					allowStateChange = true;

					// Set the selected item to a checked value.
					listBox.SetItemCheckState(index, CheckState.Checked);

					// Now update our internal list.
					foreach (RJJ item in variables)
					{
						variable = item;
						// Matches against the item at index. Any variable matching by name,
						// ignoring case, is updated.
						if (String.Compare(variable.A, listBox.Items[index].ToString(), StringComparison.InvariantCultureIgnoreCase) == 0)
						{
							// Marks the internal list Checked, as the list box shows.
							variable.A = CheckState.Checked;
						}
					}

					// Notify subscribers that something happened.
					if (itemStateChanged != null)
					{
						// Do we have a valid selection?
						if (listBox.SelectedItem != null)
						{
							// Yes, we have a valid selected item.
							itemStateChanged(this, new CheckedItemChangedEventArgs(listBox.Items[index].ToString(), true));
						}
					}
					// All Done. Restore prior state.
					allowStateChange = priorState;
				}
			}
			catch (Exception ex)
			{
				QPK.C(ex, this, index, priorState, enumerator, variable);
				throw;
			}
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && (components != null))
				{
					components.Dispose();
				}

				base.Dispose(disposing);
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, disposing);
				throw;
			}
		}

		/// <summary>
		/// Notify the subscribers that the selection changed.
		/// </summary>
		private void ListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Something subscribing?
				if (itemSelected != null)
				{
					// Yes, we have a registrar.
					// We need to have current selection for anyone to do anything.
					if (listBox.SelectedItem != null)
					{
						// We have a valid selection, notify registrar that selection changed.
						itemSelected(this, new ItemSelectedEventArgs());
					}
				}
			}
			catch (Exception ex)
			{
				QPK.B(ex, this, sender, e);
				throw;
			}
		}

		/// <summary>
		/// Ignore directly clicking on the item in the box to check it on.
		/// </summary>
		private void ListBox_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			try
			{
				// If we are not running state change logic.
				if (!allowStateChange)
				{
					// Prevents any change of state.
					e.NewValue = e.CurrentValue;
				}
			}
			catch (Exception ex)
			{
				QPK.B(ex, this, sender, e);
				throw;
			}
		}

		/// <summary>
		/// Relocate the FilterText based on current selection.
		/// </summary>
		private void FilterText_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				ewl();
			}
			catch (Exception ex)
			{
				QPK.B(ex, this, sender, e);
				throw;
			}
		}

		/// <summary>
		/// Determine if the box was hit with a left mouse button.
		///  
		/// Toggle the state of the icon in the box. 
		/// </summary>
		private void ListBox_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int indent = default, boxWidth = default;
			Point point = default;

			try
			{
				if (e.Button == MouseButtons.Left)
				{
					// Calculate the number of pixels that are in the
					// width of each item. 
					// Width of the left indent space of box.
					indent = 3;
					// Icon in the box plus indent.
					boxWidth = (int)(listBox.ItemHeight * 1.25);

					// Left button down in the box.
					point = e.Location;
					if (point.X > indent)
					{
						point = e.Location;
						if (point.X < boxWidth + indent)
						{
							// Hit inside box. Toggle it.
							ToggleSelectedItem();
						}
					}
				}
			}
			catch (Exception ex)
			{
				QPK.F(ex, this, sender, e, indent, boxWidth, point);
				throw;
			}
		}

		/// <summary>
		/// Determine if the escape char was hit. Toggle the state of the 
		/// icon in the box. 
		/// </summary>
		private void ListBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			try
			{
				// 27 is the Escape key code.
				if (e.KeyChar == (char)27)
				{
					ToggleSelectedItem();
				}
			}
			catch (Exception ex)
			{
				QPK.B(ex, this, sender, e);
				throw;
			}
		}

		/// <summary>
		/// Toggle state on any double click on text.
		/// </summary>
		private void ListBox_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				// Toggle state on any double click on text. No other handlers.
				ToggleSelectedItem();
			}
			catch (Exception ex)
			{
				QPK.B(ex, this, sender, e);
				throw;
			}
		}

		/// <summary>
		/// True if text is null or empty, or contains value within it, case insensitive.
		/// </summary>
		private static bool ContainsText(string value, string text)
		{
			try
			{
				if (string.IsNullOrEmpty(text))
				{
					return true;
				}

				// Return string found state as a bool.
				return (text.IndexOf(value, StringComparison.InvariantCultureIgnoreCase) < 0 ? 1 : 0) == 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, value, text);
				throw;
			}
		}

		/// <summary>
		/// Select any in the source list and move them to the top.
		/// </summary>
		private static void MoveMatchesToTop(List<RJJ> list, string filter)
		{
			int top = default, index = default;
			RJJ match = default;
			int shift = default;

			try
			{
				if (!string.IsNullOrEmpty(filter))
				{
					// Move matching values to top of list.
					top = 0;
					index = 0;
					// A stable partition. Items that start with filter move to the front in their
					// original order, and the rest keep their relative order after them. For
					// example, filter "a" on [b, a1, c, a2] gives [a1, a2, b, c].
					while (index < list.Count)
					{
						// Case insensitive match at start.
						if (list[index].A.StartsWith(filter, StringComparison.InvariantCultureIgnoreCase))
						{
							match = list[index];
							shift = index;
							// Shift items less than target index down until we get to other
							// matches at start.
							for (; shift > top; shift--)
							{
								list[shift] = list[shift - 1];
							}
							// Place value in list.
							list[top++] = match;
						}
						index++;
					}
				}
			}
			catch (Exception ex)
			{
				QPK.F(ex, list, filter, top, index, match, shift);
				throw;
			}
		}

		/// <summary>
		/// Toggle the CheckState of the item that was selected between checked and
		/// indeterminate. There is no other way to change the state of a selected item.
		///  
		/// An unchecked item keeps its state, which is set again to recover from the
		/// mouse click.
		/// </summary>
		private void ToggleSelectedItem()
		{
			CheckState currentState = default, newState = default;
			System.Collections.Generic.List<RJJ>.Enumerator enumerator = default;
			RJJ variable = default;

			try
			{
				if (listBox.SelectedIndex < 0)
				{
					return;
				}

				currentState = listBox.GetItemCheckState(listBox.SelectedIndex);
				// Unchecked items never toggle. Writing the same state back undoes the click's
				// effect while the flag is briefly on.
				if (currentState == CheckState.Unchecked)
				{
					// Initial state is unchecked. No state change so restore.
					allowStateChange = true;
					listBox.SetItemCheckState(listBox.SelectedIndex, currentState);
					allowStateChange = false;
					return;
				}
				// Flips between Checked and Indeterminate only.
				newState = (currentState == CheckState.Checked ? CheckState.Indeterminate : CheckState.Checked);
				allowStateChange = true;
				listBox.SetItemCheckState(listBox.SelectedIndex, newState);
				foreach (RJJ item in variables)
				{
					variable = item;
					if (String.Compare(variable.A, listBox.Items[listBox.SelectedIndex].ToString(), StringComparison.InvariantCultureIgnoreCase) == 0)
					{
						variable.A = newState;
					}
				}

				// Notify subscribers that something happened.
				if (itemStateChanged != null)
				{
					// Do we have a valid selection?
					if (listBox.SelectedItem != null)
					{
						// Yes, we have a valid selected item.
						itemStateChanged(this, new CheckedItemChangedEventArgs(listBox.SelectedItem.ToString(), newState == CheckState.Indeterminate));
					}
				}

				// All Done.
				allowStateChange = false;
			}
			catch (Exception ex)
			{
				QPK.C(ex, this, currentState, newState, enumerator, variable);
				throw;
			}
		}

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			try
			{
				filterText = new TextBoxX();
				listBox = new CheckedListBox();
				this.SuspendLayout();

				// FilterText
				filterText.Border.Class = "TextBoxBorder";
				filterText.Dock = System.Windows.Forms.DockStyle.Top;
				filterText.Location = new System.Drawing.Point(0, 0);
				filterText.Name = "FilterText";
				filterText.Size = new System.Drawing.Size(150, 15);
				filterText.TabIndex = 0;
				filterText.TextChanged += new System.EventHandler(FilterText_TextChanged);

				// ListBox
				listBox.Dock = System.Windows.Forms.DockStyle.Fill;
				listBox.FormattingEnabled = true;
				listBox.Location = new System.Drawing.Point(0, 24);
				listBox.Name = "ListBox";
				listBox.Size = new System.Drawing.Size(150, 151);
				listBox.TabIndex = 1;
				listBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(ListBox_MouseDoubleClick);
				listBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ListBox_MouseClick);
				listBox.SelectedIndexChanged += new System.EventHandler(this.ListBox_SelectedIndexChanged);
				listBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ListBox_ItemCheck);
				listBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ListBox_KeyPress);

				// ContextHelper_CheckedListBox
				this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.Controls.Add(listBox);
				this.Controls.Add(filterText);
				this.Name = "ContextHelper_CheckedListBox";
				this.Size = new System.Drawing.Size(150, 175);
				this.ResumeLayout(false);
			}
			catch (Exception ex)
			{
				QPK.A(ex, this);
				throw;
			}
		}
	}
}
