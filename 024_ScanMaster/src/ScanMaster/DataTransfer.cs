/*
 * Copies shapes to the Windows Forms clipboard as one byte array under a named format and reads
 * them back. The 2D copy writes the document units, a shape count, then for each shape its type
 * number and body, after cloning it and attaching resolved laser settings; the 2D paste reads
 * those fields in the same order and rebuilds shapes through ShapeFactory. A second copy/paste
 * pair does the same for 3D shapes under the ScanMaster3D format. Both copy methods hand the bytes
 * to MyDataObject, a list-backed IDataObject that matches formats by exact name or exact runtime
 * type.
 */
using ScanMaster.Designer.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using A;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Laser;
using ThreeDCore;

namespace ScanMaster
{
	internal sealed class DataTransfer
	{
		#region Constructors

		public DataTransfer()
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Chooses the LaserProperties the clone carries: a non-null value already on newShape,
		/// else the property of originalShape's layer, else defaultLaserProperties. If the chosen
		/// settings name a variable found in laserVariableDictionary, a copy takes the variable's
		/// base properties and the shape takes its colour. Example: a shape with no own settings on
		/// a layer whose settings name V1, with V1 in the dictionary, ends with a clone of the
		/// layer settings overwritten by V1's values and coloured with V1's RGB.
		/// </summary>
		private static void ApplyLaserKeyVariables(IxtadorShape originalShape, IxtadorShape newShape, ShapeDocument doc, ShapeCompositeIndexSearcher searcher, LaserProperties defaultLaserProperties, System.Collections.Generic.Dictionary<string, LaserVariable> laserVariableDictionary)
		{
			LaserProperties laserProps = null;
			LaserProperties ret = null;
			CompositeIndex idx = null;
			IxtadorLayer layer = null;
			LaserVariable variable = null;
			System.Drawing.Color color = default;
			try
			{
				// The extender and the property name are set up first, so every Get/SetProperty
				// call below works on a registered name.
				if (newShape.Extender == null)
				{
					newShape.Extender = new PropertyExtender();
				}
				if (! newShape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
				{
					newShape.Extender.RegisterProperty(LaserProperties.LaserPropertiesPropertyName, null);
				}
				if (newShape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName) != null)
				{
					laserProps = newShape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
				}
				else
				{
					// The search uses originalShape, the object in doc; searcher was built from
					// doc, not from the clone.
					idx = searcher.FindShapeIndex(originalShape);
					if (idx != null)
					{
						layer = doc.LayerList[idx.LayerIndex];
						// Defaults are set before the layer checks, so a missing layer, extender,
						// registration or value all fall back to defaultLaserProperties.
						laserProps = defaultLaserProperties;
						if (layer != null)
						{
							if (layer.Extender != null)
							{
								if (layer.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
								{
									if (layer.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName) != null)
									{
										laserProps = layer.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
									}
								}
							}
						}
					}
					else
					{
						laserProps = defaultLaserProperties;
					}
				}
				// ret starts as the same object as laserProps and is replaced by a copy before a
				// variable's values are written, so the layer's or default settings stay as they are.
				ret = laserProps;
				if (laserProps != null)
				{
					// No variable name, or a name not in the dictionary, leaves ret as the chosen
					// object itself and the shape colour unchanged.
					if (! string.IsNullOrEmpty(laserProps.VariableName))
					{
						if (laserVariableDictionary.ContainsKey(laserProps.VariableName))
						{
							variable = laserVariableDictionary[laserProps.VariableName];
							ret = laserProps.Clone();
							ret.CopyBaseProperties(variable.LaserProperties);
							color = variable.Color;
							// Only R, G and B are carried over; the variable colour's alpha is
							// dropped.
							newShape.Color = Ixtador.Framework.IxtadorColor.FromRgb(color.R, color.G, color.B);
						}
					}
				}
				newShape.Extender.SetProperty(LaserProperties.LaserPropertiesPropertyName, ret);
			}
			catch (Exception e)
			{
				// Arguments and locals are handed to QPK.A and the exception is rethrown
				// unchanged.
				var data = new object[12];
				data[0] = originalShape;
				data[1] = newShape;
				data[2] = doc;
				data[3] = searcher;
				data[4] = defaultLaserProperties;
				data[5] = laserVariableDictionary;
				data[6] = laserProps;
				data[7] = ret;
				data[8] = idx;
				data[9] = layer;
				data[10] = variable;
				data[11] = color;
				A.QPK.A(e, data);
				throw;
			}
		}

