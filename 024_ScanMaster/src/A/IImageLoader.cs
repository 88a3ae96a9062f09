/*
 * Loads a file into an Image at a given size, with cancel, dispose and an error message.
 */
using System.Drawing;

namespace A
{
    internal interface IImageLoader 
    {
        string ErrorMessage { get; set; }

        Image Image { get; set; }

        void Load(string fileName, int width, int height, bool keepAspectRatio);

        void Cancel();

        void Dispose();
    }

    
   
}
