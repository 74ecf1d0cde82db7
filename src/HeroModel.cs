using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks the root of a loaded hero model: which character it is and the fashion (equipment) ids it
/// was dressed in. Effects find their hero through it.
/// </summary>
public class HeroModel : MonoBehaviour
{
    public int charactorId;
    public List<int> fashionIds = new List<int>();
}