		/// <summary>
		/// The byte layout written here is read back, field by field and in the same order, by
		/// PasteShapesFromClipboard(List&lt;IxtadorShape&gt;), so both sides must change together.
		/// Laser settings are written onto each clone rather than onto the shape held by doc.
		/// </summary>
		public static void CopyShapesToClipboard(ReadOnlyCollection<IxtadorShape> shapes, ShapeDocument doc, LaserProperties defaultLaserProperties, System.Collections.Generic.Dictionary<string, LaserVariable> laserVariableDictionary)
		{
			MemoryStream mem = null;
			BinaryWriter outStream = null;
			ShapeCompositeIndexSearcher searcher = null;
			Ixtador.Framework.Unit units = default;
			IEnumerator<IxtadorShape> shapeEnumerator = null;
			IxtadorShape originalShape = null;
			IxtadorShape newShape = null;
			try
			{
				mem = new MemoryStream();
				outStream = new BinaryWriter(mem);
				units = doc.Units;
				// Units and shapes are written with IxtadorVersion.LatestVersion, the same version the
				// paste side reads with.
				units.Serialize(outStream, IxtadorVersion.LatestVersion);
				// The count is taken before the loop, and the loop writes one entry per enumerated
				// shape, keeping the two in step.
				outStream.Write(shapes.Count);
				searcher = new ShapeCompositeIndexSearcher(doc);
				shapeEnumerator = shapes.GetEnumerator();
				try
				{
					while (shapeEnumerator.MoveNext())
					{
						originalShape = shapeEnumerator.Current;
						// The type number comes before the body so paste can create the right
						// concrete class before deserializing into it.
						outStream.Write((int)originalShape.ShapeType);
						newShape = originalShape.Clone();
						ApplyLaserKeyVariables(originalShape, newShape, doc, searcher, defaultLaserProperties, laserVariableDictionary);
						newShape.Serialize(outStream, IxtadorVersion.LatestVersion);
					}
				}
				finally
				{
					shapeEnumerator.Dispose();
				}
				outStream.Flush();
				var dataObj = new MyDataObject();
				// Only this one named format is put on the clipboard.
				dataObj.SetData(ScanMasterDesignerMessage.ScanMaster, mem.ToArray());
				Clipboard.SetDataObject(dataObj);
			}
			catch (Exception e)
			{
				var data = new object[11];
				data[0] = shapes;
				data[1] = doc;
				data[2] = defaultLaserProperties;
				data[3] = laserVariableDictionary;
				data[4] = mem;
				data[5] = outStream;
				data[6] = searcher;
				data[7] = units;
				data[8] = shapeEnumerator;
				data[9] = originalShape;
				data[10] = newShape;
				A.QPK.A(e, data);
				throw;
			}
		}

		/// <summary>
		/// Appends pasted shapes to shapes without clearing it. Returns the stored units, or
		/// default(Unit) with shapes unchanged when the clipboard is empty or holds no ScanMaster
		/// data. Example: bytes written for three shapes give count 3, then three type/body pairs
		/// read in turn and added in copy order.
		/// </summary>
		public static Ixtador.Framework.Unit PasteShapesFromClipboard(List<IxtadorShape> shapes)
		{
			IDataObject dataObj = null;
			Ixtador.Framework.Unit units = default;
			BinaryReader inStream = null;
			int count = 0;
			int i = 0;
			IxtadorShape shape = null;
			try
			{
				dataObj = Clipboard.GetDataObject();
				units = default(Ixtador.Framework.Unit);
				if (dataObj != null)
				{
					if (dataObj.GetDataPresent(ScanMasterDesignerMessage.ScanMaster))
					{
						inStream = new BinaryReader(new MemoryStream((byte[])dataObj.GetData(ScanMasterDesignerMessage.ScanMaster)));
						units.Deserialize(inStream, IxtadorVersion.LatestVersion);
						// If the bytes end early a read throws, the exception is rethrown, and
						// shapes already added stay in the list.
						count = inStream.ReadInt32();
						i = 0;
						while (i < count)
						{
							shape = Ixtador.Framework.Factory.ShapeFactory.CreateShape((IxtadorShapeType)inStream.ReadInt32());
							shape.Deserialize(inStream, IxtadorVersion.LatestVersion);
							shape.RenewShapeId();
							shapes.Add(shape);
							i++;
						}
					}
				}
				return units;
			}
			catch (Exception e)
			{
				QPK.D(e, shapes, dataObj, units, inStream, count, i, shape);
				throw;
			}
		}

