/// <summary>
/// What clicks and drags on the buildings of the base do in the current mode.
/// </summary>
public abstract class UnitViewAction
{
    public abstract void OnSelect(UnitController unitController);

    public abstract void OnUnSelect();

    public abstract void OnDraging(DragGesture gesture);

    public abstract void Ready();

    /// <summary>
    /// The unit becomes the current one: a unit with a single function opens it at once, others
    /// show their own bottom panel.
    /// </summary>
    protected void Selected(UnitController unitController)
    {
        UnitViewManager.GetInstance().SetCurUnitController(unitController);
        unitController.OnSelected();
        if (unitController.IsImmediateEnter())
        {
            unitController.StartCoroutine(unitController.ImmediateEnter());
            return;
        }
        BasePanelController.GetInstance().ChangeBottomPanel(unitController.CreateBottomController().gameObject);
    }
}
