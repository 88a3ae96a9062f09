/*
 * Manages raster profiles stored as files in a fixed subfolder of the application's profile
 * folder, where a file's name without extension is the profile's name. The listing and lookup
 * methods scan that folder through GetProfileFiles and load files with LoadRasterProfile, keeping
 * only the first entry per exact name. CreateNewRasterProfile asks the user for a unique name and
 * builds a profile in memory only. SaveRasterProfile later writes the whole in-memory list back:
 * it overwrites matched files, creates new ones and deletes files that no profile claims. Every
 * method passes its exception and locals to a ZWK call and rethrows.
 */
using WelveVex.ScanDevice.Base;
using ScanMasterDesigner.Framework;
using A;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace ScanMaster.PropertyViewer {
	public class RasterPropertyUtil {
		/// <summary>
		/// Private, so the class is used only through its static members.
		/// </summary>
		private RasterPropertyUtil() {
		}
		/// <summary>
		/// Lists the files in the raster subfolder that match a fixed pattern ending in the profile
		/// extension; a missing folder or an I/O error propagates to every caller.
		/// </summary>
		private static string[] GetProfileFiles() {
			try {
				return Directory.GetFiles(Path.Combine(ApplicationFolders.ProfileFolder, ZVK.A(33751)), ZVK.A(33778) + Resources.ImageShape_ProfileFileExtension);
			} catch (Exception ex) {
				ZWK.C(ex);
				throw;
			}
		}
		/// <summary>
		/// Loads a profile file and sets its distance unit, which is mapped from the unit type by
		/// ShapePropertyUtil. Name is then overwritten with the file name, so a profile's name
		/// always follows its file.
		/// </summary>
		private static RasterParameters LoadRasterProfile(string filePath, Ixtador.Framework.UnitType unitType) {
			DistanceUnit distanceUnit = default(DistanceUnit);
			try {
				RasterParameters rp = null;
				distanceUnit = ShapePropertyUtil.GetDistanceUnit(unitType);
				rp = RasterParameters.CreateRasterParameters(filePath);
				rp.SetDistanceUnit(distanceUnit);
				rp.Name = Path.GetFileNameWithoutExtension(filePath);
				return rp;
			} catch (Exception ex) {
				ZWK.B(ex, filePath, unitType, distanceUnit);
				throw;
			}
		}
		/// <summary>
		/// Only names in the given in-memory list count as taken, so unsaved profiles are included
		/// but files on disk that are missing from the list are not.
		/// </summary>
		private static string PromptForNewProfileName(IList<RasterParameters> rasterProfileList) {
			IList<string> names = default(IList<string>);
			System.Collections.Generic.IEnumerator<RasterParameters> enumerator = default(System.Collections.Generic.IEnumerator<RasterParameters>);
			RasterParameters profile = default(RasterParameters);
			try {
				names = new System.Collections.Generic.List<string>();
				enumerator = rasterProfileList.GetEnumerator();
				try {
					while (enumerator.MoveNext()) {
						profile = enumerator.Current;
						names.Add(profile.Name);
					}
				} finally {
					if (enumerator != null) {
						enumerator.Dispose();
					}
				}
				return PromptForNewProfileName(names);
			} catch (Exception ex) {
				ZWK.E(ex, rasterProfileList, names, enumerator, profile);
				throw;
			}
		}
		/// <summary>
		/// Suggests the first free name made of a fixed prefix plus a number and lets the user edit
		/// it in a dialog. It returns the entered name, or an empty string when the dialog is not
		/// confirmed.
		/// </summary>
		private static string PromptForNewProfileName(IList<string> existingNames) {
			int index = default(int);
			string name = default(string);
			InputBoxStringDataItem nameItem = default(InputBoxStringDataItem);
			bool nameExists = default(bool);
			System.Collections.Generic.IEnumerator<string> enumerator = default(System.Collections.Generic.IEnumerator<string>);
			Nullable<bool> dialogResult = default(Nullable<bool>);
			try {
				index = 0;
				name = string.Empty;
				// Each match bumps the number and rescans the whole list, so the order of names
				// doesn't matter. With prefix+1 and prefix+0 taken, in that order, the candidates
				// run prefix+0, prefix+1 and then prefix+2, which is returned. An empty list gives
				// prefix+0.
				do {
					nameExists = false;
					name = ZVK.A(33781) + index.ToString(System.Globalization.CultureInfo.CurrentCulture);
					enumerator = existingNames.GetEnumerator();
					try {
						while (enumerator.MoveNext()) {
							if (enumerator.Current == name) {
								index = ++index;
								nameExists = true;
								break;
							}
						}
					} finally {
						if (enumerator != null) {
							enumerator.Dispose();
						}
					}
				} while (nameExists);
				var inputBox = new InputBox { Title = ZVK.A(33810) };
				// The validator returns the message from the file-name check. For a valid name
				// already in existingNames, it replaces that with a duplicate-name message. The
				// comparison is exact, so a name that differs only in letter case passes.
				nameItem = inputBox.AddInputBoxDataItem(ZVK.A(33855), name, delegate (string value) {
					string errorMessage = default(string);
					try {
						if (UserTextInputValidator.IsValidFileName(value, out errorMessage)) {
							if (!RasterPropertyUtil.IsNameUnique(existingNames, value)) {
								errorMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, ZVK.A(54422), value);
							}
						}
						return errorMessage;
					} catch (Exception ex) {
						ZWK.B(ex, existingNames, value, errorMessage);
						throw;
					}
				});
				dialogResult = WindowHelper.ShowDialog(inputBox);
				// A cancelled dialog yields an empty name, and CreateNewRasterProfile treats that
				// as no new profile.
				if (dialogResult.Value) {
					name = nameItem.Value;
				} else {
					name = string.Empty;
				}
				return name;
			} catch (Exception ex) {
				ZWK.D(ex, existingNames, index, name, nameItem, nameExists, enumerator, dialogResult);
				throw;
			}
		}
		/// <summary>
		/// True when FirstOrDefault finds no entry exactly equal to name (ordinal, case-sensitive)
		/// and so returns null.
		/// </summary>
		private static bool IsNameUnique(IList<string> names, string name) {
			try {
				return string.IsNullOrEmpty(names.FirstOrDefault(delegate (string existingName) {
					try {
						return existingName == name;
					} catch (Exception ex) {
						ZWK.D(ex, name, existingName);
						throw;
					}
				}));
			} catch (Exception ex) {
				ZWK.D(ex, names, name);
				throw;
			}
		}
		/// <summary>
		/// Returns the distinct profile names taken from file names without loading any file,
		/// keeping the first occurrence of each exact name in directory-listing order.
		/// </summary>
		public static List<string> GenerateRasterProfileNameList() {
			List<string> nameList = default(List<string>);
			string[] files = default(string[]);
			int index = default(int);
			string file = default(string);
			try {
				nameList = new List<string>();
				files = GetProfileFiles();
				index = 0;
				for (; index < files.Length; index += 1) {
					file = files[index];
					string name = Path.GetFileNameWithoutExtension(file);
					if (nameList.FirstOrDefault(delegate (string existingName) {
						try {
							return existingName == name;
						} catch (Exception ex) {
							ZWK.D(ex, name, existingName);
							throw;
						}
					}) == null) {
						nameList.Add(name);
					}
				}
				return nameList;
			} catch (Exception ex) {
				ZWK.E(ex, nameList, files, index, file);
				throw;
			}
		}
		/// <summary>
		/// Loads every profile file with the given unit type and keeps the first profile for each
		/// name. A file that fails to load aborts the whole list, because the exception is
		/// rethrown.
		/// </summary>
		public static List<RasterParameters> GenerateRasterProfileList(Ixtador.Framework.UnitType unitType) {
			List<string> nameList = default(List<string>);
			List<RasterParameters> profileList = default(List<RasterParameters>);
			string[] files = default(string[]);
			int index = default(int);
			RasterParameters profile = default(RasterParameters);
			try {
				nameList = new List<string>();
				profileList = new List<RasterParameters>();
				files = GetProfileFiles();
				index = 0;
				for (; index < files.Length; index += 1) {
					profile = LoadRasterProfile(files[index], unitType);
					if (profile != null) {
						string name = profile.Name;
						if (nameList.FirstOrDefault(delegate (string existingName) {
							try {
								return existingName == name;
							} catch (Exception ex) {
								ZWK.D(ex, name, existingName);
								throw;
							}
						}) == null) {
							nameList.Add(name);
							profileList.Add(profile);
						}
					}
				}
				return profileList;
			} catch (Exception ex) {
				ZWK.F(ex, unitType, nameList, profileList, files, index, profile);
				throw;
			}
		}
		/// <summary>
		/// Delegates to GetRasterProfileFilePath, which returns the loaded profile, not a path.
		/// </summary>
		public static RasterParameters GenerateRasterProfile(string rasterProfileName, Ixtador.Framework.Unit unit) {
			try {
				return GetRasterProfileFilePath(rasterProfileName, unit);
			} catch (Exception ex) {
				ZWK.D(ex, rasterProfileName, unit);
				throw;
			}
		}
		/// <summary>
		/// Loads the first file whose name without extension equals rasterProfileName exactly. It
		/// returns null for a null or empty name, or when no file matches.
		/// </summary>
		public static RasterParameters GetRasterProfileFilePath(string rasterProfileName, Ixtador.Framework.Unit unit) {
			RasterParameters rasterProfile = default(RasterParameters);
			string[] files = default(string[]);
			int index = default(int);
			string file = default(string), fileName = default(string);
			try {
				rasterProfile = null;
				if (!string.IsNullOrEmpty(rasterProfileName)) {
					files = GetProfileFiles();
					index = 0;
					for (; index < files.Length; index += 1) {
						file = files[index];
						fileName = Path.GetFileNameWithoutExtension(file);
						if (rasterProfileName.Equals(fileName)) {
							rasterProfile = LoadRasterProfile(file, unit.UnitType);
							break;
						}
					}
				}
				return rasterProfile;
			} catch (Exception ex) {
				ZWK.D(ex, rasterProfileName, unit, rasterProfile, files, index, file, fileName);
				throw;
			}
		}
		/// <summary>
		/// Builds an empty profile with the name the user entered, or returns null when the dialog
		/// was cancelled; nothing is written to disk here.
		/// </summary>
		public static RasterParameters CreateNewRasterProfile(IList<RasterParameters> rasterProfileList) {
			RasterParameters rasterProfile = default(RasterParameters);
			string name = default(string);
			try {
				rasterProfile = null;
				name = PromptForNewProfileName(rasterProfileList);
				if (!string.IsNullOrEmpty(name)) {
					rasterProfile = new RasterParameters();
					rasterProfile.Name = name;
				}
				return rasterProfile;
			} catch (Exception ex) {
				ZWK.B(ex, rasterProfileList, rasterProfile, name);
				throw;
			}
		}
		/// <summary>
		/// Makes the folder mirror the given list and returns true when done; failures surface only
		/// as exceptions.
		/// </summary>
		public static bool SaveRasterProfile(IList<RasterParameters> rasterProfileList) {
			List<string> filesToDelete = default(List<string>), list = default(List<string>);
			string[] files = default(string[]);
			int index = default(int);
			string file = default(string);
			RasterParameters existingProfile = default(RasterParameters);
			System.Collections.Generic.IEnumerator<RasterParameters> enumerator = default(System.Collections.Generic.IEnumerator<RasterParameters>);
			try {
				var presetFiles = GetProfileFiles();
				filesToDelete = new List<string>();
				list = new List<string>();
				files = presetFiles;
				index = 0;
				// First pass: each file on disk is overwritten by the list profile with exactly
				// the same name, or queued for deletion when none has it. When the list holds
				// duplicate names, only the first of them is written.
				for (; index < files.Length; index += 1) {
					file = files[index];
					string profileName = Path.GetFileNameWithoutExtension(file);
					existingProfile = rasterProfileList.FirstOrDefault(delegate (RasterParameters candidate) {
						try {
							return candidate.Name == profileName;
						} catch (Exception ex) {
							ZWK.D(ex, profileName, candidate);
							throw;
						}
					});
					if (existingProfile != null) {
						existingProfile.SaveRasterProfile(file);
						list.Add(profileName);
					} else {
						filesToDelete.Add(file);
					}
				}
				// Second pass: profiles whose names matched no file are saved as new files.
				// Example: the disk holds b plus the extension, and the list holds B. Pass one
				// queues b for deletion; on a case-insensitive file system B's path already
				// exists, so after B is saved, b is dropped from the queue.
				enumerator = rasterProfileList.GetEnumerator();
				try {
					while (enumerator.MoveNext()) {
						RasterParameters profile = enumerator.Current;
						if (list.FirstOrDefault(delegate (string savedName) {
							try {
								return savedName == profile.Name;
							} catch (Exception ex) {
								ZWK.D(ex, profile, savedName);
								throw;
							}
						}) == null) {
							// On a case-insensitive file system a name differing only in letter case
							// writes to the same file as an existing one, which must then be kept.
							string newPath = Path.Combine(Path.Combine(ApplicationFolders.ProfileFolder, ZVK.A(33751)), profile.Name + Resources.ImageShape_ProfileFileExtension);
							// The check must come before the save, because afterwards the file
							// always exists.
							bool sharesFile = File.Exists(newPath);
							SaveNewRasterProfile(profile);
							if (sharesFile) {
								filesToDelete.RemoveAll(delegate (string pendingFile) {
									return string.Equals(Path.GetFileNameWithoutExtension(pendingFile), profile.Name, StringComparison.OrdinalIgnoreCase);
								});
							}
						}
					}
				} finally {
					if (enumerator != null) {
						enumerator.Dispose();
					}
				}
				// Deletions run only after all saves, so a failure while saving leaves every old
				// file in place.
				foreach (string fileToDelete in filesToDelete) {
					File.Delete(fileToDelete);
				}
				return true;
			} catch (Exception ex) {
				ZWK.E(ex, rasterProfileList, filesToDelete, list, files, index, file, existingProfile, enumerator);
				throw;
			}
		}
		/// <summary>
		/// Writes the profile to the raster subfolder as its Name plus the profile extension, after
		/// clearing its dirty flag. The name becomes the file name directly, and that is what the
		/// naming dialog's file-name check guards.
		/// </summary>
		public static void SaveNewRasterProfile(RasterParameters rasterProfile) {
			string fileName = default(string), filePath = default(string);
			try {
				string folder = Path.Combine(ApplicationFolders.ProfileFolder, ZVK.A(33751));
				fileName = rasterProfile.Name + Resources.ImageShape_ProfileFileExtension;
				filePath = Path.Combine(folder, fileName);
				rasterProfile.SetDirtyFlag(false);
				rasterProfile.SaveRasterProfile(filePath);
			} catch (Exception ex) {
				ZWK.B(ex, rasterProfile, fileName, filePath);
				throw;
			}
		}
		/// <summary>
		/// Maps Millimeter to Millimeter, Mil to Inch, and every other unit type to Meter.
		/// </summary>
		public static DistanceUnit GetDistanceUnit(Ixtador.Framework.UnitType unitType) {
			DistanceUnit distanceUnit = default(DistanceUnit);
			try {
				distanceUnit = DistanceUnit.Millimeter;
				switch (unitType) {
					case Ixtador.Framework.UnitType.Millimeter:
						break;

					case Ixtador.Framework.UnitType.Mil:
						distanceUnit = DistanceUnit.Inch;
						break;

					default:
						distanceUnit = DistanceUnit.Meter;
						break;
				}
				return distanceUnit;
			} catch (Exception ex) {
				ZWK.D(ex, unitType, distanceUnit);
				throw;
			}
		}
	}
}
