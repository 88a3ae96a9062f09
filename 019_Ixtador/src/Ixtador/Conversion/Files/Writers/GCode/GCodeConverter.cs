/*
 * Builds an in-memory list of G-code command strings from Ixtador shapes by reusing the
 * GCodeWriter traversal and overriding only its WriteCommand step. Each public call sets the
 * scale, applies the unit, then walks the shape or shape list. Every command the base class emits
 * passes through WriteCommand, which surrounds it with any commands supplied by before and after
 * event handlers.
 */
using System.Collections.Generic;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;

namespace Ixtador.Conversion.Files.Writers.GCode
{
    public class GCodeConverter : GCodeWriter
    {
        /// <summary>
        /// Shared by both GetGCodeCommands overloads and never cleared, so a second call returns
        /// the same list instance with its new commands appended after the earlier ones.
        /// </summary>
        private IList<string> _commands;

        public GCodeConverter()
        {
            _commands = new List<string>();
        }

        public IList<string> GetGCodeCommands(IxtadorShape shape, Unit unit, float scale)
        {
            ScaleValue = scale;
            SetScaleAccordingToUnit( unit );
            WriteShape(shape);
            return _commands;
        }

        public IList<string> GetGCodeCommands(IList<IxtadorShape> shapeList, Unit unit, float scale)
        {
            ScaleValue = scale;
            SetScaleAccordingToUnit( unit );
            WriteShapeList( shapeList );
            return _commands;
        }

        /// <summary>
        /// Each command is written in this order: commands from the before handlers, the command
        /// itself, then commands from the after handlers; moveCommand selects the move events
        /// instead of the line-or-arc events.
        /// </summary>
        protected override void WriteCommand( string command, bool moveCommand )
        {
            IList<string> customCommands = new List<string>();

            if (_commands != null)
            {
                var cciea = new CustomCommandsInsertingEventArgs();
                if ( moveCommand )
                {
                    InvokeOnBeforeWriteMove( cciea );
                }
                else
                {
                    InvokeOnBeforeWriteLineOrArc( cciea );
                }

                customCommands = cciea.CustomCommands;
                if ( customCommands.Count > 0 )
                {
                    AppendCustomCommands( customCommands );
                }

                _commands.Add( command );

                // The after handlers get a new argument object rather than the one already holding
                // the before commands.
                cciea = new CustomCommandsInsertingEventArgs();
                if ( moveCommand )
                {
                    InvokeOnAfterWrittenMove( cciea );
                }
                else
                {
                    InvokeOnAfterWrittenLineOrArc( cciea );
                }

                customCommands = cciea.CustomCommands;
                if ( customCommands.Count > 0 )
                {
                    AppendCustomCommands( customCommands );
                }
            }
        }

        private void AppendCustomCommands( IList<string> commands )
        {
            foreach ( var customCommand in commands )
            {
                _commands.Add( customCommand );
            }
        }
    }
}
