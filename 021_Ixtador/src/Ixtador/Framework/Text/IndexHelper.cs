namespace Ixtador.Framework.Text
{
    using System.Collections.Generic;

    /// <summary>
    /// Writes a character setting at a position of a setting list.
    /// </summary>
    internal static class IndexHelper
    {
        /// <summary>
        /// Replaces the entry at index, or appends the setting when index is at the end of the list.
        /// </summary>
        public static void SetCharacterSetting(List<CharacterSetting> list, int index, CharacterSetting setting)
        {
            if (index < list.Count)
            {
                list[index] = setting;
            }
            else
            {
                list.Add(setting);
            }
        }
    }
}
