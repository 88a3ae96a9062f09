/*
 * Wraps an EmbeddedBitmapEntity so that it can be handed around as an IShape. It exposes the
 * entity's path, location, size, angle, flips, scan and pixelization directions, DPI and energy
 * profile. Each of those getters reads the wrapped entity at the moment it is called, so later
 * changes to the entity show through. A null entity makes every getter except Shape throw. Each
 * getter hands any exception, together with this object, to EZJ and then rethrows it with its
 * original stack trace.
 */
using WelveVex.ScanDevice;
using ScanMaster.ViewModel.WinMarkProConverter;
using System;
using System.Collections.Generic;

namespace A
{
	internal class ConvertedImage : IShape
	{
		/// <summary>
		/// This is the only state of the class; it is set once by the constructor and never
		/// reassigned.
		/// </summary>
		private ScanMaster.ViewModel.WinMarkProConverter.Entities.EmbeddedBitmapEntity source;
		public string Shape
		{
			get
			{
				try
				{
					// The shape name comes from EYJ rather than from the entity, so every instance
					// reports the same name.
					return EYJ.A(106943);
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}
		public string Path
		{
			get
			{
				try
				{
					return source.Path;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}
		public List<float> Location
		{
			get
			{
				try
				{
					return source.Location;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}
		public float Width
		{
			get
			{
				try
				{
					return source.Width;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}
		public float Height
		{
			get
			{
				try
				{
					return source.Height;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}
		public float Angle
		{
			get
			{
				try
				{
					return source.Angle;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}
		public bool Is_Flip_Horizontal
		{
			get
			{
				try
				{
					return source.Is_Flip_Horizontal;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}
		public bool Is_Flip_Vertical
		{
			get
			{
				try
				{
					return source.Is_Flip_Vertical;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}
		public int Scan_Direction
		{
			get
			{
				try
				{
					return source.Scan_Direction;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}
		public int Pixelization_Direction
		{
			get
			{
				try
				{
					// The entity member is spelled Pixlization_Direction while this property is
					// Pixelization_Direction; renaming either side breaks this mapping.
					return source.Pixlization_Direction;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}
		public List<float> DPI
		{
			get
			{
				try
				{
					return source.DPI;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}
		public List<float> Energy_Profile
		{
			get
			{
				try
				{
					return source.Energy_Profile;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// The entity is stored without a null check; a null only surfaces later, when a getter
		/// that reads source is called.
		/// </summary>
		public ConvertedImage(ScanMaster.ViewModel.WinMarkProConverter.Entities.EmbeddedBitmapEntity source)
		{
			this.source = source;
		}

		public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
		{
			try
			{
			}
			catch (Exception ex)
			{
				EZJ.D(ex, this, iShapeBase);
				throw;
			}
		}
	}
}
