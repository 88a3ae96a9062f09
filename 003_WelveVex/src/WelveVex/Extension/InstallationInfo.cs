using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Reflection;
using Ixtador.Conversion.Files;
using WelveVex.ScanDevice;

namespace WelveVex.Extension
{
	/// <summary>
	/// Workstation and software details plus plugin load records and free values, written to and
	/// read from XML and sent through the current command.
	/// </summary>
	internal class InstallationInfo
	{
		internal ArrayList loadRecords;
		internal Hashtable values;
		internal string id;
		private string computerName;
		private string osVersion;
		private DateTime created;
		private DateTime updated;
		internal string commandId;
		private int memory;
		private string screenSize;
		private string assemblyName;
		private float assemblyVersion;
		private float runtimeVersion;
		/// <summary>
		/// Shared end-time marker for loads begun but not yet ended; it is set once by the static
		/// constructor, and RecordPlugin and Write compare against or output it as is.
		/// </summary>
		internal static DateTime openEndTime;
		internal ME currentCommand;

		public InstallationInfo()
		{
			this.computerName = string.Empty;
			this.osVersion = string.Empty;
			this.created = DateTime.MinValue;
			this.updated = DateTime.MinValue;
			this.commandId = string.Empty;
			this.screenSize = string.Empty;
			this.assemblyName = string.Empty;
			// Version fields get their defaults before Initialize, so they keep them when reading
			// assembly information fails.
			this.assemblyVersion = RI.eiu(43156);
			this.runtimeVersion = RI.eiu(43160);
			this.Initialize();
		}

		static InstallationInfo()
		{
			MBE.A(ref InstallationInfo.openEndTime, RI.A(43164), RI.A(43168), RI.A(43172));
		}

		public ArrayList LoadRecords
		{
			get
			{
				// Every member logs an exception with its state and then rethrows it unchanged.
				try
				{
					return this.loadRecords;
				}
				catch (Exception ex)
				{
					QJ.A(ex, this);
					throw;
				}
			}
		}

		public string Id
		{
			get
			{
				try
				{
					return this.id;
				}
				catch (Exception ex)
				{
					QJ.A(ex, this);
					throw;
				}
			}
		}

		public string ComputerName
		{
			get
			{
				try
				{
					return this.computerName;
				}
				catch (Exception ex)
				{
					QJ.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					this.computerName = value;
				}
				catch (Exception ex)
				{
					QJ.D(ex, this, value);
					throw;
				}
			}
		}

		public string OsVersion
		{
			get
			{
				try
				{
					return this.osVersion;
				}
				catch (Exception ex)
				{
					QJ.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					this.osVersion = value;
				}
				catch (Exception ex)
				{
					QJ.D(ex, this, value);
					throw;
				}
			}
		}

		public DateTime Created
		{
			get
			{
				try
				{
					return this.created;
				}
				catch (Exception ex)
				{
					QJ.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					this.created = value;
				}
				catch (Exception ex)
				{
					QJ.D(ex, this, value);
					throw;
				}
			}
		}

		public DateTime Updated
		{
			get
			{
				try
				{
					return this.updated;
				}
				catch (Exception ex)
				{
					QJ.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					this.updated = value;
				}
				catch (Exception ex)
				{
					QJ.D(ex, this, value);
					throw;
				}
			}
		}

		public int Memory
		{
			get
			{
				try
				{
					return this.memory;
				}
				catch (Exception ex)
				{
					QJ.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					this.memory = value;
				}
				catch (Exception ex)
				{
					QJ.D(ex, this, value);
					throw;
				}
			}
		}

		public string ScreenSize
		{
			get
			{
				try
				{
					return this.screenSize;
				}
				catch (Exception ex)
				{
					QJ.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					this.screenSize = value;
				}
				catch (Exception ex)
				{
					QJ.D(ex, this, value);
					throw;
				}
			}
		}

		public string AssemblyName
		{
			get
			{
				try
				{
					return this.assemblyName;
				}
				catch (Exception ex)
				{
					QJ.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					this.assemblyName = value;
				}
				catch (Exception ex)
				{
					QJ.D(ex, this, value);
					throw;
				}
			}
		}

