/*
 * Stores and reads a shape's name through its property extender, under the key
 * ShapePropertyExtender.NAME_ID. SetName creates the extender and the name entry as needed, so it
 * can be called on a shape that has neither. GetName creates nothing and returns an empty string
 * when either one is missing.
 */
using Ixtador.Framework.Shapes;
using ScanMaster.Data;

namespace ScanMasterDesigner.Framework.Extensions
{
    /// <summary>
    /// Ixtador 도형에 대해서 확장메소드를 제공합니다.
    /// </summary>
    public static class IxtadorShapeExtensions
    {
        /// <summary>
        /// Ixtador 도형을 지정된 이름으로 갱신합니다.
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="name"></param>
        public static void SetName(this IxtadorShape shape, string name)
        {
            // The extender is created on first use so that the registration calls below have an
            // object to work on.
            if (shape.Extender == null)
            {
                shape.Extender = new PropertyExtender();
            }

            ShapePropertyExtender shapeProperty = null;

            if (shape.Extender.IsPropertyRegistered(ShapePropertyExtender.NAME_ID))
            {
                // 이미 이름이 갱신되어 있을 경우
                shapeProperty = shape.Extender.GetProperty(ShapePropertyExtender.NAME_ID) as ShapePropertyExtender;

                // The key may already be registered with a value that is not a
                // ShapePropertyExtender; a new one is then stored over it with SetProperty instead
                // of being registered again.
                if (shapeProperty == null)
                {
                    shapeProperty = new ShapePropertyExtender();
                    shape.Extender.SetProperty(ShapePropertyExtender.NAME_ID, shapeProperty);
                }
            }
            else
            {
                // 이름이 없고, 등록되지 않은 경우 새 이름을 제공
                shapeProperty = new ShapePropertyExtender();
                shape.Extender.RegisterProperty(ShapePropertyExtender.NAME_ID, shapeProperty);
            }

            shapeProperty.Name = name;
        }

        /// <summary>
        /// 도형에 등록된 이름을 가져옵니다.
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        public static string GetName(this IxtadorShape shape)
        {
            if (shape.Extender == null)
            {
                return string.Empty;
            }

            if (shape.Extender.IsPropertyRegistered(ShapePropertyExtender.NAME_ID))
            {
                var shapeProperty = shape.Extender.GetProperty(ShapePropertyExtender.NAME_ID) as ShapePropertyExtender;

                if (shapeProperty != null)
                {
                    return shapeProperty.Name;
                }

                // An entry under the name key that is not a ShapePropertyExtender is requested as
                // a string instead.
                return shape.Extender.GetProperty<string>(ShapePropertyExtender.NAME_ID);
            }

            return string.Empty;
        }
    }
}
