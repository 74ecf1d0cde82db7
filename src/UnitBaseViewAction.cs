/*
 * This view action only calls the inherited Selected when selected, and ignores unselect, drag and
 * ready.
 */
using UnityEngine;

public class UnitBaseViewAction :UnitViewAction {
	public override void OnSelect(UnitController  unitController) {
		Selected(unitController);
	}
	public override void OnUnSelect() {
	}
	public override void OnDraging(DragGesture gesture) {
	}
	public override void Ready() {
	}
}
