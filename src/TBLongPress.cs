/*
 * Reports a long press: it stores the finger and position, raises OnLongPress to any subscribers,
 * passes message (OnLongPress by default) to the inherited Send, and always returns true.
 */
using UnityEngine;

[AddComponentMenu( "FingerGestures/Toolbox/LongPress" )]
public class TBLongPress : TBComponent
{
    public Message message = new Message( "OnLongPress" );

    public event EventHandler<TBLongPress> OnLongPress;

    public bool RaiseLongPress( int fingerIndex, Vector2 fingerPos )
    {
        FingerIndex = fingerIndex;
        FingerPos = fingerPos;

        if( OnLongPress != null )
            OnLongPress( this );

        Send( message );
        return true;
    }

}
