/*
 * Three settings holders, one for filter and velocity options, one for connection details and one
 * for board and channel values, keep plain properties and convert them to and from an XML
 * fragment. ToXml builds a root element, adds one child per property holding invariant-culture
 * text, and returns only the root's inner XML, without the root itself. The string constructor
 * puts such a fragment back inside a fresh root of the same name and walks its children, matching
 * each child name against a string from BJJ.A and converting the text into the matching property.
 * Missing or unrecognised children leave the defaults in place, and a repeated child overwrites
 * the earlier value.
 */
using System;
using System.Globalization;
using System.Xml;
using A;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;

namespace WelveVex.ScanDevice.EC1000;

internal class FilterParameters
{
	private ONOFF filterEnable = ONOFF.False;

	private float filterCutoffFrequency;

	private ONOFF velocityEnable = ONOFF.False;

	private float velocityCutoffFrequency;

	private uint updatePeriod;

	public float FilterCutoffFrequency
	{
		get
		{
			return filterCutoffFrequency;
		}
		set
		{
			filterCutoffFrequency = value;
		}
	}

	public ONOFF FilterEnable
	{
		get
		{
			return filterEnable;
		}
		set
		{
			filterEnable = value;
		}
	}

	public float VelocityCutoffFrequency
	{
		get
		{
			return velocityCutoffFrequency;
		}
		set
		{
			velocityCutoffFrequency = value;
		}
	}

	public ONOFF VelocityEnable
	{
		get
		{
			return velocityEnable;
		}
		set
		{
			velocityEnable = value;
		}
	}

	public uint UpdatePeriod
	{
		get
		{
			return updatePeriod;
		}
		set
		{
			updatePeriod = value;
		}
	}

	public FilterParameters()
	{
	}

	/// <summary>
	/// Expects the child elements only, as returned by ToXml. Setting InnerXml throws XmlException
	/// if the fragment is not well formed, and an empty fragment throws FormatException further
	/// down.
	/// </summary>
	public FilterParameters(string xml)
	{
		filterEnable = ONOFF.False;
		velocityEnable = ONOFF.False;
		XmlDocument xmlDocument = new XmlDocument();
		// The wrapper root is created here because ToXml strips it; parsing the fragment as this
		// element's content restores the single parent that the loop below iterates.
		XmlElement xmlElement = xmlDocument.CreateElement(BJJ.A(171242));
		xmlElement.InnerXml = xml;
		// The element was just created with this same name, so this compares against the name
		// given two lines above.
		if (!(xmlElement.Name == BJJ.A(171242)))
		{
			return;
		}
		// An empty or whitespace-free empty string gives no child nodes, which is treated as
		// malformed input rather than as "all defaults".
		if (!xmlElement.HasChildNodes)
		{
			throw new FormatException();
		}
		foreach (XmlNode item in xmlElement)
		{
			string name = item.Name;
			// Children are matched by exact name, one branch each; a child matching none of the
			// five names is skipped silently.
			if (name == BJJ.A(175113))
			{
				// Invariant culture means "0.5" is read with a decimal point even on a machine
				// whose culture uses a comma. Empty text makes Convert.ToSingle throw
				// FormatException.
				FilterCutoffFrequency = Convert.ToSingle(item.InnerText, CultureInfo.InvariantCulture);
			}
			else if (name == BJJ.A(175166))
			{
				// Convert.ToBoolean accepts "True" or "False" in any case and throws
				// FormatException on anything else; true maps to ONOFF value 0 and false to ONOFF
				// value 1.
				FilterEnable = (ONOFF)(Convert.ToBoolean(item.InnerText, CultureInfo.InvariantCulture) ? 0 : 1);
			}
			else if (name == BJJ.A(175191))
			{
				VelocityCutoffFrequency = Convert.ToSingle(item.InnerText, CultureInfo.InvariantCulture);
			}
			else if (name == BJJ.A(175208))
			{
				VelocityEnable = (ONOFF)(Convert.ToBoolean(item.InnerText, CultureInfo.InvariantCulture) ? 0 : 1);
			}
			else if (name == BJJ.A(175239))
			{
				// Negative or non-numeric text throws: a leading minus gives OverflowException for
				// the unsigned type, and letters give FormatException.
				UpdatePeriod = Convert.ToUInt32(item.InnerText, CultureInfo.InvariantCulture);
			}
		}
	}

