/*
 * Lets handlers supply a WriterSetting, including an instance of a derived type. WriterSettingType
 * stays in step with whatever instance was last assigned, and it has no setter of its own.
 */
using System;
using Ixtador.Conversion.Files.Writers;

namespace Ixtador.Conversion.Files.EventArguments
{
    public class WriterSettingRequestingEventArgs : EventArgs
    {
        private WriterSetting writerSettingInstance;
        private Type writerSettingType;

        /// <summary>
        /// Defaults to a plain WriterSetting and its matching type, so the pair is consistent even
        /// when no handler sets anything.
        /// </summary>
        public WriterSettingRequestingEventArgs()
        {
            this.writerSettingInstance = new WriterSetting();
            this.writerSettingType = typeof(WriterSetting);
        }

        public WriterSetting WriterSettingInstance
        {
            get { return this.writerSettingInstance; }
            set
            {
                this.writerSettingInstance = value;
                // The type comes from the runtime type of the instance, so assigning a subclass
                // instance reports the subclass. The assigned value must not be null.
                this.writerSettingType = this.writerSettingInstance.GetType();
            }
        }

        public Type WriterSettingType
        {
            get { return writerSettingType; }
        }
    }
}
