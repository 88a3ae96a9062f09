/*
 * Carries one line segment, given as start and end coordinate lists plus laser settings, and turns
 * it into a WelveVex.ScanDevice.LineShape appended to a caller-supplied collection. Coordinates
 * are scaled by 1000 on the way out, and nothing else is transformed.
 */
using System.Collections.Generic;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using ScanMaster.ViewModel.WinMarkProConverter;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;

namespace WinmarkProConvert.WM_Shape
{
    internal class LineWMShape : IShape {
        // <Element word="wo_line_param" type="structure">
        LaserProperties LaserProperty;
        List<float> Starttt;
        ScanMaster.ViewModel.WinMarkProConverter.Polyline Lineee;
        public LineWMShape(ScanMaster.ViewModel.WinMarkProConverter.Polyline line) {
            this.Lineee = line;
        }
        public LineWMShape(List<float> start, List<float> end, LaserProperties laserProperty) {
            this.Starttt = start;
            this.End = end;
            this.LaserProperty = laserProperty;
        }

        public string Shape => "LineShape";
        //개별 도형의 name임.

        public List<float> Start => Starttt;
        public List<float> End { get; }
        public LaserProperties Laser_Properties => LaserProperty;
        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase) {

           WelveVex.ScanDevice.LineShape scanLineShape1 = new WelveVex.ScanDevice.LineShape();
           // Each coordinate is multiplied by 1000, so a start of (0.01, 0.02, 0) becomes (10, 20,
           // 0). Start and End must each hold at least three values or the indexing throws.
           float Mm = 1000;
           scanLineShape1.StartPoint = new WelveVex.ScanDevice.Base.Point3D(Start[0] * Mm, Start[1] * Mm, Start[2] * Mm);
           scanLineShape1.EndPoint = new WelveVex.ScanDevice.Base.Point3D(End[0] * Mm, End[1] * Mm, End[2] * Mm);
           iShapeBase.Add(scanLineShape1);
            
        }

    }
}
