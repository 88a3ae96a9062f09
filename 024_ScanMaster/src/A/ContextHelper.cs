using ScanMaster.Designer.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Ixtador.Framework.Interfaces;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Shapes;

namespace A
{
	/// <summary>
	/// This is a container for the fields, methods and other objects used
	/// in support of the ContextHelper.
	/// </summary>
	internal static class ContextHelper
	{
		public const string ContextName = "Composite Image";
		public const string PreScriptKey = "PreScriptD09BDCE5469BE39EB62DF7";
		public const string PostScriptKey = "PostScriptD09BDCE545FD4a369BGF7";
		public const string SpiSpecificScriptKey = "SpiSpecificScriptD09BDC39ECC0CB";
		public const string ScriptModuleKey = "ScriptModuleD09BDCE545FDCB62DF7";

		/// <summary>
		/// Extract the dynamic tags out of the ScanString.
		/// </summary>
		public static List<string> ExtractDynamicTags(string scanString)
		{
			// Holds the parsing state. Every local is declared up front so the catch block can
			// pass their values at the point of failure to QPK.G.
			List<string> tags = default;
			bool searching = default;
			int start = default, index = default;
			string name = default;
			bool found = default;
			System.Collections.Generic.List<string>.Enumerator enumerator = default;

			try
			{
				tags = new List<String>();

				// Need to delimit them with open and close curly braces. The variable name
				// is the first chars following the delimiters.
				// Initial state
				searching = false;
				start = 0;
				index = 0;

				// A tag is text between '{' and the next ':'. For example "{Lot:5} {Date:x}
				// {lot:2}" yields just ["Lot"], because Date is a date code and "lot" is a
				// case-insensitive duplicate. A '{' with no ':' after it adds nothing.
				while (index < scanString.Length)
				{
					if (searching)
					{
						// Searching for variable name tags.
						if (scanString[index] == '{')
						{
							// Safe because start is at least 0, so index is at least 1 here. A
							// "_{" sequence cancels the tag that is still open.
							if (scanString[index - 1] == '_')
							{
								// Not the start of a tag, stop searching.
								searching = false;
							}
							else
							{
								// Keep the start at the latest opening brace.
								start = index;
							}
						}
						else if (scanString[index] == ':')
						{
							// Reached the end of the variable. Only accept it if
							// it is not a DateTime symbol.
							searching = false;
							// Rejects an empty name such as "{:". Here index - start - 1 is the
							// length of the name between the brace and the colon.
							if (start < scanString.Length && index - start - 1 > 0)
							{
								if (!IsDateTimeCode(scanString.Substring(start + 1, index - start - 1)))
								{
									// We got a possible variable name.
									name = scanString.Substring(start + 1, index - start - 1);

									// If we already have this variable in the list then
									// do not add a duplicate. A variable can be repeated
									// so only unique values are desired in the list.
									found = false;
									// The loop does not break at the first match, so this check
									// costs O(n) per tag.
									foreach (String tag in tags)
									{
										if (String.Compare(tag, name, StringComparison.InvariantCultureIgnoreCase) == 0)
										{
											found = true;
										}
									}

									if (!found)
									{
										tags.Add(name);
									}
								}
							}
						}
					}
					else if (scanString[index] == '{')
					{
						searching = true;
						start = index;
					}

					// Next character in string.
					index++;
				}

				// All Done.
				return tags;
			}
			catch (Exception ex)
			{
				// Passes the exception together with every local to QPK.G, then rethrows it
				// unchanged.
				QPK.G(ex, scanString, tags, searching, start, index, name, found, enumerator);
				throw;
			}
		}