	/// <summary>
	/// All five child elements are always written, in a fixed order, even when a property still
	/// holds its default.
	/// </summary>
	public string ToXml()
	{
		XmlDocument xmlDocument = new XmlDocument();
		XmlElement xmlElement = xmlDocument.CreateElement(BJJ.A(171242));
		XmlElement xmlElement2 = xmlDocument.CreateElement(BJJ.A(175113));
		XmlElement xmlElement3 = xmlDocument.CreateElement(BJJ.A(175166));
		XmlElement xmlElement4 = xmlDocument.CreateElement(BJJ.A(175191));
		XmlElement xmlElement5 = xmlDocument.CreateElement(BJJ.A(175208));
		XmlElement xmlElement6 = xmlDocument.CreateElement(BJJ.A(175239));
		float num = FilterCutoffFrequency;
		XmlText newChild = xmlDocument.CreateTextNode(num.ToString(CultureInfo.InvariantCulture));
		ONOFF oNOFF = FilterEnable;
		// Writes the ONOFF member name, which the constructor later reads with Convert.ToBoolean,
		// so the names must be ones that method accepts.
		XmlText newChild2 = xmlDocument.CreateTextNode(oNOFF.ToString(CultureInfo.InvariantCulture));
		num = VelocityCutoffFrequency;
		XmlText newChild3 = xmlDocument.CreateTextNode(num.ToString(CultureInfo.InvariantCulture));
		oNOFF = VelocityEnable;
		XmlText newChild4 = xmlDocument.CreateTextNode(oNOFF.ToString(CultureInfo.InvariantCulture));
		uint num2 = UpdatePeriod;
		XmlText newChild5 = xmlDocument.CreateTextNode(num2.ToString(CultureInfo.InvariantCulture));
		xmlElement.AppendChild(xmlElement2);
		xmlElement.AppendChild(xmlElement3);
		xmlElement.AppendChild(xmlElement4);
		xmlElement.AppendChild(xmlElement5);
		xmlElement.AppendChild(xmlElement6);
		xmlElement2.AppendChild(newChild);
		xmlElement3.AppendChild(newChild2);
		xmlElement4.AppendChild(newChild3);
		xmlElement5.AppendChild(newChild4);
		xmlElement6.AppendChild(newChild5);
		// InnerXml returns only the five children, so the caller gets a fragment whose root name
		// lives only in BJJ.A(171242) on both sides.
		return xmlElement.InnerXml;
	}
}
internal class ConnectionParameters
{
	private Vendor vendor;

	private string fileName = "";

	private string specialVendor = "";

	/// <summary>
	/// The Protocol property reads and writes this same field, so code that assigns either one
	/// changes the same value.
	/// </summary>
	public Protocol protocol = Protocol.ETHERCAT;

	private string ip = "";

	private int port;

	public Vendor Vendor
	{
		get
		{
			return vendor;
		}
		set
		{
			vendor = value;
		}
	}

	public string FileName
	{
		get
		{
			return fileName;
		}
		set
		{
			fileName = value;
		}
	}

	public string SpecialVendor
	{
		get
		{
			return specialVendor;
		}
		set
		{
			specialVendor = value;
		}
	}

	public Protocol Protocol
	{
		get
		{
			return protocol;
		}
		set
		{
			protocol = value;
		}
	}

	public string Ip
	{
		get
		{
			return ip;
		}
		set
		{
			ip = value;
		}
	}

	public int Port
	{
		get
		{
			return port;
		}
		set
		{
			port = value;
		}
	}

	public ConnectionParameters()
	{
	}

