/*
 * Bundles one mouse event on a canvas: the button, the pixel position, the matching position read
 * from a Point3D, and the modifier keys held. Everything is fixed at construction except Cancel,
 * the only writable member, which lets a receiver flag the event back to whoever created it.
 */
using System;
using System.Windows.Forms;
using WelveVex.ScanDevice.Base;
using System.Diagnostics;

namespace WelveVex.Extension.SMAPI.Controls
{
	[DebuggerDisplay("X = { x } , Y = { y }, Button = { button }")]
	internal class CanvasMouseInfo
	{
		private MouseButtons button;

		private int x;

		private int y;

		private bool cancel;

		private float m_xMM;

		private float m_yMM;

		private Keys m_keyModifier;

		public MouseButtons Button => this.button;

		public int X => this.x;

		public int Y => this.y;

		public float XMM => this.m_xMM;

		public float YMM => this.m_yMM;

		public Keys KeyModifier => this.m_keyModifier;

		public bool Cancel
		{
			get
			{
				return this.cancel;
			}
			set
			{
				this.cancel = value;
			}
		}

		/// <summary>
		/// Throws ArgumentNullException when mmPoint is null. Only its X and Y are copied, so any
		/// third coordinate is dropped.
		/// </summary>
		public CanvasMouseInfo(MouseButtons button, int x, int y, Point3D mmPoint, Keys keyModifier)
		{
			if (mmPoint == null)
			{
				throw new ArgumentNullException("mmPoint");
			}
			this.button = button;
			this.x = x;
			this.y = y;
			this.m_xMM = mmPoint.X;
			this.m_yMM = mmPoint.Y;
			this.m_keyModifier = keyModifier;
		}
	}
}
