/*
 * Writes a dynamic raster image scan command into a binary frame: a tag, then the image's width,
 * height, stride, pixel format and raw pixel bytes. Serialize turns the command's Magick image
 * data into a bitmap and locks it read-only. It copies the whole pixel buffer into a managed array
 * and unlocks the bitmap before anything is written. The priority given at construction is exposed
 * read-only, and the command set is stored but not read here.
 */
using System;

using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;

using Ixtador.Framework.Image;
using Ixtador.Framework.Shapes;

using ImageMagick;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;

using Shape = Ixtador.Framework.Shapes.IxtadorShape;

namespace A;

internal class DynamicRasterCommandFrameData
{
	private int priority;
	private readonly DynamicRasterImageScanCommand command;
	private readonly ScanCommandSet commandSet;

	public DynamicRasterCommandFrameData(DynamicRasterImageScanCommand command, int priority, ScanCommandSet commandSet)
	{
		this.priority = priority;
		this.command = command;
		this.commandSet = commandSet;
	}

	public int Priority => priority;

	[EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
	public unsafe void Serialize(BinaryWriter writer, Version deviceEmbeddedVersion)
	{
		// The tag comes first so a reader can tell which kind of frame follows.
		writer.Write((Int32) CommandFrameSerializationTags.v1_44_0_DynamicRasterImageScanCommand);

		var image = Ixtador.Framework.Util.ImageUtil.GetBitmap(command.MagickImageData);

		int width;
		int height;
		int stride;
		byte[] data = null;

		var bitmapData = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, image.PixelFormat);
		width = bitmapData.Width;
		height = bitmapData.Height;
		stride = bitmapData.Stride;
		var pixelFormat = bitmapData.PixelFormat;
		// The stride already includes any row padding, so stride times height covers the whole
		// locked buffer; for example, a stride of 1200 over 100 rows copies 120000 bytes.
		var byteCount = stride * bitmapData.Height;
		data = new byte[byteCount];
		Marshal.Copy(bitmapData.Scan0, data, 0, byteCount);
		// The bitmap is unlocked before writing because the managed copy in data no longer depends
		// on the locked memory.
		image.UnlockBits(bitmapData);

		writer.Write(width);
		writer.Write(height);
		writer.Write(stride);
		writer.Write((Int32) pixelFormat);
		// BinaryWriter writes a byte array with no length prefix, so a reader has to take the byte
		// count from the stride and height written just before.
		writer.Write(data);
	}
}