	/// <summary>
	/// Starts from ETHERCAT and empty strings, so a fragment without a protocol or text child
	/// yields those values instead of null strings.
	/// </summary>
	public ConnectionParameters(string xml)
	{
		protocol = Protocol.ETHERCAT;
		fileName = "";
		specialVendor = "";
		ip = "";
		XmlDocument xmlDocument = new XmlDocument();
		XmlElement xmlElement = xmlDocument.CreateElement(BJJ.A(174560));
		xmlElement.InnerXml = xml;
		if (!(xmlElement.Name == BJJ.A(174560)))
		{
			return;
		}
		if (!xmlElement.HasChildNodes)
		{
			throw new FormatException();
		}
		foreach (XmlNode item in xmlElement)
		{
			string name = item.Name;
			if (name == BJJ.A(170424))
			{
				string text = Convert.ToString(item.InnerText, CultureInfo.InvariantCulture);
				// Matching is case-insensitive and by substring, tried in the order ACS, YASKAWA,
				// DELTATAU, and the first hit wins. Text that contains none of the three leaves
				// Vendor at its previous value.
				if (text.ToLower().Contains(BJJ.A(174603)))
				{
					Vendor = Vendor.ACS;
				}
				else if (text.ToLower().Contains(BJJ.A(174610)))
				{
					Vendor = Vendor.YASKAWA;
				}
				else if (text.ToLower().Contains(BJJ.A(174625)))
				{
					Vendor = Vendor.DELTATAU;
				}
			}
			else if (name == BJJ.A(170437))
			{
				// Convert.ToString on a string with a provider returns the same string, so the
				// text is stored as written.
				FileName = Convert.ToString(item.InnerText, CultureInfo.InvariantCulture);
			}
			else if (name == BJJ.A(170448))
			{
				SpecialVendor = Convert.ToString(item.InnerText, CultureInfo.InvariantCulture);
			}
			else if (name == BJJ.A(170484))
			{
				// Unlike the vendor test, this requires the lowercased text to equal one of two
				// strings exactly. Any other text leaves Protocol at ETHERCAT, the value set at
				// the top of the constructor.
				string text2 = Convert.ToString(item.InnerText, CultureInfo.InvariantCulture).ToLower();
				if (!(text2 == BJJ.A(174642)))
				{
					if (text2 == BJJ.A(174649))
					{
						Protocol = Protocol.RS232;
					}
				}
				else
				{
					Protocol = Protocol.TCP;
				}
			}
			else if (name == BJJ.A(101960))
			{
				Ip = Convert.ToString(item.InnerText, CultureInfo.InvariantCulture);
			}
			else if (name == BJJ.A(62796))
			{
				// Text outside the Int32 range throws OverflowException, and empty or non-numeric
				// text throws FormatException.
				Port = Convert.ToInt32(item.InnerText, CultureInfo.InvariantCulture);
			}
		}
	}

	/// <summary>
	/// Same pattern as FilterParameters.ToXml: six children in fixed order under a root whose tag
	/// is dropped in the returned string.
	/// </summary>
	public string ToXml()
	{
		XmlDocument xmlDocument = new XmlDocument();
		XmlElement xmlElement = xmlDocument.CreateElement(BJJ.A(174560));
		XmlElement xmlElement2 = xmlDocument.CreateElement(BJJ.A(170424));
		XmlElement xmlElement3 = xmlDocument.CreateElement(BJJ.A(170437));
		XmlElement xmlElement4 = xmlDocument.CreateElement(BJJ.A(170448));
		XmlElement xmlElement5 = xmlDocument.CreateElement(BJJ.A(170484));
		XmlElement xmlElement6 = xmlDocument.CreateElement(BJJ.A(101960));
		XmlElement xmlElement7 = xmlDocument.CreateElement(BJJ.A(62796));
		// Vendor and Protocol are written as enum member names. The constructor later reads them
		// back by lowercase substring or by exact lowercase comparison, so a round trip relies on
		// those member names matching the BJJ.A strings it tests.
		XmlText newChild = xmlDocument.CreateTextNode(Vendor.ToString());
		XmlText newChild2 = xmlDocument.CreateTextNode(FileName);
		// String.ToString with a provider returns the string itself, so this writes SpecialVendor
		// unchanged.
		XmlText newChild3 = xmlDocument.CreateTextNode(SpecialVendor.ToString(CultureInfo.InvariantCulture));
		Protocol protocolValue = Protocol;
		XmlText newChild4 = xmlDocument.CreateTextNode(protocolValue.ToString());
		XmlText newChild5 = xmlDocument.CreateTextNode(Ip);
		int num = Port;
		XmlText newChild6 = xmlDocument.CreateTextNode(num.ToString(CultureInfo.InvariantCulture));
		xmlElement.AppendChild(xmlElement2);
		xmlElement.AppendChild(xmlElement3);
		xmlElement.AppendChild(xmlElement4);
		xmlElement.AppendChild(xmlElement5);
		xmlElement.AppendChild(xmlElement6);
		xmlElement.AppendChild(xmlElement7);
		xmlElement2.AppendChild(newChild);
		xmlElement3.AppendChild(newChild2);
		xmlElement4.AppendChild(newChild3);
		xmlElement5.AppendChild(newChild4);
		xmlElement6.AppendChild(newChild5);
		xmlElement7.AppendChild(newChild6);
		return xmlElement.InnerXml;
	}
}
internal class BoardParameters
{
	/// <summary>
	/// Selects which set of channel properties ReadOutput fills, so one parser serves both nested
	/// channel groups.
	/// </summary>
	private enum OutputKind
	{
		Dac,
		Adc
	}

