/*
 * Describes one piece of label content and its width: text is measured through the shared
 * BJLabel.TEMP_LB label, and any other InfoType takes the fixed cellLength.
 */
using System;
using UnityEngine;

public class LabelType
{
    public int cellLength;
    public InfoType type;
    public int length;
    public int lineCount;
    public String info_;

    public LabelType(String text, InfoType tp, int celllg)
    {
        info = text;
        type = tp;
        cellLength = celllg;
        if (tp == InfoType.TEXT)
        {
            if (!Application.isPlaying)
            {
                BJLabel.TEMP_LB.gameObject.gameObject.SetActive(true);
            }
            BJLabel.TEMP_LB.text = text;
            length = BJLabel.TEMP_LB.width;
        }
        else
        {
            length = cellLength;
        }
    }
    public String info
    {
        get { return info_; }
        set
        {
            info_ = value;
            if (type == InfoType.TEXT)
            {
                // Later assignments estimate width instead of measuring it, e.g. 5 characters at
                // cellLength 20 give 100.
                length = info_.Length * cellLength;
            }
            else
            {
                length = cellLength;
            }
        }
    }
}