		/// <summary>
		/// True if string represents a DateTime format label, which would not be 
		/// like a variable name or other tags.
		/// </summary>
		private static bool IsDateTimeCode(string value)
		{
			string[] codes = default;
			int index = default;

			try
			{
				codes = new string[] {
					ScanMasterDesignerMessage.CustomDateTimeCode_D,
					ScanMasterDesignerMessage.CustomDateTimeCode_DD,
					ScanMasterDesignerMessage.CustomDateTimeCode_DDD,
					ScanMasterDesignerMessage.CustomDateTimeCode_DDDD,
					ScanMasterDesignerMessage.CustomDateTimeCode_M,
					ScanMasterDesignerMessage.CustomDateTimeCode_MM,
					ScanMasterDesignerMessage.CustomDateTimeCode_MMM,
					ScanMasterDesignerMessage.CustomDateTimeCode_MMMM,
					ScanMasterDesignerMessage.CustomDateTimeCode_YY,
					ScanMasterDesignerMessage.CustomDateTimeCode_YYYY,
					ScanMasterDesignerMessage.CustomDateTimeCode_h,
					ScanMasterDesignerMessage.CustomDateTimeCode_hh,
					ScanMasterDesignerMessage.CustomDateTimeCode_Hour,
					ScanMasterDesignerMessage.CustomDateTimeCode_HHour,
					ScanMasterDesignerMessage.CustomDateTimeCode_month,
					ScanMasterDesignerMessage.CustomDateTimeCode_Mmonth,
					ScanMasterDesignerMessage.CustomDateTimeCode_s,
					ScanMasterDesignerMessage.CustomDateTimeCode_ss,
					ScanMasterDesignerMessage.CustomDateTimeCode_tt
				};

				// Compares against the codes in the list case-insensitively, so "dd" and "DD" both
				// count as date codes.
				for (index = 0; index < codes.Length; index++)
				{
					if (String.Compare(codes[index], value, StringComparison.InvariantCultureIgnoreCase) == 0)
					{
						return true;
					}
				}

				// All Done.
				return false;
			}
			catch (Exception ex)
			{
				QPK.B(ex, value, codes, index);
				throw;
			}
		}

		/// <summary>
		/// Add the Dynamic Property of the shape to the list.
		/// </summary>
		internal static void AddDynamicProperty(IxtadorShape shape, Collection<ProjectVariable> variables)
		{
			BarcodeProperties barcodeProperties = default;
			ImageProperties imageProperties = default;
			IxtadorText text = default;
			ProjectVariable textVariable = default;
			IxtadorPathText pathText = default;
			ProjectVariable pathTextVariable = default;
			
			try
			{
				// The checks are separate ifs rather than else-ifs. Each shape adds at most one
				// variable, because ShapeType has a single value.
				if (shape.ShapeType == IxtadorShapeType.Barcode)
				{
					// Get the properties from the extender
					barcodeProperties = ((IxtadorBarcode)shape).Extender.GetProperty< BarcodeProperties >(BarcodeProperties.PropertyName);
					if (barcodeProperties.IsDynamic)
					{
						// Does not check for duplicates, so callers may get repeated names.
						variables.Add(new ProjectVariable(barcodeProperties.VariableName));
					}
				}

				if (shape.ShapeType == IxtadorShapeType.Image)
				{
					// Get the properties from the extender
					imageProperties = (shape as IxtadorImage).Extender.GetProperty<ImageProperties>(QOK.A(81792));
					if (imageProperties.IsDynamic)
					{
						variables.Add(new ProjectVariable(imageProperties.VariableName));
					}
				}

				if (shape.ShapeType == IxtadorShapeType.Text)
				{
					text = (IxtadorText)shape;
					// Text shapes are only read when they have an Extender. The barcode and image
					// branches have no such check.
					if (text.Extender != null)
					{
						if (text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
						{
							textVariable = new ProjectVariable(text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).VariableName);
							variables.Add(textVariable);
						}
					}
				}

				if (shape.ShapeType == IxtadorShapeType.PathText)
				{
					pathText = (IxtadorPathText)shape;
					if (pathText.Extender != null)
					{
						if (pathText.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
						{
							pathTextVariable = new ProjectVariable(pathText.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).VariableName);
							variables.Add(pathTextVariable);
						}
					}
				}
			}
			catch (Exception ex)
			{
				QPK.G(ex, shape, variables, barcodeProperties, imageProperties, text, textVariable, pathText, pathTextVariable);
				throw;
			}
		}
	}
}
