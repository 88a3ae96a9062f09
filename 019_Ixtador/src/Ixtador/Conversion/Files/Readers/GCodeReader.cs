namespace Ixtador.Conversion.Files.Readers
{
    using App.Fonts;
    using Ixtador.Conversion.Files.Misc;
    using Ixtador.Conversion.Files.Readers.GCode;
    using Ixtador.Framework;
    using Ixtador.Framework.Factory;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Shapes.Manipulator;
    using Ixtador.Framework.Util;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Reads a G-Code NC file format
    /// </summary>
    [FileConversionComponent(ConversionType.Read, typeof(GCodeReader), "NC")]
    [FileConversionComponent(ConversionType.Read, typeof(GCodeReader), "TP")]
    public sealed class GCodeReader : FileReader, IDisposable
    {
        #region Fields

        /// <summary>
        /// Holds the lookup table of the supported G commands
        /// </summary>
        private static Dictionary<string, int> _commandTable;

        /// <summary>
        /// Holds an instance of the streamreader used to read the G-Code file
        /// </summary>
        private StreamReader _streamReader;

        /// <summary>
        /// Holds the value of the current motion mode for G-Code files
        /// </summary>
        private MotionMode _motionMode;

        /// <summary>
        /// Holds the x-value of the current positon in mm
        /// </summary>
        private double _x;

        /// <summary>
        /// Holds the y-value of the current positon in mm
        /// </summary>
        private double _y;

        /// <summary>
        /// Holds the z-value of the current positon in mm
        /// </summary>
        private double _z;

        /// <summary>
        /// Holds whether arcs are turned clockwise
        /// </summary>
        private bool _clockwise;

        /// <summary>
        /// Holds whether coordinates are absolute (G90) or incremental (G91)
        /// </summary>
        private bool _isAbsolute;

        /// <summary>
        /// Holds whether the file has a format error
        /// </summary>
        private bool _fileHasErrors;

        /// <summary>
        /// Holds the flag for error report
        /// </summary>
        private bool _sameRadiusErrCheck;

        /// <summary>
        /// Holds the text line count in g-code text file
        /// </summary>
        private int _lineCount;

        /// <summary>
        /// The instance of FileInformation
        /// </summary>        
        private GcodeFileInformation _fileInformation;

        /// <summary>
        /// Indicate whether the object disposed
        /// </summary>
        private bool _disposed;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="GCodeReader" /> class
        /// </summary>
        public GCodeReader()
        {
            // The same instance is shared with the base class, so header values written in
            // ReadData are visible through FileInformationInstance.
            this._fileInformation = new GcodeFileInformation();
            base.FileInformationInstance = this._fileInformation;

            // Set G90 as G-Code default setting
            this._isAbsolute = true;   ////default as "G90 absolute g-code"
        }
        #endregion

        #region Method

        /// <summary>
        /// Linf parameter setting
        /// </summary>
        /// <param name="chars">String containing entire G-Code characters</param>
        /// <param name="index">Index of "character"</param>
        /// <returns>Calculated double value</returns>
        private static double CommandChecker(ref int index, char[] chars)
        {
            // "+" "-" "." "0-9" "E"
            double returnVal = 0;
            string tempVal = string.Empty;
            int charLength = chars.Length;
            int tempindex = index + 1;

            for (int i = index + 1; i < charLength; i++)
            {
                char tempChar = chars[i];

                ////Convert lower case to upper case
                if (tempChar > 90 && tempChar < 123)
                {
                    tempChar -= (char)32;
                }

                tempindex = i;
                // Only digits 0-9, '+', '.', '-' and 'E' (after upper-casing) are taken as part of
                // the number, so exponent forms such as "1.5E3" are accepted. Any other character
                // ends the number.
                if ((tempChar > 47 && tempChar < 58) || tempChar == 43 || tempChar == 46 || tempChar == 45 || tempChar == 69)
                {
                    string c;
                    StringBuilder sb = new StringBuilder();
                    string converttemp1 = Convert.ToString(tempChar, CultureInfo.InvariantCulture);
                    c = sb.Append(converttemp1).ToString();
                    tempVal += c;
                }
                else
                {
                    break;
                }
            }

            // When a letter has no number after it, the value is 0, not the previous position.
            if (!string.IsNullOrEmpty(tempVal))
            {
                returnVal = Convert.ToDouble(tempVal, CultureInfo.InvariantCulture);
            }

            // Moving the caller's index to one before the stop position means the caller's loop
            // increment lands exactly on the character that ended the number. For "X12.5Y3", with
            // the index on X (0), the scan stops at 'Y' (5), the index becomes 4, and the caller's
            // next pass reads 'Y'. When the number runs to the end of the array, the index becomes
            // the last position minus one, so the caller looks at the last digit again, which
            // matches no letter case.
            index = tempindex - 1;

            return returnVal;
        }

        /// <summary>
        /// Set line infomation for each path
        /// </summary>
        /// <param name="s">G-Code text line of target file</param>
        private void LAbsol(string s)
        {
            double x = 0;
            double y = 0;
            double z = 0;

            double zvalbuf = this._x;
            double yvalbuf = this._y;
            double xvalbuf = this._z;
            bool xChanged = false;
            bool yChanged = false;
            bool zChanged = false;

            bool setflg = false;

            // The three buffers start at the current position and are overwritten only for the
            // axes found on the line. They therefore hold the full target position, with unnamed
            // axes unchanged.
            GetPositionInfoFromGcode(s, ref x, ref y, ref z, ref zvalbuf, ref yvalbuf, ref xvalbuf, ref xChanged, ref yChanged, ref zChanged, ref setflg);

            // A line with no X, Y or Z word makes no shape and leaves the position unchanged.
            if (setflg)
            {
                IxtadorLine lineShape = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                // The start point must be taken from the current position before the position is
                // moved to the target below. Reversing the order would give a line of zero length.
                lineShape.StartPoint.X = (float)this._x;
                lineShape.StartPoint.Y = (float)this._y;
                lineShape.StartPoint.Z = (float)this._z;

                if (xChanged)
                {
                    lineShape.EndPoint.X = (float)x;
                }
                else
                {
                    lineShape.EndPoint.X = (float)this._x;
                }

                if (yChanged)
                {
                    lineShape.EndPoint.Y = (float)y;
                }
                else
                {
                    lineShape.EndPoint.Y = (float)this._y;
                }

                if (zChanged)
                {
                    lineShape.EndPoint.Z = (float)z;
                }
                else
                {
                    lineShape.EndPoint.Z = (float)this._z;
                }

                this._x = zvalbuf;
                this._y = yvalbuf;
                this._z = xvalbuf;

                // Every line and arc goes to the first layer of the document.
                DocumentOfShapes.LayerList[0].ShapeList.Add(lineShape);
            }
        }

        /// <summary>
        /// Set line infomation for each path
        /// </summary>
        /// <param name="s">G-Code text line of target file</param>
        private void LIncre(string s)
        {
            double x = 0;
            double y = 0;
            double z = 0;

            double zvalbuf = this._x;
            double yvalbuf = this._y;
            double xvalbuf = this._z;
            bool xChanged = false;
            bool yChanged = false;
            bool zChanged = false;

            bool setflg = false;

            // In incremental mode the values found are offsets from the current position, not
            // targets.
            GetPositionInfoFromGcode(s, ref x, ref y, ref z, ref zvalbuf, ref yvalbuf, ref xvalbuf, ref xChanged, ref yChanged, ref zChanged, ref setflg);

            if (setflg)
            {
                IxtadorLine lineShape = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                lineShape.StartPoint.X = (float)this._x;
                lineShape.StartPoint.Y = (float)this._y;
                lineShape.StartPoint.Z = (float)this._z;

                if (xChanged)
                {
                    // The end point is the current position plus the offset. For example, at X10 a
                    // word ends the line at X7.5.
                    lineShape.EndPoint.X = (float)(x + this._x);
                    this._x += zvalbuf;
                }
                else
                {
                    lineShape.EndPoint.X = (float)this._x;
                }

                if (yChanged)
                {
                    lineShape.EndPoint.Y = (float)(y + this._y);
                    this._y += yvalbuf;
                }
                else
                {
                    lineShape.EndPoint.Y = (float)this._y;
                }

                if (zChanged)
                {
                    lineShape.EndPoint.Z = (float)(z + this._z);
                    this._z += xvalbuf;
                }
                else
                {
                    lineShape.EndPoint.Z = (float)this._z;
                }

                DocumentOfShapes.LayerList[0].ShapeList.Add(lineShape);
            }
        }

        /// <summary>
        /// Reads the X, Y and Z values of a text line
        /// </summary>
        /// <param name="s">G-Code text line of target file</param>
        /// <param name="x">Found x value</param>
        /// <param name="y">Found y value</param>
        /// <param name="z">Found z value</param>
        /// <param name="destX">Receives the found x value</param>
        /// <param name="destY">Receives the found y value</param>
        /// <param name="destZ">Receives the found z value</param>
        /// <param name="xChanged">Notify x value changed</param>
        /// <param name="yChanged">Notify y value changed</param>
        /// <param name="zChanged">Notify z value changed</param>
        /// <param name="setflg">Notify any value found</param>
        private static void GetPositionInfoFromGcode(string s, ref double x, ref double y, ref double z, ref double destX, ref double destY, ref double destZ, ref bool xChanged, ref bool yChanged, ref bool zChanged, ref bool setflg)
        {
            int sLength;

            char[] temp = s.ToCharArray();
            {
                sLength = s.Length;
                for (int i = 0; i < sLength; i++)
                {
                    char tempval = temp[i];
                    if (tempval > 90 && tempval < 123)
                    {
                        tempval -= (char)32;
                    }

                    switch (tempval)
                    {
                        case 'X':
                            x = CommandChecker(ref i, temp);
                            destX = x;
                            xChanged = true;
                            setflg = true;
                            break;
                        case 'Y':
                            y = CommandChecker(ref i, temp);
                            destY = y;
                            yChanged = true;
                            setflg = true;
                            break;
                        case 'Z':
                            z = CommandChecker(ref i, temp);
                            destZ = z;
                            zChanged = true;
                            setflg = true;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Set line infomation for each path
        /// </summary>
        /// <param name="s">G-Code text line of target file</param>
        private void LMove(string s)
        {
            if (_isAbsolute)
            {
                ////G90 absolute G-Code
                LAbsol(s);
            }
            else
            {
                ////G91 incremental G-Code
                LIncre(s);
            }
        }

        /// <summary>
        /// Reads the words of an arc command
        /// </summary>
        /// <param name="words">Words of the text line</param>
        /// <param name="x">Found x value</param>
        /// <param name="y">Found y value</param>
        /// <param name="z">Found z value</param>
        /// <param name="centerX">Found arc center x</param>
        /// <param name="centerY">Found arc center y</param>
        /// <param name="radius">Found radius</param>
        /// <returns>true if no radius was given</returns>
        private bool SetPathFromWords(string[] words, ref double x, ref double y, ref double z, ref double centerX, ref double centerY, ref double radius)
        {
            bool noRadius = true;
            bool centerXSet = false;
            bool centerYSet = false;

            for (int k = 0; k < words.Length; k++)
            {
                string value = words[k].Substring(0, 1);
                char letter = Convert.ToChar(value, CultureInfo.InvariantCulture);

                if (letter < 'Z')
                {
                    letter = (char)(letter + 32);
                }

                switch (letter)
                {
                    case 'x':
                        value = words[k].Substring(1, words[k].Length - 1);
                        x = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                        break;

                    case 'y':
                        value = words[k].Substring(1, words[k].Length - 1);
                        y = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                        break;

                    case 'z':
                        value = words[k].Substring(1, words[k].Length - 1);
                        z = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                        break;

                    case 'i':
                        value = words[k].Substring(1, words[k].Length - 1);
                        centerX = Convert.ToDouble(value, CultureInfo.InvariantCulture) + this._x;
                        centerXSet = true;
                        break;

                    case 'j':
                        value = words[k].Substring(1, words[k].Length - 1);
                        centerY = Convert.ToDouble(value, CultureInfo.InvariantCulture) + this._y;
                        centerYSet = true;
                        break;

                    case 'r':
                        noRadius = false;
                        value = words[k].Substring(1, words[k].Length - 1);
                        radius = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                        break;
                }
            }

            if (!centerXSet)
            {
                centerX = this._x;
            }

            if (!centerYSet)
            {
                centerY = this._y;
            }

            // The return value is true when no R word was present, which means the arc is defined
            // by its centre and not by its radius.
            return noRadius;
        }

        /// <summary>
        /// Brings the end angle next to the start angle in the current turning direction
        /// </summary>
        /// <param name="startAngle">Start angle of the arc</param>
        /// <param name="endAngle">End angle of the arc</param>
        private void MPIToPI2(double startAngle, ref double endAngle)
        {
            double pi2 = 6.283185307179586;

            if (this._clockwise)
            {
                // The first loop only ensures that the second loop stops with the end angle at or
                // just below the start. The pair of loops works for any starting difference,
                // however many turns away the end angle begins.
                while (endAngle < startAngle)
                {
                    endAngle = endAngle + pi2;
                }

                while (endAngle > startAngle)
                {
                    endAngle = endAngle - pi2;
                }
            }
            else
            {
                while (endAngle > startAngle)
                {
                    endAngle = endAngle - pi2;
                }

                while (endAngle < startAngle)
                {
                    endAngle = endAngle + pi2;
                }
            }
        }

        /// <summary>
        /// Creates an elliptical arc shape
        /// </summary>
        /// <param name="manipulatorType">Kinds of manipulator</param>
        /// <param name="startAngle">Start angle of target arc</param>
        /// <param name="sweepAngle">Sweep angle of target arc</param>
        /// <param name="centerX">Center point of target arc X</param>
        /// <param name="centerY">Center point of target arc Y</param>
        /// <param name="majorLength">Major length</param>
        /// <param name="anAxisAngle">Axies angle</param>
        /// <returns>EllipticalArcShape</returns>
        private static IxtadorEllipticalArc EllipticalArcMaker(IxtadorManipulatorType manipulatorType, float startAngle, float sweepAngle, float centerX, float centerY, float majorLength, float anAxisAngle)
        {
            IxtadorEllipticalArc arcShape = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            arcShape.Manipulator = ShapeFactory.GetManipulator(manipulatorType);

            arcShape.StartAngle = startAngle;
            arcShape.SweepAngle = sweepAngle;
            arcShape.CenterPoint.X = centerX;
            arcShape.CenterPoint.Y = centerY;
            arcShape.MajorLength = majorLength;
            arcShape.AxisAngle = anAxisAngle;

            return arcShape;
        }

        /// <summary>
        /// Renew arcshape data
        /// </summary>
        /// <param name="actualRadius">The distance between end point and center point of arc you would like to renew</param>
        /// <param name="actualEndX">X-coordinate of arc's exit point you would like to renew </param>
        /// <param name="actualEndY">Y-coordinate of arc's exit point you would like to renew) </param>
        private void RenewArc(double actualRadius, double actualEndX, double actualEndY)
        {
            double dx = actualEndX - this._x;
            double dy = actualEndY - this._y;

            double startAngle;
            double sweepAngle;
            double endAngle;

            const double PI2 = 6.283185307179586;

            IxtadorManipulatorType gmut = IxtadorManipulatorType.EllipticalArc;

            IxtadorPoint startPoint = new IxtadorPoint((float)this._x, (float)this._y);
            startAngle = EllipseUtil.ParametricAngleOfPointOnEllipticalArc(startPoint, (float)actualRadius, (float)actualRadius);

            while (startAngle < 0)
            {
                startAngle += PI2;
            }

            // The centre is placed one radius back from the current point along the start angle.
            // With radius 5, start angle 0 and current point (10,0), the centre is (5,0).
            double arcCenterPointX = this._x - (actualRadius * Math.Cos(startAngle));
            double arcCenterPointY = this._y - (actualRadius * Math.Sin(startAngle));

            ////Adjust arc data
            if ((dx * dx) > SquaredThreshold || (dy * dy) > SquaredThreshold)
            {
                IxtadorPoint endPoint = new IxtadorPoint((float)actualEndX, (float)actualEndY);
                endAngle = EllipseUtil.ParametricAngleOfPointOnEllipticalArc(endPoint, (float)actualRadius, (float)actualRadius);
                this.MPIToPI2(startAngle, ref endAngle);
                sweepAngle = endAngle - startAngle;

                // As in MakeArc, a sweep of about zero is drawn as a closed circle, with the end
                // angle reset to 0.
                if ((sweepAngle * sweepAngle) < SquaredThreshold)
                {
                    sweepAngle = PI2;
                    endAngle = 0;
                    gmut = IxtadorManipulatorType.Circle;
                }

                IxtadorEllipticalArc arcShape1 = EllipticalArcMaker(gmut, (float)startAngle, (float)sweepAngle, (float)arcCenterPointX, (float)arcCenterPointY, (float)actualRadius, 0);
                DocumentOfShapes.LayerList[0].ShapeList.Add(arcShape1);
            }
            else
            {
                // When the end point equals the current position, the R form gives a full circle
                // around the derived centre.
                gmut = IxtadorManipulatorType.Circle;

                IxtadorEllipticalArc arcShape1 = EllipticalArcMaker(gmut, 0, (float)PI2, (float)arcCenterPointX, (float)arcCenterPointY, (float)actualRadius, 0);
                DocumentOfShapes.LayerList[0].ShapeList.Add(arcShape1);
            }
        }

        /// <summary>
        /// Arcshape maker from a given center point
        /// </summary>
        /// <param name="centerX">X-coordinate of arc's center point</param>
        /// <param name="centerY">Y-coordinate of arc's center point</param>
        /// <param name="fEndX">X-coordinate of arc's exit point </param>
        /// <param name="fEndY">Y-coordinate of arc's exit point</param>
        private void MakeArc(double centerX, double centerY, double fEndX, double fEndY)
        {
            double dx = fEndX - this._x;
            double dy = fEndY - this._y;

            double startAngle;
            double sweepAngle;
            double endAngle;
            float actualRadius;

            const double PI2 = 6.283185307179586;

            IxtadorManipulatorType gmut = IxtadorManipulatorType.EllipticalArc;
            IxtadorEllipticalArc arcShape1;

            actualRadius = this.DecideOrbitalRadius(this._x, this._y, fEndX, fEndY, centerX, centerY);

            // The start and end count as different points when either axis differs by more than
            // the square root of SquaredThreshold. Otherwise the move is treated as a full circle
            // around the centre.
            if ((dx * dx) > SquaredThreshold || (dy * dy) > SquaredThreshold)
            {
                // The start angle is normalised to [0, 2π), while the end angle is only placed
                // relative to it by MPIToPI2.
                startAngle = Math.Atan2(this._y - centerY, this._x - centerX);

                while (startAngle < 0)
                {
                    startAngle += PI2;
                }

                endAngle = Math.Atan2(fEndY - centerY, fEndX - centerX);
                this.MPIToPI2(startAngle, ref endAngle);

                sweepAngle = endAngle - startAngle;

                // A sweep that collapses to about zero means the end point reached the start angle
                // again, so a full circle is drawn with the plain Arc manipulator.
                if ((sweepAngle * sweepAngle) < SquaredThreshold)
                {
                    sweepAngle = PI2;
                    gmut = IxtadorManipulatorType.Circle;
                }

                arcShape1 = EllipticalArcMaker(gmut, (float)startAngle, (float)sweepAngle, (float)centerX, (float)centerY, actualRadius, 0);
            }
            else
            {
                // For a full circle, the radius is the distance from the centre to the end point.
                // The check for a start and end radius mismatch is still made above.
                actualRadius = (float)Math.Sqrt(((centerX - fEndX) * (centerX - fEndX)) + ((centerY - fEndY) * (centerY - fEndY)));
                gmut = IxtadorManipulatorType.Circle;

                arcShape1 = EllipticalArcMaker(gmut, 0, (float)PI2, (float)centerX, (float)centerY, actualRadius, 0);
            }

            DocumentOfShapes.LayerList[0].ShapeList.Add(arcShape1);
        }

        /// <summary>
        /// Decides the orbital radius of an arc
        /// </summary>
        /// <param name="sx">Shifting points from arc's entry point X</param>
        /// <param name="sy">Shifting points from arc's entry point Y</param>
        /// <param name="ex">Shifting points from arc's exit point X</param>
        /// <param name="ey">Shifting points from arc's exit point Y</param>
        /// <param name="centerx">Arc's center point X</param>
        /// <param name="centery">Arc's center point Y</param>
        /// <returns>>Decideed orbital radius</returns> 
        private float DecideOrbitalRadius(double sx, double sy, double ex, double ey, double centerx, double centery)
        {
            double actualRadius;
            actualRadius = Math.Sqrt(((ex - centerx) * (ex - centerx)) + ((ey - centery) * (ey - centery)));
            double rx = Math.Sqrt(((sx - centerx) * (sx - centerx)) + ((sy - centery) * (sy - centery)));

            if (!this._sameRadiusErrCheck)
            {
                // The two radii are compared for exact equality, so any rounding difference in the
                // file also counts as a mismatch.
                if (!rx.Equals(actualRadius))
                {
                    string outputString = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_StartAndEndRadiusDifferent, this._lineCount);
                    ErrorInformationInstance.ErrorInformation.Add(outputString);
                    // Only the first mismatch is reported for each reader instance, with the line
                    // count at which it happened. Later arcs are not reported.
                    this._sameRadiusErrCheck = true;
                }
            }

            return (float)actualRadius;
        }

        /// <summary>
        /// Creates an arc from a text line with absolute coordinates
        /// </summary>
        /// <param name="s">G-Code text line of target file</param>
        private void ArcAbsolute(string s)
        {
            string[] splitWords;
            double x = this._x;
            double y = this._y;
            double z = 0;
            double i = 0;
            double j = 0;
            double r = 0;
            bool setflg;

            s = s.Trim(' ');
            splitWords = s.Split(' ');
            setflg = this.SetPathFromWords(splitWords, ref x, ref y, ref z, ref i, ref j, ref r);

            if (setflg)
            {
                // A line without R uses the I/J centre. A line with R goes through RenewArc.
                this.MakeArc(i, j, x, y);
            }
            else
            {
                this.RenewArc(r, x, y);
            }

            // After the arc, the position moves to the end point. Z is left unchanged, and a
            // missing X or Y word keeps its current value here.
            this._x = x;
            this._y = y;
        }

        /// <summary>
        /// Creates an arc from a text line with incremental coordinates
        /// </summary>
        /// <param name="s">G-Code text line of target file</param>
        private void ArcIncremental(string s)
        {
            string[] splitWords;
            double x = 0;
            double y = 0;
            double z = 0;
            double i = 0;
            double j = 0;
            double r = 0;
            bool setflg;

            s = s.Trim(' ');
            splitWords = s.Split(' ');
            setflg = this.SetPathFromWords(splitWords, ref x, ref y, ref z, ref i, ref j, ref r);

            // X and Y are offsets from the current position, while the centre from
            // SetPathFromWords is already absolute.
            double realendx = this._x + x;
            double realendy = this._y + y;
            double centerx = i;
            double centery = j;

            if (setflg)
            {
                this.MakeArc(centerx, centery, realendx, realendy);
            }
            else
            {
                this.RenewArc(r, realendx, realendy);
            }

            // The end point must be applied after the shape is built, because MakeArc and RenewArc
            // read the old position as the arc's start.
            this._x = realendx;
            this._y = realendy;
        }

        /// <summary>
        /// Creates an arc for each path
        /// </summary>
        /// <param name="s">G-Code text line of target file</param>
        private void ArcTo(string s)
        {
            if (_isAbsolute)
            {
                this.ArcAbsolute(s);
            }
            else
            {
                this.ArcIncremental(s);
            }
        }

        /// <summary>
        /// Reads the X, Y and Z values of a text line
        /// </summary>
        /// <param name="s">G-Code text line of target file</param>
        /// <param name="x">Found x value</param>
        /// <param name="y">Found y value</param>
        /// <param name="z">Found z value</param>
        private static void ParsePosition(string s, ref double x, ref double y, ref double z)
        {
            char[] temp = s.ToCharArray();
            for (int i = 0; i < temp.Length; i++)
            {
                char tempval = temp[i];
                if (tempval > 90 && tempval < 123)
                {
                    tempval -= (char)32;
                }

                switch (tempval)
                {
                    case 'X':
                        x = CommandChecker(ref i, temp);
                        break;
                    case 'Y':
                        y = CommandChecker(ref i, temp);
                        break;
                    case 'Z':
                        z = CommandChecker(ref i, temp);
                        break;
                }
            }
        }

        /// <summary>
        /// Moves the current position to absolute coordinates
        /// </summary>
        /// <param name="s">G-Code text line of target file</param>
        private void MoveAbsolute(string s)
        {
            // Axes that are not named on the line keep their current value, because ParsePosition
            // writes only the axes it finds.
            ParsePosition(s, ref this._x, ref this._y, ref this._z);
        }

        /// <summary>
        /// Moves the current position by incremental coordinates
        /// </summary>
        /// <param name="s">G-Code text line of target file</param>
        private void MoveIncremental(string s)
        {
            double x = 0;
            double y = 0;
            double z = 0;

            // Missing axes stay at 0, so they add nothing to the position.
            ParsePosition(s, ref x, ref y, ref z);

            this._x += x;
            this._y += y;
            this._z += z;
        }

        /// <summary>
        /// Moves the current position without creating a shape
        /// </summary>
        /// <param name="s">G-Code text line of target file</param>
        private void MoveTo(string s)
        {
            if (_isAbsolute)
            {
                this.MoveAbsolute(s);
            }
            else
            {
                this.MoveIncremental(s);
            }
        }

        /// <summary>
        /// Convert string to char and return converted result
        /// </summary>
        /// <param name="fullString"> G-code passed that full string</param>
        /// <param name="strLength">G-code passed that full string's length</param>
        /// <returns>return string</returns>
        private static string GetSubstring(char[] fullString, int strLength)
        {
            string returnStr = string.Empty; ////Return character strings

            for (int i = 0; i < strLength; i++)
            {
                char tempStr = fullString[i];
                if (tempStr > 90 && tempStr < 123)
                {
                    tempStr -= (char)32;
                }

                if (tempStr != 'X' && tempStr != 'Y' && tempStr != 'Z' && tempStr != ' ' && tempStr != ',')
                {
                    returnStr += Convert.ToString(tempStr, CultureInfo.InvariantCulture);
                }
                else
                {
                    break;
                }
            }

            return returnStr;
        }

        /// <summary>
        /// Reader determination and reader creator.
        /// </summary>
        /// <param name="s">G-Code text line of target file</param>
        private void SetNCLine2(string s)
        {
            ////getting char divided by 1
            char[] chars = s.ToCharArray();
            int iLength = s.Length;
            string strtemp = GetSubstring(chars, iLength);
            string str = strtemp;

            string tmpStr = str;

            if (tmpStr != null)
            {
                // The table is static and built once, on first use, then shared by every reader
                // instance. The 16 keys must be distinct, or Dictionary.Add throws.
                if (_commandTable == null)
                {
                    Dictionary<string, int> d = new Dictionary<string, int>(16);
                    d.Add(StringTable.A(6450), 0);
                    d.Add(StringTable.A(6455), 1);
                    d.Add(StringTable.A(6462), 2);
                    d.Add(StringTable.A(6467), 3);
                    d.Add(StringTable.A(6472), 4);
                    d.Add(StringTable.A(6479), 5);
                    d.Add(StringTable.A(6486), 6);
                    d.Add(StringTable.A(6493), 7);
                    d.Add(StringTable.A(6498), 8);
                    d.Add(StringTable.A(6505), 9);
                    d.Add(StringTable.A(6512), 10);
                    d.Add(StringTable.A(6519), 11);
                    d.Add(StringTable.A(6526), 12);
                    d.Add(StringTable.A(6533), 13);
                    d.Add(StringTable.A(6540), 14);
                    d.Add(StringTable.A(6547), 15);
                    _commandTable = d;
                }

                // A command word that is not in the table is ignored and changes no state.
                if (_commandTable.TryGetValue(tmpStr, out int outValue))
                {
                    switch (outValue)
                    {
                        case 0:
                            {
                                this._motionMode = MotionMode.Rapid;
                                string ssa = s;
                                int indexHead = 2;
                                int textLength = s.Length;
                                // This entry's key is two characters long, so two characters are
                                // stripped. Every other moving entry strips three. Substring
                                // throws if the line is shorter than the prefix.
                                s = ssa.Substring(indexHead, textLength - 2);
                                string ss = s.Trim();
                                s = ss;
                                this.MoveTo(s);
                                break;
                            }

                        case 1:
                            {
                                this._motionMode = MotionMode.Rapid;
                                string ssa = s;
                                int indexHead = 3;
                                int textLength = s.Length;
                                s = ssa.Substring(indexHead, textLength - 3);
                                string ss = s.Trim();
                                s = ss;
                                this.MoveTo(s);
                                break;
                            }

                        case 2:
                            {
                                this._motionMode = MotionMode.Linear;
                                s = s.Substring(3, s.Length - 3);
                                s = s.Trim();
                                this.LMove(s);
                                break;
                            }

                        case 3:
                            {
                                // This branch does not trim the rest of the line. ArcAbsolute and
                                // ArcIncremental trim spaces themselves before splitting.
                                s = s.Substring(3, s.Length - 3);
                                // Clockwise is set before ArcTo, because MPIToPI2 reads it while
                                // the arc is built.
                                this._clockwise = true;
                                this.ArcTo(s);
                                break;
                            }

                        case 4:
                            {
                                this._motionMode = MotionMode.Linear;
                                string ssa = s;
                                int indexHead = 3;
                                int textLength = s.Length;
                                string ssa1 = ssa.Substring(indexHead, textLength - 3);
                                s = ssa1;
                                string ss = s.Trim();
                                s = ss;
                                this.LMove(s);
                                break;
                            }

                        case 5:
                            {
                                string ssa = s;
                                int indexHead = 3;
                                int textLength = s.Length;
                                string ssa1 = ssa.Substring(indexHead, textLength - 3);
                                s = ssa1;
                                this._clockwise = true;
                                this.ArcTo(s);
                                break;
                            }

                        case 6:
                            {
                                string ssa = s.Substring(3, s.Length - 3);
                                s = ssa;
                                this._clockwise = false;
                                this.ArcTo(s);
                                break;
                            }

                        case 7:
                            {
                                string ssa = s;
                                int indexHead = 3;
                                int textLength = s.Length;
                                string ssa1 = ssa.Substring(indexHead, textLength - 3);
                                s = ssa1;
                                // The arc turns counter-clockwise.
                                this._clockwise = false;
                                this.ArcTo(s);
                                break;
                            }

                        case 8:
                            {
                                this._motionMode = MotionMode.Linear;
                                break;
                            }

                        case 9:
                            {
                                break;
                            }

                        case 10:
                            {
                                break;
                            }

                        case 11:
                            {
                                break;
                            }

                        case 12:
                            {
                                // The mode stays in force for all following lines until the other
                                // mode is selected.
                                this._isAbsolute = true;
                                break;
                            }

                        case 13:
                            {
                                this._isAbsolute = false;
                                break;
                            }

                        case 14:
                            {
                                // These entries set the document units straight away, while the
                                // header unit line only sets the file information.
                                this.DocumentOfShapes.Units = new Unit(UnitType.Millimeter);
                                break;
                            }

                        case 15:
                            {
                                this.DocumentOfShapes.Units = new Unit(UnitType.Inch);
                                break;
                            }

                        default:
                            {
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Extract text line from target file
        /// </summary>
        /// <returns>Extracted text line</returns>
        private string GetLine()
        {
            var s = string.Empty;

            ////GetLine from file
            s = this._streamReader.ReadLine();
            // The count also goes up on the final read that returns null. It is used as the line
            // number in error messages.
            this._lineCount++;

            if (!string.IsNullOrEmpty(s))
            {
                s = s.Trim();

                // A line that starts with this marker loses everything up to and including the
                // first separator. If there is no separator, IndexOf returns -1 and Remove(0, 0)
                // leaves the line unchanged.
                if (s.IndexOf(StringTable.A(6554), StringComparison.Ordinal) == 0)
                {
                    int index = s.IndexOf(StringTable.A(1470), StringComparison.Ordinal);
                    s = s.Remove(0, index + 1);
                }
            }

            return s;
        }

        /// <summary>
        /// Converts a unit name into a unit
        /// </summary>
        /// <param name="met">Unit type</param>
        /// <returns>Decided unit</returns>
        private static Unit MetricConvert(string met)
        {
            // Comparison uses the lower-cased name, and any name that is not recognised, including
            // an empty one, falls back to millimetres.
            met = met.Trim().ToLower(CultureInfo.CurrentCulture);

            if (met == StringTable.A(6557))
            {
                return new Unit(UnitType.Micrometer);
            }

            if (met == StringTable.A(6580))
            {
                return new Unit(UnitType.Hundred);
            }

            if (met == StringTable.A(6593))
            {
                return new Unit(UnitType.Inch);
            }

            return new Unit(UnitType.Millimeter);
        }

        /// <summary>
        /// Reader reading
        /// </summary>
        /// <param name="head">Header lines of the file</param>
        private void ReadData(IList<string> head)
        {
            string s = string.Empty;
            string temps = string.Empty;
            List<string> values = new List<string>();
            var separator = new[] { ':' };

            // Header lines are matched by position in the list. Line 0 is skipped, and lines 1 to
            // 10 are expected in a fixed order: description, author, date, original max, original
            // min, bound max, bound min, height, width, unit. A line that does not contain its
            // expected label is ignored.
            for (int currentIndex = 0; currentIndex < head.Count; currentIndex++)
            {
                switch (currentIndex)
                {
                    case 1:
                        // Only the label text before the colon is searched for. The label plus one
                        // more character is then skipped, so for "Label: value)" the value starts
                        // just after the colon.
                        temps = ResourceStrings.GCodeWriterHeaderFileDesc.Split(separator)[0];
                        int i = head[currentIndex].IndexOf(temps, StringComparison.Ordinal);
                        if (i != -1)
                        {
                            ////Delete "Description: " text string
                            i += temps.Length + 1;
                            s = head[currentIndex].Substring(i);
                            // Everything from the last ')' onwards is cut off. A header line with
                            // a label but no ')' makes Remove throw, because LastIndexOf returns
                            // -1.
                            s = s.Remove(s.LastIndexOf(')')).Trim();

                            this._fileInformation.FileDescription = s;
                        }

                        break;

                    case 2:
                        temps = ResourceStrings.GCodeWriterHeaderCreatedBy.Split(separator)[0];
                        i = head[currentIndex].IndexOf(temps, StringComparison.Ordinal);
                        if (i != -1)
                        {
                            ////Delete "Created by: " text string
                            i += temps.Length + 1;

                            s = head[currentIndex].Substring(i);
                            s = s.Remove(s.LastIndexOf(')')).Trim();

                            this._fileInformation.FileCreatedBy = s;
                        }

                        break;

                    case 3:
                        temps = ResourceStrings.GCodeWriterHeaderCreatedOn.Split(separator)[0];
                        i = head[currentIndex].IndexOf(temps, StringComparison.Ordinal);
                        if (i != -1)
                        {
                            ////Delete "Created on: " text string
                            i += temps.Length + 1;

                            s = head[currentIndex].Substring(i);
                            s = s.Remove(s.LastIndexOf(')')).Trim(); ////String of date and time

                            ////Split the date and time into its parts
                            values.AddRange(s.Split(new char[] { ':', ' ', '/' }, StringSplitOptions.RemoveEmptyEntries));

                            ////Convert string type into int
                            if (values.Count == 7)
                            {
                                // These parts are parsed with the current culture, while the
                                // numbers in the other header lines use the invariant culture.
                                int month = Convert.ToInt32(values[0], CultureInfo.CurrentCulture);
                                int day = Convert.ToInt32(values[1], CultureInfo.CurrentCulture);
                                int year = Convert.ToInt32(values[2], CultureInfo.CurrentCulture);
                                int hour = Convert.ToInt32(values[3], CultureInfo.CurrentCulture);
                                int minute = Convert.ToInt32(values[4], CultureInfo.CurrentCulture);
                                int second = Convert.ToInt32(values[5], CultureInfo.CurrentCulture);

                                // Out-of-range parts, such as month 13, make the DateTime
                                // constructor throw ArgumentOutOfRangeException.
                                this._fileInformation.FileCreatedOn = new DateTime(year, month, day, hour, minute, second);
                            }
                        }

                        break;

                    case 4:
                        temps = ResourceStrings.GCodeWriterHeaderOrgMax.Split(separator)[0];
                        i = head[currentIndex].IndexOf(temps, StringComparison.Ordinal);
                        if (i != -1)
                        {
                            ////Delete header text string
                            i += temps.Length + 1;

                            s = head[currentIndex].Substring(i);
                            s = s.Remove(s.LastIndexOf(')')).Trim();
                            values.AddRange(s.Split(new char[] { '(', ',', ' ', ')' }, StringSplitOptions.RemoveEmptyEntries));

                            ////Convert string type into float
                            if (values.Count == 2)
                            {
                                IxtadorPoint vec = new IxtadorPoint(Convert.ToSingle(values[0], CultureInfo.InvariantCulture), Convert.ToSingle(values[1], CultureInfo.InvariantCulture));
                                this._fileInformation.OriginalBoundaryMaxPoint = vec;
                            }
                        }

                        break;

                    case 5:
                        temps = ResourceStrings.GCodeWriterHeaderOrgMin.Split(separator)[0];
                        i = head[currentIndex].IndexOf(temps, StringComparison.Ordinal);
                        if (i != -1)
                        {
                            ////Delete header text string
                            i += temps.Length + 1;

                            s = head[currentIndex].Substring(i);
                            s = s.Remove(s.LastIndexOf(')')).Trim();
                            values.AddRange(s.Split(new char[] { '(', ',', ' ', ')' }, StringSplitOptions.RemoveEmptyEntries));

                            ////Convert string type into float
                            if (values.Count == 2)
                            {
                                IxtadorPoint vec = new IxtadorPoint(Convert.ToSingle(values[0], CultureInfo.InvariantCulture), Convert.ToSingle(values[1], CultureInfo.InvariantCulture));

                                this._fileInformation.OriginalBoundaryMinPoint = vec;
                            }
                        }

                        break;

                    case 6:
                        ////Bounding box max.x.y
                        temps = ResourceStrings.GCodeWriterHeaderBoundaryMax.Split(separator)[0];
                        i = head[currentIndex].IndexOf(temps, StringComparison.Ordinal);
                        if (i != -1)
                        {
                            ////Delete header text string
                            i += temps.Length + 1;

                            s = head[currentIndex].Substring(i);
                            s = s.Remove(s.LastIndexOf(')')).Trim();
                            values.AddRange(s.Split(new char[] { '(', ',', ' ', ')' }, StringSplitOptions.RemoveEmptyEntries));

                            ////Convert string type into float
                            if (values.Count == 2)
                            {
                                IxtadorPoint vec = new IxtadorPoint(Convert.ToSingle(values[0], CultureInfo.InvariantCulture), Convert.ToSingle(values[1], CultureInfo.InvariantCulture));
                                this._fileInformation.BoundaryMaxPoint = vec;
                            }
                        }

                        break;

                    case 7:
                        ////Bounding box min.x.y
                        temps = ResourceStrings.GCodeWriterHeaderBoundaryMin.Split(separator)[0];
                        i = head[currentIndex].IndexOf(temps, StringComparison.Ordinal);
                        if (i != -1)
                        {
                            ////Delete header text string
                            i += temps.Length + 1;

                            s = head[currentIndex].Substring(i);
                            s = s.Remove(s.LastIndexOf(')')).Trim();
                            values.AddRange(s.Split(new char[] { '(', ',', ' ', ')' }, StringSplitOptions.RemoveEmptyEntries));

                            ////Convert string type into float
                            if (values.Count == 2)
                            {
                                IxtadorPoint vec = new IxtadorPoint(Convert.ToSingle(values[0], CultureInfo.InvariantCulture), Convert.ToSingle(values[1], CultureInfo.InvariantCulture));
                                this._fileInformation.BoundaryMinPoint = vec;
                            }
                        }

                        break;

                    case 8:
                        ////Height
                        temps = ResourceStrings.GCodeWriterHeaderHeight.Split(separator)[0];
                        i = head[currentIndex].IndexOf(temps, StringComparison.Ordinal);
                        if (i != -1)
                        {
                            ////Delete header text string
                            i += temps.Length + 1;

                            s = head[currentIndex].Substring(i);
                            s = s.Remove(s.LastIndexOf(')')).Trim();

                            ////Convert string
                            this._fileInformation.FileHeight = Convert.ToSingle(s, CultureInfo.InvariantCulture);
                        }

                        break;

                    case 9:
                        ////Width
                        temps = ResourceStrings.GCodeWriterHeaderWidth.Split(separator)[0];
                        i = head[currentIndex].IndexOf(temps, StringComparison.Ordinal);
                        if (i != -1)
                        {
                            ////Delete header text string
                            i += temps.Length + 1;

                            s = head[currentIndex].Substring(i);
                            s = s.Remove(s.LastIndexOf(')')).Trim();

                            ////Convert string
                            this._fileInformation.FileWidth = Convert.ToSingle(s, CultureInfo.InvariantCulture);
                        }

                        break;

                    case 10:
                        ////Units
                        temps = ResourceStrings.GCodeWriterHeaderUnit.Split(separator)[0];
                        i = head[currentIndex].IndexOf(temps, StringComparison.Ordinal);
                        if (i != -1)
                        {
                            ////Delete header text string
                            i += temps.Length + 1;

                            s = head[currentIndex].Substring(i);
                            s = s.Remove(s.LastIndexOf(')')).Trim();

                            ////Convert string
                            this._fileInformation.UnitOfFile = MetricConvert(s);
                        }

                        break;

                    default:
                        break;
                }

                // The list is shared across iterations and must be cleared here, or the count
                // checks for the next line would include old tokens.
                values.Clear();
            }
        }

        /// <summary>
        /// Determines if text line from file is whether the useful data for creating shapes.
        /// </summary>
        private void ReadText()
        {
            string sBuf;  ////1 text line read in
            string tmpsBuf;

            IList<string> headInfo = new List<string>();

            // Reads lines until the end of the stream, an end marker, cancellation or a format
            // error. The header lines are collected along the way and parsed only once the body
            // has been read without error.
            while ((sBuf = this.GetLine()) != null)
            {
                if (FileReaderContext != null)
                {
                    // Cancellation is checked once per line, so the shapes read up to that point
                    // stay in the document.
                    if (FileReaderContext.IsCanceled == true)
                    {
                        break;
                    }
                }

                // The upper-cased raw line is kept for comparison with the end markers, because
                // the processed line has different spacing.
                tmpsBuf = sBuf.ToUpper(CultureInfo.CurrentCulture);

                if (sBuf == string.Empty)
                {
                    continue;
                }

                string rawBuf = sBuf;
                sBuf = this.GetProcessedLine(sBuf);

                // A format error stops the read before the line is used, and it also skips the
                // header parse below.
                if (this._fileHasErrors)
                {
                    break;
                }

                ////Next step when not "NULL"
                if (sBuf != null)
                {
                    if (tmpsBuf == StringTable.A(6629) || tmpsBuf == StringTable.A(6636))
                    {
                        break;
                    }

                    ////If the char is larger than one, it has to proceed.
                    if (sBuf.Length > 1)
                    {
                        string tmpStr1 = sBuf.Substring(0, 1);
                        char tmpChar = Convert.ToChar(tmpStr1, CultureInfo.InvariantCulture);

                        // The first character is turned to lower case by adding 32, but '(' is
                        // left alone so comment and header lines still match the '(' case.
                        if (tmpChar <= 90 && tmpChar != '(')
                        {
                            tmpChar += (char)32;
                        }

                        switch (tmpChar)
                        {
                            case '(':
                                {
                                    headInfo.Add(rawBuf);
                                    break;
                                }

                            case 'g':
                                {
                                    this.SetNCLine2(sBuf);
                                    break;
                                }

                            case 'm':
                                {
                                    break;
                                }

                            case 'x':
                                {
                                    // A bare coordinate line repeats the last motion mode. A rapid
                                    // mode moves without drawing, and a linear mode draws a line
                                    // with absolute coordinates, whatever G90 or G91 setting is in
                                    // force.
                                    if (this._motionMode == MotionMode.Rapid)
                                    {
                                        this.MoveAbsolute(sBuf);
                                    }
                                    else if (this._motionMode == MotionMode.Linear)
                                    {
                                        this.LAbsol(sBuf);
                                    }
                                    else
                                    {
                                        ////Intentionally left empty.
                                    }

                                    break;
                                }

                            case 'y':
                                {
                                    if (this._motionMode == MotionMode.Rapid)
                                    {
                                        this.MoveAbsolute(sBuf);
                                    }
                                    else if (this._motionMode == MotionMode.Linear)
                                    {
                                        this.LAbsol(sBuf);
                                    }

                                    break;
                                }

                            case 'z':
                                {
                                    if (this._motionMode == MotionMode.Rapid)
                                    {
                                        this.MoveAbsolute(sBuf);
                                    }
                                    else if (this._motionMode == MotionMode.Linear)
                                    {
                                        this.LAbsol(sBuf);
                                    }

                                    break;
                                }

                            case 'n':
                                int sInt = sBuf.IndexOf('G');
                                if (sInt > 0)
                                {
                                    sBuf = sBuf.Substring(sInt);
                                    this.SetNCLine2(sBuf);
                                }

                                break;

                            default:
                                break;
                        }
                    }
                }
            }

            if (this._fileHasErrors == false)
            {
                this.ReadData(headInfo);
            }
        }

        /// <summary>
        /// Extract process line from file.
        /// </summary>
        /// <param name="s">Text line of target file</param>
        /// <returns>Additional string</returns>
        private string GetProcessedLine(string s)
        {
            string st = null;
            char c;

            ////Erase space in each line
            for (int i = 0; i < s.Length; i++)
            {
                c = Convert.ToChar(s.Substring(i, 1), CultureInfo.InvariantCulture);
                if (c != ' ')
                {
                    st += c.ToString(CultureInfo.InvariantCulture);
                }
            }

            if (st != null)
            {
                s = st.ToUpper(CultureInfo.CurrentCulture);
                st = null;

                ////Leave compliant character string
                for (int i = 0; i < s.Length; i++)
                {
                    c = Convert.ToChar(s.Substring(i, 1), CultureInfo.InvariantCulture);
                    if (c == '(')
                    {
                        // Returns the whole upper-cased line with spaces removed. Comment text is
                        // not split into words.
                        return s;
                    }

                    if (c == 'G')
                    {
                        st += c.ToString(CultureInfo.InvariantCulture);
                        if (i + 1 == s.Length)
                        {
                            break;
                        }
                        else
                        {
                            c = Convert.ToChar(s.Substring(i + 1, 1), CultureInfo.InvariantCulture);
                            // The digits and signs after G are kept with it up to the next letter,
                            // so "G01X5" keeps "G01" as one token.
                            while (!char.IsLetter(c))
                            {
                                st += c.ToString(CultureInfo.InvariantCulture);
                                ++i;
                                if (i + 1 == s.Length)
                                {
                                    break;
                                }

                                c = Convert.ToChar(s.Substring(i + 1, 1), CultureInfo.InvariantCulture);
                            }

                            ++i;
                        }
                    }

                    if (char.IsLetter(c))
                    {
                        st += StringTable.A(1470);
                        st += c.ToString(CultureInfo.InvariantCulture);

                        if (i + 1 == s.Length)
                        {
                            break;
                        }
                        else
                        {
                            c = Convert.ToChar(s.Substring(i + 1, 1), CultureInfo.InvariantCulture);
                            // Collects the number after an address letter up to the next letter.
                            // '.' is not a letter, so the second condition adds nothing to the
                            // loop.
                            while (!char.IsLetter(c) || c == '.')
                            {
                                st += c.ToString(CultureInfo.InvariantCulture);
                                ++i;
                                if (i + 1 == s.Length)
                                {
                                    break;
                                }
                                else
                                {
                                    c = Convert.ToChar(s.Substring(i + 1, 1), CultureInfo.InvariantCulture);
                                }
                            }
                        }
                    }
                    else
                    {
                        st = s;
                    }
                }

                // st can still be null here only when the line held nothing but spaces. That
                // counts as a format error and stops the read.
                if (st == null)
                {
                    this._fileHasErrors = true;
                    ErrorInformationInstance.ErrorInformation.Add(ErrorMessages.ErrLog_FileFomatIncorrect);
                }
                else
                {
                    st = st.Trim();
                }
            }

            return st;
        }

        /// <summary>
        /// Returns false only when the read was cancelled. Format errors are reported through
        /// ErrorInformationInstance and still return true.
        /// </summary>
        private bool NCFilRead()
        {
            bool readFlag = true;
            bool flgloop = false;

            if (DocumentOfShapes != null)
            {
                // Every shape is added to LayerList[0]. The layer added here holds them only when
                // the document had no layers before.
                IxtadorLayer layer = new IxtadorLayer();
                layer.LayerName = StringTable.A(6643);
                DocumentOfShapes.LayerList.Add(layer);
                try
                {
                    this.ReadText();
                    if (FileReaderContext != null)
                    {
                        if (FileReaderContext.IsCanceled == true)
                        {
                            readFlag = false;
                            flgloop = true;
                        }
                    }

                    if (flgloop == false)
                    {
                        readFlag = true;
                    }
                }
                catch (IOException)
                {
                    throw;
                }
            }

            // The reader is closed here and closed again by the caller. Closing a StreamReader
            // twice is allowed.
            if (this._streamReader != null)
            {
                this._streamReader.Close();
            }

            return readFlag;
        }

        /// <summary>
        /// Perform reportt of file and path.
        /// </summary>
        /// <param name="filePath">Path of the file to read from</param>
        /// <returns>Whether the file was loaded froom thhe path successfully or not.</returns>
        protected override bool ReadFile(string filePath)
        {
            bool b = false; ////If file is in the path, true

            if (this._streamReader != null)
            {
                this._streamReader.Close();
            }
            else
            {
                ////Intentionally left empty.
            }

            // A missing file gives false and adds no error entry.
            if (File.Exists(filePath))
            {
                // Encoding.Default is the system ANSI code page, so files in other encodings may
                // show altered header text.
                this._streamReader = new StreamReader(filePath, Encoding.Default);
                b = this.NCFilRead();
                this._streamReader.Close();
            }
            else
            {
                ////Intentionally left empty.
            }

            return b;
        }

        /// <summary>
        /// Read specified stream
        /// </summary>
        /// <param name="stream">Stream to reade from</param>
        /// <returns>true if succeeded to read, flase if not</returns>
        protected override bool ReadFile(Stream stream)
        {
            bool b = false; ////If file is in the path, true  

            if (this._streamReader != null)
            {
                this._streamReader.Close();
            }
            else
            {
                ////Intentionally left empty.
            }

            // Closing this reader also closes the stream that was passed in.
            this._streamReader = new StreamReader(stream);
            b = this.NCFilRead();

            this._streamReader.Close();
            return b;
        }

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing,
        /// releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);

            // To avoid the finalizer be called and performing its operation.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose resource
        /// </summary>
        /// <param name="disposing">If "false", the method has been called
        /// by the runtime from inside the finalizer and you should not
        /// reference other obser objects . Only unmanged
        /// resource can be disposed.</param>
        private void Dispose(bool disposing)
        {
            // The reader is disposed only on an explicit Dispose call. From the finalizer, only
            // the flag is set.
            if (!this._disposed)
            {
                if (disposing)
                {
                    // Clean up managed resource
                    if (this._streamReader != null)
                    {
                        this._streamReader.Dispose();
                    }
                }
            }

            this._disposed = true;
        }

        /// <summary>
        /// Finilise this instance of the <see cref="GCodeReader" /> class.
        /// </summary>
        ~GCodeReader()
        {
            this.Dispose(false);
        }
        #endregion
        #endregion
    }
}
