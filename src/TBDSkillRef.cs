/*
 * Stores a single GameObject reference, realSkillObj, and has no behaviour.
 */
using UnityEngine;

public class TBDSkillRef : MonoBehaviour {
	public GameObject realSkillObj;
}