		/// <summary>
		/// The 3D copy writes the units enum as an Int32, then the count, then each shape's own
		/// Serialize output, under ScanMaster3D rather than ScanMaster; shapes are neither cloned
		/// nor given laser settings.
		/// </summary>
		public static void CopyShapesToClipboard(System.Collections.Generic.IList<Shape3D> shapes, ThreeDCore.Unit units)
		{
			MemoryStream mem = null;
			BinaryWriter outStream = null;
			System.Collections.Generic.IEnumerator<Shape3D> shapeEnumerator = null;
			try
			{
				mem = new MemoryStream();
				outStream = new BinaryWriter(mem);
				outStream.Write((int)units);
				outStream.Write(shapes.Count);
				shapeEnumerator = shapes.GetEnumerator();
				try
				{
					while (shapeEnumerator.MoveNext())
					{
						shapeEnumerator.Current.Serialize(outStream);
					}
				}
				finally
				{
					shapeEnumerator.Dispose();
				}
				outStream.Flush();
				var dataObj = new MyDataObject();
				dataObj.SetData(ScanMasterDesignerMessage.ScanMaster3D, mem.ToArray());
				Clipboard.SetDataObject(dataObj);
			}
			catch (Exception e)
			{
				QPK.C(e, shapes, units, mem, outStream, shapeEnumerator);
				throw;
			}
		}

		/// <summary>
		/// Unlike the 2D paste, shapes is cleared first, even when the clipboard holds no
		/// ScanMaster3D data. Each entry is read as an Int32 ShapeType, created through
		/// Shape3D.CreateShapeInstanceFromType, then deserialized.
		/// </summary>
		public static ThreeDCore.Unit PasteShapesFromClipboard(List<Shape3D> shapes)
		{
			IDataObject dataObj = null;
			ThreeDCore.Unit units = default(ThreeDCore.Unit);
			BinaryReader inStream = null;
			int count = 0;
			int i = 0;
			Shape3D shape = null;
			try
			{
				dataObj = Clipboard.GetDataObject();
				units = default(ThreeDCore.Unit);
				shapes.Clear();
				if (dataObj != null)
				{
					if (dataObj.GetDataPresent(ScanMasterDesignerMessage.ScanMaster3D))
					{
						inStream = new BinaryReader(new MemoryStream((byte[])dataObj.GetData(ScanMasterDesignerMessage.ScanMaster3D)));
						units = (ThreeDCore.Unit)inStream.ReadInt32();
						count = inStream.ReadInt32();
						i = 0;
						while (i < count)
						{
							shape = Shape3D.CreateShapeInstanceFromType((ShapeType)inStream.ReadInt32());
							shape.Deserialize(inStream);
							shapes.Add(shape);
							i++;
						}
					}
				}
				return units;
			}
			catch (Exception e)
			{
				QPK.D(e, shapes, dataObj, units, inStream, count, i, shape);
				throw;
			}
		}

		/// <summary>
		/// Two parallel lists: entry i of formatList names entry i of dataList, and every SetData
		/// appends to both so their lengths stay equal. Entries added without a string format get a
		/// null name, which GetFormats skips. autoConvert is accepted but never changes a result.
		/// </summary>
		private class MyDataObject : IDataObject
		{
			#region Constructors

			public MyDataObject()
			{
			}

			#endregion

			#region Methods

			/// <summary>
			/// Returns the first stored object whose runtime type equals format exactly; a subclass
			/// does not match, and null comes back when nothing does.
			/// </summary>
			public object GetData(Type format)
			{
				List<object>.Enumerator enumerator = default;
				object item = null;
				object result = null;
				try
				{
					enumerator = dataList.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							item = enumerator.Current;
							if (item.GetType().Equals(format))
							{
								result = item;
								break;
							}
						}
					}
					finally
					{
						enumerator.Dispose();
					}
					return result;
				}
				catch (Exception e)
				{
					QPK.C(e, this, format, enumerator, item, result);
					throw;
				}
			}