	private ONOFF dacChannel1 = ONOFF.False;

	private ONOFF adcChannel1 = ONOFF.False;

	private int boardId;

	private float samplePeriod;

	private float userData;

	private float additionData;

	private float queueLength;

	private float gainIndex;

	private int dacChannel2;

	private int adcChannel2;

	private float clientPort;

	private float clientPortAp;

	private float workspacePort;

	private string dacChannel3 = "";

	private string dacChannel4 = "";

	private string adcChannel3 = "";

	private string adcChannel4 = "";

	public int BoardId
	{
		get
		{
			return boardId;
		}
		set
		{
			boardId = value;
		}
	}

	public float SamplePeriod
	{
		get
		{
			return samplePeriod;
		}
		set
		{
			samplePeriod = value;
		}
	}

	public float UserData
	{
		get
		{
			return userData;
		}
		set
		{
			userData = value;
		}
	}

	public float AdditionData
	{
		get
		{
			return additionData;
		}
		set
		{
			additionData = value;
		}
	}

	public float QueueLength
	{
		get
		{
			return queueLength;
		}
		set
		{
			queueLength = value;
		}
	}

	public float GainIndex
	{
		get
		{
			return gainIndex;
		}
		set
		{
			gainIndex = value;
		}
	}

	public int DacChannel2
	{
		get
		{
			return dacChannel2;
		}
		set
		{
			dacChannel2 = value;
		}
	}

	public string DacChannel3
	{
		get
		{
			return dacChannel3;
		}
		set
		{
			dacChannel3 = value;
		}
	}

	public string DacChannel4
	{
		get
		{
			return dacChannel4;
		}
		set
		{
			dacChannel4 = value;
		}
	}

	public int AdcChannel2
	{
		get
		{
			return adcChannel2;
		}
		set
		{
			adcChannel2 = value;
		}
	}

	public string AdcChannel3
	{
		get
		{
			return adcChannel3;
		}
		set
		{
			adcChannel3 = value;
		}
	}

	public string AdcChannel4
	{
		get
		{
			return adcChannel4;
		}
		set
		{
			adcChannel4 = value;
		}
	}

	public ONOFF DacChannel1
	{
		get
		{
			return dacChannel1;
		}
		set
		{
			dacChannel1 = value;
		}
	}

	public ONOFF AdcChannel1
	{
		get
		{
			return adcChannel1;
		}
		set
		{
			adcChannel1 = value;
		}
	}

	public float ClientPort
	{
		get
		{
			return clientPort;
		}
		set
		{
			clientPort = value;
		}
	}

	public float ClientPortAp
	{
		get
		{
			return clientPortAp;
		}
		set
		{
			clientPortAp = value;
		}
	}

	public float WorkspacePort
	{
		get
		{
			return workspacePort;
		}
		set
		{
			workspacePort = value;
		}
	}

	public BoardParameters()
	{
	}

