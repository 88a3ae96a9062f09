using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Ixtador.Framework.UndoRedo
{
  // undo/redo 기능을 구현하는 stack
  // undo/redo를 이용하여 수정이 가능한 target들을 register target 해야
  // UndoRedoStack 객체를 통해 undo/redo가 가능해진다.
  // 실제 register target 그 자체가 처리되는 것은 아니고 target id를 얻어
  // undo/redo 처리에 사용하는 방식이다.
  public sealed class UndoRedoStack : IUndoRedoInfoProvider, IDisposable
  {
    #region public event
    // 새 action token issue 시 event 발생
    public event EventHandler<ActionTokenIssueEventArgs> ActionTokenIssued;

    // action token return(undo stack에 정상 저장) 시 event 발생
    public event EventHandler<ActionTokenIssueEventArgs> ActionTokenReturned;

    // action token dispose 시 event 발생
    public event EventHandler<ActionTokenIssueEventArgs> ActionTokenDisposed;

    // undo/redo grouping이 시작될 때 event 발생
    public event EventHandler<UndoRedoGroupEventArgs> UndoRedoGroupingStart;

    // undo/redo grouping이 중단될 때 event 발생
    public event EventHandler<UndoRedoGroupEventArgs> UndoRedoGroupingStopped;

    // undo/redo grouping이 취소될 때 event 발생
    public event EventHandler<UndoRedoGroupEventArgs> UndoRedoGroupingDisposed;

    // undo 작업이 시작되기 전 event 발생
    public event EventHandler<UndoRedoEventArgs> BeforeUndoAction;

    // undo 작업이 완료된 후 event 발생
    public event EventHandler<UndoRedoEventArgs> AfterUndoAction;

    // redo 작업이 시작되기 전 event 발생
    public event EventHandler<UndoRedoEventArgs> BeforeRedoAction;

    // redo 작업이 완료된 후 event 발생
    public event EventHandler<UndoRedoEventArgs> AfterRedoAction;
    #endregion

    #region public properties
    public const int InvalidInstanceId = 0;
    public int UID { get { return m_uid; } }
    // 현재 stack의 owner인 UndoRedoManager 객체
    public UndoRedoManager UndoRedoManager { get { return m_undoRedoMan; } }
    // undo 작업 가능 여부
    public bool CanUndo { get { return (m_undoStack.Count > 0 || m_UndoActionNameUIStack.Count > 0); } }
    // redo 작업 가능 여부
    public bool CanRedo { get { return (m_redoStack.Count > 0 || m_RedoActionNameUIStack.Count > 0); } }
    // undo 정보
    // memory undo stack과 disk에 저장된 undo 정보를 함께 돌려준다.
    public string[] UndoHistory
    {
      get
      {
        IEnumerator<ActionToken> memUndoEnum = m_undoStack.GetEnumerator();
        string[] undoInfo = new string[m_undoStack.Count + m_UndoActionNameUIStack.Count];

        int undoCount = 0;
        while (memUndoEnum.MoveNext())
        {
          undoInfo[undoCount] = memUndoEnum.Current.ToString();
          undoCount += 1;
        }

        IEnumerator<string> diskUndoEnum = m_UndoActionNameUIStack.GetEnumerator();
        while (diskUndoEnum.MoveNext())
        {
          undoInfo[undoCount] = diskUndoEnum.Current;
          undoCount += 1;
        }

        return undoInfo;
      }
    }
    // redo 정보
    // memory redo stack과 disk에 저장된 redo 정보를 함께 돌려준다.
    public string[] RedoHistory
    {
      get
      {
        IEnumerator<ActionToken> memRedoEnum = m_redoStack.GetEnumerator();
        string[] redoInfo = new string[m_redoStack.Count + m_RedoActionNameUIStack.Count];

        int redoCount = 0;
        while (memRedoEnum.MoveNext())
        {
          redoInfo[redoCount] = memRedoEnum.Current.ToString();
          redoCount += 1;
        }

        IEnumerator<string> diskRedoEnum = m_RedoActionNameUIStack.GetEnumerator();
        while (diskRedoEnum.MoveNext())
        {
          redoInfo[redoCount] = diskRedoEnum.Current;
          redoCount += 1;
        }

        return redoInfo;
      }
    }
    // memory에 유지하는 최대 undo stack entry 갯수
    public int MaximumUndoEntriesInMemory { get { return m_maxEntriesUndoRedoStackInMemory; } set { m_maxEntriesUndoRedoStackInMemory = value; } }
    // memory에 남길 entry 갯수를 정할 때 사용하는, 한 번에 disk로 옮기는 undo entry 갯수
    public int NumberOfUndoEntriesSaveToDiskAtOnce { get { return m_numberOfUndoEntriesSaveToDiskAtOnce; } set { m_numberOfUndoEntriesSaveToDiskAtOnce = value; } }
    #endregion

    #region private definitions
    // memory의 undo stack이 가질 수 있는 entry 최대 갯수
    private int m_maxEntriesUndoRedoStackInMemory;
    // 한 번에 disk로 옮기는 undo entry 갯수
    private int m_numberOfUndoEntriesSaveToDiskAtOnce;
    private Hashtable m_ComponentIdToTargetIndexHash;  // component id - target hash table.
    private Stack<ActionToken> m_undoStack;  // 실행 취소 스택
    private Stack<ActionToken> m_redoStack;  // 다시 실행 스택
    private ActionToken m_currActionToken;  // 현재 추가되고 있는 작업 토큰
    private Stack<string> m_UndoActionNameUIStack;
    private Stack<string> m_RedoActionNameUIStack;
    private bool m_isUndoInProgress;  // undo 작업 진행중임을 표시
    private bool m_isRedoInProgress;  // redo 작업 진행중임을 표시
    private ActionToken m_currUndoingActionToken;  // 현재 undo 작업 중인 작업 item
    private ActionToken m_currRedoingActionToken;  // 현재 redo 작업 중인 작업 item
    private int m_uid;
    private UndoRedoManager m_undoRedoMan;  // 이 Undo/Redo 스택을 소유한 undo/redo manager
    private List<string> m_UndoRedoGroupNames;  // undo/redo grouping을 위함.
    private Stack<ActionToken> m_UndoredoGroupActionTokens;  // undo/redo grouping을 위함.
    private string m_strUndoStackFile;  // undo stack을 저장할 임시 file 경로
    private FileStream m_undoStackFileStream;  // memory가 전부 찼을 때 저장할 file stream
    private long m_undoStackPos;  // undo file에 마지막으로 저장된 묶음의 위치
    private int m_undoStackEmptyCheckPos;  // 한 묶음으로 disk에 저장할 entry 갯수
    private string m_strRedoStackFile;  // redo stack을 저장할 임시 file 경로
    private FileStream m_redoStackFileStream;  // memory가 전부 찼을 때 저장할 redo용 file stream
    private long m_redoStackPos;  // redo file에 마지막으로 저장된 묶음의 위치
    #endregion

    #region constructor
    public UndoRedoStack()
    {
      m_undoStack = new Stack<ActionToken>();
      m_redoStack = new Stack<ActionToken>();
      m_UndoredoGroupActionTokens = new Stack<ActionToken>();
      m_UndoRedoGroupNames = new List<string>();

      m_ComponentIdToTargetIndexHash = new Hashtable();
      m_maxEntriesUndoRedoStackInMemory = Setting.UndoRedo.DEFAULT_MAX_ENTRIES_INMEMORY_UNDOREDOSTACK;
      m_numberOfUndoEntriesSaveToDiskAtOnce = Setting.UndoRedo.NUMBER_OF_UNDO_ENTRIES_SAVE_TO_DISK_AT_ONCE;
      // The block size is captured once here and used by both the undo and redo archives.
      m_undoStackEmptyCheckPos = m_numberOfUndoEntriesSaveToDiskAtOnce;

      m_UndoActionNameUIStack = new Stack<string>();
      m_RedoActionNameUIStack = new Stack<string>();

      m_uid = UndoRedoManager.GenerateId();

      // Each stack owns two temp files. They are deleted only in Dispose, so an undisposed stack
      // leaves them behind.
      m_strUndoStackFile = Path.GetTempFileName(); // file을 저장할 경로
      m_undoStackFileStream = new FileStream(m_strUndoStackFile, FileMode.OpenOrCreate, FileAccess.ReadWrite);
      m_undoStackPos = 0;

      m_strRedoStackFile = Path.GetTempFileName(); // file을 저장할 경로
      m_redoStackFileStream = new FileStream(m_strRedoStackFile, FileMode.OpenOrCreate, FileAccess.ReadWrite);
      m_redoStackPos = 0;
    }
    #endregion

    #region public methods
    // 새로운 작업 item을 issue한다.
    public ActionToken IssueNewToken(int componentId, string actionName)
    {
      if (m_currActionToken != null)
        throw new InvalidOperationException("Another undo/redo token is already active. token=" + m_currActionToken + " ,tokenActive=" + actionName);
      if (m_isUndoInProgress)
      {
        string errmsg = "IssueNewToken incorrectly invoked during undo.";
        if (m_currUndoingActionToken != null)
        {
          errmsg += ",currUndoingActionToken=" + m_currUndoingActionToken;
          errmsg += ",tokenActive=" + actionName;
        }
        throw new InvalidOperationException(errmsg);
      }
      if (m_isRedoInProgress)
      {
        string errmsg = "IssueNewToken incorrectly invoked during redo.";
        if (m_currRedoingActionToken != null)
        {
          errmsg += ",currRedoingActionToken=" + m_currRedoingActionToken;
          errmsg += ",tokenActive=" + actionName;
        }
        throw new InvalidOperationException(errmsg);
      }

      // Group names wait until the first token is issued. Group tokens are then created with that
      // token's componentId, and the last started group sits on top.
      for (int i = 0; i < m_UndoRedoGroupNames.Count; i++)
      {
        ActionToken grpToken = new ActionToken(componentId, m_UndoRedoGroupNames[i]);
        if (grpToken != null)
          m_UndoredoGroupActionTokens.Push(grpToken);  // push the grouping token
      }

      m_UndoRedoGroupNames.Clear();

      m_currActionToken = new ActionToken(componentId, actionName);
      if (ActionTokenIssued != null)
      {
        ActionTokenIssued(this, new ActionTokenIssueEventArgs(m_currActionToken));
      }
      return m_currActionToken;
    }

    /// <summary>
    /// The text editor's names: an action is a token (IssueNewToken, ReturnToken), a named
    /// action without a component a grouping (StartUndoRedoGrouping, StopUndoRedoGrouping).
    /// </summary>
    public ActionToken BeginChangeAction(int componentId, string actionName) { return IssueNewToken(componentId, actionName); }
    public ActionToken BeginAction(int componentId, string actionName) { return IssueNewToken(componentId, actionName); }
    public void BeginAction(string actionName) { StartUndoRedoGrouping(actionName); }
    public void EndAction(ActionToken token) { ReturnToken(token); }
    public void EndAction() { StopUndoRedoGrouping(); }

    // 작업 item 반환
    public void ReturnToken(ActionToken token)
    {
      if (m_currActionToken == null)
        throw new InvalidOperationException("Attempted to return a token when no token is active.");
      if (m_isUndoInProgress)
      {
        string errmsg = "IssueNewToken incorrectly invoked during undo.";
        if (m_currUndoingActionToken != null)
        {
          errmsg += ",currUndoingActionToken=" + m_currUndoingActionToken;
          errmsg += ",tokenActive=" + token;
        }
        throw new InvalidOperationException(errmsg);
      }
      if (m_isRedoInProgress)
      {
        string errmsg = "IssueNewToken incorrectly invoked during redo.";
        if (m_currRedoingActionToken != null)
        {
          errmsg += ",currRedoingActionToken=" + m_currRedoingActionToken;
          errmsg += ",tokenActive=" + token;
        }
        throw new InvalidOperationException(errmsg);
      }

      // if part of a grouping than remove the grouping token above this token and add this token into that.
      if (m_UndoredoGroupActionTokens.Count > 0)
        m_UndoredoGroupActionTokens.Peek().AddCommand(token.GetCommands());
      else
      {
        // A new edit outside grouping becomes one undo entry and invalidates all redo history,
        // both in memory and on disk.
        m_undoStack.Push(token);
        // 큐의 길이가 최대 허용 길이를 넘어간 경우 disk에 저장하고, redo 정보는 비운다.
        SaveUndoToDisk();
        ClearRedo();
      }
      m_currActionToken = null;
      if (ActionTokenReturned != null)
      {
        ActionTokenReturned(this, new ActionTokenIssueEventArgs(token));
      }
    }

    // 작업 item을 dispose 처리한다.
    public void DisposeToken(ActionToken token)
    {
      if (m_currActionToken == null)
        throw new InvalidOperationException("Attempted to dispose a token when no token is active.");
      token.Undo(this);
      m_currActionToken = null;
      if (ActionTokenDisposed != null)
      {
        ActionTokenDisposed(this, new ActionTokenIssueEventArgs(token));
      }
    }

    // undo/redo grouping을 시작한다.
    // 실행 취소 및 다시 실행 작업을 grouping할 수 있게 한다.
    // 여기서 시작된 action name은 예를 들면 다음과 같을 수 있다.
    // 회사 배정 -> "이 칼리지에 대해여 회사를 삭제"
    // start undo/redo grouping "이 칼리지에 대해 회사 정보를 삭제"
    //   삭제되는 회사에 대하여 (각각의 회사 정보 id에 대하여)
    //      회사 정보를 삭제
    //   next company information
    // end undo/redo groupingp
    public void StartUndoRedoGrouping(string groupName)
    {
      m_UndoRedoGroupNames.Add(groupName);
      if (UndoRedoGroupingStart != null)
      {
        UndoRedoGroupingStart(this, new UndoRedoGroupEventArgs());
      }
    }

    // grouping의 종료를 지시한다.
    // grouping mode에서 중첩된 startUndoRedoGrouping/stopUndoRedoGrouping으로
    // 모든 작업(스택된 모든 데이터 변경사항)의 구간이 이 단일 작업 단위로 보일 것이다.
    // undo반드시 startUndoRedoGrouping 수행 후에 실행되어야 합니다.
    public void StopUndoRedoGrouping()
    {
      if (m_UndoredoGroupActionTokens.Count > 0 || m_UndoRedoGroupNames.Count > 0)
      {
        // If no token was issued since the start, the group has only a pending name, and stopping
        // it just drops that name with no undo entry.
        if (m_UndoRedoGroupNames.Count > 0)
          m_UndoRedoGroupNames.RemoveAt(m_UndoRedoGroupNames.Count - 1);
        else
        {
          ActionToken tk = m_UndoredoGroupActionTokens.Pop();
          // A nested group folds into its enclosing group. Only the outermost group becomes a
          // single undo entry.
          if (m_UndoredoGroupActionTokens.Count > 0)
            m_UndoredoGroupActionTokens.Peek().AddCommand(tk.GetCommands());
          else
          {
            m_undoStack.Push(tk);
            // 큐의 길이가 최대 허용 길이를 넘어간 경우 disk에 저장하고, redo 정보는 비운다.
            SaveUndoToDisk();
            ClearRedo();
          }
        }

        if (UndoRedoGroupingStopped != null)
        {
          UndoRedoGroupingStopped(this, new UndoRedoGroupEventArgs());
        }
      }
      else
      {
        throw new InvalidOperationException("StopUndoRedoGrouping is called when there is no active StartUndoRedoGrouping. The calles should remove extra StopUndoRedoGrouping calls in their code.");
      }
    }

    // grouping 해제(단일 item으로 grouping될 떄 dispose처리)
    // 모든 StartUndoRedoGrouping은 적절하게 StopUndoRedoGrouping 또는 DisposeUndoRedoGrouping 중 한번만(그리고 단지 한 번만) 호출되어야한다.
    // disposeUndoRedoGrouping는 startUndoRedoGrouping의 영향을 완전히 취소합니다.
    public void DisposeUndoRedoGrouping()
    {
      if (m_UndoredoGroupActionTokens.Count > 0 || m_UndoRedoGroupNames.Count > 0)
      {
        if (m_UndoRedoGroupNames.Count > 0)
          m_UndoRedoGroupNames.RemoveAt(m_UndoRedoGroupNames.Count - 1);
        else
          m_UndoredoGroupActionTokens.Pop().Undo(this);
        if (UndoRedoGroupingDisposed != null)
        {
          UndoRedoGroupingDisposed(this, new UndoRedoGroupEventArgs());
        }
      }
      else
      {
        throw new InvalidOperationException("DisposeUndoRedoGrouping is called when there is no active StartUndoRedoGrouping. The calles should remove extra disposeUndoRedoGrouping calls in their code.");
      }
    }

    // undo 수행. 가장 최신의 작업을 취소한다.
    public void Undo()
    {
      // When memory is empty but archived entries exist, one block is reloaded first so Undo can
      // still proceed.
      if (m_undoStack.Count == 0)
      {
        AdjustUndoStackFilledMarkerPosition();
      }

      if (m_undoStack.Count > 0)
      {
        // BeforeUndoAction fires before the token and grouping checks, so handlers can run even
        // when the call then throws.
        if (BeforeUndoAction != null)
        {
          BeforeUndoAction(this, new UndoRedoEventArgs());
        }

        if (m_currActionToken != null)
          throw new InvalidOperationException("Cannot undo while token is active. You must return or dispose the active token, yielding a balanced grouping operation when it was issued.");
        if (m_UndoredoGroupActionTokens.Count > 0 || m_UndoRedoGroupNames.Count > 0)
          throw new InvalidOperationException("Cannot undo while grouping is active. You must stop grouping after all relevant undoable operations have been issued.");
        m_isUndoInProgress = true;
        m_currUndoingActionToken = m_undoStack.Pop();
        m_currUndoingActionToken.Undo(this);
        // The undone token moves to redo. That can push the redo stack over the limit, which is
        // why SaveRedoToDisk follows.
        m_redoStack.Push(m_currUndoingActionToken);
        m_isUndoInProgress = false;
        SaveRedoToDisk();
        if (AfterUndoAction != null)
        {
          AfterUndoAction(this, new UndoRedoEventArgs(m_currUndoingActionToken.GetResponsibilityFlags()));
        }
      }
    }

    // redo 수행. 가장 마지막의 undo 작업을 reverse한다.
    public void Redo()
    {
      if (m_redoStack.Count == 0)
      {
        AdjustRedoStackFilledMarkerPosition();
      }

      if (m_redoStack.Count > 0)
      {
        if (BeforeRedoAction != null)
        {
          BeforeRedoAction(this, new UndoRedoEventArgs());
        }

        if (m_currActionToken != null)
          throw new InvalidOperationException("Cannot redo while token is active. You must return or dispose the active token, yielding a balanced grouping operation when it was issued.");
        if (m_UndoredoGroupActionTokens.Count > 0 || m_UndoRedoGroupNames.Count > 0)
          throw new InvalidOperationException("Cannot redo while grouping is active. You must stop grouping after all relevant undoable operations have been issued.");
        m_isRedoInProgress = true;
        m_currRedoingActionToken = m_redoStack.Pop();
        // Redo reapplies the token's state and moves it back to the undo stack, so the undo limit
        // is checked again afterwards.
        m_currRedoingActionToken.Redo(this);
        m_undoStack.Push(m_currRedoingActionToken);
        m_isRedoInProgress = false;
        SaveUndoToDisk();
        if (AfterRedoAction != null)
        {
          AfterRedoAction(this, new UndoRedoEventArgs(m_currRedoingActionToken.GetResponsibilityFlags()));
        }
      }
    }

    // numberOfLevels만큼 undo 수행
    public void UndoMultiple(int numberOfLevels)
    {
      // Undo does nothing on an empty history, so asking for more levels than exist just stops
      // having any effect. Zero or a negative count does nothing.
      for (int i = 1; i <= numberOfLevels; i++)
      {
        Undo();
      }
    }

    // numberOfLevels만큼의 redo작업 수행
    public void RedoMultiple(int numberOfLevels)
    {
      for (int i = 1; i <= numberOfLevels; i++)
      {
        Redo();
      }
    }

    // 주어진 register target으로 undo/redo를 적용할 수 있게 등록
    // 이미 등록된 target이면 기존 id를 돌려준다.
    public int RegisterTarget(object target)
    {
      int id = 0;
      bool found = false;
      // The lookup is a linear scan that compares values with object ==, which means reference
      // equality for a target object. Registering the same instance twice returns its existing id.
      foreach (DictionaryEntry entry in m_ComponentIdToTargetIndexHash)
      {
        if (entry.Value == target)
        {
          id = (int)entry.Key;
          found = true;
          break;
        }
      }

      if (!found)
      {
        id = UndoRedoManager.GenerateId();
        m_ComponentIdToTargetIndexHash.Add(id, target);
      }
      return id;
    }

    // 주어진 target id를 undo/redo 적용 대상에서 삭제
    public void UnregisterTarget(object targetId)
    {
      // The key is the int id boxed as object. Hashtable matches it by value equality, and
      // removing an unknown id does nothing.
      m_ComponentIdToTargetIndexHash.Remove(targetId);
    }

    internal void SetUID(int uid)
    {
      m_uid = uid;
    }

    internal void SetUndoRedoManager(UndoRedoManager undoRedoManager)
    {
      m_undoRedoMan = undoRedoManager;
    }

    // undo/redo stack을 삭제
    public void ClearUndoRedoStack()
    {
      m_undoStack.Clear();
      m_UndoActionNameUIStack.Clear();
      m_undoStackPos = 0;
      if (File.Exists(m_strUndoStackFile) && m_undoStackFileStream != null)
      {
        // Truncating to 0 discards every archived block, so the undo file and the name stack stay
        // consistent with each other.
        m_undoStackFileStream.SetLength(m_undoStackPos);
      }
      ClearRedo();
    }

    object IUndoRedoInfoProvider.GetTargetById(int index)
    {
      if (!m_ComponentIdToTargetIndexHash.Contains(index))
        throw new InvalidOperationException("No target contains the given id. All target ids must be registered with registerTarget() before operations can be issued on that target.");
      return m_ComponentIdToTargetIndexHash[index];
    }

    #region safe dispose
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    bool m_Disposed;

    /// <summary>
    /// Runs once. The file streams are closed before their files are deleted.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (m_Disposed)
        return;

      if (disposing)
      {
        // 임시 file stream을 닫고 file을 삭제한다.
        if (m_undoStackFileStream != null)
          m_undoStackFileStream.Close();
        if (File.Exists(m_strUndoStackFile))
          File.Delete(m_strUndoStackFile);

        if (m_redoStackFileStream != null)
          m_redoStackFileStream.Close();
        if (File.Exists(m_strRedoStackFile))
          File.Delete(m_strRedoStackFile);

      }
      m_Disposed = true;
    }
    #endregion
    #endregion

    #region private methods

    // undo stack에 저장된 데이터를 파일로 저장한다.
    private void SaveUndoToDisk()
    {
      // Archiving starts only when the memory stack grows past the limit, so each return or redo
      // adds one entry and at most one archive pass runs.
      if (m_undoStack.Count > m_maxEntriesUndoRedoStackInMemory)
      {
        // Stack.ToArray puts the newest entry at index 0 and the oldest at Count - 1. The loop
        // below walks from the oldest end toward copyUntil.
        ActionToken[] array_undo = m_undoStack.ToArray();

        IFormatter formatter = new BinaryFormatter();

        int i = m_undoStack.Count - 1;
        // Entries at indexes 0..copyUntil stay in memory and the rest go to disk. For example,
        // with a limit of 10, a batch of 5 and 11 entries, copyUntil is 5, indexes 6..10 are
        // written, and the 6 newest stay.
        int copyUntil = m_maxEntriesUndoRedoStackInMemory - m_numberOfUndoEntriesSaveToDiskAtOnce;
        while (i > copyUntil)
        {
          // should have dumped all of the current file into the file prior
          long blockPos = m_undoStackFileStream.Position;
          // save the position of the previous block
          formatter.Serialize(m_undoStackFileStream, m_undoStackPos);
          m_undoStackPos = blockPos;
          // now save the number of entries that will be archived next
          int entriesToSave = (i - m_undoStackEmptyCheckPos) > copyUntil ? m_undoStackEmptyCheckPos : (i - copyUntil);

          formatter.Serialize(m_undoStackFileStream, entriesToSave);
          // Within a block, entries are written from the lower index (newer) to the higher index
          // (older). AdjustUndoStackFilledMarkerPosition depends on this order when it appends
          // them below the memory entries.
          for (int j = entriesToSave - 1; j >= 0; j--)
          {
            ActionToken act = array_undo[i - j];
            try
            {
              formatter.Serialize(m_undoStackFileStream, act);
            }
            catch (Exception ex)
            {
              throw new IOException(" 해당 객체는 직렬화할 수 없는 " + "Non-serializable 객체입니다. ", ex) { Source = act.ToString() };
            }
          }

          i -= entriesToSave;
        }

        // The names are pushed oldest first, so the top of the name stack is the newest archived
        // entry. UndoHistory can then list memory and disk entries together, newest to oldest.
        for (int j = m_undoStack.Count - 1; j > copyUntil; j--)
        {
          ActionToken act = array_undo[j];
          m_UndoActionNameUIStack.Push(act.ToString());
        }

        GC.Collect();
        m_undoStack.Clear();
        // The stack is rebuilt from copyUntil down to 0, so index 0, the newest entry, ends up on
        // top again.
        for (int j = copyUntil; j >= 0; j--)
        {
          m_undoStack.Push(array_undo[j]);
        }
        // Flush so that a later Seek and Deserialize on the same stream sees every block written
        // here.
        m_undoStackFileStream.Flush();
      }
    }

    // disk에 마지막으로 저장된 undo entry 묶음을 undo stack으로 다시 읽어온다.
    private void AdjustUndoStackFilledMarkerPosition()
    {
      // This runs only when the memory undo stack is empty. It reloads just the last written block
      // and leaves older blocks on disk for later calls.
      if (File.Exists(m_strUndoStackFile))
      {
        if (m_undoStackFileStream != null && m_undoStackFileStream.Length > 0)
        {
          List<ActionToken> lstFetechedAct = new List<ActionToken>(m_undoStack.ToArray());

          IFormatter formatter = new BinaryFormatter();

          long TempUndoStackPos = m_undoStackPos;
          // Reading starts at the last block. The previous-block position read next becomes the
          // new tail of the chain.
          long curPos = m_undoStackFileStream.Seek(m_undoStackPos, SeekOrigin.Begin);

          //Reading Position
          m_undoStackPos = (long)formatter.Deserialize(m_undoStackFileStream);
          int entriesToLoad = (int)formatter.Deserialize(m_undoStackFileStream);

          for (int i = 0; i < entriesToLoad; i++)
          {
            ActionToken obj = (ActionToken)formatter.Deserialize(m_undoStackFileStream);
            // Each reloaded entry removes one archived name, which keeps UndoHistory and CanUndo
            // in step with what is still on disk.
            string strUndoActionNameUIStack = m_UndoActionNameUIStack.Pop();
            lstFetechedAct.Add(obj);
          }

          m_undoStack.Clear();
          // The list is ordered newest first, so pushing from its end puts the newest reloaded
          // entry on top.
          for (int i = lstFetechedAct.Count - 1; i >= 0; i--)
          {
            m_undoStack.Push(lstFetechedAct[i]);
          }

          // Truncating at the start of the consumed block drops it from the file. The stream
          // position then falls back to the new length, so the next archive block is appended
          // there.
          m_undoStackFileStream.SetLength(TempUndoStackPos);
        }
      }
    }

    // redo stack에 저장된 데이터를 파일로 저장한다.
    private void SaveRedoToDisk()
    {
      // This mirrors SaveUndoToDisk for the redo stack and file. It uses the same limit and the
      // same block size, m_undoStackEmptyCheckPos.
      if (m_redoStack.Count > m_maxEntriesUndoRedoStackInMemory)
      {
        ActionToken[] array_undo = m_redoStack.ToArray();

        IFormatter formatter = new BinaryFormatter();

        int i = m_redoStack.Count - 1;
        int copyUntil = m_maxEntriesUndoRedoStackInMemory - m_numberOfUndoEntriesSaveToDiskAtOnce;
        while (i > copyUntil)
        {
          // should have dumped all of the current file into the file prior
          long blockPos = m_redoStackFileStream.Position;
          // save the position of the previous block
          formatter.Serialize(m_redoStackFileStream, m_redoStackPos);
          m_redoStackPos = blockPos;
          // now save the number of entries that will be archived next
          int entriesToSave = (i - m_undoStackEmptyCheckPos) > copyUntil ? m_undoStackEmptyCheckPos : (i - copyUntil);

          formatter.Serialize(m_redoStackFileStream, entriesToSave);
          for (int j = entriesToSave - 1; j >= 0; j--)
          {
            ActionToken act = array_undo[i - j];
            try
            {
              formatter.Serialize(m_redoStackFileStream, act);
            }
            catch (Exception ex)
            {
              throw new IOException(" 해당 객체는 직렬화할 수 없는 " + "Non-serializable 객체입니다. ", ex) { Source = act.ToString() };
            }
          }

          i -= entriesToSave;
        }

        for (int j = m_redoStack.Count - 1; j > copyUntil; j--)
        {
          ActionToken act = array_undo[j];
          m_RedoActionNameUIStack.Push(act.ToString());
        }
        GC.Collect();
        m_redoStack.Clear();
        for (int j = copyUntil; j >= 0; j--)
        {
          m_redoStack.Push(array_undo[j]);
        }
        m_redoStackFileStream.Flush();
      }
    }

    // disk에 마지막으로 저장된 redo entry 묶음을 redo stack으로 다시 읽어온다.
    private void AdjustRedoStackFilledMarkerPosition()
    {
      if (File.Exists(m_strRedoStackFile))
      {
        if (m_redoStackFileStream != null && m_redoStackFileStream.Length > 0)
        {
          List<ActionToken> lstFetechedAct = new List<ActionToken>(m_redoStack.ToArray());

          IFormatter formatter = new BinaryFormatter();

          // This mirrors the undo reload for the redo file. The value saved here is the truncation
          // point for the consumed block.
          long TempUndoStackPos = m_redoStackPos;
          long curPos = m_redoStackFileStream.Seek(m_redoStackPos, SeekOrigin.Begin);

          //Reading Position
          m_redoStackPos = (long)formatter.Deserialize(m_redoStackFileStream);
          int entriesToLoad = (int)formatter.Deserialize(m_redoStackFileStream);

          for (int i = 0; i < entriesToLoad; i++)
          {
            ActionToken obj = (ActionToken)formatter.Deserialize(m_redoStackFileStream);
            string strUndoActionNameUIStack = m_RedoActionNameUIStack.Pop();
            lstFetechedAct.Add(obj);
          }

          m_redoStack.Clear();
          for (int i = lstFetechedAct.Count - 1; i >= 0; i--)
          {
            m_redoStack.Push(lstFetechedAct[i]);
          }

          m_redoStackFileStream.SetLength(TempUndoStackPos);
        }
      }

    }

    // redo stack과 redo 파일을 비운다.
    private void ClearRedo()
    {
      m_redoStack.Clear();
      m_RedoActionNameUIStack.Clear();
      m_redoStackPos = 0;
      if (File.Exists(m_strRedoStackFile))
      {
        if (m_redoStackFileStream != null)
        {
          m_redoStackFileStream.SetLength(m_redoStackPos);
        }
      }
    }
    #endregion
  }
}
