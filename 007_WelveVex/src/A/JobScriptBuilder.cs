/*
 * Builds the text of a scanning job script and returns it inside a KRI, together with font tables
 * and the chunk list B. Create appends to one builder in a fixed order: the transform matrix and
 * image list, one settings block per laser variable, one block per serial number and its items, a
 * bounding-box entry per image, a run of fixed lines, and then the per-image script. The per-image
 * script is gathered in a second builder and spliced into the main one at an offset recorded
 * earlier. Fixed text and format strings are fetched from QUI.A by numeric key, and string.Format
 * calls use the invariant culture.
 */
using Renbetix.FTPClient;
using WelveVex.ScanDevice.ScanInterface;
using System;
using System.Collections.Generic;

using System.Globalization;

using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace A {
	internal partial class JobScriptBuilder {
		public KRI Create(IList<ScanningImage> A, IEnumerable<WelveVex.ScanDevice.Base.ScanningScriptChunk> B, DocumentTransformMatrix C, WelveVex.ScanDevice.Base.ScanningCompletionState D, WelveVex.ScanDevice.Base.ScanningStartingState E, IEnumerable<Lorderia.Hardware.ScanDevice.ScanInterface.EmbeddedFont> F, Dictionary<int, GRI> G, IEnumerable<LaserVariable> H, IEnumerable<WelveVex.ScanDevice.Base.SerialNumber> I, int J, string K, string L, bool M, float N, WelveVex.ScanDevice.Base.LaserParameters O) {
			// result gathers the fields set below, the font tables, the chunk list B and finally
			// the script chunk built from the whole text.
			KRI result = new KRI();
			result.A.A = this.distanceUnitType;
			result.A.A = this.previewInfo;
			result.A.A = E;
			result.A.A = D;
			result.A.A = J;
			result.A.C = K;
			StringBuilder stringBuilder = new StringBuilder();
			// The seven matrix values (four transform elements, then X, Y and Z offsets) are
			// formatted with the invariant culture, so a value such as 0.5 is written with a dot
			// even on a machine whose locale uses a comma.
			stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(141068), new object[] {
				C.TransformElement00,
				C.TransformElement01,
				C.TransformElement10,
				C.TransformElement11,
				C.OffsetX,
				C.OffsetY,
				C.OffsetZ
			}));
			// Ends holding the VariablePolyDelayEnabled value of the last image in A, or false
			// when A is empty; that single value is later written into every laser variable's
			// block.
			bool polyDelayEnabled = false;
			stringBuilder.Append(QUI.A(141165));
			// Each image is listed by name followed by its index j, so the first image is tied to
			// index 0, the second to 1, and so on.
			for (int j = 0; j < A.Count; j++) {
				ScanningImage scanningImage = A[j];
				stringBuilder.Append(scanningImage.Name);
				stringBuilder.Append(QUI.A(141186));
				stringBuilder.Append(j.ToString(CultureInfo.InvariantCulture));
				stringBuilder.Append(QUI.A(36368));
				polyDelayEnabled = scanningImage.VariablePolyDelayEnabled;
			}
			stringBuilder.Append(QUI.A(141189));
			// Each laser variable gets a block of settings lines, each line keyed by the
			// variable's name so the entries of different variables stay apart.
			foreach (LaserVariable laserVariable in H) {
				string name = laserVariable.Name;
				// The distance unit goes through the instance method deo, while the angle and time
				// units go through the static JobScriptBuilder.A overloads.
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(148742), new object[] {
					name,
					this.deo(laserVariable.DistanceUnit),
					JobScriptBuilder.A(laserVariable.AngleUnit),
					JobScriptBuilder.A(laserVariable.TimeUnit)
				}));
				// The compensation mode is written as its enum member name via ToString.
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(141253), new object[] {
					name,
					laserVariable.VelocityCompensationMode.ToString()
				}));
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(141362), new object[] {
					name,
					laserVariable.VelocityCompensationLimit
				}));
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(141431), new object[] {
					name,
					laserVariable.VelocityCompensationAggressiveness
				}));
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(141518), new object[] {
					name,
					laserVariable.MarkingSpeed
				}));
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(141555), new object[] {
					name,
					laserVariable.JumpSpeed
				}));
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(141592), new object[] {
					name,
					laserVariable.MarkingPowerPercentage
				}));
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(141621), new object[] {
					name,
					laserVariable.WobbleThickness
				}));
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(141670), new object[] {
					name,
					laserVariable.MarkDelay
				}));
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(141707), new object[] {
					name,
					laserVariable.JumpDelay
				}));
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(141744), new object[] {
					name,
					laserVariable.LaserOnDelay
				}));
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(141787), new object[] {
					name,
					laserVariable.LaserOffDelay
				}));
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(141832), new object[] {
					name,
					laserVariable.PolyDelay
				}));
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(141869), new object[] {
					name,
					laserVariable.PipelineDelay
				}));
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(141924), new object[] {
					name,
					laserVariable.ModulationFrequency
				}));
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(141961), new object[] {
					name,
					laserVariable.ChannelOneDutyCycle
				}));
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(142000), new object[] {
					name,
					laserVariable.ChannelTwoDutyCycle
				}));
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(148821), new object[] {
					name,
					laserVariable.PulseWaveform
				}));
				// This value comes from the image loop above, not from the laser variable, so
				// every variable's block carries the same setting.
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(142039), new object[] {
					name,
					JobScriptBuilder.A(polyDelayEnabled)
				}));
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(142092), new object[] {
					name,
					laserVariable.WobbleOverlapPercentage
				}));
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(148866), new object[] {
					name,
					laserVariable.MaxRadialError
				}));
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(148913), new object[] {
					name,
					laserVariable.BreakAngle
				}));
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(142137), new object[] {
					name,
					laserVariable.RepeatCount
				}));
			}
			// Prefixes that, joined to a serial number's name and a running index, give each
			// serial item a script name.
			string numberPrefix = QUI.A(148952);
			string textPrefix = QUI.A(148969);
			string newLinePrefix = QUI.A(148992);
			string userPrefix = QUI.A(149019);
			string datePrefix = QUI.A(149032);
			string timePrefix = QUI.A(149053);
			// These counters are reset to 1 at the start of every serial number, so item names are
			// unique only because they begin with that serial number's name.
			int numberIndex = 1;
			int textIndex = 1;
			int newLineIndex = 1;
			int userIndex = 1;
			int dateIndex = 1;
			int timeIndex = 1;
			foreach (WelveVex.ScanDevice.Base.SerialNumber serialNumber in I) {
				string serialName = serialNumber.Name;
				numberIndex = 1;
				textIndex = 1;
				newLineIndex = 1;
				userIndex = 1;
				dateIndex = 1;
				timeIndex = 1;
				// This fixed line is written before each serial number's block and again after
				// each of its items.
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(3751), new object[0]));
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149074), new object[] {
					serialName
				}));
				// Items are handled in list order and dispatched on SerialItemType; an item of any
				// other type adds nothing but the trailing line appended after the chain.
				for (int k = 0; k < serialNumber.SerialItemList.Count; k++) {
					WelveVex.ScanDevice.Base.SerialItem serialItem = serialNumber.SerialItemList[k];
					if (serialItem.SerialItemType == WelveVex.ScanDevice.Base.SerialItemStyle.Text) {
						WelveVex.ScanDevice.Base.TextSerialItem textSerialItem = (WelveVex.ScanDevice.Base.TextSerialItem)serialItem;
						// For a serial named S, its first text item is named S plus the text
						// prefix plus 1, and the second uses 2; textIndex only counts text items,
						// so other item types in between do not shift it.
						string textName = serialName + textPrefix + textIndex.ToString();
						stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149131), new object[] {
							textName
						}));
						stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149206), new object[] {
							textName,
							textSerialItem.Text
						}));
						// The same template 149243 links the serial name to each item's name;
						// every recognised item type writes it once, after its own lines.
						stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149243), new object[] {
							serialName,
							textName
						}));
						textIndex++;
					} else {
						if (serialItem.SerialItemType == WelveVex.ScanDevice.Base.SerialItemStyle.User) {
							WelveVex.ScanDevice.Base.UserSerialItem userSerialItem = (WelveVex.ScanDevice.Base.UserSerialItem)serialItem;
							// User items write only a declaration and the link line, with no value
							// of their own.
							string userName = serialName + userPrefix + userIndex.ToString();
							stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149270), new object[] {
								userName
							}));
							stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149243), new object[] {
								serialName,
								userName
							}));
							userIndex++;
						} else {
							if (serialItem.SerialItemType == WelveVex.ScanDevice.Base.SerialItemStyle.NewLine) {
								WelveVex.ScanDevice.Base.NewLineSerialItem newLineSerialItem = (WelveVex.ScanDevice.Base.NewLineSerialItem)serialItem;
								// New-line items, like user items, write just a declaration and
								// the link line.
								string newLineName = serialName + newLinePrefix + newLineIndex.ToString();
								stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149331), new object[] {
									newLineName
								}));
								stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149243), new object[] {
									serialName,
									newLineName
								}));
								newLineIndex++;
							} else {
								if (serialItem.SerialItemType == WelveVex.ScanDevice.Base.SerialItemStyle.Number) {
									WelveVex.ScanDevice.Base.NumberSerialItem numberSerialItem = (WelveVex.ScanDevice.Base.NumberSerialItem)serialItem;
									// Number items carry the most settings: start, increment,
									// repeat count, fixed length and representation are always
									// written, while end number, current number and the three
									// reset times appear only when enabled.
									string numberName = serialName + numberPrefix + numberIndex.ToString();
									stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149390), new object[] {
										numberName
									}));
									stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149463), new object[] {
										numberName,
										numberSerialItem.StartNumber
									}));
									stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149506), new object[] {
										numberName,
										numberSerialItem.Increment
									}));
									if (numberSerialItem.IsEndNumberEnabled) {
										stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149547), new object[] {
											numberName,
											numberSerialItem.EndNumber
										}));
									}
									if (numberSerialItem.IsCurrentNumberEnabled) {
										stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149586), new object[] {
											numberName,
											numberSerialItem.CurrentNumber
										}));
									}
									stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149633), new object[] {
										numberName,
										numberSerialItem.RepeatCount
									}));
									stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149678), new object[] {
										numberName,
										numberSerialItem.FixedLength
									}));
									// The representation value is turned into its script spelling
									// by ScriptFieldAttribute.GetName rather than written as a raw
									// value.
									stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149723), new object[] {
										numberName,
										WelveVex.ScanDevice.Base.ScriptFieldAttribute.GetName(numberSerialItem.NumarelRepresentation)
									}));
									// Each enabled reset time becomes its own named entry, the
									// number's name plus a suffix, filled with hour, minute and
									// second through shared templates and then linked to the
									// number through a template that differs for each of the three
									// slots.
									if (numberSerialItem.ResetTime1.IsEnabled) {
										string reset1Name = numberName + QUI.A(149770);
										stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149793), new object[] {
											reset1Name
										}));
										stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149884), new object[] {
											reset1Name,
											numberSerialItem.ResetTime1.Hour
										}));
										stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149915), new object[] {
											reset1Name,
											numberSerialItem.ResetTime1.Minute
										}));
										stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149950), new object[] {
											reset1Name,
											numberSerialItem.ResetTime1.Second
										}));
										stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149985), new object[] {
											numberName,
											reset1Name
										}));
									}
									if (numberSerialItem.ResetTime2.IsEnabled) {
										string reset2Name = numberName + QUI.A(150028);
										stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149793), new object[] {
											reset2Name
										}));
										stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149884), new object[] {
											reset2Name,
											numberSerialItem.ResetTime2.Hour
										}));
										stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149915), new object[] {
											reset2Name,
											numberSerialItem.ResetTime2.Minute
										}));
										stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149950), new object[] {
											reset2Name,
											numberSerialItem.ResetTime2.Second
										}));
										stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(150051), new object[] {
											numberName,
											reset2Name
										}));
									}
									if (numberSerialItem.ResetTime3.IsEnabled) {
										string reset3Name = numberName + QUI.A(150094);
										stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149793), new object[] {
											reset3Name
										}));
										stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149884), new object[] {
											reset3Name,
											numberSerialItem.ResetTime3.Hour
										}));
										stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149915), new object[] {
											reset3Name,
											numberSerialItem.ResetTime3.Minute
										}));
										stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149950), new object[] {
											reset3Name,
											numberSerialItem.ResetTime3.Second
										}));
										stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(150117), new object[] {
											numberName,
											reset3Name
										}));
									}
									// The link line comes after the reset entries, so everything
									// the number refers to is already declared.
									stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149243), new object[] {
										serialName,
										numberName
									}));
									numberIndex++;
								} else {
									if (serialItem.SerialItemType == WelveVex.ScanDevice.Base.SerialItemStyle.Date) {
										WelveVex.ScanDevice.Base.DateSerialItem dateSerialItem = (WelveVex.ScanDevice.Base.DateSerialItem)serialItem;
										string dateName = serialName + datePrefix + dateIndex.ToString();
										// A date item either follows the current date or is fixed
										// to the stored year, month and day.
										if (dateSerialItem.UseCurrentDate) {
											stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(150160), new object[] {
												dateName
											}));
										} else {
											stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(150221), new object[] {
												dateName,
												dateSerialItem.Year,
												dateSerialItem.Month,
												dateSerialItem.Day
											}));
										}
										// Date and time items share template 150304 for their code
										// format.
										stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(150304), new object[] {
											dateName,
											dateSerialItem.CodeFormat
										}));
										// Increments are written only when positive; zero or
										// negative values leave the line out.
										if (dateSerialItem.IncrementYears > 0) {
											stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(150351), new object[] {
												dateName,
												dateSerialItem.IncrementYears
											}));
										}
										if (dateSerialItem.IncrementMonths > 0) {
											stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(150392), new object[] {
												dateName,
												dateSerialItem.IncrementMonths
											}));
										}
										if (dateSerialItem.IncrementDays > 0) {
											stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(150435), new object[] {
												dateName,
												dateSerialItem.IncrementDays
											}));
										}
										if (dateSerialItem.IncrementWeeks > 0) {
											stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(150474), new object[] {
												dateName,
												dateSerialItem.IncrementWeeks
											}));
										}
										stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149243), new object[] {
											serialName,
											dateName
										}));
										dateIndex++;
									} else {
										if (serialItem.SerialItemType == WelveVex.ScanDevice.Base.SerialItemStyle.Time) {
											WelveVex.ScanDevice.Base.TimeSerialItem timeSerialItem = (WelveVex.ScanDevice.Base.TimeSerialItem)serialItem;
											string timeName = serialName + timePrefix + timeIndex.ToString();
											// A time item either follows the current time or is
											// fixed to the stored hour, minute and second.
											if (timeSerialItem.UseCurrentTime) {
												stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(150515), new object[] {
													timeName
												}));
											} else {
												stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(150576), new object[] {
													timeName,
													timeSerialItem.Hour,
													timeSerialItem.Minute,
													timeSerialItem.Second
												}));
											}
											stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(150304), new object[] {
												timeName,
												timeSerialItem.CodeFormat
											}));
											// As with dates, only positive increments produce
											// lines.
											if (timeSerialItem.IncrementHours > 0) {
												stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(150659), new object[] {
													timeName,
													timeSerialItem.IncrementHours
												}));
											}
											if (timeSerialItem.IncrementMinutes > 0) {
												stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(150700), new object[] {
													timeName,
													timeSerialItem.IncrementMinutes
												}));
											}
											if (timeSerialItem.IncrementSeconds > 0) {
												stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(150745), new object[] {
													timeName,
													timeSerialItem.IncrementSeconds
												}));
											}
											stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149243), new object[] {
												serialName,
												timeName
											}));
											timeIndex++;
										}
									}
								}
							}
						}
					}
					// Appended after every item of the inner loop, including items whose type
					// matched no branch.
					stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(3751), new object[0]));
				}
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(150790), new object[] {
					L
				}));
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(150879), new object[] {
					N
				}));
				// When M is set the serial name is written twice, each time after the same prefix,
				// in the argument order prefix, serial, prefix, serial; otherwise a
				// single-argument template is used.
				if (M) {
					string prefix = QUI.A(150958);
					stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(151011), new object[] {
						prefix,
						serialName,
						prefix,
						serialName
					}));
				} else {
					stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(151193), new object[] {
						serialName
					}));
				}
			}
			this.A(A, stringBuilder);
			// Font tables go into result rather than into the script text; this call gets only
			// result and the fonts, not the builder.
			JobScriptBuilder.CreateFontTables(result, F);
			stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(3751), new object[0]));
			stringBuilder.Append(QUI.A(151254));
			stringBuilder.Append(QUI.A(151307));
			stringBuilder.Append(QUI.A(151356));
			stringBuilder.Append(QUI.A(151419));
			for (int j = 0; j < A.Count; j++) {
				ScanningImage scanningImage = A[j];
				Ixtador.Framework.Shapes.IxtadorRectangle boundingBox = scanningImage.BoundingBox;
				// An image whose lower-left X equals float.MaxValue gets a line built from its
				// name instead of coordinates.
				if (boundingBox.LowerLeftPoint.X < float.MaxValue) {
					// Coordinates and sizes are formatted with the invariant culture, while the
					// index j at parts[1] uses the default ToString.
					string[] parts = new string[11];
					parts[0] = QUI.A(151458);
					parts[1] = j.ToString();
					parts[2] = QUI.A(151511);
					parts[3] = boundingBox.LowerLeftPoint.X.ToString(CultureInfo.InvariantCulture);
					parts[4] = QUI.A(151532);
					parts[5] = boundingBox.LowerLeftPoint.Y.ToString(CultureInfo.InvariantCulture);
					parts[6] = QUI.A(151547);
					parts[7] = boundingBox.Width.ToString(CultureInfo.InvariantCulture);
					parts[8] = QUI.A(151564);
					parts[9] = boundingBox.Height.ToString(CultureInfo.InvariantCulture);
					parts[10] = QUI.A(141189);
					stringBuilder.Append(string.Concat(parts));
				} else {
					stringBuilder.Append(string.Concat(new string[] {
						QUI.A(151583),
						scanningImage.Name,
						QUI.A(151636)
					}));
				}
			}
			stringBuilder.Append(QUI.A(151715));
			stringBuilder.Append(QUI.A(151800));
			stringBuilder.Append(QUI.A(151833));
			stringBuilder.Append(QUI.A(151892));
			stringBuilder.Append(QUI.A(142243));
			stringBuilder.Append(QUI.A(151961));
			stringBuilder.Append(QUI.A(142299));
			stringBuilder.Append(QUI.A(151998));
			stringBuilder.Append(QUI.A(142606));
			stringBuilder.Append(QUI.A(142243));
			stringBuilder.Append(QUI.A(142243));
			stringBuilder.Append(QUI.A(152077));
			stringBuilder.Append(QUI.A(151800));
			stringBuilder.Append(QUI.A(151833));
			stringBuilder.Append(QUI.A(151892));
			stringBuilder.Append(QUI.A(142243));
			stringBuilder.Append(QUI.A(142299));
			stringBuilder.Append(QUI.A(151961));
			// One line per image index, from 0 up to A.Count - 1.
			for (int j = 0; j < A.Count; j++) {
				stringBuilder.Append(QUI.A(152154) + j.ToString() + QUI.A(142238));
			}
			stringBuilder.Append(QUI.A(142243));
			stringBuilder.Append(QUI.A(142606));
			stringBuilder.Append(QUI.A(142243));
			stringBuilder.Append(QUI.A(152225));
			stringBuilder.Append(QUI.A(152322));
			stringBuilder.Append(QUI.A(142243));
			stringBuilder.Append(QUI.A(152638));
			stringBuilder.Append(QUI.A(152687));
			stringBuilder.Append(QUI.A(152728));
			stringBuilder.Append(QUI.A(152880));
			stringBuilder.Append(QUI.A(152983));
			stringBuilder.Append(QUI.A(153052));
			stringBuilder.Append(QUI.A(153131));
			stringBuilder.Append(QUI.A(142243));
			stringBuilder.Append(QUI.A(153202));
			stringBuilder.Append(QUI.A(153235));
			stringBuilder.Append(QUI.A(153280));
			stringBuilder.Append(QUI.A(153349));
			stringBuilder.Append(QUI.A(142243));
			stringBuilder.Append(QUI.A(153424));
			stringBuilder.Append(QUI.A(152687));
			stringBuilder.Append(QUI.A(153497));
			stringBuilder.Append(QUI.A(153564));
			stringBuilder.Append(QUI.A(152638));
			stringBuilder.Append(QUI.A(142243));
			stringBuilder.Append(QUI.A(153641));
			stringBuilder.Append(QUI.A(153688));
			stringBuilder.Append(QUI.A(153719));
			stringBuilder.Append(QUI.A(153798));
			stringBuilder.Append(QUI.A(142243));
			// Records the current end of the text; the per-image script collected below is
			// inserted at this offset once the main builder is complete. Because nothing is
			// inserted before this point in the meantime, the offset still marks the same place,
			// so the image script ends up between the line appended before it and the lines
			// appended from here on.
			int insertPosition = stringBuilder.Length;
			stringBuilder.Append(QUI.A(153798));
			stringBuilder.Append(QUI.A(153871));
			stringBuilder.Append(QUI.A(153964));
			stringBuilder.Append(QUI.A(154073));
			// A second per-image index list, in the same 0-based order as the first.
			for (int j = 0; j < A.Count; j++) {
				stringBuilder.Append(QUI.A(154154) + j.ToString() + QUI.A(142238));
			}
			stringBuilder.Append(QUI.A(142243));
			// Holds the per-image script separately so it can be placed earlier in the text than
			// the lines that follow here.
			StringBuilder imageScript = new StringBuilder();
			string imagePrefix = QUI.A(154217);
			stringBuilder.Append(QUI.A(154280));
			stringBuilder.Append(QUI.A(142299));
			for (int j = 0; j < A.Count; j++) {
				ScanningImage image = A[j];
				// Cleared at the start of each image, before the calls below that run for it.
				this.bqg = null;
				// Image 0 is introduced with a different template from the images after it.
				if (j == 0) {
					stringBuilder.Append(QUI.A(142336) + j.ToString(CultureInfo.InvariantCulture) + QUI.A(142351));
				} else {
					stringBuilder.Append(QUI.A(142364) + j.ToString(CultureInfo.InvariantCulture) + QUI.A(142351));
				}
				string imageTitle = A[j].Name;
				// The script name of an image is a fixed prefix plus its Name; the main text gets
				// a line with this name while the image's own block, opened here, goes to
				// imageScript.
				string imageName = imagePrefix + imageTitle;
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(154369), new object[] {
					imageName
				}));
				imageScript.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(154382), new object[] {
					imageName
				}));
				WelveVex.ScanDevice.Base.DistanceUnit distanceUnitType = image.DistanceUnitType;
				// Only millimetre and inch units add a unit line; any other unit adds nothing
				// here.
				switch (distanceUnitType) {
				case WelveVex.ScanDevice.Base.DistanceUnit.Millimeter:
					imageScript.Append(QUI.A(142387));
					break;
				case WelveVex.ScanDevice.Base.DistanceUnit.Inch:
					imageScript.Append(QUI.A(142434));
					break;
				}
				this.A(image.DistanceUnitType);
				// names starts empty and is read only after the next call, so any entries it holds
				// come from that call.
				IList<string> names = new List<string>();
				this.A(image, result, imageScript, G, H, names);
				IList<string> distinctNames = new List<string>();
				// Removes repeats while keeping first-seen order; for names ["a", "b", "a"] the
				// result is ["a", "b"], so each name produces its lines once.
				int index = 0;
				while (index < names.Count) {
					string entry = names[index];
					if (!distinctNames.Contains(entry)) {
						distinctNames.Add(entry);
					}
					index++;
				}
				for (int k = 0; k < distinctNames.Count; k++) {
					string distinctName = distinctNames[k];
					// With M set, each distinct name gets an extra line ahead of the one every
					// name receives.
					if (M) {
						imageScript.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(154413), new object[] {
							distinctName
						}));
					}
					imageScript.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(154470), new object[] {
						distinctName
					}));
				}
				// Closes the image's block in imageScript.
				imageScript.Append(QUI.A(142243));
			}
			// Written only when at least one image was processed.
			if (A.Count > 0) {
				stringBuilder.Append(QUI.A(142491));
			}
			stringBuilder.Append(QUI.A(142606));
			stringBuilder.Append(QUI.A(142243));
			// Splices the collected per-image script in at the offset recorded earlier.
			stringBuilder.Insert(insertPosition, imageScript.ToString());
			// These two calls run after the splice, so the text they see already holds the image
			// script.
			this.A(stringBuilder, O);
			this.A(stringBuilder);
			result.A(B);
			// The script chunk is built from the final text, so it includes whatever the preceding
			// calls did to the builder.
			result.A = new WelveVex.ScanDevice.Base.ScanningScriptChunk(QUI.A(142641), stringBuilder.ToString());
			return result;
		}
	}
}
