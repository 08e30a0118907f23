using System.Collections.Generic;
using UnityEngine;

// Extensions 
public partial class HdEvent : BasicTree<HdEvent>
{
    // Debug methods.
    public string GetDebugDescription()
    {
        // Get a string version of the action.
        string action = string.Empty;
        if ( mEventData != null )
        {
            action = mEventData.DebugDescription;
        }

        // Get the event as a string
        string related = "<none>";
        if ( mAction != null )
        {
            // String concatenation turns the action into text via its ToString.
            related = "" + mAction;
        }

        return string.Format( "{0}.{1}", related, action );
    }
}

// This class provides a combination of game data and game state for game events, which can contain other events.
public partial class HdEvent : BasicTree<HdEvent>
{
    // Contructors
    public HdEvent()
    {
        mState = State.Idle;
    }
    
    // Methods for setting and getting hierarchical properties
    public void CreateHierarchy( HdEventData data )
    {
        // Reset to Idle so a rebuilt hierarchy starts from the beginning, with its children made
        // again. A null condition or action is allowed and is skipped at run time.
        mState = State.Idle;
        mEventData = data;
        mCondition = null;
        mAction = null;
        RemoveChildren();
        if ( data.GameConditonData != null )
        {
            mCondition = data.GameConditonData.CreateRunTimeEntity();
        }
        if ( data.GameActionData != null )
        {
            mAction = data.GameActionData.CreateRunTimeEntity();
        }
        // The child is added to this node before it builds its own subtree, so event order matches
        // the data order.
        for ( HdEventData child = data.FirstChild; child != null; child = child.NextSibling )
        {
            HdEvent childEvent = new HdEvent();
            PushBack( childEvent );
            childEvent.CreateHierarchy( child );
        }
    }
        
    /// <summary>
    /// Advances the event's state machine.  This method should be called every frame
    /// </summary>
    public void Update( float deltaTime )
    {
        bool checkStateAgain;
        // Loops within one frame while states advance instantly. An event with no condition and an
        // action that finishes at once reaches WaitingForChildren in a single Update.
        do 
        {
            checkStateAgain = false;
            switch ( mState )
            {
                case State.Idle:    
                {
                    // The events are created with new HdEvent(), which sets mEventData to null, so
                    // Update must only be called after CreateHierarchy has run.
                    if ( mEventData.IsActive )
                    {
                        StartCondition();
                        checkStateAgain = true;
                    }
                    else 
                    {
                        // Not active, skip to the end.
                        SetState( State.Finished );
                    }
                }
                break;
                case State.RunningCondition:
                {
                    // Only reached with a non-null condition, because StartCondition goes straight
                    // to StartAction when there is none.
                    mCondition.Update( deltaTime );
                    if ( mCondition.IsMet() )
                    {
                        // The condition is destroyed once met but stays referenced, and is not
                        // recreated or restarted on a repeat.
                        mCondition.Destroy();
                        StartAction();
                        checkStateAgain = true;
                    }   
                }
                break;
                case State.RunningAction:
                {
                    // The action can "end early", without necessarily blocking the children.
                    if ( mAction.Update( deltaTime ) )
                    {
                        mAction.Destroy();
                        WaitForChildren();
                        checkStateAgain = true;
                    }   
                }
                break;
                case State.WaitingForChildren:
                {
                    // This state does not set checkStateAgain, so the finished test is only seen
                    // on the next frame; Stop's state change is not re-checked this frame either.
                    if ( UpdateChildren( deltaTime ) )
                    {
                        Stop();
                    }
                }
                break;
                case State.Finished:
                {
                    // We're done, nothing more to do.
                }
                break;
            }
        } while ( checkStateAgain );
    }
    
    // Has the event finished?
    public bool IsFinished()
    {
        return mState == State.Finished;
    }
    
    
    // Has the event or an action or sub-events it initiated
    // been executed or is active
    public bool IsEventExecuted()
    {
        // True from the moment the action completes, even while children are still running.
        return mState == State.Finished || mState == State.WaitingForChildren;
    }
    
    // Accessors
    public HdEventData GameEventData
    {
        get { return mEventData; }
    }
    public HdEventCondition GameCondition
    {
        get { return mCondition; }
    }
    public HdEventAction GameAction
    {
        get { return mAction; }
    }
    
    
    // Internal management
    private void StartCondition()
    {
        SetState( State.RunningCondition );
        
        if ( mCondition != null )
        {
            mCondition.Start();
        }
        else
        {
            StartAction();
        }
    }
    private void StartAction()
    {
        SetState( State.RunningAction );

        // CanIgnoreOnRestart always returns false, so the action is always started when present.
        if ( mAction != null && !CanIgnoreOnRestart() )
        {
            mAction.Start();
        }
        else
        {
            WaitForChildren();
        }
    }
    private void WaitForChildren()
    {
        SetState( State.WaitingForChildren );
    }
    private void Stop()
    {
        // A repeating event resets its whole subtree to Idle, so finished children run again.
        // Conditions and actions are reused rather than rebuilt.
        if ( mEventData.Repeat )
        {
            SetStateRecursive( State.Idle );
        }
        else
        {
            SetState( State.Finished );
        }
    }
    
    // State
    private enum State
    {
        Idle,               // Nothing happening here.
        RunningCondition,   // checking or waiting for condition to be met
        RunningAction,      // running an action
        WaitingForChildren, // waiting for the child events to finish
        Finished,           // We're done.
    }
    private void SetState( State state )
    {
        mState = state;
    }
    private void SetStateRecursive( State state )
    {
        SetState( state );
        for ( HdEvent child = FirstChild; child != null; child = child.NextSibling )
        {
            child.SetStateRecursive( state );
        }
    }
    
    // Private methods.
    private bool UpdateChildren( float deltaTime )
    {
        bool allChildrenDone = true;
        // Children update in sibling order, and all unfinished ones update each frame in parallel.
        // A child that finishes during this pass still counts as not done until the next call.
        for ( HdEvent child = FirstChild; child != null; child = child.NextSibling )
        {
            if ( !child.IsFinished() )
            {
                child.Update( deltaTime );
                allChildrenDone = false;
            }
        }
        
        return allChildrenDone;
    }

    // Debug Methods
    private bool CanIgnoreOnRestart()
    {
        return false;
    }
    private List<string> mRestartIgnoreList = new List<string>() { "InitBotPool", "InitNPCPool" };

    // Data
    private HdEventData      mEventData;
    /// <summary>
    /// These may be null when the data defines no condition or action.
    /// </summary>
    private HdEventCondition mCondition;
    private HdEventAction    mAction;
    private State            mState;
}