		public float AssemblyVersion
		{
			get
			{
				try
				{
					return this.assemblyVersion;
				}
				catch (Exception ex)
				{
					QJ.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					this.assemblyVersion = value;
				}
				catch (Exception ex)
				{
					QJ.D(ex, this, value);
					throw;
				}
			}
		}

		public float RuntimeVersion
		{
			get
			{
				try
				{
					return this.runtimeVersion;
				}
				catch (Exception ex)
				{
					QJ.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					this.runtimeVersion = value;
				}
				catch (Exception ex)
				{
					QJ.D(ex, this, value);
					throw;
				}
			}
		}

		public IDictionary Values
		{
			get
			{
				try
				{
					return this.values;
				}
				catch (Exception ex)
				{
					QJ.A(ex, this);
					throw;
				}
			}
		}

		///<summary>
		/// Initialize the members
		///</summary>
		private void Initialize()
		{
			byte[] bytes = null;
			Rectangle bounds = default(Rectangle);
			Assembly executingAssembly = null;
			AssemblyName name = null;
			int dimension = 0;
			try
			{
				this.loadRecords = BBE.A();
				this.values = DAE.A();
				this.osVersion = NFE.A(OFE.A());
				this.computerName = MFE.A();
				bytes = IF.A(this.computerName, (uint) RI.A(42876));
				if (bytes != null)
				{
					// The computer name is replaced by the converted bytes only when the
					// conversion gives more than the threshold length; otherwise the first name
					// stays.
					if (bytes.Length > RI.A(42880))
					{
						this.computerName = KWD.A(bytes);
					}
				}
				// Memory and screen size are optional; a failure keeps zero and the empty string
				// set before.
				try
				{
					this.memory = (int) FG.A();
					bounds = KFE.A(LFE.A());
					dimension = MRC.A(ref bounds);
					string text = ICE.A(ref dimension);
					string separator = QI.A(21853);
					dimension = KRC.A(ref bounds);
					this.screenSize = FVD.A(text, separator, ICE.A(ref dimension));
				}
				catch (Exception)
				{
				}
				// Unlike the optional parts, a failure reading the runtime version aborts
				// construction.
				this.runtimeVersion = this.VersionToSingle(SXD.A());
				try
				{
					executingAssembly = JFE.A();
					name = EXD.A(executingAssembly);
					this.assemblyName = QXD.A(name);
					this.assemblyVersion = this.VersionToSingle(LXD.A(name));
				}
				catch (Exception)
				{
				}
			}
			catch (Exception ex)
			{
				QJ.F(ex, this, bytes, bounds, executingAssembly, name, dimension);
				throw;
			}
		}

		///<summary>
		/// <para>Float value of version data</para>
		///</summary>
		private float VersionToSingle(Version version)
		{
			float result = 0.0f;
			try
			{
				result = OXD.A(version);
				// Adds the minor number to the major one, divided by one of two divisors depending
				// on whether it exceeds a threshold.
				if (NXD.A(version) <= RI.A(42884))
				{
					result += NXD.A(version) / RI.eiu(42888);
				}
				else
				{
					result += NXD.A(version) / RI.eiu(42892);
				}
				return result;
			}
			catch (Exception ex)
			{
				QJ.B(ex, this, version, result);
				throw;
			}
		}

		///<summary>
		/// Records a plugin load that starts and ends now
		///</summary>
		///<param name="name">Name of plugin</param>
		public YF AddPlugin(string name)
		{
			try
			{
				return this.RecordPlugin(name, XF.EA);
			}
			catch (Exception ex)
			{
				QJ.D(ex, this, name);
				throw;
			}
		}

		///<summary>
		/// Records the start of a plugin load
		///</summary>
		///<param name="name">Name of plugin</param>
		public YF BeginPlugin(string name)
		{
			try
			{
				return this.RecordPlugin(name, XF.IA);
			}
			catch (Exception ex)
			{
				QJ.D(ex, this, name);
				throw;
			}
		}

		///<summary>
		/// Closes the open load record of a plugin
		///</summary>
		///<param name="name">Name of plugin</param>
		public YF EndPlugin(string name)
		{
			try
			{
				return this.RecordPlugin(name, XF.DA);
			}
			catch (Exception ex)
			{
				QJ.D(ex, this, name);
				throw;
			}
		}

