using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using ScanMaster.ViewModel.WinMarkProConverter;
using WelveVex.ScanDevice;

using ScanMaster.ViewModel.WinMarkProConverter.Variables;

namespace WinmarkProConvert.WM_Shape
{
    /// <summary>
    /// Adapts spiral text; several values are fixed here instead of being read from the legacy
    /// data, and it adds no scan shape.
    /// </summary>
    internal class SpiralWMShape : IShape {
        private SpiralWM Spiral;
        public SpiralWMShape(SpiralWM spiral) {
            this.Spiral = spiral;
        }
        public string Shape => "SpiralShape";

        public int Align => Spiral.Align;
        public int Direction => Spiral.Direction;
        public float Start_Offset => Spiral.Start_Offset;
        /// <summary>
        /// Elevation and distance to path are always zero, and deformation is always off.
        /// </summary>
        public float Elevation => 0;
        public bool Is_Deform => false; //wm 기본 사용x
        public string Text => Spiral.Text;
        /// <summary>
        /// Dot duration is always 30, independent of the spiral's own settings.
        /// </summary>
        public int Dot_Duration => 30;    //wm spiral text에서 바로 변경x => 30 (mark pause) 를 사용함
        public IShape Path_Shape => Spiral.Path_Shape;
        public string Font_Name => Spiral.Font_Name;
        public System.Drawing.FontStyle Font_Style => Spiral.Font_Style;
        public float Height => Spiral.Height;
        public float Angle => Spiral.Angle;
        public float Character_Gap => Spiral.Character_Gap;
        /// <summary>
        /// Holds one scale value per character of the text.
        /// </summary>
        public List<float> Scale => Spiral.Scale;// 각각의 문자가 가지는 scale 값을 담고 있는 List;
        public float Distance_To_Path => 0; //wm scanmaster 사용x <- default 0임 wm <- path로 부터 떨어진 정도

        public LaserProperties Laser_Properties => Spiral.Laser_Properties;

        public List<HatchPatternWM> Hatch_Patterns => this.Spiral.Hatch_Patterns;

        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase) {
            
        }
    }
}
