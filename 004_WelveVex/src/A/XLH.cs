using WelveVex.Extension.SMAPI.SurfaceMarking;

namespace A
{
    internal static class XLH
    {
        internal static TransformMatrix A(Model3D model)
        {
            return model.CurrentStateMatrix;
        }
    }
}