		///<param name="name">Name of plugin</param>
		///<param name="loadType">Load type</param>
		internal YF RecordPlugin(string name, XF loadType)
		{
			YF result = null;
			DateTime now = default(DateTime);
			int index = 0;
			YF record = null;
			try
			{
				result = null;
				// Touch runs before the branch, so even an EndPlugin that finds nothing advances
				// Updated.
				this.Touch();
				now = EGE.A();
				if (loadType == XF.EA)
				{
					result = new YF(name, now, now);
					CBE.A(this.loadRecords, result);
				}
				else if (loadType == XF.IA)
				{
					result = new YF(name, now, InstallationInfo.openEndTime);
					CBE.A(this.loadRecords, result);
				}
				else
				{
					index = UBE.A(this.loadRecords) - 1;
					// Searching from the newest record backwards closes the most recent open load
					// of that name when the same plugin was begun more than once.
					for (; index >= 0; index -= 1)
					{
						record = VBE.A(this.loadRecords, index) as YF;
						// An open load record is one whose end time still equals openEndTime; only
						// those can be closed here, so a name with no open record leaves the list
						// unchanged and returns null.
						if (record.ot == InstallationInfo.openEndTime &&
							GLC.A(record.ou, name))
						{
							record.ot = now;
							result = record;
							break;
						}
					}
				}
				return result;
			}
			catch (Exception ex)
			{
				QJ.D(ex, this, name, loadType, result, now, index, record);
				throw;
			}
		}

		///<summary>
		/// <para>Sets the instance of a class thet implements IMECurrentCommand</para>
		///</summary>
		public ME CurrentCommand
		{
			get
			{
				try
				{
					return this.currentCommand;
				}
				catch (Exception ex)
				{
					QJ.A(ex, this);
					throw;
				}
			}
			set
			{
				long commandValue = 0L;
				try
				{
					// commandId is kept in step with the command: set from its Id, or emptied when
					// the command is null.
					this.currentCommand = value;
					if (this.currentCommand != null)
					{
						commandValue = this.currentCommand.Id;
						this.commandId = GGE.A(ref commandValue);
						return;
					}
					this.commandId = string.Empty;
				}
				catch (Exception ex)
				{
					QJ.B(ex, this, value, commandValue);
					throw;
				}
			}

		}

		#region " FILE IO "
		///<summary>
		/// Sends the contents of a file
		///</summary>
		///<param name="path">Name of file</param>
		public bool SendFile(string path)
		{
			FileStream stream = null;
			bool result = false;
			try
			{
				stream = HGE.A(path);
				try
				{
					result = this.SendStream(stream);
				}
				finally
				{
					if (stream != null)
					{
						JM.A(stream);
					}
				}
				return result;
			}
			catch (Exception ex)
			{
				QJ.E(ex, this, path, stream, result);
				throw;
			}
		}

		///<summary>
		/// Sends the contents of a stream
		///</summary>
		///<param name="stream">Stream to send</param>
		public bool SendStream(Stream stream)
		{
			byte[] data = null;
			try
			{
				data = new byte[KRD.A(stream)];
				// Only a read that fills the whole buffer in one call is sent; a shorter read
				// returns false and sends nothing.
				if (JRD.A(stream, data, 0, data.Length) == data.Length)
				{
					return this.Transmit(data);
				}
				return false;
			}
			catch (Exception ex)
			{
				QJ.B(ex, this, stream, data);
				throw;
			}
		}

