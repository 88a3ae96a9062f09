/*
 * Static checks that look at the shapes selected on an ICanvas, or at a given shape list, and
 * return a bool for each check. Most of them compare each shape's ShapeType, cast to int, with
 * integers from ROK.A, and every bool is a ROK.A result compared with zero. Several checks descend
 * into IxtadorGroup.ShapeList and into the BasicShapeList of rectangular and polar arrays, through
 * the recursive overloads of B and D or the private ContainsMatchingShape/IsMatchingShape pair.
 * Overloads share letter names and are chosen by argument type, so a cast or a list's static type
 * decides which body runs. A(CanvasOperation, ICanvas) is the only member that shows error message
 * boxes before it returns.
 */
using Ixtador.Forms.Cad;
using Ixtador.Framework.Shapes;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework.Extensions;
using ScanMaster.ViewModel;

namespace A
{
	internal sealed class ShapeSelectionChecks
	{
		/// <summary>
		/// The private constructor keeps the class from being instantiated; every member is static.
		/// </summary>
		private ShapeSelectionChecks()
		{
		}

		/// <summary>
		/// Calls IsMatchingShape, which calls back here for groups, so groups nested at any depth
		/// are searched. The loop stops at the first match, and an empty sequence returns the
		/// initial value.
		/// </summary>
		private static bool ContainsMatchingShape(IEnumerable<IxtadorShape> shapes)
		{
			bool result = ROK.A(21263) != 0;
			foreach (IxtadorShape shape in shapes)
			{
				if (IsMatchingShape(shape))
				{
					result = ROK.A(21267) != 0;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Group shapes are never matched themselves; their ShapeList is searched instead. The cast
		/// to IxtadorGroup relies on the ShapeType check before it.
		/// </summary>
		private static bool IsMatchingShape(IxtadorShape shape)
		{
			bool result = ROK.A(21271) != 0;
			if ((int)shape.ShapeType == ROK.A(21275))
			{
				result = ContainsMatchingShape(((IxtadorGroup)shape).ShapeList);
			}
			else if ((int)shape.ShapeType == ROK.A(21279))
			{
				result = ROK.A(21283) != 0;
			}
			return result;
		}

		/// <summary>
		/// With exactly the ROK.A(21299) count selected, the first shape's type picks the result.
		/// With more than the ROK.A(21347) count, only the number of rectangular and polar arrays
		/// in the selection matters.
		/// </summary>
		public static bool A(ICanvas canvas)
		{
			bool result = ROK.A(21287) != 0;
			int rectangularArrayCount = ROK.A(21291);
			int polarArrayCount = ROK.A(21295);
			IList<IxtadorShape> selectedShapes = canvas.SelectedShapes;
			if (selectedShapes.Count == ROK.A(21299))
			{
				IxtadorShapeType shapeType = selectedShapes[ROK.A(21303)].ShapeType;
				if ((int)shapeType == ROK.A(21307))
				{
					result = ROK.A(21315) != 0;
				}
				else
				{
					// The switch works on the type's offset from ROK.A(21311): a ShapeType equal
					// to that base plus 2 lands in case 2. Offsets outside 0 to 3 leave result
					// unchanged.
					switch ((int)shapeType - ROK.A(21311))
					{
					case 0:
						// The shape is cast straight to IxtadorBarcode, so the type check above must
						// match that class or this throws.
						if ((int)((IxtadorBarcode)selectedShapes[ROK.A(21335)]).BarcodeSettings.BarcodeType == ROK.A(21339))
						{
							result = ROK.A(21343) != 0;
						}
						break;
					case 1:
						// An "as" cast followed by a member access throws NullReferenceException
						// if the shape is not a IxtadorHatch.
						if ((selectedShapes[ROK.A(21327)] as IxtadorHatch).Associativity)
						{
							result = ROK.A(21331) != 0;
						}
						break;
					case 2:
						result = ROK.A(21319) != 0;
						break;
					case 3:
						result = ROK.A(21323) != 0;
						break;
					}
				}
			}
			else if (selectedShapes.Count > ROK.A(21347))
			{
				foreach (IxtadorShape ixtadorShape in selectedShapes)
				{
					if (ixtadorShape is IxtadorRectangularArray)
					{
						rectangularArrayCount += ROK.A(21351);
					}
					if (ixtadorShape is IxtadorPolarArray)
					{
						polarArrayCount += ROK.A(21355);
					}
				}
				// The two counters are summed, so rectangular and polar arrays count alike toward
				// the threshold.
				if (rectangularArrayCount + polarArrayCount > ROK.A(21359))
				{
					result = ROK.A(21363) != 0;
				}
			}
			return result;
		}

		/// <summary>
		/// Any selected shape may overwrite result, and there is no break, so the last shape that
		/// assigns decides. Path-text and hatch shapes whose Associativity is true assign nothing
		/// and keep the previous value.
		/// </summary>
		public static bool B(ICanvas canvas)
		{
			bool result = ROK.A(21367) != 0;
			foreach (IxtadorShape ixtadorShape in canvas.SelectedShapes)
			{
				IxtadorShapeType shapeType = ixtadorShape.ShapeType;
				if ((int)shapeType == ROK.A(21371))
				{
					if (!(ixtadorShape as IxtadorPathText).Associativity)
					{
						result = ROK.A(21383) != 0;
					}
				}
				else if ((int)shapeType == ROK.A(21375))
				{
					if (!(ixtadorShape as IxtadorHatch).Associativity)
					{
						result = ROK.A(21379) != 0;
					}
				}
				else
				{
					result = ROK.A(21387) != 0;
				}
			}
			return result;
		}

		/// <summary>
		/// Same structure as B(ICanvas), with its own ROK.A keys.
		/// </summary>
		public static bool C(ICanvas canvas)
		{
			bool result = ROK.A(21391) != 0;
			foreach (IxtadorShape ixtadorShape in canvas.SelectedShapes)
			{
				IxtadorShapeType shapeType = ixtadorShape.ShapeType;
				if ((int)shapeType == ROK.A(21395))
				{
					if (!(ixtadorShape as IxtadorPathText).Associativity)
					{
						result = ROK.A(21407) != 0;
					}
				}
				else if ((int)shapeType == ROK.A(21399))
				{
					if (!(ixtadorShape as IxtadorHatch).Associativity)
					{
						result = ROK.A(21403) != 0;
					}
				}
				else
				{
					result = ROK.A(21411) != 0;
				}
			}
			return result;
		}

		/// <summary>
		/// SelectedShapes is a list, so this call resolves to C(IList&lt;IxtadorShape&gt;), the
		/// dynamic-content scan.
		/// </summary>
		public static bool D(ICanvas canvas)
		{
			return ShapeSelectionChecks.C(canvas.SelectedShapes);
		}

		/// <summary>
		/// Above the count threshold, result is reset first. Then every shape whose type differs
		/// from ROK.A(21427) overwrites it, and the loop never breaks, so one such shape anywhere
		/// is enough.
		/// </summary>
		public static bool E(ICanvas canvas)
		{
			bool result = ROK.A(21415) != 0;
			IList<IxtadorShape> selectedShapes = canvas.SelectedShapes;
			if (selectedShapes.Count > ROK.A(21419))
			{
				result = ROK.A(21423) != 0;
				foreach (IxtadorShape ixtadorShape in selectedShapes)
				{
					if ((int)ixtadorShape.ShapeType != ROK.A(21427))
					{
						result = ROK.A(21431) != 0;
					}
				}
			}
			return result;
		}

		public static bool F(ICanvas canvas)
		{
			bool result = ROK.A(21435) != 0;
			IList<IxtadorShape> selectedShapes = canvas.SelectedShapes;
			if (selectedShapes.Count == ROK.A(21439))
			{
				IxtadorShapeType shapeType = selectedShapes[ROK.A(21443)].ShapeType;
				// Cases are offsets from ROK.A(21447). Offsets 2, 5, 6, 7, 8, 12 and 13 keep the
				// initial result. The default branch covers every other offset, negative ones
				// included, and compares the raw type with ROK.A(21451).
				switch ((int)shapeType - ROK.A(21447))
				{
				case 2:
				case 5:
				case 6:
				case 7:
				case 8:
				case 12:
				case 13:
					break;
				case 0:
					result = ROK.A(21455) != 0;
					break;
				case 3:
					result = ROK.A(21459) != 0;
					break;
				case 4:
					result = ROK.A(21463) != 0;
					break;
				case 14:
					result = ROK.A(21467) != 0;
					break;
				case 11:
					result = ROK.A(21471) != 0;
					break;
				case 15:
					result = ROK.A(21475) != 0;
					break;
				case 9:
					// Text and path-text shapes decide by the IsDynamic flag of their registered
					// TextProperties.
					if (((IxtadorShape)(selectedShapes[ROK.A(21479)] as IxtadorText)).Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
					{
						result = ROK.A(21483) != 0;
					}
					break;
				case 10:
					if (((IxtadorShape)(selectedShapes[ROK.A(21487)] as IxtadorPathText)).Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
					{
						result = ROK.A(21491) != 0;
					}
					break;
				case 1:
					// A polyline decides by its vertex count against ROK.A(21499).
					if ((selectedShapes[ROK.A(21495)] as IxtadorPolyline).Vertices.Count <= ROK.A(21499))
					{
						result = ROK.A(21503) != 0;
					}
					break;
				default:
					if ((int)shapeType == ROK.A(21451))
					{
						result = ROK.A(21507) != 0;
					}
					break;
				}
			}
			else if (selectedShapes.Count > ROK.A(21511))
			{
				// For larger selections this resolves to the recursive D(IList<IxtadorShape>),
				// which also looks inside groups and arrays.
				result = ShapeSelectionChecks.D(selectedShapes);
			}
			return result;
		}

		public static bool G(ICanvas canvas)
		{
			bool result = ROK.A(21515) != 0;
			IList<IxtadorShape> selectedShapes = canvas.SelectedShapes;
			if (selectedShapes.Count == ROK.A(21519))
			{
				result = ROK.A(21523) != 0;
				IxtadorShapeType shapeType = selectedShapes[ROK.A(21527)].ShapeType;
				bool matches;
				// matches is true for offsets 0, 1, 2, 5 and 7 and false for 3, 4 and 6; any other
				// offset goes to the range test below.
				switch ((int)shapeType - ROK.A(21531))
				{
				case 0:
				case 1:
				case 2:
				case 5:
				case 7:
					matches = true;
					break;
				case 3:
				case 4:
				case 6:
					matches = false;
					break;
				default:
					// The uint casts turn this into one range test. A type one below ROK.A(21535)
					// gives -1, read as 4294967295, and fails. Only types from that base up to the
					// base plus ROK.A(21539) pass.
					matches = (uint)((int)shapeType - ROK.A(21535)) <= (uint)ROK.A(21539);
					break;
				}
				if (matches)
				{
					result = ROK.A(21543) != 0;
				}
			}
			return result;
		}

		/// <summary>
		/// Stops at the first shape of the ROK.A(21551) type whose TextProperties report IsDynamic;
		/// the direct cast assumes that type is a path-text shape.
		/// </summary>
		public static bool A(IList<IxtadorShape> shapes)
		{
			bool result = ROK.A(21547) != 0;
			foreach (IxtadorShape ixtadorShape in shapes)
			{
				if ((int)ixtadorShape.ShapeType == ROK.A(21551) && ((IxtadorShape)((IxtadorPathText)ixtadorShape)).Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
				{
					result = ROK.A(21555) != 0;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Ignores its argument and returns a fixed value, whatever the list holds.
		/// </summary>
		public static bool B(IList<IxtadorShape> shapes)
		{
			return ROK.A(21559) != 0;
		}

		/// <summary>
		/// Scans for the first dynamic shape among the checked types and breaks on it. Text types
		/// read TextProperties directly. Barcode and image shapes first check that Extender is not
		/// null and the property is registered, so shapes without that property are passed over.
		/// </summary>
		public static bool C(IList<IxtadorShape> shapes)
		{
			bool result = ROK.A(21563) != 0;
			foreach (IxtadorShape ixtadorShape in shapes)
			{
				if ((int)ixtadorShape.ShapeType == ROK.A(21567) || (int)ixtadorShape.ShapeType == ROK.A(21571))
				{
					if (ixtadorShape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
					{
						result = ROK.A(21575) != 0;
						break;
					}
					continue;
				}
				if ((int)ixtadorShape.ShapeType == ROK.A(21579))
				{
					IxtadorBarcode ixtadorBarcode = ixtadorShape as IxtadorBarcode;
					if (((IxtadorShape)ixtadorBarcode).Extender != null && ((IxtadorShape)ixtadorBarcode).Extender.IsPropertyRegistered(BarcodeProperties.PropertyName) && ((IxtadorShape)ixtadorBarcode).Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName).IsDynamic)
					{
						result = ROK.A(21583) != 0;
						break;
					}
					continue;
				}
				if ((int)ixtadorShape.ShapeType == ROK.A(21587))
				{
					IxtadorImage ixtadorImage = ixtadorShape as IxtadorImage;
					if (((IxtadorShape)ixtadorImage).Extender != null && ((IxtadorShape)ixtadorImage).Extender.IsPropertyRegistered(QOK.A(81792)) && ((IxtadorShape)ixtadorImage).Extender.GetProperty<ImageProperties>(QOK.A(81792)).IsDynamic)
					{
						result = ROK.A(21591) != 0;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Direct path-text or text shapes end the scan when dynamic, and three further types end
		/// it at once. Group and array containers recurse into their lists. A false nested result
		/// stops the whole scan, while a true one lets it go on, so that value carries past later
		/// shapes that assign nothing.
		/// </summary>
		public static bool D(IList<IxtadorShape> shapes)
		{
			bool result = ROK.A(21595) != 0;
			foreach (IxtadorShape ixtadorShape in shapes)
			{
				if ((int)ixtadorShape.ShapeType == ROK.A(21599))
				{
					if (((IxtadorShape)((IxtadorPathText)ixtadorShape)).Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
					{
						result = ROK.A(21603) != 0;
						break;
					}
					continue;
				}
				if ((int)ixtadorShape.ShapeType == ROK.A(21607))
				{
					if (((IxtadorShape)((IxtadorText)ixtadorShape)).Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
					{
						result = ROK.A(21611) != 0;
						break;
					}
					continue;
				}
				if ((int)ixtadorShape.ShapeType == ROK.A(21615) || (int)ixtadorShape.ShapeType == ROK.A(21619) || (int)ixtadorShape.ShapeType == ROK.A(21623))
				{
					result = ROK.A(21627) != 0;
					break;
				}
				// Types not handled above and not one of the three container types are skipped
				// without touching result.
				if ((int)ixtadorShape.ShapeType != ROK.A(21631) && (int)ixtadorShape.ShapeType != ROK.A(21635) && (int)ixtadorShape.ShapeType != ROK.A(21639))
				{
					continue;
				}
				IList<IxtadorShape> list = null;
				if ((int)ixtadorShape.ShapeType == ROK.A(21643))
				{
					list = ((IxtadorGroup)ixtadorShape).ShapeList;
				}
				else if ((int)ixtadorShape.ShapeType == ROK.A(21647))
				{
					list = ((IxtadorPolarArray)ixtadorShape).BasicShapeList;
				}
				else if ((int)ixtadorShape.ShapeType == ROK.A(21651))
				{
					list = ((IxtadorRectangularArray)ixtadorShape).BasicShapeList;
				}
				if (list != null)
				{
					result = ShapeSelectionChecks.D(list);
					if (!result)
					{
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns on the first qualifying shape: two types return at once, and barcodes only for
		/// five BarcodeType values. Groups return when their own contents qualify. Otherwise the
		/// loop falls through to the ROK.A(21707) value.
		/// </summary>
		public static bool B(IEnumerable<IxtadorShape> shapes)
		{
			foreach (IxtadorShape ixtadorShape in shapes)
			{
				if ((int)ixtadorShape.ShapeType == ROK.A(21655))
				{
					return ROK.A(21659) != 0;
				}
				if ((int)ixtadorShape.ShapeType == ROK.A(21663))
				{
					IxtadorBarcode ixtadorBarcode = ixtadorShape as IxtadorBarcode;
					int barcodeType = (int)ixtadorBarcode.BarcodeSettings.BarcodeType;
					if (barcodeType == ROK.A(21667) || barcodeType == ROK.A(21671) || barcodeType == ROK.A(21675) || barcodeType == ROK.A(21679) || barcodeType == ROK.A(21683))
					{
						return ROK.A(21687) != 0;
					}
					continue;
				}
				if ((int)ixtadorShape.ShapeType == ROK.A(21691))
				{
					return ROK.A(21695) != 0;
				}
				// The explicit cast to IEnumerable selects this overload. ShapeList also converts
				// to IList<IxtadorShape>, as D shows, and without the cast the call would resolve
				// to B(IList<IxtadorShape>), which returns a fixed value.
				if ((int)ixtadorShape.ShapeType == ROK.A(21699) && ShapeSelectionChecks.B((IEnumerable<IxtadorShape>)(ixtadorShape as IxtadorGroup).ShapeList))
				{
					return ROK.A(21703) != 0;
				}
			}
			return ROK.A(21707) != 0;
		}

		/// <summary>
		/// Only selected shapes of type BoxGroupShape are examined. Each of their inner shapes must pass
		/// B(IxtadorShape).
		/// </summary>
		public static bool H(ICanvas canvas)
		{
			foreach (IxtadorShape ixtadorShape in canvas.SelectedShapes)
			{
				BoxGroupShape pixelShape = ixtadorShape as BoxGroupShape;
				if (pixelShape != null)
				{
					foreach (IxtadorShape innerShape in pixelShape.Shapes)
					{
						if (!ShapeSelectionChecks.B(innerShape))
						{
							// Any one failing inner shape ends the whole check; selected shapes
							// that are not BoxGroupShape are never examined.
							return ROK.A(21711) != 0;
						}
					}
				}
			}
			return ROK.A(21715) != 0;
		}

		/// <summary>
		/// Two types return the ROK.A(21727) value at once. A group returns ROK.A(21735) as soon as
		/// any member's recursive call is false. Every other case reaches the final value.
		/// </summary>
		public static bool B(IxtadorShape shape)
		{
			if ((int)shape.ShapeType == ROK.A(21719) || (int)shape.ShapeType == ROK.A(21723))
			{
				return ROK.A(21727) != 0;
			}
			if ((int)shape.ShapeType == ROK.A(21731))
			{
				foreach (IxtadorShape ixtadorShape in (shape as IxtadorGroup).ShapeList)
				{
					if (!ShapeSelectionChecks.B(ixtadorShape))
					{
						return ROK.A(21735) != 0;
					}
				}
			}
			return ROK.A(21739) != 0;
		}

		/// <summary>
		/// The shape must be a IxtadorGroup; any other shape makes ixtadorGroup null and the loop throws.
		/// </summary>
		public static bool C(IxtadorShape shape)
		{
			IxtadorGroup ixtadorGroup = shape as IxtadorGroup;
			bool result = ROK.A(21743) != 0;
			foreach (IxtadorShape ixtadorShape in ixtadorGroup.ShapeList)
			{
				if ((int)ixtadorShape.ShapeType == ROK.A(21747))
				{
					result = ROK.A(21751) != 0;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Searches the whole canvas.Document, not just the selection, through IsMatchingShape, so
		/// shapes inside groups count too. It stops on the first match.
		/// </summary>
		public static bool I(ICanvas canvas)
		{
			bool result = ROK.A(21755) != 0;
			foreach (IxtadorShape ixtadorShape in canvas.Document)
			{
				if (IsMatchingShape(ixtadorShape))
				{
					result = ROK.A(21759) != 0;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Each shape of the three listed types reassigns result. The first shape of any other type
		/// assigns and breaks, so it decides. An empty selection keeps the initial value.
		/// </summary>
		public static bool J(ICanvas canvas)
		{
			bool result = ROK.A(21763) != 0;
			foreach (IxtadorShape ixtadorShape in canvas.SelectedShapes)
			{
				if ((int)ixtadorShape.ShapeType == ROK.A(21767) || (int)ixtadorShape.ShapeType == ROK.A(21771) || (int)ixtadorShape.ShapeType == ROK.A(21775))
				{
					result = ROK.A(21779) != 0;
				}
				else
				{
					result = ROK.A(21783) != 0;
					break;
				}
			}
			return result;
		}

		public static bool K(ICanvas canvas)
		{
			bool result = ROK.A(21787) != 0;
			if (canvas.SelectedShapes.Count == ROK.A(21791))
			{
				IxtadorShapeType shapeType = canvas.SelectedShapes[ROK.A(21795)].ShapeType;
				// Offsets 0 to 2 from ROK.A(21799) each assign. Any other type, or any other
				// selection count, keeps the initial value.
				switch ((int)shapeType - ROK.A(21799))
				{
				case 0:
					result = ROK.A(21807) != 0;
					break;
				case 1:
					result = ROK.A(21811) != 0;
					break;
				case 2:
					result = ROK.A(21803) != 0;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Makes two passes over the selection. The first looks at a shape's type directly, or at
		/// arrays whose basic shapes are all of one type. The second runs only when the first left
		/// result false, and checks elliptical arcs by manipulator type, either directly or as
		/// every basic shape of an array.
		/// </summary>
		public static bool L(ICanvas canvas)
		{
			bool result = ROK.A(21815) != 0;
			IList<IxtadorShape> selectedShapes = canvas.SelectedShapes;
			IxtadorShapeType shapeType;
			foreach (IxtadorShape ixtadorShape in selectedShapes)
			{
				bool flag = ROK.A(21819) != 0;
				shapeType = ixtadorShape.ShapeType;
				if ((int)shapeType == ROK.A(21823))
				{
					flag = ROK.A(21835) != 0;
				}
				else if ((int)shapeType == ROK.A(21827))
				{
					flag = AreAllOfTargetType(((IxtadorRectangularArray)ixtadorShape).BasicShapeList);
				}
				else if ((int)shapeType == ROK.A(21831))
				{
					flag = AreAllOfTargetType(((IxtadorPolarArray)ixtadorShape).BasicShapeList);
				}
				if (flag)
				{
					result = ROK.A(21839) != 0;
					break;
				}
			}
			// The second pass is skipped once the first has set result to true.
			if (!result)
			{
				foreach (IxtadorShape ixtadorShape2 in selectedShapes)
				{
					bool flag2 = ROK.A(21843) != 0;
					shapeType = ixtadorShape2.ShapeType;
					if ((int)shapeType == ROK.A(21847))
					{
						if ((int)((IxtadorShape)((IxtadorEllipticalArc)ixtadorShape2)).Manipulator.ManipulatorType == ROK.A(21859))
						{
							flag2 = ROK.A(21863) != 0;
						}
					}
					else if ((int)shapeType == ROK.A(21851))
					{
						flag2 = AreAllTargetArcs(((IxtadorRectangularArray)ixtadorShape2).BasicShapeList);
					}
					else if ((int)shapeType == ROK.A(21855))
					{
						flag2 = AreAllTargetArcs(((IxtadorPolarArray)ixtadorShape2).BasicShapeList);
					}
					if (flag2)
					{
						result = ROK.A(21867) != 0;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// An empty list keeps the initial value; the first shape of another type assigns and
		/// breaks.
		/// </summary>
		private static bool AreAllOfTargetType(IList<IxtadorShape> shapes)
		{
			bool result = ROK.A(21871) != 0;
			foreach (IxtadorShape ixtadorShape in shapes)
			{
				if ((int)ixtadorShape.ShapeType != ROK.A(21875))
				{
					result = ROK.A(21879) != 0;
					break;
				}
			}
			return result;
		}

		private static bool AreAllTargetArcs(IList<IxtadorShape> shapes)
		{
			bool result = ROK.A(21883) != 0;
			foreach (IxtadorShape ixtadorShape in shapes)
			{
				// Any non-arc ends the scan, and so does an arc whose manipulator type differs
				// from ROK.A(21887).
				IxtadorEllipticalArc ixtadorEllipticalArc = ixtadorShape as IxtadorEllipticalArc;
				if (ixtadorEllipticalArc == null)
				{
					result = ROK.A(21895) != 0;
					break;
				}
				if ((int)((IxtadorShape)ixtadorEllipticalArc).Manipulator.ManipulatorType != ROK.A(21887))
				{
					result = ROK.A(21891) != 0;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Checks the selection for an operation. Each rejected case shows one error box and
		/// returns at once, so at most one message appears. The first block applies only to
		/// single-shape selections: a line, a dot, or a polyline whose vertex count is at most
		/// ROK.A(21947).
		/// </summary>
		public static bool A(CanvasOperation operation, ICanvas canvas)
		{
			ReadOnlyCollection<IxtadorShape> selectedShapes = canvas.SelectedShapes;
			if ((int)operation == ROK.A(21899) || (int)operation == ROK.A(21903) || (int)operation == ROK.A(21907) || (int)operation == ROK.A(21911) || (int)operation == ROK.A(21915))
			{
				if (selectedShapes.Count == ROK.A(21919))
				{
					if (selectedShapes[ROK.A(21923)] is IxtadorLine)
					{
						MessageBoxUtil.ShowError(MJJ.ErrorMsg_Mainframe_ApplyHatchOnSingleLine);
						return ROK.A(21927) != 0;
					}
					if (selectedShapes[ROK.A(21931)] is IxtadorDot)
					{
						MessageBoxUtil.ShowError(MJJ.ErrorMsg_Mainframe_ApplyHatchOnDot);
						return ROK.A(21935) != 0;
					}
					if (selectedShapes[ROK.A(21939)] is IxtadorPolyline && ((IxtadorPolyline)selectedShapes[ROK.A(21943)]).Vertices.Count <= ROK.A(21947))
					{
						MessageBoxUtil.ShowError(MJJ.ErrorMsg_Mainframe_ApplyHatchOnSimplePolyline);
						return ROK.A(21951) != 0;
					}
				}
			}
			if ((int)operation == ROK.A(21955))
			{
				if (selectedShapes.Count == ROK.A(21959) && selectedShapes[ROK.A(21963)] is IxtadorDot)
				{
					MessageBoxUtil.ShowError(MJJ.ErrorMsg_Mainframe_ApplyScalingDot);
					return ROK.A(21967) != 0;
				}
				// Any array anywhere in the selection triggers the scaling message, even after a
				// single non-dot shape has passed.
				foreach (IxtadorShape ixtadorShape in selectedShapes)
				{
					if (ixtadorShape is IxtadorPolarArray || ixtadorShape is IxtadorRectangularArray)
					{
						MessageBoxUtil.ShowError(MJJ.ErrorMsg_Mainframe_ApplyScalingPolarArraysRectangularArrays);
						return ROK.A(21971) != 0;
					}
				}
			}
			if ((int)operation == ROK.A(21975))
			{
				// Grouping is decided by D(ICanvas), the dynamic-content scan in
				// C(IList<IxtadorShape>). The message shows only when that scan returns false.
				if (ShapeSelectionChecks.D(canvas))
				{
					return ROK.A(21979) != 0;
				}
				MessageBoxUtil.ShowError(MJJ.ErrorMsg_CustomOperationFactory_GroupingNotSupported);
				return ROK.A(21983) != 0;
			}
			// Operations not listed, and listed ones whose checks raised no message, reach this
			// value.
			return ROK.A(21987) != 0;
		}

		public static bool M(ICanvas canvas)
		{
			// Depends only on the selection count, never on shape types.
			bool result = ROK.A(21991) != 0;
			if (canvas.SelectedShapes.Count > ROK.A(21995))
			{
				result = ROK.A(21999) != 0;
			}
			return result;
		}

		public static bool N(ICanvas canvas)
		{
			bool result = ROK.A(22003) != 0;
			IList<IxtadorShape> selectedShapes = canvas.SelectedShapes;
			if (selectedShapes.Count > ROK.A(22007))
			{
				// result changes only on a matching arc, and the check after each shape breaks as
				// soon as result is true.
				foreach (IxtadorShape ixtadorShape in selectedShapes)
				{
					// The shape is cast to IxtadorEllipticalArc only after the ShapeType check, so the
					// type value must belong to that class.
					if ((int)ixtadorShape.ShapeType == ROK.A(22011) && (int)((IxtadorShape)((IxtadorEllipticalArc)ixtadorShape)).Manipulator.ManipulatorType == ROK.A(22015))
					{
						result = ROK.A(22019) != 0;
					}
					if (result)
					{
						break;
					}
				}
			}
			return result;
		}

		public static bool A(ScanImageVM owner, ICanvas canvas)
		{
			bool result = ROK.A(22023) != 0;
			// The shape check runs only while ImageOptimizeEnabled is set on the owner's ribbon
			// manager; otherwise the initial value is returned.
			if (owner.ScanProjectVM.TwoDScanProjectService.Ribbon2DManager.ImageOptimizeEnabled)
			{
				IList<IxtadorShape> selectedShapes = canvas.SelectedShapes;
				if (selectedShapes.Count > ROK.A(22027))
				{
					foreach (IxtadorShape ixtadorShape in selectedShapes)
					{
						// The first selected shape of any of the eight listed types assigns and
						// stops the loop.
						if ((int)ixtadorShape.ShapeType == ROK.A(22031) || (int)ixtadorShape.ShapeType == ROK.A(22035) || (int)ixtadorShape.ShapeType == ROK.A(22039) || (int)ixtadorShape.ShapeType == ROK.A(22043) || (int)ixtadorShape.ShapeType == ROK.A(22047) || (int)ixtadorShape.ShapeType == ROK.A(22051) || (int)ixtadorShape.ShapeType == ROK.A(22055) || (int)ixtadorShape.ShapeType == ROK.A(22059))
						{
							result = ROK.A(22063) != 0;
							break;
						}
					}
				}
			}
			return result;
		}
	}
}
