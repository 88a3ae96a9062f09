/*
 * Builds the same kind of EmitterLine list as the barcode worker, but for a text shape. The list
 * holds a namespace line, declarations taken from a TextProperties object and from the
 * constructor's values, any hatch lines, and then the header and opening brace of a method named
 * Text_ plus the variable name. The constructor fixes every value and calls DeployEmitters at
 * once; DllName and DLLProperties expose the results. Every emitted name derives from
 * shape.VariableName.
 */
using ScanMaster.Data.Shapes;

using WelveVex.ScanDevice.Base;

using System;
using System.Collections.Generic;
using System.Globalization;

namespace ScanMaster.Extender
{
    class TextEmitterWorker : FormatEmitterWorker
    {
        private IList<EmitterLine> _dllProperties;
        private string _dllName;
        private TextProperties _shape;
        private float _x;
        private float _y;
        private float _z;
        /// <summary>
        /// Passed before z in the constructor and emitted as height, while _z is emitted as z.
        /// </summary>
        private float _auxZ;
        private float _angle;
        private bool _drawnByProgram;
        private ArcTextAlign _position;

        /// <summary>
        /// shape must not be null, because its VariableName is read first; for example, t1 gives
        /// the namespace name At1.
        /// </summary>
        internal TextEmitterWorker(TextProperties shape, float x, float y, float auxZ, float z, float angle, bool drawnByProgram, ArcTextAlign position)
        {
            _dllName = string.Format(CultureInfo.InvariantCulture, "A{0}", shape.VariableName);
            _shape = shape;
            _x = x;
            _y = y;
            _auxZ = auxZ;
            _z = z;
            _angle = angle;
            _drawnByProgram = drawnByProgram;
            _position = position;
            DeployEmitters();
        }

        /// <summary>
        /// Returns the live list; DeployEmitters also hands it to HatchPatternEmitter through this
        /// property.
        /// </summary>
        public IList<EmitterLine> DLLProperties
        {
            get
            {
                try
                {
                    return _dllProperties;
                }
                catch (Exception exc)
                {
                    ExceptionHelper.GenericCatchHandler(exc, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Discards earlier lines and rebuilds the list, keeping the order namespace, settings,
        /// hatch lines, method header, brace.
        /// </summary>
        public void DeployEmitters()
        {
            EmitterLine cs = default(EmitterLine), declarationLine = default(EmitterLine);
            bool evaluateVariableTagsRef = default;
            try
            {
                _dllProperties = new List<EmitterLine>();
                cs = new EmitterLine();
                cs.Namespace = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "namespace", _dllName);
                _dllProperties.Add(cs);
                // Arguments 2 and 3 build a fixed variable name; only the quoted value, the
                // shape's variable name, depends on the shape.
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "{0} Shape_Text_{2}_{3} = \"{1}\";", "var", _shape.VariableName, "Text", "NanotechVarName")));
                // The enum is formatted by its name, so the line assigns the matching member of
                // the emitted ArcTextAlign type.
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "{1} {0} = {2}.{3};", _shape.VariableName, "string", "App2Nanotech.ArcTextAlign", _position)));
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "var {0}_{1} = {2};", _shape.VariableName, "x", _x)));
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "var {0}_{1} = {2};", _shape.VariableName, "y", _y)));
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "var {0}_{1} = {2};", _shape.VariableName, "height", _auxZ)));
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "var {0}_{1} = {2};", _shape.VariableName, "characterGap", _shape.HorizontalCharacterGap)));
                // Lowercased so the emitted literal reads true or false.
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "var {0}_{1} = {2};", _shape.VariableName, "drawnByProgram", _drawnByProgram.ToString().ToLowerInvariant())));
                // Copied to a local declared outside the try so the catch handler can report it.
                evaluateVariableTagsRef = _shape.EvaluateVariableTags;
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "var {0}_{1} = {2};", _shape.VariableName, "evaluateVariableTags", evaluateVariableTagsRef.ToString().ToLowerInvariant())));
                // Font and Text are wrapped in quotes as string literals, while numbers and
                // booleans are not.
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "var {0}_{1} = \"{2}\";", _shape.VariableName, "font", _shape.FontName)));
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "var {0}_{1} = {2};", _shape.VariableName, "size", _shape.TextHeight)));
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "var {0}_{1} = {2};", _shape.VariableName, "z", _z)));
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "var {0}_{1} = {2};", _shape.VariableName, "angle", _angle)));
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "var {0}_{1} = \"{2}\";", _shape.VariableName, "Text", _shape.Text)));
                // Receives this same list through DLLProperties, so any lines it adds fall after
                // Text and before the method header.
                HatchPatternEmitter.HatchPatterns(_shape.HatchPatternList, _shape.VariableName, DLLProperties);
                // For example public void Text_t1(), followed by the line holding the opening
                // brace.
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "{0} {1}_{2}()", "public void", "Text", _shape.VariableName)));
                declarationLine = new EmitterLine();
                declarationLine.Namespace = string.Format(CultureInfo.InvariantCulture, "{{{0}", "\r\n");
                _dllProperties.Add(declarationLine);
            }
            catch (Exception exc)
            {
                // The handler receives the partial lines and the flag value, and the exception is
                // rethrown.
                ExceptionHelper.GenericCatchHandler(exc, this, cs, declarationLine, evaluateVariableTagsRef);
                throw;
            }
        }

        public string DllName
        {
            get
            {
                try
                {
                    return _dllName;
                }
                catch (Exception exc)
                {
                    ExceptionHelper.GenericCatchHandler(exc, this);
                    throw;
                }
            }
        }
    }
}
