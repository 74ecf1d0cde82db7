/*
 * Base state with enter, update and exit hooks; Update calls OnUpdate until StopUpdate turns it
 * off, with no way here to turn it back on.
 */
using UnityEngine;
using Priveza;

public class StateAction
{
	protected bool isUpdate_ = true;

    public StateAction() 
    {

    }

    public virtual void OnEnter()
    {

    }

    public void Update()
    {
        if (isUpdate_)
        {
            OnUpdate();
        }
    }

	public virtual void OnUpdate()
	{
		
	}

	public virtual void OnExit()
	{
		
	}
	public void StopUpdate()
	{
		isUpdate_ = false;
	}

}