	/// <summary>
	/// Besides the scalar children, two children hold nested groups and are handed to ReadOutput as
	/// raw inner XML. The four channel strings are reset to empty so a group that is missing a
	/// child does not leave them null.
	/// </summary>
	public BoardParameters(string xml)
	{
		dacChannel1 = ONOFF.False;
		adcChannel1 = ONOFF.False;
		dacChannel3 = "";
		dacChannel4 = "";
		adcChannel3 = "";
		adcChannel4 = "";
		XmlDocument xmlDocument = new XmlDocument();
		XmlElement xmlElement = xmlDocument.CreateElement(BJJ.A(174660));
		// As in the other classes, the fragment is parsed as the content of a root rebuilt under
		// the name that ToXml leaves out.
		xmlElement.InnerXml = xml;
		if (!(xmlElement.Name == BJJ.A(174660)))
		{
			return;
		}
		if (!xmlElement.HasChildNodes)
		{
			throw new FormatException();
		}
		foreach (XmlNode item in xmlElement)
		{
			string name = item.Name;
			if (name == BJJ.A(174944))
			{
				// BoardId is the only top-level integer; every other scalar here is parsed as
				// float with the invariant culture.
				BoardId = Convert.ToInt32(item.InnerText, CultureInfo.InvariantCulture);
			}
			else if (name == BJJ.A(169869))
			{
				SamplePeriod = Convert.ToSingle(item.InnerText, CultureInfo.InvariantCulture);
			}
			else if (name == BJJ.A(174691))
			{
				UserData = Convert.ToSingle(item.InnerText, CultureInfo.InvariantCulture);
			}
			else if (name == BJJ.A(174724))
			{
				AdditionData = Convert.ToSingle(item.InnerText, CultureInfo.InvariantCulture);
			}
			else if (name == BJJ.A(174757))
			{
				ClientPort = Convert.ToSingle(item.InnerText, CultureInfo.InvariantCulture);
			}
			else if (name == BJJ.A(174792))
			{
				ClientPortAp = Convert.ToSingle(item.InnerText, CultureInfo.InvariantCulture);
			}
			else if (name == BJJ.A(174837))
			{
				WorkspacePort = Convert.ToSingle(item.InnerText, CultureInfo.InvariantCulture);
			}
			else if (name == BJJ.A(174882))
			{
				QueueLength = Convert.ToSingle(item.InnerText, CultureInfo.InvariantCulture);
			}
			else if (name == BJJ.A(174913))
			{
				GainIndex = Convert.ToSingle(item.InnerText, CultureInfo.InvariantCulture);
			}
			else if (name == BJJ.A(175009))
			{
				// InnerXml, not InnerText, is passed on, so the group's own child elements reach
				// ReadOutput intact.
				ReadOutput(item.InnerXml, OutputKind.Dac);
			}
			else if (name == BJJ.A(175093))
			{
				ReadOutput(item.InnerXml, OutputKind.Adc);
			}
		}
	}