		///<summary>
		/// Sends the files of a folder and deletes each file that was sent
		///</summary>
		///<param name="folder">Name of folder</param>
		///<param name="extension">File extension</param>
		///<param name="sent">(reference) Number of files sent</param>
		///<param name="total">(reference) Number of files processed</param>
		public void SendFolder(string folder, string extension, ref int sent, ref int total)
		{
			string[] files = null;
			string text = null;
			string[] array = null;
			int num = 0;
			try
			{
				// Counters are reset first so an absent folder returns with both at zero.
				sent = 0;
				total = 0;
				if (!JGE.A(folder))
				{
					return;
				}
				string pattern = CL.A(QI.A(13218), extension);
				files = IGE.A(folder, pattern);
				array = files;
				num = 0;
				for (; num < array.Length; num += 1)
				{
					text = array[num];
					total++;
					// A file is deleted only after it was sent; files that failed stay in the
					// folder for a later call, and total counts both kinds.
					if (SendFile(text))
					{
						sent++;
						WZD.A(text);
					}
				}
			}
			catch (Exception ex)
			{
				QJ.E(ex, this, folder, extension, sent, total, files, text, array, num);
				throw;
			}
		}

		///<summary>
		/// Writes the settings and sends them using the current command functionality
		///</summary>
		public bool Send()
		{
			MemoryStream stream = null;
			byte[] data = null;
			try
			{
				// Both the command and its setting are checked before any XML is produced, so
				// nothing is written when sending could not succeed.
				if (this.currentCommand == null)
				{
					throw NUD.A(QI.A(22134));
				}
				if (GF.elb(this.currentCommand.BB))
				{
					throw NUD.A(QI.A(22205));
				}
				stream = RRD.A();
				// The record is built completely in memory and sent as one array; a failed write
				// sends nothing and returns false.
				if (this.Write(stream))
				{
					data = IZD.A(stream);
					return this.Transmit(data);
				}
				return false;
			}
			catch (Exception ex)
			{
				QJ.B(ex, this, stream, data);
				throw;
			}
		}
		#endregion

		#region " STREAM IO "
		///<summary>
		/// Sends a byte array using the current command functionality
		///</summary>
		///<return>true for successful writing or false</return>
		public bool Send(byte[] data)
		{
			try
			{
				return this.Transmit(data);
			}
			catch (Exception ex)
			{
				QJ.D(ex, this, data);
				throw;
			}
		}

		///<summary>
		/// Internal
		///</summary>
		internal bool Transmit(byte[] data)
		{
			string content = null;
			string[] names = null;
			string[] parameters = null;
			string text = null;
			int num = 0;
			string[] array = null;
			try
			{
				content = KWD.A(data);
				array = new string[2];
				array[0] = QI.A(22304);
				array[1] = QI.A(14153);
				names = array;
				array = new string[2];
				array[0] = content;
				array[1] = this.currentCommand.fe;
				parameters = array;
				text = this.currentCommand.AB(QI.A(22323), names, parameters);
				num = VXD.A(text);
				// A reply count that differs from the byte count is treated as a failure and
				// thrown, never returned as false. currentCommand must be set before this is
				// called.
				if (num != data.Length)
				{
					throw DWD.A(FMC.A(QI.A(22354), data.Length, num));
				}
				return true;
			}
			catch (Exception ex)
			{
				QJ.G(ex, this, data, content, names, parameters, text, num, array);
				throw;
			}
		}
		#endregion

