using System.IO;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Factory;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
   /// <summary>
   /// Laser delay scan command.
   /// </summary>
   public class DelayScanCommand : ScanCommand
   {
      #region Private Fields
      private int sleepTime;
      #endregion

      #region Public Properties
      /// <summary>
      /// Sleep time.
      /// </summary>
      public int SleepTime
      {
         get { return sleepTime; }
         set { sleepTime = value; }
      }

      /// <summary>
      /// Scan command type.
      /// </summary>
      public override ScanCommandType ScanCommandType => ScanCommandType.LaserDelay;
      #endregion

      #region Public Methods

      /// <summary>
      /// Serializing the command.
      /// </summary>
      /// <param name="writer"> Binary writer. </param>
      public override void Serialize(BinaryWriter writer)
      {
         // The payload is a single 4-byte int; Deserialize must read exactly this.
         writer.Write(sleepTime);
      }

      /// <summary>
      /// Deserializing the command.
      /// </summary>
      /// <param name="reader"> Binary reader. </param>
      /// <param name="version"> device version. </param>
      public override void Deserialize(BinaryReader reader, float version)
      {
         // The version is ignored because this layout has a single form.
         sleepTime = reader.ReadInt32();
      }

      #endregion
   }
}
