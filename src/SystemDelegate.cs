/*
 * Declares callback delegate types. VoidDelegate and VoidFuncType share a signature but are
 * distinct types, so an instance of one can't be assigned to the other without wrapping.
 * CoDelegate returns an IEnumerator, so it can drive a coroutine.
 */
using System.Collections;
using UnityEngine;

// The callback types shared across the game.
namespace SystemDelegate
{
    public delegate void VoidDelegate();
    public delegate void VoidFuncType();
    public delegate void BoolDelegate(bool value);
    public delegate void IntDelegate(int value);
    public delegate void BoolIntDelegate(bool value, int index);
    public delegate void StringDelegate(string value);
    public delegate void GoDelegate(GameObject go);
    public delegate void NetDelegate(JsonValue json);
    public delegate void InitItemDelegate(GameObject item, int index);
    public delegate IEnumerator CoDelegate();
}
