namespace A {
 internal class FTJ {} internal class CTJ {} internal class NNJ : XNJ { public NNJ():base(null){} internal virtual bool WC(WelveVex.ScanDevice.ScanDocument d, WelveVex.ScanDevice.Base.ScriptCommandEventArgs e) => false; public override YNJ EditorType => 0; public override bool CodeViewSelected {get;set;} public override void KC(){} public override void LC(){} protected override void CC(){} public override bool IC(OWJ c, object p)=>false; public override void JC(OWJ c, object p){} } internal interface EJK {}
 internal class JJJ : GJJ<bool> {} internal class HJJ : GJJ<float> {} internal class IJJ : GJJ<int> {} internal class GJJ<T> where T : struct {}
 internal class ONJ {} internal class MBK {} internal class ZKJ {} internal class EJJ {} internal class FJJ {}
 internal class MaterialLibraryMenuItemVM {} internal class MaterialLibraryFolderVM : MaterialLibraryMenuItemVM {}
 internal interface ILaserPropertyBinderService {} internal class ShapeToolBar {} internal class CycleTimeViewInformation {} internal class ScanImageView {}
 internal class VariableEditorView {}
 internal partial class RNJ { public Ixtador.Framework.Unit CanvasDocumentUnit => null; public float CanvasMaximumLimit => 0; public float DeviceScaleFactor => 0; public Ixtador.Framework.Shapes.ShapeDocument ShapeDocument => null; }
 internal sealed partial class CLK { public float GetDistanceScaleFactor() => 0; public System.Collections.Generic.Dictionary<string, ScanMaster.Data.Laser.LaserVariable> LaserVariables => null; public void Dispose() {} }
}
namespace ScanMaster.Data.Project { internal class CanvasConfiguration {} }
namespace ScanMaster { internal class JsonReader {} internal class ImageFileReader {} internal class DxfDocumentReader {} }
namespace A { internal class ODK : System.Windows.Window { public ODK(object o){} } }
