/*
 * Holds one property's key and its current, next and max values as strings, set and read through
 * plain accessors.
 */
using System;

namespace Base{ public class FashionProp
{

    private string mPropKey;
    private string mPropVal;
    private string mPropNextVal;
    private string mPropMaxVal;

    public FashionProp(){}

    public void SetPropKey(string val){
        mPropKey = val;
    }

    public void SetPropVal(string val){
        mPropVal = val;
    }

    public void SetPropNextVal(string val){
        mPropNextVal = val;
    }

    public void SetPropMaxVal(string val){
        mPropMaxVal = val;
    }

    public string GetPropKey(){
        return mPropKey;
    }

    public string GetPropVal(){
        return mPropVal;
    }

    public string GetPropNextVal(){
        return mPropNextVal;
    }

    public string GetPropMaxVal(){
        return mPropMaxVal;
    }

	/// <summary>
	/// Gets the lv up diff value.
	/// </summary>
	/// <returns>The lv up diff value.</returns>
	public int GetLvUpDiffVal(){
		try{
			// Both strings are parsed as integers. If either is null, not a number or out of
			// range, the result falls back to 0; next "15" and current "12" give 3.
			return Int32.Parse(mPropNextVal) - Int32.Parse(mPropVal);
		}catch{
			return 0;
		}
	}
}} 
