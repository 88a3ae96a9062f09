/*
 * Declares an empty class with only a parameterless constructor and no state.
 */
namespace ScanMaster.ViewModel
{
    public class SerializationStateExtractor
    {
        public SerializationStateExtractor()
        {
        }
    }
}