			/// <summary>
			/// Scans from index 0 with ordinal, case-sensitive comparison; if a name was set twice,
			/// the first value wins. A null format matches entries stored with a null name.
			/// </summary>
			public object GetData(string format)
			{
				int i = default;
				try
				{
					i = 0;
					while (i < formatList.Count)
					{
						if (formatList[i] == format)
						{
							return dataList[i];
						}
						i += 1;
					}
					return null;
				}
				catch (Exception e)
				{
					QPK.B(e, this, format, i);
					throw;
				}
			}

			public object GetData(string format, bool autoConvert)
			{
				int i = default;
				try
				{
					i = 0;
					while (i < formatList.Count)
					{
						if (formatList[i] == format)
						{
							return dataList[i];
						}
						i += 1;
					}
					return null;
				}
				catch (Exception e)
				{
					QPK.E(e, this, format, autoConvert, i);
					throw;
				}
			}

			public bool GetDataPresent(Type format)
			{
				List<object>.Enumerator enumerator = default;
				bool found = false;
				try
				{
					enumerator = dataList.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							if (enumerator.Current.GetType().Equals(format))
							{
								found = true;
								break;
							}
						}
					}
					finally
					{
						enumerator.Dispose();
					}
					return found;
				}
				catch (Exception e)
				{
					QPK.E(e, this, format, enumerator, found);
					throw;
				}
			}

			public bool GetDataPresent(string format)
			{
				int i = default;
				try
				{
					i = 0;
					while (i < formatList.Count)
					{
						if (formatList[i] == format)
						{
							return true;
						}
						i += 1;
					}
					return false;
				}
				catch (Exception e)
				{
					QPK.B(e, this, format, i);
					throw;
				}
			}

			public bool GetDataPresent(string format, bool autoConvert)
			{
				int i = default;
				try
				{
					i = 0;
					while (i < formatList.Count)
					{
						if (formatList[i] == format)
						{
							return true;
						}
						i += 1;
					}
					return false;
				}
				catch (Exception e)
				{
					QPK.E(e, this, format, autoConvert, i);
					throw;
				}
			}

			/// <summary>
			/// Names come back in insertion order; a name set twice appears twice.
			/// </summary>
			public string[] GetFormats()
			{
				List<string> formats = default;
				int i = default;
				string format = default;
				try
				{
					formats = new List<string>();
					i = 0;
					while (i < formatList.Count)
					{
						format = formatList[i];
						if (format != null)
						{
							formats.Add(format);
						}
						i += 1;
					}
					return formats.ToArray();
				}
				catch (Exception e)
				{
					QPK.E(e, this, formats, i, format);
					throw;
				}
			}

			public string[] GetFormats(bool autoConvert)
			{
				List<string> formats = default;
				int i = default;
				string format = default;
				try
				{
					formats = new List<string>();
					i = 0;
					while (i < formatList.Count)
					{
						format = formatList[i];
						if (format != null)
						{
							formats.Add(format);
						}
						i += 1;
					}
					return formats.ToArray();
				}
				catch (Exception e)
				{
					QPK.C(e, this, autoConvert, formats, i, format);
					throw;
				}
			}

			public void SetData(object data)
			{
				try
				{
					formatList.Add(null);
					dataList.Add(data);
				}
				catch (Exception e)
				{
					QPK.D(e, this, data);
					throw;
				}
			}

			/// <summary>
			/// The Type argument is not kept, so this entry can be found only through the runtime
			/// type of data.
			/// </summary>
			public void SetData(Type format, object data)
			{
				try
				{
					formatList.Add(null);
					dataList.Add(data);
				}
				catch (Exception e)
				{
					QPK.B(e, this, format, data);
					throw;
				}
			}

			/// <summary>
			/// Appends rather than replaces, so an earlier value under the same name keeps being
			/// returned.
			/// </summary>
			public void SetData(string format, object data)
			{
				try
				{
					formatList.Add(format);
					dataList.Add(data);
				}
				catch (Exception e)
				{
					QPK.B(e, this, format, data);
					throw;
				}
			}

			public void SetData(string format, bool autoConvert, object data)
			{
				try
				{
					formatList.Add(format);
					dataList.Add(data);
				}
				catch (Exception e)
				{
					QPK.E(e, this, format, autoConvert, data);
					throw;
				}
			}
			#endregion

			#region Fields

			private System.Collections.Generic.List<string> formatList = new System.Collections.Generic.List<string>();

			private System.Collections.Generic.List<object> dataList = new System.Collections.Generic.List<object>();

			#endregion
		}

		#endregion
	}
}
