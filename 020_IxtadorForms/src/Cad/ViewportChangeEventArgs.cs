/*
 * Carries a zoom factor and a view origin as plain floats to handlers of a viewport change. The
 * constructor sets all three values, and each setter can overwrite its value later without any
 * range check.
 */
using System;

namespace Ixtador.Forms.Cad
{
    public class ViewportChangeEventArgs : EventArgs
    {
        private float m_zoomFactor;
        private float m_viewOriginY;
        private float m_viewOriginX;

        public ViewportChangeEventArgs(float zoomFactor, float viewOriginX, float viewOriginY)
        {
            this.m_zoomFactor = zoomFactor;
            this.m_viewOriginX = viewOriginX;
            this.m_viewOriginY = viewOriginY;
        }

        public float ZoomFactor
        {
            get { return m_zoomFactor; }
            set { m_zoomFactor = value; }
        }
        public float ViewOriginX
        {
            get { return m_viewOriginX; }
            set { m_viewOriginX = value; }
        }
        public float ViewOriginY
        {
            get { return m_viewOriginY; }
            set { m_viewOriginY = value; }
        }
    }
}
