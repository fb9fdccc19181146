using UnityEngine;

using UnityEngine.UI;

public class LetterController : TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<LetterContensManager>{
  public Animator State;
  public string CompleteState;
  public string InputText;
  private Text _titleField;
  
  /// <summary>
  /// Found once and cached. It is a child named TitleLine if this object's name contains
  /// LetterView, otherwise a sibling under the parent; TextFiled below works the same way with
  /// TextLine.
  /// </summary>
  public Text TitleFiled{
    get{
      if(_titleField != null){
        return this._titleField;
      }
      
      string fieldName = "TitleLine";
      if(name.Contains("LetterView")){
        this._titleField = transform.FindChild(fieldName).GetComponent<Text>();
      }else{
        this._titleField = transform.parent.FindChild(fieldName).GetComponent<Text>();
      }

      return this._titleField;
    }
  }

  private Text _textField;
  public Text TextFiled{
    get{
      if(_textField != null){
        return this._textField;
      }

      string fieldName = "TextLine";
      if(name.Contains("LetterView")){
        this._textField = transform.FindChild(fieldName).GetComponent<Text>();
      }else{
        this._textField = transform.parent.FindChild(fieldName).GetComponent<Text>();
      }
      
      return this._textField;
    }
  }

  int _lineCount;
  string[] _titleLine;
  string[] _textLine;
  
  private bool initialized = false;

  public float _waitTime = 0;
  public int _textCount = 0;
  
  public void initialize(){
    TitleFiled.text = InputText;
    Vector2 vector = TitleFiled.GetComponent<RectTransform>().anchoredPosition;
    // The field is filled with the whole text to measure it, then y is set from the height.
    // Example: preferredHeight 40 gives 40/2 + 7 - 15 = 12 for the title and 40/2 - 15 = 5 for the
    // body.
    vector.Set(vector.x, ( (TitleFiled.preferredHeight/2) + 7 - (15) ));
    TitleFiled.GetComponent<RectTransform>().anchoredPosition = vector;
    TitleFiled.text = string.Empty;
    // Both arrays come from the same InputText split on '\n', so their indices match. The appended
    // \0 makes the last line one character longer, which isComplete allows for.
    _titleLine = InputText.Split('\n');
    _titleLine[_titleLine.Length-1] += "\0";

    TextFiled.text = InputText;
    vector = TextFiled.GetComponent<RectTransform>().anchoredPosition;
    vector.Set(vector.x, ( (TextFiled.preferredHeight/2) - (15)));
    TextFiled.GetComponent<RectTransform>().anchoredPosition = vector;
    TextFiled.text = string.Empty;
    _textLine = InputText.Split('\n');
    _lineCount = 0;
    _textCount = 0;
    _textLine[_textLine.Length-1] += "\0";

    initialized = true;
  }

  // Update is called once per frame
  void Update () {
    if(!initialized){
      return;
    }
    
    if(isComplete()){
      return;
    }
    _waitTime += Time.deltaTime;
    if(_textLine[_lineCount].Length > _textCount && _waitTime > 0.07f){
      if(_lineCount == 0){
        TitleFiled.text += _titleLine[_lineCount].Substring(_textCount, 1);
      }else{
        TextFiled.text += _textLine[_lineCount].Substring(_textCount, 1);
      }
      this._waitTime = 0;
      this._textCount++;
    }
  }

  public void next(){
    if(isComplete()){
      State.SetBool(CompleteState,true);
      return;
    }
    // The current line is fully shown, so a new body line starts. A line that is only \r, left by
    // a blank line in \r\n text, is skipped with one more line break.
    if(_textLine[_lineCount].Length <= _textCount){
      TextFiled.text += "\n";
      _lineCount++;
      _waitTime = 0;
      _textCount = 0;
      if(_textLine[_lineCount] == "\r"){
        TextFiled.text += "\n";
        _lineCount++;
      }
    }else{
      // The line is still being revealed: append its rest and mark it finished, so the next press
      // advances.
      if(_lineCount == 0){
        TitleFiled.text += _titleLine[_lineCount].Substring(_textCount);
      _textCount = _textLine[_lineCount].Length;
      }else{
        TextFiled.text += _textLine[_lineCount].Substring(_textCount);
      _textCount = _textLine[_lineCount].Length;
      }
    }

  }
  public bool isComplete(){
    if(_lineCount == 0){
     // The last line counts as done once everything but its final character, the appended \0, is
     // shown. Example: "ab" becomes "ab\0" of length 3 and is complete when _textCount reaches 2.
     return _titleLine.Length <= _lineCount+1 && !(_titleLine[_lineCount].Length > _textCount+1);
    }
    return _textLine.Length <= _lineCount+1 && !(_textLine[_lineCount].Length > _textCount+1);
  }
  
}
