/*
 * Helpers that read barcode settings and collect drawing coordinates for linear barcodes.
 * GetMarkingOrder casts the settings to the class that matches the barcode type and reads its
 * marking order. The four data methods each return a new list that is filled from the painter
 * LinearBarcodePainterFactory creates when the settings are LinearBarcodeSettings. The text
 * methods return an empty list for other settings. The bar-line methods fall back to the raw data
 * from BarcodeDataUtil, which also decides whether anything is returned at all.
 */
using System.Collections.Generic;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// バーコード関連のメソッドを集めたクラスです。
    /// </summary>
    public sealed class BarcodeUtil
    {
        /// <summary>
        /// The class has only static members, and this private constructor stops it from being
        /// created from outside.
        /// </summary>
        private BarcodeUtil() { }

        /// <summary>
        /// 印字順序の情報を取得します。
        /// </summary>
        public static MarkingOrder GetMarkingOrder(IxtadorBarcode barcode)
        {
            MarkingOrder order = MarkingOrder.LeftToRight;
            // DataMatrix and DataMatrixRectangle both keep their order in DataMatrixSettings.
            if (barcode.BarcodeSettings.BarcodeType == BarcodeType.DataMatrix)
            {
                order = (barcode.BarcodeSettings as DataMatrixSettings).MarkingOrder;
            }
            else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.DataMatrixRectangle)
            {
                order = (barcode.BarcodeSettings as DataMatrixSettings).MarkingOrder;
            }
            else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.QRCode)
            {
                order = (barcode.BarcodeSettings as QRCodeSettings).MarkingOrder;
            }
            else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.MicroQRCode)
            {
                order = (barcode.BarcodeSettings as MicroQRCodeSettings).MarkingOrder;
            }
            else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.PDF417)
            {
                order = (barcode.BarcodeSettings as PDF417BarcodeSetting).MarkingOrder;
            }
            else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.MacroPDF417)
            {
                order = (barcode.BarcodeSettings as MacroPDF417BarcodeSetting).MarkingOrder;
            }
            else
            {
                // Any type not handled above is read as a linear barcode. If its settings are not
                // LinearBarcodeSettings, the as cast gives null and reading MarkingOrder throws
                // NullReferenceException.
                order = (barcode.BarcodeSettings as LinearBarcodeSettings).MarkingOrder;
            }
            return order;
        }

        /// <summary>
		/// リニアバーコード文字部分の絶対座標を取得します。
		/// </summary>
		/// <param name="barcodeData">リニアバーコードデータ</param>
		/// <param name="barcodeSettings">リニアバーコード設定</param>
		/// <returns>移動命令、回転命令を含むリニアバーコード文字部分の絶対座標データ</returns>
		public static IList<float> GetTextOutlineData(BarcodeData barcodeData, BarcodeSettings barcodeSettings)
		{
            // A new list is always returned, and it is empty when the settings are not linear.
            var cbnData = new List<float>();
            LinearBarcodeSettings settings = barcodeSettings as LinearBarcodeSettings;
            if (settings != null)
            {
                // The text coordinates come entirely from the painter chosen for these settings.
                cbnData.AddRange(LinearBarcodePainterFactory.Create(settings).GetTextDrawingData(barcodeData));
            }
            return cbnData;
		}

		/// <summary>
		/// リニアバーコードバー部分の絶対座標を取得します。
		/// </summary>
		/// <param name="barcodeData">リニアバーコードデータ</param>
        /// <param name="barcodeSettings">リニアバーコード設定</param>
        /// <returns>移動命令、回転命令を含むリニアバーコードバー部分の絶対座標データ</returns>
        public static IList<float> GetBarlineOutlineData(BarcodeData barcodeData, BarcodeSettings barcodeSettings)
		{
            var cbnData = new List<float>();
            // The BarcodeDataUtil result acts as a gate. If it is null, an empty list is returned,
            // even when linear settings could have supplied a painter.
            float[] barlineOutlineData = BarcodeDataUtil.GetBarlineOutlineData(barcodeData);
            if (barlineOutlineData != null)
            {
                LinearBarcodeSettings settings = barcodeSettings as LinearBarcodeSettings;
                if (settings != null)
                {
                    cbnData.AddRange(LinearBarcodePainterFactory.Create(settings).GetBarlineDrawingData(barcodeData));
                }
                else
                {
                    // Without linear settings, the raw bar-line outline is copied as it is instead
                    // of going through a painter.
                    cbnData.AddRange(barlineOutlineData);
                }
            }
			return cbnData;
		}

		/// <summary>
		/// リニアバーコード文字部分の塗りつぶし絶対座標を取得します。
		/// </summary>
		/// <param name="barcodeData">リニアバーコードデータ</param>
		/// <param name="barcodeSettings">リニアバーコード描画に関する情報を格納したLinearBarcodeSettingsオブジェクト</param>
		/// <returns>移動命令、回転命令を含むリニアバーコード文字部分の塗りつぶし絶対座標データ</returns>
		public static IList<float> GetTextFilledData(BarcodeData barcodeData, BarcodeSettings barcodeSettings)
		{
            // As with the text outline, a non-linear settings object gives an empty list.
            var cbnData = new List<float>();
            LinearBarcodeSettings settings = barcodeSettings as LinearBarcodeSettings;
            if (settings != null)
            {
                cbnData.AddRange(LinearBarcodePainterFactory.Create(settings).GetTextFillDrawingData(barcodeData));
            }
            return cbnData;
		}

		/// <summary>
		/// リニアバーコードバー部分の塗りつぶし絶対座標を取得します。
		/// </summary>
		/// <param name="barcodeData">リニアバーコードデータ</param>
		/// <param name="barcodeSettings">リニアバーコード描画に関する情報を格納したLinearBarcodeSettingsオブジェクト</param>
		/// <returns>移動命令、回転命令を含むリニアバーコードバー部分の塗りつぶし絶対座標データ</returns>
		public static IList<float> GetBarlineFilledData(BarcodeData barcodeData, BarcodeSettings barcodeSettings)
		{
            var cbnData = new List<float>();
            // The same gate as GetBarlineOutlineData, using the filled data. A null result returns
            // an empty list, and non-linear settings copy this raw data.
            float[] barlineFilledData = BarcodeDataUtil.GetBarlineFilledData(barcodeData);
            if (barlineFilledData != null)
            {
                LinearBarcodeSettings settings = barcodeSettings as LinearBarcodeSettings;
                if (settings != null)
                {
                    cbnData.AddRange(LinearBarcodePainterFactory.Create(settings).GetBarlineFillDrawingData(barcodeData));
                }
                else
                {
                    cbnData.AddRange(barlineFilledData);
                }
            }
			return cbnData;
        }
    }
}