	/// <summary>
	/// Writes nine scalar children, then the two channel groups, each with four children. The
	/// BJJ.A(174660) root tag itself is not part of the returned string.
	/// </summary>
	public string ToXml()
	{
		XmlDocument xmlDocument = new XmlDocument();
		XmlElement xmlElement = xmlDocument.CreateElement(BJJ.A(174660));
		XmlElement xmlElement2 = xmlDocument.CreateElement(BJJ.A(174691));
		XmlElement xmlElement3 = xmlDocument.CreateElement(BJJ.A(174724));
		XmlElement xmlElement4 = xmlDocument.CreateElement(BJJ.A(174757));
		XmlElement xmlElement5 = xmlDocument.CreateElement(BJJ.A(174792));
		XmlElement xmlElement6 = xmlDocument.CreateElement(BJJ.A(174837));
		XmlElement xmlElement7 = xmlDocument.CreateElement(BJJ.A(174882));
		XmlElement xmlElement8 = xmlDocument.CreateElement(BJJ.A(174913));
		XmlElement xmlElement9 = xmlDocument.CreateElement(BJJ.A(174944));
		XmlElement xmlElement10 = xmlDocument.CreateElement(BJJ.A(169869));
		XmlElement xmlElement11 = xmlDocument.CreateElement(BJJ.A(175009));
		// The two groups use the same four child names, but each needs its own element objects,
		// because an XmlNode can have only one parent.
		XmlElement xmlElement12 = xmlDocument.CreateElement(BJJ.A(175020));
		XmlElement xmlElement13 = xmlDocument.CreateElement(BJJ.A(169704));
		XmlElement xmlElement14 = xmlDocument.CreateElement(BJJ.A(175057));
		XmlElement xmlElement15 = xmlDocument.CreateElement(BJJ.A(175072));
		XmlElement xmlElement16 = xmlDocument.CreateElement(BJJ.A(175093));
		XmlElement xmlElement17 = xmlDocument.CreateElement(BJJ.A(175020));
		XmlElement xmlElement18 = xmlDocument.CreateElement(BJJ.A(169704));
		XmlElement xmlElement19 = xmlDocument.CreateElement(BJJ.A(175057));
		XmlElement xmlElement20 = xmlDocument.CreateElement(BJJ.A(175072));
		XmlDocument xmlDocument2 = xmlDocument;
		float num = UserData;
		XmlText newChild = xmlDocument2.CreateTextNode(num.ToString(CultureInfo.InvariantCulture));
		XmlDocument xmlDocument3 = xmlDocument;
		num = AdditionData;
		XmlText newChild2 = xmlDocument3.CreateTextNode(num.ToString(CultureInfo.InvariantCulture));
		XmlDocument xmlDocument4 = xmlDocument;
		num = ClientPort;
		XmlText newChild3 = xmlDocument4.CreateTextNode(num.ToString(CultureInfo.InvariantCulture));
		XmlDocument xmlDocument5 = xmlDocument;
		num = ClientPortAp;
		XmlText newChild4 = xmlDocument5.CreateTextNode(num.ToString(CultureInfo.InvariantCulture));
		num = WorkspacePort;
		XmlText newChild5 = xmlDocument.CreateTextNode(num.ToString(CultureInfo.InvariantCulture));
		XmlDocument xmlDocument6 = xmlDocument;
		num = QueueLength;
		XmlText newChild6 = xmlDocument6.CreateTextNode(num.ToString(CultureInfo.InvariantCulture));
		XmlDocument xmlDocument7 = xmlDocument;
		num = GainIndex;
		XmlText newChild7 = xmlDocument7.CreateTextNode(num.ToString(CultureInfo.InvariantCulture));
		XmlDocument xmlDocument8 = xmlDocument;
		int num2 = BoardId;
		XmlText newChild8 = xmlDocument8.CreateTextNode(num2.ToString(CultureInfo.InvariantCulture));
		num = SamplePeriod;
		XmlText newChild9 = xmlDocument.CreateTextNode(num.ToString(CultureInfo.InvariantCulture));
		XmlDocument xmlDocument9 = xmlDocument;
		num2 = DacChannel2;
		XmlText newChild10 = xmlDocument9.CreateTextNode(num2.ToString(CultureInfo.InvariantCulture));
		XmlText newChild11 = xmlDocument.CreateTextNode(DacChannel3.ToString(CultureInfo.InvariantCulture));
		XmlText newChild12 = xmlDocument.CreateTextNode(DacChannel4.ToString(CultureInfo.InvariantCulture));
		XmlText newChild13 = xmlDocument.CreateTextNode(DacChannel1.ToString());
		XmlDocument xmlDocument10 = xmlDocument;
		num2 = AdcChannel2;
		XmlText newChild14 = xmlDocument10.CreateTextNode(num2.ToString(CultureInfo.InvariantCulture));
		XmlText newChild15 = xmlDocument.CreateTextNode(AdcChannel3.ToString(CultureInfo.InvariantCulture));
		XmlText newChild16 = xmlDocument.CreateTextNode(AdcChannel4.ToString(CultureInfo.InvariantCulture));
		XmlText newChild17 = xmlDocument.CreateTextNode(AdcChannel1.ToString());
		// Inner order in both groups is the ONOFF flag first, then the integer, then the two
		// strings, which mirrors the branch order in ReadOutput.
		xmlElement11.AppendChild(xmlElement12);
		xmlElement11.AppendChild(xmlElement13);
		xmlElement11.AppendChild(xmlElement14);
		xmlElement11.AppendChild(xmlElement15);
		xmlElement16.AppendChild(xmlElement17);
		xmlElement16.AppendChild(xmlElement18);
		xmlElement16.AppendChild(xmlElement19);
		xmlElement16.AppendChild(xmlElement20);
		xmlElement.AppendChild(xmlElement2);
		xmlElement.AppendChild(xmlElement3);
		xmlElement.AppendChild(xmlElement4);
		xmlElement.AppendChild(xmlElement5);
		xmlElement.AppendChild(xmlElement6);
		xmlElement.AppendChild(xmlElement7);
		xmlElement.AppendChild(xmlElement8);
		xmlElement.AppendChild(xmlElement9);
		xmlElement.AppendChild(xmlElement10);
		xmlElement.AppendChild(xmlElement11);
		xmlElement.AppendChild(xmlElement16);
		xmlElement2.AppendChild(newChild);
		xmlElement3.AppendChild(newChild2);
		xmlElement4.AppendChild(newChild3);
		xmlElement5.AppendChild(newChild4);
		xmlElement6.AppendChild(newChild5);
		xmlElement7.AppendChild(newChild6);
		xmlElement8.AppendChild(newChild7);
		xmlElement9.AppendChild(newChild8);
		xmlElement10.AppendChild(newChild9);
		// The flag property (DacChannel1) goes into the first inner child and the integer
		// DacChannel2 into the second, so the child names pair with the properties by ReadOutput's
		// mapping rather than by creation order of the text nodes.
		xmlElement12.AppendChild(newChild13);
		xmlElement13.AppendChild(newChild10);
		xmlElement14.AppendChild(newChild11);
		xmlElement15.AppendChild(newChild12);
		xmlElement17.AppendChild(newChild17);
		xmlElement18.AppendChild(newChild14);
		xmlElement19.AppendChild(newChild15);
		xmlElement20.AppendChild(newChild16);
		return xmlElement.InnerXml;
	}

