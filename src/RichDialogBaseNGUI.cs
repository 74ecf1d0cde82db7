/*
 * Lays out a rich text string for NGUI by splitting it into pooled UILabel and UISprite children,
 * wrapping lines at maxWidth and recording the total width and height. Text between a pair of '#'
 * characters is taken as a sprite name from the atlas. Color tags of the form [RRGGBB], [RRGGBBAA]
 * and [-] are swapped for a '$' placeholder and replayed into new labels, so a color survives a
 * label break. RefreshText resets state through InitProp and feeds each character to AddNewChar,
 * which grows the current label, measures it, and cuts it and starts a new line on overflow. Once
 * enabled, or while editing, layout setters rerun RefreshText.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;



public class RichDialogBaseNGUI : MonoBehaviour
{
	public enum ModelType :int
	{
		TopLeft = 1,		//String start from left.
		TopRight = -1		//String start from right.
	}
		
	
	public const char ESCAPE_CHARACTER = '#';
	private const char BBCODE_SIGN = '$';
	/// <summary>
	/// The maxWidth setter ignores any value below this.
	/// </summary>
	public const int MIN_LINE = 100;
	
	[SerializeField]
	private string _realStr = string.Empty;			//The real string to display.
	[SerializeField]
	private ModelType _modelType = ModelType.TopLeft;		//Model type.
	[SerializeField]
	private int _maxWidth = 200;					//Max length for every line.
	/// <summary>
	/// Set by SetOffsetHeight and copied into _labelHeight by InitProp, so it serves as the line
	/// height; zero lets the labelHeight getter measure the first label instead.
	/// </summary>
	private int offsetHeight;
	private int _width;								//The total width of the rich dialog.
	private int _height;							//The total height of the rich dialog.
	[SerializeField]
	private int _fontSize = 25;						//font size of the dialog.
	[SerializeField]
	private UIFont _nguiFont;						//NGUI used font.
	[SerializeField]
	private UIAtlas _nguiAtlas;						//NGUI used atlas.
	[SerializeField]
	private Color _color = Color.white;				//Label color.
	[SerializeField]
	private int _depth;								//NGUI depth.
	[SerializeField]
	private bool _useOutLine;						//NGUI Effect style.
	[SerializeField]
	private int distanceX = 1;						//The distance between text and outline...
	[SerializeField]
	private Color _outlineColor=Color.black;
	
	
	[HideInInspector]
	[SerializeField]
	private List<UILabel> labelList = new List<UILabel>();
	[HideInInspector]
	[SerializeField]
	private List<UISprite> spriteList = new List<UISprite>();
	
	/////////////////////////////////////
	
	
	public bool canEditor = false; // UNITY EDITOR
	
	/// <summary>
	/// Collects the sprite name between two escape characters.
	/// </summary>
	private string buffStr = string.Empty;
	private int labelI = 0;
	private int spriteI = 0;
	private bool isEnable = false;
	private bool isEscape = false;
	/// <summary>
	/// True while a right-aligned string is laid out left-aligned, shifted by -maxWidth, after it
	/// needed a second line.
	/// </summary>
	private bool isVirtualLeft = false;
	
	private int currentLineWidth = 0;
	private UILabel currentLabel;
	private Vector2 currentInputPos = Vector2.zero;
	/// <summary>
	/// Extra downward shift for the current line, caused by a sprite taller than a label. When the
	/// line ends it is applied to every widget in currentLineLabelList.
	/// </summary>
	private int currentLineLabelYOffset = 0;
	private List<Transform> currentLineLabelList = new List<Transform>();
	/// <summary>
	/// Widgets on the single right-aligned line; each new width pushes the earlier ones left, so
	/// the line keeps its right edge at x 0.
	/// </summary>
	private List<Transform> rightTypeFirstLineList = new List<Transform>();
	/// <summary>
	/// Width of the current label at its last measurement, so only the growth from one character is
	/// added to currentLineWidth.
	/// </summary>
	private int lastWidth = 0;
	private int _labelHeight = 0;
	
	/// <summary>
	/// bbCodeIndex counts the tags consumed so far. isAddComplete is false while a color is open,
	/// i.e. the last tag was not [-], so a label started mid-color is prefixed with that tag.
	/// </summary>
	private int bbCodeIndex = 0;
	private bool isNeedAddBbCode = false;
	private bool isAddComplete = true;
	private List<string> bbCodeStrings = new List<string>();
	
	
	public string realStr
	{
		get {return _realStr;}
		set 
		{ 
			// Null is ignored, so the text can only be cleared with an empty string.
			if(value == null)
			{
				return;
			}
			if(value != realStr)
			{
				_realStr = value; 
				if (isEnable || canEditor)
				{
					RefreshText();
				}
			}
		}
		
	}

	public int width
	{
		 get{return _width;}
		private set
		{
			if(value != _width)
			{
				_width = value;
			}
		}
	}
	
	public int height
	{
		 get{return _height;}
		private set
		{
			if(value != _height)
			{
				_height = value;
			}
		}
	}
	
	public ModelType modelType
	{
		 get{return _modelType;}
		 set
		{
			if(value != _modelType)
			{
				_modelType = value;
				if(isEnable || canEditor)
				{
					foreach(var label in labelList)
					{
						if(modelType == ModelType.TopLeft)label.pivot = UIWidget.Pivot.TopLeft;
						else label.pivot = UIWidget.Pivot.TopRight;
					}
					foreach(var sprite in spriteList)
					{
						if(modelType == ModelType.TopLeft)sprite.pivot = UIWidget.Pivot.TopLeft;
						else sprite.pivot = UIWidget.Pivot.TopRight;
					}
					RefreshText();
				}
			}
		}
	}
	
	public int maxWidth
	{
		get{return _maxWidth;}
		set
		{
			if(value < MIN_LINE)
			{
				return;
			}
			if(value != _maxWidth)
			{
				_maxWidth = value;
				if(isEnable || canEditor)
				{
					RefreshText();
				}
			}
		}
	}
	
	public int fontSize
	{
		get{return _fontSize;}
		set
		{
			if(value < 1)
			{
				return;
			}
			if(value != _fontSize)
			{
				_fontSize = value;
				if(isEnable || canEditor)
				{
					// _labelHeight is reset and then read back from the last label after resizing,
					// so labelHeight follows the new font size.
					_labelHeight = 0;
					foreach(var label in labelList)
					{
						label.fontSize = _fontSize;
						_labelHeight = label.height;
					}
					RefreshText();
				}
			}
		}
	}
	
	public UIFont nguiFont
	{
		get{return _nguiFont;}
		set
		{
			if(value != _nguiFont)
			{
				_nguiFont = value;
				if(isEnable || canEditor)
				{
					foreach(var label in labelList)
					{
						label.bitmapFont = _nguiFont;
					}
					RefreshText();
				}
			}
		}
	}
	
	public UIAtlas nguiAtlas
	{
		get{return _nguiAtlas;}
		set
		{
			if(value != _nguiAtlas)
			{
				_nguiAtlas = value;
				if(isEnable || canEditor)
				{
					foreach(var sprite in spriteList)
					{
						sprite.atlas = _nguiAtlas;
					}
				}
			}
		}
	}
	
	public Color color
	{
		get{return _color;}
		set
		{
			if(value != _color)
			{
				_color = value;
				if(isEnable || canEditor)
				{
					foreach(var label in labelList)
					{
						label.color = _color;
					}
				}
			}
		}
	}
	
	public int depth
	{
		get{return _depth;}
		set
		{
			if(value != _depth)
			{
				_depth = value;
				if(isEnable || canEditor)
				{
					foreach(var label in labelList)
					{
						label.depth = _depth;
					}
					foreach(var sprite in spriteList)
					{
						sprite.depth = _depth;
					}
				}
			}
		}
	}
	
	public bool useOutLine
	{
		get{return _useOutLine;}
		set
		{
			if(value != _useOutLine)
			{
				_useOutLine = value;
				if(isEnable || canEditor)
				{
					foreach(var label in labelList)
					{
						label.effectStyle = ((_useOutLine)? UILabel.Effect.Outline : UILabel.Effect.None);
					}
				}
			}
		}
	}

	public int effectDistance_
	{
		get{return distanceX;}
		set
		{
			if(value < 1)
			{
				return;
			}
			if(value != distanceX)
			{
				distanceX = value;
				if(isEnable || canEditor)
				{
					_labelHeight = 0;
					foreach(var label in labelList)
					{
						label.effectDistance=new Vector2(distanceX,distanceX);
						_labelHeight=label.height;
					}
					RefreshText();
				}
			}
		}		
	}
	
	public Color outlineColor{
		get{return _outlineColor;}
		set{
			if(value != _outlineColor)
			{
				_outlineColor = value;
				if(isEnable || canEditor)
				{
					foreach(var label in labelList)
					{
						label.effectColor=_outlineColor;
					}
				}
			}
		}
	}
	
	public UISprite bg_;
	public int addBgHight = 0;				//Extra height added to the background beyond the text height.
	
	/// <summary>
	/// Line height used when stepping to a new line: the cached value, else the first label's
	/// height, else fontSize when no label exists yet.
	/// </summary>
	private int labelHeight 
	{
		get
		{
			if(_labelHeight == 0)
			{
				if(labelList.Count == 0)
				{
					return fontSize;
				}
				_labelHeight = labelList[0].height;
				return _labelHeight;
			}
			return _labelHeight;
		}
	}
	

	private void OnEnable()
	{
		// Every enable discards all children and rebuilds. isEnable is set only afterwards, so
		// setters start refreshing from then on.
		ClearList();
		RefreshText();
		isEnable = true;
	}

	private void RefreshText(bool isVirtual = false)
	{
		if(nguiFont == null)
		{
			return;
		}
		InitProp();
		isVirtualLeft = isVirtual;
		// Pivots are set back to TopRight here because an earlier virtual-left pass switched them
		// to TopLeft.
		if(!isVirtualLeft && modelType == ModelType.TopRight)
		{
			foreach(var label in labelList)
			{
				label.pivot = UIWidget.Pivot.TopRight;
			}
			foreach(var sprite in spriteList)
			{
				sprite.pivot = UIWidget.Pivot.TopRight;
			}			
		}
		
		// Literal '$' characters are removed first, since '$' is reserved as the tag placeholder.
		string pattenStr = realStr.Replace(BBCODE_SIGN.ToString(),string.Empty);
		
		string virStr = realStr.Replace(BBCODE_SIGN.ToString(),string.Empty);

		Regex re = new Regex(@"(\[[0-9a-fA-F]{8}\])|(\[[0-9a-fA-F]{6}\])|(\[\-\])"); 
		
		bbCodeIndex = 0;
		isNeedAddBbCode = false;
		isAddComplete = true;
		bbCodeStrings = new List<string>();
		foreach (Match match in re.Matches(pattenStr))
		{
			isNeedAddBbCode = true;
			// Each match replaces only the first remaining tag, so placeholders stay in the same
			// order as bbCodeStrings. Example: "[ff0000]Hi[-]" becomes "$Hi$" with tags "[ff0000]"
			// and "[-]".
			virStr = re.Replace(virStr, BBCODE_SIGN.ToString(), 1);
			
			bbCodeStrings.Add(match.Value);
		}
		
		char[] cs = virStr.ToCharArray();
		
		foreach(var c in cs)
		{
			// False means a nested RefreshText has already done the whole layout, with a wider
			// maxWidth or in virtual-left mode, so this pass stops.
			if(!AddNewChar(c))
			{
				return;
			}
		}
		DisableUselessObj();
		

		// The last line never goes through ChangeLine, so its tall-sprite offset is applied here.
		foreach(Transform ts in currentLineLabelList)
		{
			ts.localPosition -= new Vector3(0, currentLineLabelYOffset, 0);
		}
	}

	private void InitProp()
	{
		labelI = 0;
		spriteI = 0;
		width = 0;
		height = 0;
		currentLineWidth = 0;
		currentLabel = null;
		currentInputPos = Vector2.zero;
		currentLineLabelYOffset = 0;
		lastWidth = 0;
		isEscape = false;
		buffStr = string.Empty;
		_labelHeight = offsetHeight;
		currentLineLabelList.Clear();
		rightTypeFirstLineList.Clear();
	}
	
	/// <summary>
	/// Takes effect on the next RefreshText, whose InitProp copies it into the cached line height.
	/// </summary>
	public void  SetOffsetHeight(int val)
	{
		offsetHeight = val;
	}
	
	private bool AddNewChar(char c)
	{
		// The first '#' closes the current label and starts collecting a name; the second inserts
		// the sprite and goes back to text.
		if(c == ESCAPE_CHARACTER)
		{
			if(isEscape)
			{
				if(!InsertImage(buffStr))
				{
					return false;
				}
				buffStr = string.Empty;
				isEscape = false;
			}else{
				CutLabel();
				isEscape = true;
			}
		}else{
			/// Normal Character
			if(isEscape)
			{
				buffStr += c;
			}else {
				if(currentLabel == null)
				{
					currentLabel = GetOrCreateNewUILabel();
					currentLabel.text = string.Empty;
					// When a color is still open, the new label begins with the last tag consumed,
					// so wrapped text keeps its color. This is skipped when the character is
					// itself a placeholder, which adds its own tag below.
					if(c != BBCODE_SIGN && isNeedAddBbCode  && !isAddComplete &&bbCodeStrings.Count > (bbCodeIndex-1) )
					{
						currentLabel.text += bbCodeStrings[bbCodeIndex-1];
					}
					
					currentLabel.transform.localPosition = currentInputPos;
					if(isVirtualLeft){
						currentLabel.transform.localPosition -= new Vector3(maxWidth, 0, 0);
					}
					currentLineLabelList.Add(currentLabel.transform);
					if(!isVirtualLeft && modelType == ModelType.TopRight)
					{
						rightTypeFirstLineList.Add(currentLabel.transform);
					}
					// currentInputPos.y is zero or negative, so -y plus the label height is this
					// label's bottom measured downward. height grows to the largest such value,
					// and the background follows with addBgHight added.
					int y = (int)currentInputPos.y * (-1) + currentLabel.height;
					if(y > height)
					{
						height = y;
						if(bg_!=null)
							bg_.height = height+addBgHight;
					}
				}
				
				if(c==BBCODE_SIGN && isNeedAddBbCode)
				{
					if(bbCodeStrings.Count > bbCodeIndex)
					{
						currentLabel.text += bbCodeStrings[bbCodeIndex];
						bbCodeIndex++;
					}
					if(bbCodeStrings[bbCodeIndex-1]!="[-]")
					{
						isAddComplete = false;
					}
					else
					{
						isAddComplete = true;
					}
				}
				else
				{
					currentLabel.text += c;
				}
								
				// Example: the label grows from 40 to 52 wide, so 12 is added to the line. In
				// right-aligned mode every earlier widget on the line moves 12 left, while the
				// last entry, the current label, stays anchored by its TopRight pivot.
				int lastLength = currentLabel.width - lastWidth;
				currentLineWidth += lastLength;
				if(!isVirtualLeft && modelType == ModelType.TopRight)
				{
					for(int i = 0; i < rightTypeFirstLineList.Count - 1; i ++)
					{
						rightTypeFirstLineList[i].localPosition -= new Vector3(lastLength, 0, 0);
					}
				}

				if( currentLineWidth > width )
				{
					if(currentLineWidth>maxWidth)
						width = maxWidth;
					else
					{
						width = currentLineWidth;
					}
				}
				lastWidth = currentLabel.width;
				// On overflow the last character is removed, the label is closed and a new line
				// begun. The same character is then added again at the start of that line.
				if(currentLineWidth > maxWidth)
				{
					currentLabel.text = currentLabel.text.Substring(0, currentLabel.text.Length-1);
					CutLabel();
					if(!ChangeLine())
					{
						return false;
					}
					AddNewChar(c);
				}
			}
		}
		return true;
	}
	
	private bool InsertImage(string imageName)
	{
		// A missing atlas or an unknown sprite name is skipped, and the name text is dropped
		// rather than shown.
		if(nguiAtlas ==null || nguiAtlas.GetSprite(imageName)==null)
		{
			return true;
		}
		UISprite sprite = GetOrCreateNewUISprite();
		sprite.spriteName = imageName;
		sprite.MakePixelPerfect();
		
		if(!isVirtualLeft && modelType == ModelType.TopRight)
		{
			rightTypeFirstLineList.Add(sprite.transform);
		}
		
		// A sprite wider than a whole line could never fit, so maxWidth is raised to its width and
		// the layout restarts.
		if(sprite.width > maxWidth)
		{
			maxWidth = sprite.width;
			RefreshText();
			return false;
		}
		
		currentLineWidth += sprite.width;
		if(!isVirtualLeft && modelType == ModelType.TopRight)
		{
			for(int i = 0; i < rightTypeFirstLineList.Count - 1; i ++)
			{
				rightTypeFirstLineList[i].localPosition -= new Vector3(sprite.width, 0, 0);
			}
		}
		if(currentLineWidth>maxWidth)	//The image may not fit into the rest of the current line.
		{
			if(!ChangeLine())
			{
				return false;
			}
			// ChangeLine reset the line width to zero, so it now equals just the sprite's width.
			currentLineWidth += sprite.width;
		}
		if(currentLineWidth > width)
		{
			width = currentLineWidth;
		}

		sprite.transform.localPosition = currentInputPos;
		if(isVirtualLeft){
			sprite.transform.localPosition -= new Vector3(maxWidth, 0, 0);
		}
		
		// This aligns bottoms. A taller sprite sets the offset by which the line's labels are
		// lowered later, and a shorter one is lowered itself. Example: with labelHeight 25, a
		// 40-high sprite gives an offset of 15, and a 20-high sprite moves down 5.
		int y = sprite.height - labelHeight;
		if(y >= 0){
			currentLineLabelYOffset = y;
		}else{
			sprite.transform.localPosition += new Vector3(0,y,0);
		}
		y = (int)sprite.transform.localPosition.y * -1 + sprite.height;
		if( y > height)
		{
			height = y;
			if(bg_!=null)
				bg_.height = height + addBgHight;
		}
		if(isVirtualLeft)
		{
			currentInputPos.x += sprite.width;
		}else if(!isVirtualLeft && modelType == ModelType.TopRight)
		{
			// In right-aligned mode each widget on the one line is anchored at x 0, and the
			// earlier ones are pushed left instead.
			currentInputPos.x = 0;
		}else{
			currentInputPos.x += (int)modelType * sprite.width;
		}
		return true;
	}
	
	private bool ChangeLine()
	{
		// Right-aligned text is kept to one line. Needing a second switches all pivots to TopLeft
		// and lays out the whole string again in virtual-left mode, ending this pass.
		if(modelType == ModelType.TopRight && !isVirtualLeft)
		{
			foreach(var label in labelList)
			{
				label.pivot = UIWidget.Pivot.TopLeft;
			}
			foreach(var sprite in spriteList)
			{
				sprite.pivot = UIWidget.Pivot.TopLeft;
			}
			RefreshText(true);
			return false;
		}
		
		currentLineWidth = 0;
		currentInputPos.x = 0;
		// The next line starts one line height lower, plus any extra height left by a tall sprite
		// on the line just closed.
		currentInputPos.y -= labelHeight + currentLineLabelYOffset;
		foreach(Transform ts in currentLineLabelList)
		{
			ts.localPosition -= new Vector3(0, currentLineLabelYOffset, 0);
		}
		currentLineLabelYOffset = 0;
		currentLineLabelList.Clear();
		return true;
	}

	/// <summary>
	///	Cut one label!
	/// </summary>
	private void CutLabel()
	{
		if(currentLabel == null)
		{
			return;
		}
		if(isVirtualLeft)
		{
			currentInputPos.x += currentLabel.width;
		}else if(!isVirtualLeft && modelType == ModelType.TopRight)
		{
			currentInputPos.x = 0;
		}else{
			// The only case left is TopLeft, whose value of 1 moves x right by the label's width.
			currentInputPos.x += (int)modelType * currentLabel.width;
		}
		currentLabel = null;
		lastWidth = 0;
	}
	
	/// <summary>
	/// Disable useLess obj .
	/// </summary>
	private void DisableUselessObj()
	{
		// Widgets past those taken this pass are disabled, not destroyed, so later layouts can
		// reuse them.
		for(int i = spriteI; i < spriteList.Count; i ++)
		{
			spriteList[i].enabled = false;
		}
		for(int i = labelI; i < labelList.Count; i ++)
		{
			labelList[i].enabled = false;
		}
	}
		
	/// <summary>
	/// Get old or create a new one UISprite.
	/// </summary>
	/// <returns>The new one UISprite.</returns>
	UISprite GetOrCreateNewUISprite()
	{
		if(spriteI < spriteList.Count)
		{
			UISprite sprite = spriteList[spriteI];
			spriteI ++;
			sprite.enabled =true;
			return sprite;
		}else{
			// The index also advances for new widgets, so it always equals the number taken this
			// pass.
			spriteI ++;
			GameObject obj = CreateNewObj();
			UISprite newSprite = obj.AddComponent<UISprite>();
			InitUISpriteForThis(newSprite);
			spriteList.Add(newSprite);
			return newSprite;
		}
	}
	
	/// <summary>
	/// Get old or create a new one UILabel.
	/// </summary>
	/// <returns>The one UILabel.</returns>
	UILabel GetOrCreateNewUILabel()
	{
		if(labelI < labelList.Count)
		{
			UILabel label = labelList[labelI ];
			labelI ++;
			label.enabled = true;
			return label;
		}else{
			labelI ++;
			GameObject obj = CreateNewObj();
			UILabel newLabel = obj.AddComponent<UILabel>();
			InitUILabelForThis(newLabel);
			labelList.Add(newLabel);
			return newLabel;
		}
	}
	
	/// <summary>
	/// Creates the new child obj.
	/// </summary>
	/// <returns>The new object.</returns>
	GameObject CreateNewObj()
	{
		return new GameObject()
		{
			transform = {
				parent = transform, 
				localPosition = Vector3.zero, 
				localScale = Vector3.one,
				localRotation = Quaternion.Euler(0, 0, 0)
			}
		};
	}
	
	
	/// <summary>
	/// Init the UILabel prop with this model's prop.
	/// </summary>
	/// <param name="label">Label.</param>
	void InitUILabelForThis(UILabel label)
	{
		label.bitmapFont = nguiFont;
		label.fontSize = fontSize;
		// ResizeFreely lets each label's width track its text, which AddNewChar relies on to
		// measure every character.
		label.overflowMethod = UILabel.Overflow.ResizeFreely;
		label.color = color;
		label.supportEncoding = false;
		label.depth = depth;
		label.effectStyle = ((useOutLine)? UILabel.Effect.Outline : UILabel.Effect.None);
		label.effectDistance=new Vector2(distanceX,distanceX);
		label.effectColor=outlineColor;
		// Encoding support lets the replayed color tags render as colors.
		label.supportEncoding = true;
			
		
		if(modelType == ModelType.TopLeft || isVirtualLeft)
		{
			label.pivot = UIWidget.Pivot.TopLeft;
		}else if(!isVirtualLeft)
		{
			label.pivot = UIWidget.Pivot.TopRight;
		}
		
	}
	
	/// <summary>
	/// Init the  UISprite prop with this model's prop.
	/// </summary>
	/// <param name="sprite">Sprite.</param>
	void InitUISpriteForThis(UISprite sprite)
	{
		sprite.atlas = nguiAtlas;
		sprite.depth = depth;
		
		if(modelType == ModelType.TopLeft || isVirtualLeft)
		{
			sprite.pivot = UIWidget.Pivot.TopLeft;
		}else if(!isVirtualLeft)
		{
			sprite.pivot = UIWidget.Pivot.TopRight;
		}
		
	}
	
	/// <summary>
	/// clear list.
	/// </summary>
	public void ClearList()
	{
		// Empties both pools, then clears the child objects through NGUIUtility, so the next
		// layout creates fresh widgets.
		spriteList.Clear();
		labelList.Clear();
		NGUIUtility.ClearChildren(gameObject);
	}
	

}
