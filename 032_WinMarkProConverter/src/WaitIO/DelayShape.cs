/*
 * An IShape that carries only a delay time. The float and int constructors both store their
 * argument in the settable float Time property.
 */
using System.Collections.Generic;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;

namespace WinMarkProConverter.WaitIO
{
    class DelayShape :IShape
    {
        #region:- Constructors
        public DelayShape(float delayTime)
        {
            this.Time = delayTime;
        }
        /// <summary>
        /// The int argument is widened to float, so 100 is stored as 100.0.
        /// </summary>
        public DelayShape(int delayTime)
        {
            this.Time = delayTime;
        }
        #endregion

        #region:- Properties

        public float Time
        {
            get;
            set;
        }
        #endregion

        #region Methods

        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
            
        }
        #endregion

    }
}