		///<summary>
		/// Writes the contents of the settings to a stream
		///</summary>
		///<return>true for successful writing or false</return>
		public bool Write(Stream stream)
		{
			HF output = null;
			XmlWriter writer = null;
			DictionaryEntry entry = default(DictionaryEntry);
			YF record = null;
			DictionaryEntry recordEntry = default(DictionaryEntry);
			string text = null;
			bool result = false;
			long ticks = 0L;
			IDictionaryEnumerator enumerator = null;
			IDisposable disposable = null;
			IEnumerator enumerator2 = null;
			DateTime started = default(DateTime);
			try
			{
				try
				{
					// Touch first so the written Updated time is the time of this write and
					// Created is set if it never was.
					this.Touch();
					StringBuilder builder = VLC.A();
					output = new HF(stream);
					writer = AGE.A(output, BGE.A(RI.A(42896) != 0));
					UFE.A(writer, QI.A(21860));
					SFE.A(writer, QI.A(21883), this.computerName);
					SFE.A(writer, QI.A(21896), this.commandId);
					SFE.A(writer, QI.A(21935), this.osVersion);
					ticks = YFE.A(ref this.created);
					SFE.A(writer, QI.A(21940), WFE.A(ref ticks, XFE.A(QK.A())));
					ticks = YFE.A(ref this.updated);
					SFE.A(writer, QI.A(21959), WFE.A(ref ticks, XFE.A(QK.A())));
					SFE.A(writer, QI.A(21974), IWC.A(ref this.memory, XFE.A(QK.A())));
					SFE.A(writer, QI.A(21999), this.screenSize);
					SFE.A(writer, QI.A(19261), this.assemblyName);
					SFE.A(writer, QI.A(22032), ZFE.A(ref this.assemblyVersion, XFE.A(QK.A())));
					SFE.A(writer, QI.A(22053), ZFE.A(ref this.runtimeVersion, XFE.A(QK.A())));
					enumerator = CQC.A(this.values);
					try
					{
						while (KM.A(enumerator))
						{
							entry = (DictionaryEntry) BQC.A(enumerator);
							UFE.A(writer, QI.A(22074));
							string key = TFE.A(ref entry) as string;
							SFE.A(writer, QI.A(22083), key);
							string value;
							// A null value is written as a fixed substitute text, so on reading it
							// comes back as that text and not as null.
							if (ZPC.A(ref entry) != null)
							{
								value = HLC.A(ZPC.A(ref entry));
							}
							else
							{
								value = QI.A(22103);
							}
							SFE.A(writer, QI.A(22092), value);
							RFE.A(writer);
						}
					}
					finally
					{
						disposable = enumerator as IDisposable;
						if (disposable != null)
						{
							JM.A(disposable);
						}
					}
					enumerator2 = IBE.A(this.loadRecords);
					try
					{
						while (KM.A(enumerator2))
						{
							record = (YF) BQC.A(enumerator2);
							UFE.A(writer, QI.A(22116));
							SFE.A(writer, QI.A(22083), record.ou);
							started = record.Started;
							ticks = YFE.A(ref started);
							SFE.A(writer, QI.A(21940), WFE.A(ref ticks, XFE.A(QK.A())));
							ticks = YFE.A(ref record.ot);
							SFE.A(writer, QI.A(21959), WFE.A(ref ticks, XFE.A(QK.A())));
							if (record.HasValues)
							{
								enumerator = VFE.A(record.Values);
								try
								{
									while (KM.A(enumerator))
									{
										recordEntry = (DictionaryEntry) BQC.A(enumerator);
										// A null value omits the value attribute here, unlike the
										// free values above, which write a fixed substitute text.
										text = ((ZPC.A(ref recordEntry) != null) ? HLC.A(ZPC.A(ref recordEntry)) : null);
										UFE.A(writer, QI.A(22074));
										SFE.A(writer, QI.A(22083), HLC.A(TFE.A(ref recordEntry)));
										if (text != null)
										{
											SFE.A(writer, QI.A(22092), text);
										}
										RFE.A(writer);
									}
								}
								finally
								{
									disposable = enumerator as IDisposable;
									if (disposable != null)
									{
										JM.A(disposable);
									}
								}
							}
							// Closes the load record element opened above; its value elements are
							// nested inside it, so this must follow the inner loop.
							RFE.A(writer);
						}
					}
					finally
					{
						disposable = enumerator2 as IDisposable;
						if (disposable != null)
						{
							JM.A(disposable);
						}
					}
					// Closes the root element opened first; it must come after all value and load
					// record elements.
					RFE.A(writer);
					QFE.A(writer);
					PFE.A(writer);
					result = true;
					return result;
				}
				catch (Exception)
				{
				}
				return false;
			}
			catch (Exception ex)
			{
				QJ.A(ex, this, stream, output, writer, entry, record, recordEntry, text, result, ticks, enumerator, disposable, enumerator2, started);
				throw;
			}
		}

