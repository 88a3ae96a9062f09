/*
 * Turns a line-based drill file into dots placed on layers of a ShapeDocument. The caller first
 * passes in the document, the StreamReader, the error sink and the async context through the Set
 * methods, then calls ReadFile, which loops over lines with _ReadLine and _ScanLine. _ScanLine
 * switches a phase field based on each line's prefix, then walks the line's characters and sends
 * X, Y, T and A codes to helpers. Those helpers share the index m_status by ref and the buffer
 * m_sb. T codes with digits create tool layers, A codes create or reuse sub-layers, X and Y add
 * dots scaled by the resolution read from a header line, and offsets are stored on layers divided
 * by 1000.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using App.Fonts;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Logging;
using Ixtador.Framework.Shapes;

namespace Ixtador.Conversion.Files.Readers.DrillFile
{
    /// <summary>
    /// HANSドリルファイルの読み込みを行うクラスです
    /// </summary>
    public sealed class HansDrillFileReader
        : IDisposable
        , IComparer
        , IFileReader
    {
        /// <summary>
        /// Supplied by SetReader and not opened here; ReadDrillFile closes it after a scan that
        /// returns normally, and Dispose disposes it.
        /// </summary>
        private StreamReader m_reader;
        /// <summary>
        /// Set to true before the scan loop and cleared by _ScanLine on every line it evaluates, so
        /// after the loop it is still true only when no line was evaluated, and that case is logged
        /// as a format error.
        /// </summary>
        private bool m_terminateReading;
        private ShapeDocument m_documentOfShapes;
        private FileReaderAsyncContext m_context;
        /// <summary>
        /// Must be set through SetErrorInformation before reading, because _ScanFile adds to its
        /// ErrorInformation list without checking for null.
        /// </summary>
        private ErrorInformationEventArgs m_errorInfoInstance;

        /// <summary>
        /// Holds running positions, offsets and the tool list for the life of the instance; the
        /// constructor replaces this initial instance with a new one.
        /// </summary>
        private HansDrillStatusInfo m_hansDrillStatusInfo = new HansDrillStatusInfo();
        /// <summary>
        /// Parse phase driven by line prefixes and by T and A codes. X and Y make dots only in
        /// Resume and set offsets only in Pause; in every other phase they are skipped. Finish
        /// stops the scan before the next line.
        /// </summary>
        private ProcessPhase m_scamHeaderState;
        private long m_position;   // 現在の処理位置(バイト数)
        /// <summary>
        /// Index of the next character of the current line. _ReadLine resets it to 0, and the _Scan
        /// helpers advance it by ref, each by at least one position, so the character loop in
        /// _ScanLine always ends.
        /// </summary>
        private int m_status;    // 文字CODE取得用索引
        /// <summary>
        /// Scratch buffer shared by the number and name readers; each clears it first, so its
        /// content is valid only until the next such call.
        /// </summary>
        private StringBuilder m_sb = new StringBuilder();
        /// <summary>
        /// Layer that receives new dots and offsets; it is null until a T code, an A code or the
        /// first dot chooses or creates one.
        /// </summary>
        private IxtadorLayer m_layer;   //生成するレイヤ
        /// <summary>
        /// Name of the layer made by the last tool selection. _ReadShheetPath puts it in front of
        /// A-code layer names. It stays empty until the first T code followed by digits outside
        /// Run.
        /// </summary>
        private string m_current;
        private bool m_disposed;
        private DrillFileDataFormatInfo m_DrillFileDataFormat;
        /// <summary>
        /// ビット/mmスキャン時の解像度（倍率）
        /// </summary>
        private float m_scanBitsPerMM;
        /// <summary>
        /// ビット/mmスキャン時の解像度（倍率）
        /// </summary>
        private float scanBitsPerMM
        {
            // AddShape divides every dot coordinate by this value. It stays 0 until the line with
            // the scale prefix is parsed, and float division by 0 gives infinity or NaN rather
            // than throwing, so that line has to come before any coordinates.
            get { return m_scanBitsPerMM; }
            set { m_scanBitsPerMM = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public HansDrillFileReader()
            : base()
        {
            // Scan state is set only here, so a second read on the same instance keeps the tool
            // list, positions, offsets and phase of the first; a phase left at Finish stops that
            // next scan at its first line.
            this.m_hansDrillStatusInfo = new HansDrillStatusInfo();
            this.m_reader = null;
            this.m_terminateReading = false;
            this.m_sb = new StringBuilder();
            this.m_layer = null;
            this.m_current = string.Empty;
            this.m_scamHeaderState = ProcessPhase.Idle;
        }

        /// <summary>
        ///HANSファイルのShapeDocumentへの変換処理
        /// </summary>
        private bool ReadDrillFile()
        {
            bool executeProcessResult = false;
            bool isCanceled = false;

            // A document is required; without one a FileReadingException is thrown before any line
            // is read.
            if (m_documentOfShapes != null)
            {
                // Clearing the target layer makes the first dot or A code choose a layer again
                // from the document's layer list.
                m_layer = null;
                try
                {
                    // ファイルチェック
                    this._ScanFile();

                    if (m_context != null)
                    {
                        if (m_context.IsCanceled == true)
                        {
                            executeProcessResult = false;
                        }
                    }

                    if (isCanceled == false)
                    {
                        //対象図形を出力
                        executeProcessResult = true;
                    }
                }
                catch (FileReadingException)
                {
                    throw;
                }
            }
            else
            {
                throw new FileReadingException(ErrorMessages.IxtadorConversionFiles_FileReader_InvalidFileName);
            }

            // Reached only when the scan returns without an exception; if an exception is thrown,
            // closing is left to the caller or to Dispose.
            if (null != m_reader)
            {
                m_reader.Close();
            }
            // True whenever a document was set and the scan finished without an exception.
            return executeProcessResult;
        }

        /// <summary>
        /// HANSファイルスキャン
        /// </summary>
        private void _ScanFile()
        {
            string line = string.Empty;

            // Starts true so that, if the loop ends before any line reaches _ScanLine, the check
            // after the loop logs a format error; an empty stream, for example, returns null at
            // once and produces that error.
            m_terminateReading = true;
            while (true)
            {
                //ファイル行情報
                line = this._ReadLine();

                //文字判定
                if (line == StringTable.A(3312) || line == null)
                {
                    // Stops at end of stream or at the terminator text from the string table; the
                    // comparison uses the line after _ReadLine has trimmed and stripped it.
                    break;
                }

                //キャンセルチェック
                if (m_context != null)
                {
                    if (m_context.IsCanceled)
                        break;
                }

                //ファイル判定ループ解除
                if (m_scamHeaderState == ProcessPhase.Finish)
                {
                    // The phase is checked before the current line is evaluated, so the line that
                    // set Finish is fully scanned and the next line is read but ignored.
                    break;
                }

                //ファイル行情報を評価
                this._ScanLine(line);
                if (m_terminateReading == true)
                {
                    break;
                }
            }

            // Still true here only when no line was evaluated: an empty file, an immediate
            // terminator, cancellation, or a Finish phase before the first scanned line.
            if (m_terminateReading)
            {
                //不正ファイルエラー
                m_errorInfoInstance.ErrorInformation.Add(ErrorMessages.ErrLog_FileFomatIncorrect);
            }
        }

        /// <summary>
        /// 指定ファイルパスを対象とし、各データ量項目を読む
        /// </summary>
        /// <returns>読んだデータ</returns>
        private string _ReadLine()
        {
            string line = string.Empty;

            // Every new line is parsed from its first character unless _ScanLine moves the start
            // past a scale value.
            m_status = 0;

            try
            {
                line = m_reader.ReadLine();
                m_position = m_reader.BaseStream.Position;

                if (line != null)
                {
                    // Trims whitespace and removes two string-table texts wherever they appear, so
                    // the prefix and equality tests in _ScanLine and _ScanFile see the cleaned
                    // text; a null from end of stream is returned unchanged.
                    line = line.Trim();
                    line = line.Replace(StringTable.A(1470), string.Empty)
                        .Replace(StringTable.A(3329), string.Empty);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return line;
        }

        /// <summary>
        /// 取得データを評価する
        /// </summary>
        /// <param name="lineValue">評価対象データ</param>
        private void _ScanLine(string lineValue)
        {
            // Cleared on every call, empty lines included, which tells _ScanFile that at least one
            // line was evaluated.
            m_terminateReading = false;

            //データの有無確認
            if (lineValue.Length > 0)
            {
                // Stays true for lines without a recognised header prefix, so ordinary data lines
                // go straight to the character loop.
                bool executedParseLine = true;

                //頭部判定
                if (lineValue.StartsWith(StringTable.A(3417), StringComparison.OrdinalIgnoreCase))
                {
                    float scale = 0.0f;
                    // The number is read from index 7 onward and stored as the coordinate divisor;
                    // m_status then points just past its digits.
                    m_status = 7;
                    this._GetDataVal(lineValue, ref m_status, out scale);
                    scanBitsPerMM = scale;
                    executedParseLine = false;
                }
                // This test is not chained to the scale test above, so a scale line is also
                // checked against the phase prefixes below.
                if (lineValue.Equals(StringTable.A(3432), StringComparison.OrdinalIgnoreCase))
                {
                    // Finish takes effect when _ScanFile checks the phase before evaluating the
                    // next line.
                    this.m_scamHeaderState = ProcessPhase.Finish;
                    executedParseLine = false;
                }
                else if (lineValue.StartsWith(StringTable.A(3445), StringComparison.OrdinalIgnoreCase))
                {
                    // In Run, T codes define or select tools without creating layers.
                    this.m_scamHeaderState = ProcessPhase.Run;
                    executedParseLine = false;
                }
                else if (lineValue.StartsWith(StringTable.A(3458), StringComparison.OrdinalIgnoreCase))
                {
                    // In Start, X and Y are skipped until a T code followed by a digit switches to
                    // Resume.
                    this.m_scamHeaderState = ProcessPhase.Start;
                    executedParseLine = false;
                }
                else if (lineValue.StartsWith(StringTable.A(3479), StringComparison.OrdinalIgnoreCase))
                {
                    // Pause is the only header prefix whose line is still walked character by
                    // character, so X and Y on that line set offsets.
                    this.m_scamHeaderState = ProcessPhase.Pause;
                    executedParseLine = true;
                }

                if (executedParseLine == true)
                {
                    // For example, "X100Y200" in Resume goes to _ScanXArray at index 0, which
                    // reads 100, then Y200, and leaves m_status at 8, the line length, which ends
                    // the loop.
                    while (m_status < lineValue.Length)
                    {
                        // Code letters are matched case-insensitively here, but the Y that follows
                        // an X value is matched only in upper case by _GetLineValues.
                        char code = char.ToUpper(lineValue[m_status]);
                        switch (code)
                        {
                            // S is skipped by itself, and any digits after it are then skipped one
                            // at a time by the default branch.
                            case 'S':
                                m_status++;
                                break;

                            //A指定あり
                            case 'A':
                                executedParseLine = this._ScanDCode(lineValue, ref m_status);
                                break;

                            //T指定あり
                            case 'T':
                                executedParseLine = this._ScanTCode(lineValue, ref m_status);
                                break;

                            //X軸
                            case 'X':
                                executedParseLine = this._ScanXArray(lineValue, ref m_status);
                                break;

                            //Y軸
                            case 'Y':
                                executedParseLine = this._ScanYArray(lineValue, ref m_status);
                                break;

                            //終端
                            case ';':
                                // Jumping to the end makes the rest of the line after ';' be
                                // ignored.
                                m_status = lineValue.Length;
                                break;

                            default:
                                // Any other character, such as a digit left after a skipped code,
                                // moves the index forward by one.
                                m_status++;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 値判定（Xの次の値を取得する）
        /// </summary>
        /// <param name="lineValue">解析データ</param>
        /// <param name="startStatus">解析開始インデックス</param>
        /// <returns>データ値を返送</returns>        
        private bool _ScanXArray(string lineValue, ref int startStatus)
        {
            float code = 0;
            // After _GetLineValues, float.MaxValue here means that no Y was written directly after
            // the X.
            float sparecode = 0;
            bool executedParseLine = true;

            //始点取得
            if (this.m_scamHeaderState == ProcessPhase.Resume)
            {
                // In Resume, the X value, and a Y written right after it, become the current
                // position, and a dot is added there.
                executedParseLine = this._GetLineValues(lineValue, ref code, ref sparecode, ref startStatus);

                if (executedParseLine)
                {
                    IxtadorDot newDot = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);
                    this.m_hansDrillStatusInfo.PositionX = code;
                    // Without a Y the previous PositionY is kept, so "X500" after "X100Y200" gives
                    // a dot at X 500, Y 200 before scaling.
                    if (sparecode != float.MaxValue)
                    {
                        this.m_hansDrillStatusInfo.PositionY = sparecode;
                    }

                    newDot.X
                        = this.m_hansDrillStatusInfo.PositionX;
                    newDot.Y
                        = this.m_hansDrillStatusInfo.PositionY;

                    // AddShape picks a layer if none is current and divides both coordinates by
                    // scanBitsPerMM.
                    this.AddShape(newDot);

                }
            }
            else if (this.m_scamHeaderState == ProcessPhase.Pause)
            {
                // In Pause the same text sets the offsets instead of adding a dot.
                executedParseLine = this._GetLineValues(lineValue, ref code, ref sparecode, ref startStatus);
                if (executedParseLine)
                {
                    this.m_hansDrillStatusInfo.OffsetX = code;
                    if (sparecode != float.MaxValue)
                    {
                        this.m_hansDrillStatusInfo.OffsetY = sparecode;
                    }
                    // Writes the offsets, divided by 1000, onto the current layer only; layers
                    // created later pick them up through StoreLayerObject.
                    this.AddToLayer();
                }
            }
            else
            {
                // In any other phase only the X is passed over; its digits are then skipped one by
                // one by the default branch of _ScanLine.
                startStatus = startStatus + 1;
            }
            return executedParseLine;
        }

        /// <summary>
        /// 値判定（Yの次の値を取得する）
        /// </summary>
        /// <param name="lineValue">解析データ</param>
        /// <param name="startStatus">解析開始インデックス</param>
        /// <returns>値データ</returns>
        private bool _ScanYArray(string lineValue, ref int startStatus)
        {
            float code = 0;
            bool executedParseLine = true;

            if (this.m_scamHeaderState == ProcessPhase.Resume)
            {
                // A lone Y keeps the last X, so "Y300" after a dot at X 500 adds a dot at X 500, Y
                // 300 before scaling.
                executedParseLine = this._GetLineValue(lineValue, ref code, ref startStatus);

                if (executedParseLine)
                {
                    this.m_hansDrillStatusInfo.PositionY = code;
                    IxtadorDot newDot = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);
                    newDot.X = this.m_hansDrillStatusInfo.PositionX;
                    newDot.Y = this.m_hansDrillStatusInfo.PositionY;

                    this.AddShape(newDot);
                }
            }
            else if (this.m_scamHeaderState == ProcessPhase.Pause)
            {
                // In Pause a lone Y changes only the Y offset, then writes both offsets to the
                // current layer again.
                executedParseLine = this._GetLineValue(lineValue, ref code, ref startStatus);
                if (executedParseLine)
                {
                    this.m_hansDrillStatusInfo.OffsetY = code;
                    this.AddToLayer();
                }
            }
            else
            {
                startStatus = startStatus + 1;
            }

            return executedParseLine;
        }

        /// <summary>
        /// Tコード判定（ツール情報を取得する）
        /// </summary>
        /// <param name="lineValue">解析データ</param>
        /// <param name="startStatus">解析開始インデックス</param>
        /// <returns>処理結果</returns>
        private bool _ScanTCode(string lineValue, ref int startStatus)
        {
            bool executedParseLine = true;
            bool executeProcessResult = false;
            // Moves past the T; when T is the last character nothing else happens and the result
            // stays true.
            startStatus = startStatus + 1;

            //先頭以外は読まない
            if (lineValue.Length > startStatus)
            {

                // TOOL定義
                if (this.m_scamHeaderState == ProcessPhase.Run)
                {
                    // In Run, a T code registers or selects a tool named "Dnum" plus the text that
                    // follows, without creating a layer; names are compared ignoring case.
                    string toolName = string.Empty;
                    executedParseLine = this._GetDaperToolStatus(lineValue, ref startStatus, ref toolName);
                    if (executedParseLine)
                    {
                        //登録済みか確認
                        foreach (ToolInformation toolInfo in this.m_hansDrillStatusInfo.ListOfTool)
                        {
                            if (string.Equals(toolInfo.toolName, toolName, StringComparison.OrdinalIgnoreCase))
                            {
                                this.m_hansDrillStatusInfo.ToolStatus = toolInfo;
                                executeProcessResult = true;
                                break;
                            }
                        }

                        // A name not yet listed becomes a new tool and also the current tool.
                        if (!executeProcessResult)
                        {
                            ToolInformation laStatus = new ToolInformation();
                            laStatus.toolName = toolName;
                            this.m_hansDrillStatusInfo.ListOfTool.Add(laStatus);
                            this.m_hansDrillStatusInfo.ToolStatus = laStatus;
                        }
                    }
                }
                else if (Char.IsDigit(lineValue[startStatus]))
                {
                    // A T followed by a digit outside Run switches to Resume, so later X and Y add
                    // dots.
                    this.m_scamHeaderState = ProcessPhase.Resume;
                    //次が数値の場合
                    string toolName = string.Empty;
                    executedParseLine = this._GetDaperToolStatus(lineValue, ref startStatus, ref toolName);
                    if (executedParseLine)
                    {
                        // Dコードを登録
                        foreach (ToolInformation toolInfo in this.m_hansDrillStatusInfo.ListOfTool)
                        {
                            if (string.Equals(toolInfo.toolName, toolName, StringComparison.OrdinalIgnoreCase))
                            {
                                this.m_hansDrillStatusInfo.ToolStatus = toolInfo;
                                executeProcessResult = true;
                                // _ReadCode adds a new layer on every call, even for a known tool;
                                // for T5 on a document that already holds a layer named Dnum5, the
                                // new layer is named Dnum51.
                                this._ReadCode(toolName);
                                break;
                            }
                        }

                        if (!executeProcessResult)
                        {
                            ToolInformation laStatus = new ToolInformation();
                            laStatus.toolName = toolName;
                            this.m_hansDrillStatusInfo.ListOfTool.Add(laStatus);
                            this.m_hansDrillStatusInfo.ToolStatus = laStatus;
                            this._ReadCode(toolName);
                        }
                    }
                }
                else if (lineValue[startStatus] == 'Z')
                {
                    // T followed by Z sets the write status to Closed and consumes the Z.
                    this.m_hansDrillStatusInfo.WriteStatus = ClosureState.Closed;
                    startStatus = startStatus + 1;
                }
            }
            return executedParseLine;
        }

        /// <summary>
        /// Aコード判定（レイヤを取得する）
        /// </summary>
        /// <param name="lineValue">解析データ</param>
        /// <param name="startStatus">解析開始インデックス</param>
        /// <returns>処理結果</returns>
        private bool _ScanDCode(string lineValue, ref int startStatus)
        {
            bool executedParseLine = true;
            // Moves past the A; an A not followed by a digit changes nothing else.
            startStatus = startStatus + 1;
            if (lineValue.Length > startStatus)
            {
                if (Char.IsDigit(lineValue[startStatus]))
                {
                    // Stop makes later X and Y be skipped until a T code with digits sets Resume
                    // again.
                    this.m_scamHeaderState = ProcessPhase.Stop;
                    string laStatus = string.Empty;
                    executedParseLine = this._GetDapStatus(lineValue, ref startStatus, ref laStatus);
                    if (executedParseLine == true)
                    {
                        // The layer name is "D" plus the digits, with the last tool layer name in
                        // front when there is one.
                        this._CreateLayer(laStatus);
                    }
                }
            }
            return executedParseLine;
        }

        /// <summary>
        /// 小数点付き数値を取得
        /// </summary>
        /// <param name="pData">取得対象データ</param>
        /// <param name="charaNum">指定開始バイト数</param>
        /// <param name="factor">取得値</param>
        /// <returns>処理結果</returns>
        private bool _GetDataVal(string pData, ref int charaNum, out float factor)
        {
            bool returnStatus = false;
            // Uses the shared buffer, which _Convert may change by removing a leading minus.
            StringBuilder num = this.m_sb.Clear();
            factor = 0.0f;

            // An empty line returns false with value 0 and charaNum unchanged; _ScanLine calls the
            // helpers only for non-empty lines.
            if (pData != string.Empty)
            {
                int sFM = 0;        //取得文字数
                factor = 0.0f;
                int loop = 0;

                loop = charaNum;
                // Takes the run of minus signs, digits and dots starting at charaNum; for
                // "-12.5Y3" from index 0 it takes five characters and stops at the Y.
                while (loop < pData.Length)
                {
                    //-対応
                    if (pData[loop] == '-')
                    {
                        num.Append('-');
                        sFM++;
                    }
                    else if (Char.IsDigit(pData[loop]) || pData[loop] == '.')
                    {
                        num.Append(pData[loop]);
                        sFM++;
                    }
                    else
                    {
                        break;
                    }
                    loop++;
                }


                //読み込んだ場合
                charaNum = charaNum + sFM;

                // A run of zero characters converts to 0 and leaves charaNum where it was.
                factor = this._Convert(num, sFM);

                // True for any non-empty line, even when no number followed, so callers cannot
                // tell a missing value from 0.
                returnStatus = true;
            }
            return returnStatus;
        }

        /// <summary>
        /// float変換
        /// </summary>
        /// <param name="pText">格納用バッファ</param>
        /// <param name="leng">取得バイト数</param>
        /// <returns>変換後の値</returns>
        private float _Convert(StringBuilder pText, int leng)
        {
            float returnValue = 0.0f;
            bool sFirstM = false;        //先頭マイナス
            // A length of zero returns 0 without parsing.
            if (leng != 0)
            {
                //前方“－”チェック
                if (pText[0] == '-')
                {
                    // The leading minus is removed from the buffer and applied after parsing, so
                    // "-12.5" gives -12.5.
                    sFirstM = true;
                    pText.Remove(0, 1);
                    leng--;
                }

                // Parses with the invariant culture, so the decimal separator is always a dot;
                // text such as "1-2" or "1.2.3" fails to parse, and TryParse then leaves 0.
                bool hasValue = float.TryParse(pText.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out returnValue);
                //既存コードの方針が例外を出さないため、Try Parse bool値での動作を維持

                if (sFirstM)
                {
                    //-付き
                    returnValue *= -1;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// 数値取得
        /// </summary>
        /// <param name="pData">データ</param>
        /// <param name="xFactor">X値</param>
        /// <param name="yFactor">Y値</param>
        /// <param name="charaNum">格納先</param>
        /// <returns>処理状態</returns>
        private bool _GetLineValues(string pData, ref float xFactor, ref float yFactor, ref int charaNum)
        {
            bool executeProcessResult = false;  //処理結果

            //データ初期化
            xFactor = 0.0f;
            // float.MaxValue marks that no Y value was read; callers compare against it to keep
            // the previous Y.
            yFactor = float.MaxValue;

            //次へ
            charaNum = charaNum + 1;

            //実行
            executeProcessResult = this._GetDataVal(pData, ref charaNum, out xFactor);

            //格納
            if (executeProcessResult)
            {
                //終了チェック
                if (pData.Length > charaNum)
                {
                    // Only an upper-case Y directly after the X digits is taken here; any other
                    // character is left for the character loop.
                    if (pData[charaNum] == 'Y')
                    {
                        //次へ
                        charaNum = charaNum + 1;

                        executeProcessResult = this._GetDataVal(pData, ref charaNum, out yFactor);
                    }
                }
            }

            // Returns the result of the last number read, the Y when one was present.
            return executeProcessResult;
        }

        /// <summary>
        /// 数値を一つ取得する
        /// </summary>
        /// <param name="pData">データ</param>
        /// <param name="factor">出力オブジェクト</param>
        /// <param name="charaNum">格納先</param>
        /// <returns>処理状態</returns>
        private bool _GetLineValue(string pData, ref float factor, ref int charaNum)
        {
            // Skips the code letter at charaNum and reads the single number after it.
            bool executeProcessResult = false;

            //次へ
            charaNum = charaNum + 1;

            //データ初期化
            factor = 0.0f;

            //実行
            executeProcessResult = this._GetDataVal(pData, ref charaNum, out factor);

            return executeProcessResult;
        }

        /// <summary>
        /// 取得文字配列を取得する
        /// </summary>
        /// <param name="pData">データ</param>
        /// <param name="charaNum">格納先位置</param>
        /// <param name="stData">出力オブジェクト</param>
        private bool _GetDaperToolStatus(string pData, ref int charaNum, ref string stData)
        {
            bool execute = false;  //処理結果

            m_sb.Clear();
            stData = string.Empty;

            if (pData != string.Empty)
            {
                // Tool names are "Dnum" plus the raw text read, so T07 and T7 give different
                // names, Dnum07 and Dnum7.
                string retSTR = "Dnum";
                int sLength = 0;        //取得文字数
                int loop = 0;

                loop = charaNum;
                // Accepts the same characters as _GetDataVal, so a minus or a dot becomes part of
                // the name: T1.5 gives Dnum1.5.
                while (loop < pData.Length)
                {
                    //-対応
                    if ((pData[loop] == '-'))
                    {
                        m_sb.Append('-');
                        sLength++;
                    }
                    else if (Char.IsDigit(pData[loop]) || pData[loop] == '.')
                    {
                        m_sb.Append(pData[loop]);
                        sLength++;
                    }
                    else
                    {
                        break;
                    }
                    loop++;
                }

                //読み込んだ場合
                charaNum = charaNum + sLength;

                // When no digits were read, the name is just "Dnum".
                stData = retSTR + m_sb.ToString();

                execute = true;
            }
            return execute;
        }

        /// <summary>
        ///文字配列を取得する
        /// </summary>
        /// <param name="pData">データ</param>
        /// <param name="charaNum">格納位置</param>
        /// <param name="stData">出力オブジェクト</param>
        /// <returns>処理状態</returns>
        private bool _GetDapStatus(string pData, ref int charaNum, ref string stData)
        {
            bool execute = false;  //処理結果

            m_sb.Clear();
            stData = string.Empty;
            if (pData != string.Empty)
            {
                // Uses the same scan as _GetDaperToolStatus but with the prefix "D", so A12 gives
                // D12.
                string retSTR = "D";
                int sLength = 0;        //取得文字数
                int loop = 0;

                loop = charaNum;
                while (loop < pData.Length)
                {
                    //-対応
                    if ((pData[loop] == '-'))
                    {
                        m_sb.Append('-');
                        sLength++;
                    }
                    else if (Char.IsDigit(pData[loop]) || pData[loop] == '.')
                    {
                        m_sb.Append(pData[loop]);
                        sLength++;
                    }
                    else
                    {
                        break;
                    }
                    loop++;
                }
                charaNum = charaNum + sLength;

                stData = retSTR + m_sb.ToString();

                execute = true;
            }
            return execute;
        }

        /// <summary>
        /// ドリルレイヤを生成する
        /// </summary>
        /// <param name="laStatus">解析データ</param>
        private void _CreateLayer(string laStatus)
        {
            // Puts the current tool layer name in front when one is set.
            string layer = this._ReadShheetPath(laStatus);
            if (!string.IsNullOrEmpty(layer))
            {
                bool newFlag = false;
                if (m_layer != null)
                {
                    // A current layer that holds no dots yet is renamed instead of adding another
                    // layer; for example, after T1 creates an empty layer Dnum1, A2 renames it to
                    // Dnum1 followed by the separator text and D2.
                    if (m_layer.ShapeList.Count == 0)
                    {
                        m_layer.LayerName = layer;
                        newFlag = true;

                    }
                }

                if (!newFlag)
                {
                    bool existFlag = false;
                    foreach (IxtadorLayer grpMember in m_documentOfShapes.LayerList)
                    {
                        // Names match case-sensitively here, unlike the case-insensitive search in
                        // RenentladLayer.
                        if (grpMember.LayerName == layer)
                        {
                            m_layer = grpMember;
                            existFlag = true;
                            break;
                        }
                    }

                    if (!existFlag)
                    {
                        // A new layer takes the current offsets when StoreLayerObject adds it to
                        // the document.
                        m_layer = new IxtadorLayer();
                        m_layer.LayerName = layer;
                        this.StoreLayerObject(m_layer);
                    }
                }
            }
        }

        /// <summary>
        /// ツールコード読み取り用の処理
        /// </summary>
        private void _ReadCode(string laStatus)
        {
            string layer = this._ReplacePrefixLayer(laStatus);
            string stLayer = this._GetStrName(layer);

            // A new layer is made on every call; it becomes both the target for dots and the name
            // put in front of later A-code layers.
            m_layer = new IxtadorLayer();
            m_layer.LayerName = stLayer;
            m_current = stLayer;
            this.StoreLayerObject(m_layer);
        }

        /// <summary>
        /// 登録済みと重複しないレイヤ名を取得する
        /// </summary>
        /// <param name="pStr">対象文字</param>
        /// <returns>レイヤ名</returns>
        private string _GetStrName(string pStr)
        {
            string stStr = pStr;
            int iNNum = 0;

            // Appends 1, 2 and so on until the name is free; RenentladLayer also points m_layer at
            // each clashing layer, which _ReadCode then replaces.
            while (this.RenentladLayer(stStr) == true)
            {
                iNNum++;
                stStr = pStr + iNNum.ToString();
            }

            return stStr;
        }

        /// <summary>
        ///登録済みを判定する
        /// </summary>
        /// <param name="pStr">対象文字</param>
        /// <returns>存在判定</returns>
        private bool RenentladLayer(string pStr)
        {
            bool executeProcessResult = false;

            // Case-insensitive match against the document's layers; on a match it also sets
            // m_layer as a side effect.
            foreach (IxtadorLayer grpMember in m_documentOfShapes.LayerList)
            {
                if (string.Equals(grpMember.LayerName, pStr, StringComparison.OrdinalIgnoreCase) == true)
                {
                    m_layer = grpMember;
                    executeProcessResult = true;
                    break;
                }
            }
            return executeProcessResult;
        }

        /// <summary>
        /// 図形をレイヤに格納する
        /// </summary>
        private bool AddShape(IxtadorDot shapeInformation)
        {
            // Makes sure a target layer exists before the dot is added.
            this._CreateLayer();

            if (m_layer != null)
            {
                // Scales raw coordinates by the resolution: 1000 with a scale of 10 becomes 100.
                shapeInformation.X /= this.scanBitsPerMM;
                shapeInformation.Y /= this.scanBitsPerMM;
                m_layer.ShapeList.Add(shapeInformation);
            }
            // Returns true even when no layer could be chosen.
            return true;
        }

        /// <summary>
        /// 格納先レイヤを用意する
        /// </summary>
        private void _CreateLayer()
        {
            if (m_layer == null)
            {
                // On an empty document a layer named from the string table is created; otherwise
                // the last layer in the list becomes the target.
                if (this.m_documentOfShapes.LayerList.Count == 0)
                {
                    m_layer = new IxtadorLayer();
                    m_layer.LayerName = StringTable.A(3495);
                    this.StoreLayerObject(m_layer);
                }
                else
                {
                    m_layer = this.m_documentOfShapes.LayerList[this.m_documentOfShapes.LayerList.Count - 1];
                }
            }
        }

        /// <summary>
        /// オフセット情報をレイヤに格納する
        /// </summary>
        private void AddToLayer()
        {
            this._CreateLayer();
            if (m_layer != null)
            {
                // Offsets are stored divided by 1000, so an offset of 2500 becomes 2.5 on the
                // layer.
                m_layer.OffsetX = this.m_hansDrillStatusInfo.OffsetX / 1000;
                m_layer.OffsetY = this.m_hansDrillStatusInfo.OffsetY / 1000;
            }
        }


        /// <summary>
        /// レイヤ名をそのまま返す
        /// </summary>
        /// <param name="stStr">処理データ</param>
        /// <returns>加工後のデータ</returns>
        private string _ReplacePrefixLayer(string stStr)
        {
            string returnStr = stStr;
            return returnStr;
        }

        /// <summary>
        /// 現在のレイヤ名を前に付けたレイヤ名に変換
        /// </summary>
        /// <param name="stStr">処理データ</param>
        /// <returns>加工後のデータ</returns>
        private string _ReadShheetPath(string stStr)
        {
            string returnStr = stStr;
            // Without a current tool layer the name is used unchanged.
            if (!string.IsNullOrEmpty(m_current))
            {
                returnStr = m_current + StringTable.A(3500) + stStr;
            }
            return returnStr;
        }


        /// <summary>
        /// レイヤをドキュメントに格納する
        /// </summary>
        /// <param name="layerInfo">レイヤ</param>
        private void StoreLayerObject(IxtadorLayer layerInfo)
        {
            if (layerInfo != null)
            {
                // Each new layer takes the offsets in effect when it is stored; later offset
                // changes reach only the current layer, through AddToLayer.
                layerInfo.OffsetX = this.m_hansDrillStatusInfo.OffsetX / 1000;
                layerInfo.OffsetY = this.m_hansDrillStatusInfo.OffsetY / 1000;
                this.m_documentOfShapes.LayerList.Add(layerInfo);
            }
        }

        #region IDisposable 実装
        /// <summary>
        /// メモリを開放 
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // ガベージコレクタにオブジェクトクリーンアップをしないように指示する
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// 指定したオブジェクト及び使用されているアンマネージドリソースを解放します 
        /// </summary>
        /// <param name="disposing">true:メモリを開放する/false:メモリを開放しない</param>
        private void Dispose(bool disposing)
        {
            if (!this.m_disposed)
            {
                if (disposing)
                {
                    // Disposes the reader supplied through SetReader; the finalizer passes false
                    // and so only marks the instance disposed.
                    if (this.m_reader != null)
                    {
                        this.m_reader.Dispose();
                    }
                }
            }
            this.m_disposed = true;
        }

        /// <summary>
        /// デストラクタでメモリを開放する
        /// </summary>
        ~HansDrillFileReader()
        {
            this.Dispose(false);
        }
        #endregion

        /// <summary>
        /// IComparer メンバ
        /// </summary>
        /// <param name="obj1">ToolInformation</param>
        /// <param name="obj2">ToolInformation</param>
        /// <returns></returns>
        public int Compare(object obj1, object obj2)
        {
            // Arguments that are not ToolInformation throw InvalidCastException here; the result
            // is 1 when the tool names match ignoring case and 0 otherwise.
            ToolInformation info1 = (ToolInformation)obj1;
            ToolInformation info2 = (ToolInformation)obj2;

            return ((string.Equals(info1.toolName, info2.toolName, StringComparison.OrdinalIgnoreCase)) ? 1 : 0);
        }
        

        /// <summary>
        /// 解析前処理終了時イベント
        /// </summary>
        public void OnAfterPreprocessedData()
        {
            //処理なし
        }

        /// <summary>
        /// 解析終了後イベント
        /// </summary>
        public void OnAfterPostProcessedData()
        {
            //処理なし
        }

        /// <summary>
        /// 指定ファイルパスのファイルを読み取る
        /// </summary>
        public void ReadFile()
        {
            // The success flag from ReadDrillFile is not passed on; failures reach the caller only
            // as exceptions or as entries in the error information list.
            bool ret = this.ReadDrillFile();
        }

        /// <summary>
        /// ファイル読み込み時エラーデータ格納用インスタンスを設定
        /// </summary>
        /// <param name="eventArg">エラーデータ</param>
        public void SetErrorInformation(ErrorInformationEventArgs eventArg)
        {
            this.m_errorInfoInstance = eventArg;
        }

        /// <summary>
        /// _ScanFile overwrites this flag when it starts, so a value set before ReadFile does not
        /// reach the scan.
        /// </summary>
        public void SetTerminateReading(bool terminate)
        {
            this.m_terminateReading = terminate;
        }

        /// <summary>
        /// shape_documentへのリファレンスをセット
        /// </summary>
        /// <param name="document"></param>
        public void SetDocument(ShapeDocument document)
        {
            m_documentOfShapes = document;
            if (m_documentOfShapes != null)
            {
                // Sets micrometer units and clears every layer, so it must be called before
                // ReadFile, and it discards any layers the document already held.
                m_documentOfShapes.Units = new Unit(UnitType.Micrometer);
                m_documentOfShapes.LayerList.Clear();
            }
        }

        /// <summary>
        /// 読み取りストリームをセット
        /// </summary>
        /// <param name="reader">ファイルストリーム</param>
        public void SetReader(StreamReader reader)
        {
            // The reader is neither opened nor checked here; ReadDrillFile and Dispose close it.
            this.m_reader = reader;
        }

        /// <summary>
        /// 非同期コンテキストをセット
        /// </summary>
        /// <param name="context">非同期コンテキスト</param>
        public void SetReaderAsyncContext(FileReaderAsyncContext context)
        {
            // May be null, in which case the scan runs without cancellation checks.
            m_context = context;
        }

    }
}
