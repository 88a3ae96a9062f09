/*
 * Describes one context menu entry without creating a Windows Forms item: a key, display text,
 * image, tag, nested sub-items and a Click event that PerformClick raises. Sub-items form a tree
 * through SubmenuItems, which each constructor sets to an empty list, so it is never null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace WelveVex.Extension.SMAPI.Controls
{
	public class ContextMenuItemInfo
	{
		private string m_key;

		private string m_text;

		private bool m_enabled;

		private bool m_visible;

		private Image m_image;

		private List<ContextMenuItemInfo> m_subMenuItems;

		private object m_tag;

		public string Key
		{
			get
			{
				return this.m_key;
			}
			set
			{
				this.m_key = value;
			}
		}

		public string Text
		{
			get
			{
				return this.m_text;
			}
			set
			{
				this.m_text = value;
			}
		}

		public event EventHandler Click;

		public object Tag
		{
			get
			{
				return this.m_tag;
			}
			set
			{
				this.m_tag = value;
			}
		}

		public IList<ContextMenuItemInfo> SubmenuItems => this.m_subMenuItems;

		public bool Enabled
		{
			get
			{
				return this.m_enabled;
			}
			set
			{
				this.m_enabled = value;
			}
		}

		public bool Visible
		{
			get
			{
				return this.m_visible;
			}
			set
			{
				this.m_visible = value;
			}
		}

		public Image Image
		{
			get
			{
				return this.m_image;
			}
			set
			{
				this.m_image = value;
			}
		}

		/// <summary>
		/// Both constructors leave the item disabled and hidden, so callers must set Enabled and
		/// Visible explicitly.
		/// </summary>
		public ContextMenuItemInfo(string key, string text)
		{
			this.m_key = key;
			this.m_text = text;
			this.m_enabled = false;
			this.m_visible = false;
			this.m_subMenuItems = new List<ContextMenuItemInfo>();
		}

		public ContextMenuItemInfo(string key, string text, EventHandler onClick)
		{
			this.m_key = key;
			this.m_text = text;
			this.m_enabled = false;
			this.m_visible = false;
			this.m_subMenuItems = new List<ContextMenuItemInfo>();
			// A null onClick adds no handler and leaves Click empty, which PerformClick tolerates.
			this.Click += onClick;
		}

		public void PerformClick()
		{
			// The null check makes clicking an item with no subscribers a no-op. The sender passed
			// to handlers is this item.
			if (this.Click != null)
			{
				this.Click(this, EventArgs.Empty);
			}
		}
	}
}
