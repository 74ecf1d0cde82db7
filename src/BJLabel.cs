/*
 * Renders a string as a row of NGUI labels, treating each "/digits|" marker as a separate face
 * segment and moving segments to a new line once their summed lengths pass MaxLineLength. Setting
 * text runs a fixed pipeline. Reset destroys the old labels under mountObj and zeroes the line
 * counters. ParseSymbol cuts the string into text and face segments. Add gives each segment a line
 * and splits overflowing text. ShowSymbol clones preLb or preFc per segment and positions it.
 * Centering then shifts mountObj by half its bounds, again in a coroutine and in Update when
 * bReset is set. Init must run first, since Add uses the clamp label it creates.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Collections;

/// <summary>
/// ExecuteInEditMode makes Awake and Update run in the editor as well, which is why Awake and Reset
/// branch on Application.isPlaying.
/// </summary>
[ExecuteInEditMode]
public class BJLabel : MonoBehaviour
{
	//能预先创建出label，之前没有得到label所占的长度：这块希望是如果忽略剩余部分还要加上的话，那么挂载点的长度就得达到总是长
	public static UILabel TEMP_LB;
	/// <summary>
	/// These are static, so every BJLabel shares them and each Init replaces both. Each instance
	/// still measures and splits lines with the labels it created itself.
	/// </summary>
	public static UILabel CLAMP_LB;
	/// <summary>
	/// This instance's own clamp label, created under staticObj by Init; Add sizes it to the room
	/// left on the current line to find how much text fits.
	/// </summary>
	private UILabel clampLb_;
	/// <summary>
	/// This instance's own measuring label; the text setter copies it back into the shared TEMP_LB
	/// before parsing, because Init on another BJLabel replaces that static.
	/// </summary>
	private UILabel tempLb_;
	/// <summary>
	/// Segments in display order, each carrying the line index Add gave it; ShowSymbol relies on
	/// this order to restart x at every new line.
	/// </summary>
	private List<LabelType> list_ = new List<LabelType>();

	private string text_;
    private Color color_;
    private float alpha_;
	
	/// <summary>
	/// Summed length of the segments on the current line, compared with MaxLineLength to detect
	/// overflow.
	/// </summary>
	private int curLineLength_;
	/// <summary>
	/// Width already taken on the current line; Add sets the clamp label's width to MaxLineLength
	/// minus this.
	/// </summary>
	private int curUsedLineLength_;
	/// <summary>
	/// Index of the line Add is filling, starting at 0 after Reset.
	/// </summary>
	private int curLineCount_;
	/// <summary>
	/// Vertical step between lines: the larger of lbSize and faceSize while placing labels, cut to
	/// lbSize afterwards when no face was placed.
	/// </summary>
	private int lineSize_;
	
    public Color frontColor = Color.white;
	public int lbSize = 24;
	public int faceSize = 24;
	public int MaxLineLength = 50;
	public bool IsCenter = true;
	public string content;

	public int depth;
	public bool IsOutline;
	public Vector2 outlineDis;
	public Color outlineColor;

	/// <summary>
	/// When true, the next Update recenters mountObj once and clears the flag; Refresh sets it.
	/// </summary>
	public bool bReset;
    public GameObject mountObj;//挂载所有label，例外temp label
    public GameObject staticObj;//挂载temp label
	public GameObject preLb;
	public GameObject preFc;

    [ContextMenu("Refresh")]
    public void Refresh()
    {
        // Init adds two new labels under staticObj on every call, so both mount points are cleared
        // first to avoid stacking copies.
        BJUtility.PurgeChildren(mountObj, true, true);
        BJUtility.PurgeChildren(staticObj, true, true);

        Init();
        // Update then recenters on the next frame without checking IsCenter.
        bReset = true;
    }

	void Awake()
	{
		if (!Application.isPlaying)
		{
			BJUtility.PurgeChildren(mountObj, true, true);
			BJUtility.PurgeChildren(staticObj, true, true);
		}
		else
		{
			BJUtility.PurgeChildren(mountObj, false, true);
			BJUtility.PurgeChildren(staticObj, false, true);
		}
		Init();
	}

	/// <summary>
	/// Copies the inspector fields onto the two templates, creates this instance's measuring and
	/// clamp labels, then lays out content if it is set.
	/// </summary>
	void Init()
	{
		// Templates stay inactive so they never show themselves; ShowSymbol activates them only
		// while cloning, because a Unity clone copies the source's active state.
		preLb.gameObject.SetActive(false);
		preFc.SetActive(false);
		UILabel lbc = preLb.GetComponent<UILabel>();
		UILabel fcc = preFc.GetComponent<UILabel>();

		//不同仅仅只有布告板和材质区分
		lbc.fontSize = lbSize;
		// Height equals the font size, so each label is one line tall.
		lbc.height = lbSize;
		lbc.color = frontColor;
		lbc.effectStyle = IsOutline ? UILabel.Effect.Outline : UILabel.Effect.None;	
		lbc.effectColor = outlineColor;
		lbc.effectDistance = outlineDis;
		lbc.depth = depth;

		fcc.fontSize = faceSize;
		fcc.height = faceSize;
		fcc.depth = depth;
		AddTempLb();
		AddClampLb();

		if(!string.IsNullOrEmpty(content))
		{
			text = content;
		}

		// These come after the text setter because Reset, which the setter calls, sets color_ to
		// white and alpha_ to 0; this restores both from frontColor.
		color_ = frontColor;
        alpha_ = frontColor.a;
	}

	private void AddTempLb()
	{
		GameObject lbObj = NGUITools.AddChild(staticObj, preLb);
		TEMP_LB = lbObj.GetComponent<UILabel>();
		tempLb_ = TEMP_LB;
		// A clone of the inactive template starts inactive, so it is switched on explicitly.
		TEMP_LB.gameObject.gameObject.SetActive(true);
	}

	private void AddClampLb()
	{
		GameObject lbObj = NGUITools.AddChild(staticObj, preLb);
		CLAMP_LB = lbObj.GetComponent<UILabel>();
		clampLb_ = CLAMP_LB;
		CLAMP_LB.gameObject.gameObject.SetActive(true);
		CLAMP_LB.gameObject.name = "clampLB";
		// With ClampContent the label's processedText keeps only the part of the text that fits
		// its width, which Add uses to split a text segment.
		CLAMP_LB.overflowMethod = UILabel.Overflow.ClampContent;
		CLAMP_LB.width = MaxLineLength;
	}

	public string text
	{
		set
		{
			Reset();
			content = value;
			text_ = value;
			TEMP_LB = tempLb_;
			ParseSymbol(value);
			ShowSymbol(list_);
		}
		get
		{
			return text_;
		}
	}

    public Color color
    {
        set
        {
            color_ = value;
            frontColor = color_;
            // GetComponentsInChildren also finds the face clones, since preFc carries a UILabel,
            // so faces are recolored along with text.
            UILabel[] lbs = mountObj.GetComponentsInChildren<UILabel>();
            foreach (var lb in lbs)
            {
                lb.color = color_;
            }
        }
        get 
        {
            return color_;
        }
    }

    public float alpha
    {
        set
        {
            alpha_ = value;
            // Only the alpha channel of frontColor changes; every label under mountObj, faces
            // included, gets the new alpha.
            frontColor.a = alpha_;
            UILabel[] lbs = mountObj.GetComponentsInChildren<UILabel>();
            foreach (var lb in lbs)
            {
                lb.alpha = alpha_;
            }
        }
        get 
        {
            return alpha_;
        }
    }

	private void Reset()
	{
		curLineLength_ = 0;
		curUsedLineLength_ = 0;
		curLineCount_ = 0;
		content = string.Empty;
		text_ = string.Empty;
        color_ = Color.white;
        alpha_ = 0;
		UILabel[] lbs = mountObj.GetComponentsInChildren<UILabel>();
		foreach(var lb in lbs)
		{
			// Destroy cannot be used outside play mode, so the editor path destroys immediately.
			if (!Application.isPlaying)
			{
				DestroyImmediate(lb.gameObject);
			}
			else
			{
				// Destroy is deferred to the end of the frame; detaching first removes the old
				// label from mountObj right away, so the new layout's bounds don't include it.
				lb.transform.parent = null;
				Destroy(lb.gameObject);
			}
		}
		list_.Clear();
	}

	/// <summary>
	/// The pattern is a slash, one or more digits and a pipe. Example: "ab/3|cd" yields Text "ab",
	/// Face "/3|", Text "cd". Each match is found with IndexOf in the remaining string, which is
	/// cut after every marker, so repeated identical markers such as "/1|x/1|" are still found in
	/// order.
	/// </summary>
	private void ParseSymbol(string value)
	{
		if (string.IsNullOrEmpty(value)) return;

		int start = 0;
		int end = 0;
		string strLb = string.Empty;
		string str = value;
		string pattern = "\\/\\d\\d*\\|";
		MatchCollection mData = Regex.Matches(value, pattern);

		if(mData.Count > 0)
		{
			foreach (Match item in mData)
			{
				string data = item.Value;
				
				start = str.IndexOf(data);
				end = start + data.Length;
				if(start > -1)
				{
					strLb = str.Substring(0, start);
					if(!string.IsNullOrEmpty(strLb))
					{
						Add(new LabelType(strLb, InfoType.Text, lbSize));
					}
					if(!string.IsNullOrEmpty(data))
					{
						Add(new LabelType(data, InfoType.Face, faceSize));
					}
					str = str.Substring(end);
				}
			}
			// Text after the last marker.
			if(!string.IsNullOrEmpty(str))
			{
				Add(new LabelType(str, InfoType.Text, lbSize));
			}
		}
		else
		{
			// Without any marker the whole string becomes one text segment, which Add may still
			// split across lines.
			Add(new LabelType(str, InfoType.Text, lbSize));
		}
	}

	private void ShowSymbol(List<LabelType> list)
	{
		lineSize_ = Mathf.Max(lbSize, faceSize);
		preLb.gameObject.SetActive(true);
		preFc.SetActive(true);
		int pos = 0;
		int curLineCount = 0;
		bool haveFace = false;
		foreach(var lb in list)
		{
			// A new line index restarts x at 0.
			if(lb.lineCount != curLineCount)
			{
				pos = 0;
				curLineCount = lb.lineCount;
			}
			switch (lb.type)
			{
			case InfoType.Text:
				GameObject obj = NGUITools.AddChild(mountObj, preLb);
				obj.GetComponent<UILabel>().text = lb.info;
				obj.GetComponent<UILabel>().width = lb.length;
				obj.transform.localPosition = new Vector3(pos, -lb.lineCount * lineSize_, 0);
				break;
			case InfoType.Face:
				haveFace = true;
				GameObject face = NGUITools.AddChild(mountObj, preFc);
				face.GetComponent<UILabel>().text = lb.info;
				face.GetComponent<UILabel>().width = lb.length;
				face.transform.localPosition = new Vector3(pos, -lb.lineCount * lineSize_, 0);
				break;
			default:
				break;
			}
			pos += lb.length;
		}
		
		preLb.gameObject.SetActive(false);
		preFc.SetActive(false);
		// Positions above already used the larger size; only the centering offsets below see the
		// reduced value.
		lineSize_ = haveFace ? lineSize_ : lbSize;
		if (TEMP_LB != null) TEMP_LB.gameObject.SetActive(false);
		if (clampLb_ != null) clampLb_.gameObject.SetActive(false);
		//理论上加上这块对目前中间部分的标签操作的影响是一样的
		if (IsCenter)
		{
			Bounds bd = NGUIMath.CalculateRelativeWidgetBounds(gameObject.transform, mountObj.transform, true, true);
			// Example: bounds 200 wide and 48 tall with lineSize_ 24 give (-100, 24 - 12) = (-100,
			// 12). lineSize_ / 2 is integer division, so 25 also gives 12.
			mountObj.transform.localPosition = new Vector3(-bd.size.x / 2, bd.size.y / 2 - lineSize_ / 2, 0);
		}

		// Started on every layout, whether or not IsCenter is set.
		StartCoroutine(DelayCenterAgain());
	}

	IEnumerator DelayCenterAgain()
	{
		// Retries while mountObj's x is still exactly 0, as happens when the bounds were empty at
		// layout time. In Unity, yielding a plain value such as 5 waits one frame, not five.
		while (mountObj.transform.localPosition.x == 0 && !string.IsNullOrEmpty(text))
		{
			yield return 5;
			if (IsCenter)
			{
				Bounds bd = NGUIMath.CalculateRelativeWidgetBounds(gameObject.transform, mountObj.transform, true, true);
				mountObj.transform.localPosition = new Vector3(-bd.size.x / 2, bd.size.y / 2 - lineSize_ / 2, 0);
			}
		}
		
	}

	void Update()
	{
		if(bReset)
		{
			Bounds bd = NGUIMath.CalculateRelativeWidgetBounds(gameObject.transform, mountObj.transform, true, true);
			mountObj.transform.localPosition = new Vector3(-bd.size.x / 2, bd.size.y / 2 - lineSize_ / 2, 0);
			bReset = false;
		}
	}

	/// <summary>
	/// Example with MaxLineLength 50: a line holding 30, then a 40-long text segment gives margin
	/// 20. The clamp label gets width 20, and its processedText stays on the current line. The line
	/// index then advances, and the rest is added again as a new segment, so it may split once
	/// more.
	/// </summary>
	private void Add(LabelType lb)
	{
		curLineLength_ += lb.length;
		string str = lb.info;
		int margin = curLineLength_ - MaxLineLength;
		if(margin > 0)//超出
		{
			// Zeroed so the recursive Add for the remainder rebuilds the new line's total from
			// scratch.
			curLineLength_ = 0;
			if(lb.type == InfoType.Text)
			{
				clampLb_.width = MaxLineLength - curUsedLineLength_;
				clampLb_.text = str;

				string clamp = clampLb_.processedText;
				lb.info = clamp;
				lb.lineCount = curLineCount_;
				list_.Add(lb);
				
				curLineCount_ ++;
				curUsedLineLength_ = 0;
				// The remainder starts where the clamped prefix ends.
				string strNew = str.Substring(clamp.Length, str.Length - clamp.Length);
				LabelType lbNew = new LabelType(strNew, InfoType.Text, lbSize);
				lbNew.lineCount = curLineCount_;
				Add(lbNew);
			}
			else
			{
				// A face is never split: an overflowing face moves whole to the next line and
				// starts that line's totals with its own length.
				curLineCount_ ++;
				lb.lineCount = curLineCount_;
				curLineLength_ += lb.length;
				curUsedLineLength_ = lb.length;
				list_.Add(lb);
			}
		}
		else
		{
            curUsedLineLength_ += lb.length;
			lb.lineCount = curLineCount_;
			list_.Add(lb);
		}
	}
}
