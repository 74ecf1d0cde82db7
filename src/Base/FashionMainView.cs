/*
 * Stores the LSharpBehavior passed in and calls two setup methods whose bodies are empty.
 */
using UnityEngine;

namespace Base{ public class FashionMainView
{
    private LSharpBehavior mBehavior;
    
    public FashionMainView(LSharpBehavior behavior)
    {
        mBehavior = behavior;
        InitModel();
        ListenerEvent();
    }
    
    private void InitModel(){

    }
    
    private void ListenerEvent()
    {
    }
}} 
