namespace WelveVex.Extension.Shapes
{
    /// <summary>
    /// The base factory knows no properties and returns null for every name. Callers must handle
    /// null, and derived factories supply real instances.
    /// </summary>
    public class ExtenderPropertyFactory
    {
        /// <summary>
        /// 根据属性名称创建属性实例
        /// </summary>
        public virtual IExtender CreateProperty(string propertyName)
        {
            // 基类提供基础实现，可被派生类覆盖
            return null;
        }

    }
}