	/// <summary>
	/// Parses one channel group into either the Dac or the Adc properties. Children it does not
	/// recognise are skipped, and a group without a given child leaves that property as it was.
	/// </summary>
	private void ReadOutput(string xml, OutputKind kind)
	{
		// The wrapper gets the same name the group had in the parent fragment, so the substring
		// check below depends only on kind.
		string text = ((kind != OutputKind.Dac) ? BJJ.A(175093) : BJJ.A(175009));
		XmlDocument xmlDocument = new XmlDocument();
		XmlElement xmlElement = xmlDocument.CreateElement(text);
		xmlElement.InnerXml = xml;
		// The group is read only when the chosen wrapper name contains the BJJ.A(175104)
		// substring; otherwise the method returns and every channel property of that kind keeps
		// its current value.
		if (!xmlElement.Name.Contains(BJJ.A(175104)))
		{
			return;
		}
		foreach (XmlNode item in xmlElement)
		{
			string name = item.Name;
			if (name == BJJ.A(175020))
			{
				// Same boolean rule as elsewhere: true maps to ONOFF value 0 and false to value 1,
				// and text other than "True" or "False" throws FormatException.
				ONOFF oNOFF = (ONOFF)(Convert.ToBoolean(item.InnerText, CultureInfo.InvariantCulture) ? 0 : 1);
				if (kind == OutputKind.Dac)
				{
					DacChannel1 = oNOFF;
				}
				else
				{
					AdcChannel1 = oNOFF;
				}
			}
			else if (name == BJJ.A(169704))
			{
				if (kind == OutputKind.Dac)
				{
					// The value is parsed as Int16 although the property is int. ToXml can write
					// any int, but reading back 40000, for example, throws OverflowException,
					// since the accepted range is -32768 to 32767.
					DacChannel2 = Convert.ToInt16(item.InnerText, CultureInfo.InvariantCulture);
				}
				else
				{
					AdcChannel2 = Convert.ToInt16(item.InnerText, CultureInfo.InvariantCulture);
				}
			}
			else if (name == BJJ.A(175057))
			{
				if (kind == OutputKind.Dac)
				{
					// The two string channels are stored verbatim, and the Adc branch below does
					// the same for the other group.
					DacChannel3 = Convert.ToString(item.InnerText, CultureInfo.InvariantCulture);
				}
				else
				{
					AdcChannel3 = Convert.ToString(item.InnerText, CultureInfo.InvariantCulture);
				}
			}
			else if (name == BJJ.A(175072))
			{
				if (kind == OutputKind.Dac)
				{
					DacChannel4 = Convert.ToString(item.InnerText, CultureInfo.InvariantCulture);
				}
				else
				{
					AdcChannel4 = Convert.ToString(item.InnerText, CultureInfo.InvariantCulture);
				}
			}
		}
	}
}