		///<summary>
		/// Reads the settings from a stream
		///</summary>
		///<return>the settings read, or null when reading failed</return>
		internal static InstallationInfo Read(Stream stream)
		{
			InstallationInfo info = null;
			HF input = null;
			XmlReader reader = null;
			AG document = default(AG);
			AG root = default(AG);
			AG element = default(AG);
			string text = null;
			DateTime now = default(DateTime);
			DateTime dateTime = default(DateTime);
			YF record = null;
			AG child = default(AG);
			string childKey = null;
			string childValue = null;
			string key = null;
			string value = null;
			InstallationInfo result = null;
			Guid guid = default(Guid);
			IEnumerator enumerator = null;
			IDisposable disposable = null;
			IEnumerator enumerator2 = null;
			try
			{
				try
				{
					info = new InstallationInfo();
					input = new HF(stream);
					reader = FGE.A(input);
					document = AG.Read(reader);
					root = document.Root;
					guid = DGE.A();
					// The id is generated fresh on every read and Write never outputs it, so two
					// reads of the same stream give different ids.
					info.id = JCE.A(ref guid, QI.A(22131));
					info.computerName = root.F(QI.A(21883), string.Empty);
					info.commandId = root.F(QI.A(21896), string.Empty);
					info.osVersion = root.F(QI.A(21935), string.Empty);
					info.created = root.D(QI.A(21940), DateTime.MinValue);
					// A missing Updated attribute defaults to DateTime.MaxValue while Created
					// defaults to DateTime.MinValue.
					info.updated = root.D(QI.A(21959), DateTime.MaxValue);
					info.memory = root.GetInt32(QI.A(21974), RI.A(42968));
					info.screenSize = root.F(QI.A(21999), string.Empty);
					info.assemblyName = root.F(QI.A(19261), string.Empty);
					info.assemblyVersion = root.C(QI.A(22032), RI.eiu(42972));
					info.runtimeVersion = root.C(QI.A(22053), RI.eiu(42976));
					enumerator = IBE.A(root.Children);
					try
					{
						while (KM.A(enumerator))
						{
							element = (AG) BQC.A(enumerator);
						}
					}
					finally
					{
						disposable = enumerator as IDisposable;
						if (disposable != null)
						{
							JM.A(disposable);
						}
					}
					enumerator = IBE.A(root.Children);
					try
					{
						while (KM.A(enumerator))
						{
							element = (AG) BQC.A(enumerator);
							if (GLC.A(element.ql, QI.A(22116)))
							{
								text = element.F(QI.A(22083), string.Empty);
								// Load records without times get the time of reading as start and
								// end, so they are read back as closed.
								now = element.D(QI.A(21940), EGE.A());
								dateTime = element.D(QI.A(21959), EGE.A());
								record = new YF(text, now, dateTime);
								guid = DGE.A();
								record.oq = JCE.A(ref guid, QI.A(22131));
								if (element.HasChildren)
								{
									enumerator2 = IBE.A(element.Children);
									try
									{
										while (KM.A(enumerator2))
										{
											child = (AG) BQC.A(enumerator2);
											// Child elements without a key attribute are skipped;
											// a missing value is stored as null.
											childKey = child.F(QI.A(22083), null);
											if (childKey != null)
											{
												childValue = child.F(QI.A(22092), null);
												CGE.A(record.Values, childKey, childValue);
											}
										}
									}
									finally
									{
										disposable = enumerator2 as IDisposable;
										if (disposable != null)
										{
											JM.A(disposable);
										}
									}
								}
								int num = CBE.A(info.loadRecords, record);
							}
							else if (GLC.A(element.ql, QI.A(22074)))
							{
								key = element.F(QI.A(22083), string.Empty);
								value = element.F(QI.A(22092), string.Empty);
								if (key != null)
								{
									EWD.A(info.values, key, value);
								}
							}
						}
					}
					finally
					{
						disposable = enumerator as IDisposable;
						if (disposable != null)
						{
							JM.A(disposable);
						}
					}
					result = info;
					return result;
				}
				catch (Exception)
				{
				}
				return null;
			}
			catch (Exception ex)
			{
				QJ.A(ex, stream, info, input, reader, document, root, element, text, now, dateTime, record, child, childValue, key, value, result, guid, enumerator, disposable, enumerator2);
				throw;
			}
		}

		private void Touch()
		{
			try
			{
				// Created is set only once, by the first touch; Updated moves on every touch.
				if (this.created == DateTime.MinValue)
				{
					this.created = EGE.A();
				}
				this.updated = EGE.A();
			}
			catch (Exception ex)
			{
				QJ.A(ex, this);
				throw;
			}
		}
	}
}
