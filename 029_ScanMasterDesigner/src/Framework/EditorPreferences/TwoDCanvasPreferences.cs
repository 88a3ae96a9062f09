/*
 * Holds the 2D canvas display and nudge preferences, seeded from defaults, and writes them to or
 * reads them from an XML element. Public setters for the colours, nudge settings and zoom
 * direction store the value and then report a key and the new value to the shared
 * ApplicationPreference. The *Serializing properties write the same fields with no report,
 * converting colours to ARGB integers and the nudge mode to an int. SaveToXml appends one
 * TwoDCanvasPreferences element with a child per setting. The static LoadFromXml builds a fresh
 * instance from defaults and overrides each setting whose child element it finds, so saving and
 * loading pair up only through those element names.
 */
using Ixtador.Forms.Cad;
using System;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace ScanMasterDesigner.Framework.EditorPreferences
{
    public class TwoDCanvasPreferences
    {
        /// <summary>
        /// The preference owner is stored before defaults load; LoadDefaults writes the fields
        /// directly, so building an instance sends no change reports.
        /// </summary>
        public TwoDCanvasPreferences(ApplicationPreference applicationPreference)
        {
            _applicationPreference = applicationPreference;

            LoadDefaults();
        }

        /// <summary>
        /// Plain flag with no change report; SaveToXml and LoadFromXml neither write nor read it.
        /// </summary>
        public bool UseDefault
        {
            get { return _useDefault; }
            set { _useDefault = value; }
        }

        /// <summary>
        /// Each setter stores the field first and then reports, so a listener that reads back
        /// through the getter already sees the new value.
        /// </summary>
        public Color CanvasBackgroundColor
        {
            get { return _canvasBackgroundColor; }
            set
            {
                _canvasBackgroundColor = value;
                _applicationPreference.OnApplicationPreferencesChanged("CanvasBackgroundColor", _canvasBackgroundColor);
            }
        }

        public Color GridLineColor
        {
            get { return _gridLineColor; }
            set
            {
                _gridLineColor = value;
                _applicationPreference.OnApplicationPreferencesChanged("GridLineColor", _gridLineColor);
            }
        }

        /// <summary>
        /// Reported under the key GridOriginColor, the same name the XML element and
        /// GridOriginColorSerializing use, not under this property's own name.
        /// </summary>
        public Color GridAxisColor
        {
            get { return _gridAxisColor; }
            set
            {
                _gridAxisColor = value;
                _applicationPreference.OnApplicationPreferencesChanged("GridOriginColor", _gridAxisColor);
            }
        }

        public Color RulerBackgroundColor
        {
            get { return _rulerBackgroundColor; }
            set
            {
                _rulerBackgroundColor = value;
                _applicationPreference.OnApplicationPreferencesChanged("RulerBackgroundColor", _rulerBackgroundColor);
            }
        }

        public Color RulerTextColor
        {
            get { return _rulerTextColor; }
            set
            {
                _rulerTextColor = value;
                _applicationPreference.OnApplicationPreferencesChanged("RulerTextColor", _rulerTextColor);
            }
        }

        public NudgeMode NudgeMode
        {
            get { return _nudgeMode; }
            set
            {
                _nudgeMode = value;
                _applicationPreference.OnApplicationPreferencesChanged("NudgeMode", _nudgeMode);
            }
        }

        public bool CanvasZoomDirection
        {
            get { return _canvasZoomDirection; }
            set
            {
                _canvasZoomDirection = value;
                _applicationPreference.OnApplicationPreferencesChanged("CanvasZoomDirection", _canvasZoomDirection);
            }
        }

        /// <summary>
        /// The three nudge distances are kept separately and nothing in this class picks one by
        /// NudgeMode. LoadFromXml assigns all three through these public setters, so loading does
        /// report them.
        /// </summary>
        public float NudgeDistanceInPixels
        {
            get { return _nudgeDistanceInPixels; }
            set
            {
                _nudgeDistanceInPixels = value;
                _applicationPreference.OnApplicationPreferencesChanged("NudgeDistanceInPixels", _nudgeDistanceInPixels);
            }
        }

        public float NudgeDistanceInInchMode
        {
            get { return _nudgeDistanceInInchMode; }
            set
            {
                _nudgeDistanceInInchMode = value;
                _applicationPreference.OnApplicationPreferencesChanged("NudgeDistanceInInchMode", _nudgeDistanceInInchMode);
            }
        }

        public float NudgeDistanceInMMMode
        {
            get { return _nudgeDistanceInMMMode; }
            set
            {
                _nudgeDistanceInMMMode = value;
                _applicationPreference.OnApplicationPreferencesChanged("NudgeDistanceInMMMode", _nudgeDistanceInMMMode);
            }
        }

        /// <summary>
        /// ARGB packs alpha, red, green and blue into one int, so opaque colours come out negative:
        /// the default grid line colour 255,221,221,221 is 0xFFDDDDDD, which is -2236963. Setting
        /// here skips the change report, which lets loading fill the field quietly.
        /// </summary>
        public int CanvasBackgroundColorSerializing
        {
            get { return _canvasBackgroundColor.ToArgb(); }
            set { _canvasBackgroundColor = Color.FromArgb(value); }
        }

        public int GridLineColorSerializing
        {
            get { return _gridLineColor.ToArgb(); }
            set { _gridLineColor = Color.FromArgb(value); }
        }

        /// <summary>
        /// Reads and writes _gridAxisColor, the field behind GridAxisColor.
        /// </summary>
        public int GridOriginColorSerializing
        {
            get { return _gridAxisColor.ToArgb(); }
            set { _gridAxisColor = Color.FromArgb(value); }
        }

        public int RulerBackgroundColorSerializing
        {
            get { return _rulerBackgroundColor.ToArgb(); }
            set { _rulerBackgroundColor = Color.FromArgb(value); }
        }

        public int RulerTextColorSerializing
        {
            get { return _rulerTextColor.ToArgb(); }
            set { _rulerTextColor = Color.FromArgb(value); }
        }

        /// <summary>
        /// Casts straight between the enum and its underlying int in both directions.
        /// </summary>
        public int NudgeModeSerializing
        {
            get { return (int)_nudgeMode; }
            set { _nudgeMode = (NudgeMode)value; }
        }

        /// <summary>
        /// Same field as CanvasZoomDirection, but without a change report.
        /// </summary>
        public bool CanvasZoomDirectionSerializing
        {
            get { return _canvasZoomDirection; }
            set { _canvasZoomDirection = value; }
        }

        /// <summary>
        /// Assigns fields directly, so calling this after construction resets every value below
        /// without notifying applicationPreference.
        /// </summary>
        public void LoadDefaults()
        {
            // These three theme colours come from the DotNetBar global renderer cast to
            // Office2007Renderer; the cast throws InvalidCastException if a renderer of another
            // type is installed.
            _canvasBackgroundColor = ((DevComponents.DotNetBar.Rendering.Office2007Renderer)DevComponents.DotNetBar.Rendering.GlobalManager.Renderer).ColorTable.RibbonBar.Default.TopBackground.Start;
            _rulerBackgroundColor = ((DevComponents.DotNetBar.Rendering.Office2007Renderer)DevComponents.DotNetBar.Rendering.GlobalManager.Renderer).ColorTable.Bar.ToolbarBottomBackground.Start;
            _rulerTextColor = ((DevComponents.DotNetBar.Rendering.Office2007Renderer)DevComponents.DotNetBar.Rendering.GlobalManager.Renderer).ColorTable.Form.TextColor;
            _gridLineColor = Color.FromArgb(255, 221, 221, 221);
            // Color.Red as ARGB is 0xFFFF0000, saved as -65536; on load it comes back through
            // Color.FromArgb as an unnamed colour, which System.Drawing does not treat as equal to
            // Color.Red.
            _gridAxisColor = Color.Red;
            _nudgeMode = NudgeMode.Real;
            _canvasZoomDirection = true;

            _nudgeDistanceInInchMode = 0.1f;
            _nudgeDistanceInMMMode = 8f;
            _nudgeDistanceInPixels = 30f;

        }

        /// <summary>
        /// Appends a new TwoDCanvasPreferences element under editorPreferencesNode on every call,
        /// so two calls on the same parent leave two such elements. xmlDoc must own that parent,
        /// because nodes created by one XmlDocument cannot be appended into another. Numbers are
        /// written with the invariant culture so the text parses the same on any locale.
        /// </summary>
        public void SaveToXml(XmlDocument xmlDoc, XmlElement editorPreferencesNode)
        {
            XmlElement twoDCanvasPreferencesNode = null;
            XmlElement canvasBackgroundColorNode = null;
            XmlText canvasBackgroundTextNode = null;
            XmlElement gridLineColorNode = null;
            XmlText gridLineColorTextNode = null;
            XmlElement gridOriginColorNode = null;
            XmlText gridOriginColorTextNode = null;
            XmlElement rulerBackgroundColorNode = null;
            XmlText rulerBackgroundColorTextNode = null;
            XmlElement rulerTextColorNode = null;
            XmlText rulerTextColorTextNode = null;
            XmlElement nudgeDistanceInInchModeNode = null;
            XmlText nudgeDistanceInInchModeTextNode = null;
            XmlElement nudgeDistanceInMMModeNode = null;
            XmlText nudgeDistanceInMMModeTextNode = null;
            XmlElement nudgeDistanceInPixelsNode = null;
            XmlText nudgeDistanceInPixelsTextNode = null;
            XmlElement nudgeModeNode = null;
            XmlText nudgeModeTextNode = null;
            XmlElement canvasZoomDirectionNode = null;
            XmlText canvasZoomDirectionTextNode = null;

            int tempColor = 0;
            float tempFloat = 0F;
            bool tempBool = false;

            try
            {
                twoDCanvasPreferencesNode = xmlDoc.CreateElement("TwoDCanvasPreferences");
                // The container is attached first; each setting then becomes one child element
                // holding a single text node.
                XmlNode twoDCanvasPreferencesElementNode = editorPreferencesNode.AppendChild(twoDCanvasPreferencesNode);

                canvasBackgroundColorNode = xmlDoc.CreateElement("CanvasBackgroundColor");
                twoDCanvasPreferencesNode.AppendChild(canvasBackgroundColorNode);
                // The getter returns the ARGB int, written as plain decimal text.
                tempColor = this.CanvasBackgroundColorSerializing;
                canvasBackgroundTextNode = xmlDoc.CreateTextNode(tempColor.ToString(CultureInfo.InvariantCulture));
                XmlNode canvasBackgroundElementNode =
                    canvasBackgroundColorNode.AppendChild(canvasBackgroundTextNode);

                gridLineColorNode = xmlDoc.CreateElement("GridLineColor");
                XmlNode gridLineElementNode = twoDCanvasPreferencesNode.AppendChild(gridLineColorNode);
                tempColor = this.GridLineColorSerializing;
                gridLineColorTextNode = xmlDoc.CreateTextNode(tempColor.ToString(CultureInfo.InvariantCulture));
                gridLineColorNode.AppendChild(gridLineColorTextNode);

                gridOriginColorNode = xmlDoc.CreateElement("GridOriginColor");
                twoDCanvasPreferencesNode.AppendChild(gridOriginColorNode);
                tempColor = this.GridOriginColorSerializing;
                gridOriginColorTextNode = xmlDoc.CreateTextNode(tempColor.ToString(CultureInfo.InvariantCulture));
                XmlNode gridOriginElementNode = gridOriginColorNode.AppendChild(gridOriginColorTextNode);

                rulerBackgroundColorNode = xmlDoc.CreateElement("RulerBackgroundColor");
                XmlNode rulerBackgroundElementNode = twoDCanvasPreferencesNode.AppendChild(rulerBackgroundColorNode);
                tempColor = this.RulerBackgroundColorSerializing;
                rulerBackgroundColorTextNode = xmlDoc.CreateTextNode(tempColor.ToString(CultureInfo.InvariantCulture));
                rulerBackgroundColorNode.AppendChild(rulerBackgroundColorTextNode);

                rulerTextColorNode = xmlDoc.CreateElement("RulerTextColor");
                XmlNode rulerTextElementNode = twoDCanvasPreferencesNode.AppendChild(rulerTextColorNode);
                tempColor = this.RulerTextColorSerializing;
                rulerTextColorTextNode = xmlDoc.CreateTextNode(tempColor.ToString(CultureInfo.InvariantCulture));
                rulerTextColorNode.AppendChild(rulerTextColorTextNode);

                nudgeDistanceInInchModeNode = xmlDoc.CreateElement("NudgeDistanceInInchMode");
                XmlNode nudgeDistanceInInchModeElementNode = twoDCanvasPreferencesNode.AppendChild(nudgeDistanceInInchModeNode);
                // A float such as 0.1 is written as "0.1" in every culture, which LoadFromXml
                // reads back with XmlConvert.ToSingle.
                tempFloat = NudgeDistanceInInchMode;
                nudgeDistanceInInchModeTextNode = xmlDoc.CreateTextNode(tempFloat.ToString(CultureInfo.InvariantCulture));
                nudgeDistanceInInchModeNode.AppendChild(nudgeDistanceInInchModeTextNode);

                nudgeDistanceInMMModeNode = xmlDoc.CreateElement("NudgeDistanceInMMMode");
                XmlNode nudgeDistanceInMMModeElementNode = twoDCanvasPreferencesNode.AppendChild(nudgeDistanceInMMModeNode);
                tempFloat = NudgeDistanceInMMMode;
                nudgeDistanceInMMModeTextNode = xmlDoc.CreateTextNode(tempFloat.ToString(CultureInfo.InvariantCulture));
                nudgeDistanceInMMModeNode.AppendChild(nudgeDistanceInMMModeTextNode);

                nudgeDistanceInPixelsNode = xmlDoc.CreateElement("NudgeDistanceInPixels");
                twoDCanvasPreferencesNode.AppendChild(nudgeDistanceInPixelsNode);
                tempFloat = NudgeDistanceInPixels;
                nudgeDistanceInPixelsTextNode = xmlDoc.CreateTextNode(tempFloat.ToString(CultureInfo.InvariantCulture));
                XmlNode nudgeDistanceInPixelsElementNode =  nudgeDistanceInPixelsNode.AppendChild(nudgeDistanceInPixelsTextNode);

                nudgeModeNode = xmlDoc.CreateElement("NudgeMode");
                twoDCanvasPreferencesNode.AppendChild(nudgeModeNode);
                // The int variable is reused here to write the numeric enum value of the nudge
                // mode.
                tempColor = this.NudgeModeSerializing;
                nudgeModeTextNode = xmlDoc.CreateTextNode(tempColor.ToString(CultureInfo.InvariantCulture));
                nudgeModeNode.AppendChild(nudgeModeTextNode);

                canvasZoomDirectionNode = xmlDoc.CreateElement("CanvasZoomDirection");
                XmlNode canvasZoomDirectionElementNode = twoDCanvasPreferencesNode.AppendChild(canvasZoomDirectionNode);
                tempBool = this.CanvasZoomDirectionSerializing;
                // bool.ToString writes True or False; LoadFromXml reads this with bool.TryParse,
                // which ignores case.
                canvasZoomDirectionTextNode = xmlDoc.CreateTextNode(tempBool.ToString(CultureInfo.InvariantCulture));
                canvasZoomDirectionNode.AppendChild(canvasZoomDirectionTextNode);
            }
            catch (Exception)
            {
                // Rethrows with the original stack; a failure partway leaves the elements already
                // appended in the document.
                throw;
            }
        }

        /// <summary>
        /// rootNode is the TwoDCanvasPreferences element itself, whose children are matched by
        /// name. Settings with no element keep their LoadDefaults values, unknown names are
        /// ignored, and a repeated element overwrites the earlier one because children are read in
        /// document order.
        /// </summary>
        public static TwoDCanvasPreferences LoadFromXml(XmlNode rootNode, ApplicationPreference applicationPreference)
        {
            TwoDCanvasPreferences twoDCanvasPues = null;

            try
            {
                twoDCanvasPues = new TwoDCanvasPreferences(applicationPreference);

                for (int i = 0; i < rootNode.ChildNodes.Count; i++)
                {
                    XmlNode childNode = rootNode.ChildNodes[i];

                    // Skips text, whitespace and comment nodes lying between the elements.
                    if (childNode.NodeType == XmlNodeType.Element)
                    {
                        switch (childNode.Name)
                        {
                            case "CanvasBackgroundColor":
                                // int.Parse throws FormatException or OverflowException on bad
                                // text, and the exception leaves this method, so one malformed
                                // colour fails the whole load rather than falling back to its
                                // default.
                                twoDCanvasPues.CanvasBackgroundColorSerializing = int.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                                break;

                            case "GridLineColor":
                                twoDCanvasPues.GridLineColorSerializing = int.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                                break;

                            case "GridOriginColor":
                                twoDCanvasPues.GridOriginColorSerializing = int.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                                break;

                            case "RulerBackgroundColor":
                                twoDCanvasPues.RulerBackgroundColorSerializing = int.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                                break;

                            case "RulerTextColor":
                                twoDCanvasPues.RulerTextColorSerializing = int.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                                break;

                            case "NudgeDistanceInInchMode":
                                // Goes through the public setter, so unlike the colour cases this
                                // reports the change to applicationPreference while loading.
                                // XmlConvert.ToSingle uses the XML number format, which also
                                // accepts INF and -INF.
                                twoDCanvasPues.NudgeDistanceInInchMode = XmlConvert.ToSingle(childNode.InnerText);
                                break;

                            case "NudgeDistanceInMMMode":
                                twoDCanvasPues.NudgeDistanceInMMMode = XmlConvert.ToSingle(childNode.InnerText);
                                break;

                            case "NudgeDistanceInPixels":
                                twoDCanvasPues.NudgeDistanceInPixels = XmlConvert.ToSingle(childNode.InnerText);
                                break;

                            case "NudgeMode":
                                // Any integer text parses and is cast to NudgeMode as it stands.
                                twoDCanvasPues.NudgeModeSerializing = int.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                                break;

                            case "CanvasZoomDirection":
                                bool zoomDirection = false;
                                // Unlike the other settings, text that is not a boolean gives
                                // false instead of throwing.
                                if (bool.TryParse(childNode.InnerText, out zoomDirection))
                                    twoDCanvasPues.CanvasZoomDirectionSerializing = zoomDirection;
                                else
                                    twoDCanvasPues.CanvasZoomDirectionSerializing = false;

                                break;
                        }
                    }
                }



                // The instance keeps the applicationPreference passed in, so its later setter
                // calls report there.
                return twoDCanvasPues;
            }
            catch (Exception)
            {
                // Rethrows unchanged, so no partly loaded instance reaches the caller.
                throw;
            }
        }

        #region IDENT

        private bool _useDefault;
        private Color _canvasBackgroundColor;
        private Color _gridLineColor;
        private Color _gridAxisColor;
        private Color _rulerBackgroundColor;
        private Color _rulerTextColor;
        /// <summary>
        /// Set only in the constructor; it receives a report from each public display setter.
        /// </summary>
        private ApplicationPreference _applicationPreference;

        private NudgeMode _nudgeMode;
        private float _nudgeDistanceInPixels;
        private float _nudgeDistanceInInchMode;
        private float _nudgeDistanceInMMMode;
        private bool _canvasZoomDirection;


        #endregion IDENT
    }
}
