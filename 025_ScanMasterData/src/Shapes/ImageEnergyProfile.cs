/*
 * Serves as the abstract base of image energy profiles, holding a description and a text of
 * non-marking gray levels; subclasses supply serialization, the edit mode and the energy values.
 * CreateImageEnergyProfile maps the Bezier and Bar modes to their two subclasses and returns null
 * for others. Clone creates a profile for its own mode and then calls Copy, so a subclass override
 * of Copy carries its extra data. Equals checks mode, description and gray-level text before
 * handing off to IsEnergyProfileEquals.
 */
using System;
using System.IO;
using ScanMaster.Data.Util;

namespace ScanMaster.Data.Shapes
{
    /// <summary>
    /// Serializable Image Energy profile
    /// </summary>
    public abstract class ImageEnergyProfile
    {
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 非灰度层值
        /// </summary>
        public string NonMarkingGrayLevels { get; set; }


        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="writer"></param>
        public abstract void Serialize(BinaryWriter writer);

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="version"></param>
        public abstract void Deserialize(BinaryReader reader, float version);

        /// <summary>
        /// 获取自适应状态
        /// </summary>
        public abstract EnergyProfileEditMode EnergyProfileEditMode { get; }
        

        /// <summary>
        /// 拷贝数值
        /// </summary>
        /// <param name="source"></param>
        public virtual void Copy(ImageEnergyProfile source)
        {
            Description = source.Description;
            NonMarkingGrayLevels = source.NonMarkingGrayLevels;
        }

        /// <summary>
        /// 根据自适应状态创建对象
        /// </summary>
        /// <param name="energyProfileEditMode"></param>
        /// <returns></returns>
        public static ImageEnergyProfile CreateImageEnergyProfile(EnergyProfileEditMode energyProfileEditMode)
        {
            switch (energyProfileEditMode)
            {
                case EnergyProfileEditMode.Bezier:
                    return new BezierCurveEnergyProfile();
                case EnergyProfileEditMode.Bar:
                    return new BarGraphEnergyProfile();
                default:
                    return null;
            }
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public ImageEnergyProfile Clone()
        {
            // Clone depends on the subclass's edit mode mapping back to its own type here, so the
            // virtual Copy reaches the matching override.
            ImageEnergyProfile imageEnergyProfile = ImageEnergyProfile.CreateImageEnergyProfile(EnergyProfileEditMode);

            imageEnergyProfile.Copy(this);

            return imageEnergyProfile;
        }

        /// <summary>
        /// 获取灰度值的数组
        /// </summary>
        /// <returns></returns>
        public int[] GetSelectedNonMarkingGrayLevels()
        {
            int[] nonMarkingGrayLevels = null;

            // The helper parses the text; on success its array is returned, and on failure the
            // result is null.
            if (PixelEnergyProfileEditingHelper.TryParseNonSelectedRegions(NonMarkingGrayLevels, out nonMarkingGrayLevels))
            {
                return nonMarkingGrayLevels;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// get energy value array
        /// </summary>
        /// <returns></returns>
        public abstract float[] GetEnergyValues();


        /// <summary>
        /// ImageEnergyProfile class's constructor.
        /// </summary>
        public ImageEnergyProfile()
        {
            // Both texts start empty rather than null, so a new profile compares equal on them to
            // another new profile.
            NonMarkingGrayLevels = string.Empty;
            Description = string.Empty;
        }

        /// <summary>
        /// 比较函数是否相等
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            ImageEnergyProfile energyProfile = obj as ImageEnergyProfile;

            if (energyProfile == null)
            {
                return false;
            }

            //调节能量的时候添加此项比较
            if (EnergyProfileEditMode != energyProfile.EnergyProfileEditMode)
            {
                return false;
            }

            // Descriptions compare case-insensitively, so "Logo" matches "LOGO".
            if (!this.Description.Equals(energyProfile.Description, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            //比较非灰度层值
            if(!string.IsNullOrEmpty(this.NonMarkingGrayLevels) &&  !string.IsNullOrEmpty(energyProfile.NonMarkingGrayLevels))
            {
                 if (!this.NonMarkingGrayLevels.Equals(energyProfile.NonMarkingGrayLevels, StringComparison.OrdinalIgnoreCase))
                 {
                     return false;
                 }
            }
            else if(!string.IsNullOrEmpty(this.NonMarkingGrayLevels) ||  !string.IsNullOrEmpty(energyProfile.NonMarkingGrayLevels))
            {
                return false;
            }
          
            return IsEnergyProfileEquals(energyProfile);
        }

        /// <summary>
        /// Equals ends with this call, so a subclass must override it for two profiles ever to
        /// compare equal; the base answer is false.
        /// </summary>
        public virtual bool IsEnergyProfileEquals(ImageEnergyProfile energyProfile)
        {
            return false;
        }
    }
}
