/*
 * Event data wrapping one custom shape, which can be given to the constructor or set later through
 * the property.
 */
namespace Ixtador.Forms.Cad
{
    using System;
    using Ixtador.Forms.Cad.CustomShape;

    public class CustomShapeEventArgs : EventArgs
    {
        private ICustomShape customShape;

        /// <summary>
        /// Leaves CustomShape null until it is set.
        /// </summary>
        public CustomShapeEventArgs()
            : base()
        { }

        public CustomShapeEventArgs(ICustomShape customShape)
            : this()
        {
            this.customShape = customShape;
        }

        public ICustomShape CustomShape
        {
            get { return customShape; }
            set { customShape = value; }
        }
    }
}
