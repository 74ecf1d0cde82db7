using UnityEngine;

namespace Base
{
	/// <summary>
	/// Scrolls the panel it sits on to a row of equal-sized items: row firstIndex is at the top,
	/// each further row itemSize lower.
	/// </summary>
	public class UIMoveToItemAction : MonoBehaviour
	{
		public float itemSize;

		public void MoveToIndex(int index, bool isHorizontal, int firstIndex)
		{
			float offset = (index - firstIndex) * itemSize;
			Vector3 target = transform.localPosition;
			if (isHorizontal)
			{
				target.x = -offset;
			}
			else
			{
				target.y = offset;
			}
			SpringPanel spring = BJUtility.AddComponentIfNull<SpringPanel>(gameObject);
			spring.target = target;
			spring.enabled = true;
		}
	}
}
