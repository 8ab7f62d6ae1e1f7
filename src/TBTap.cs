/*
 * Reports a tap the same way: it stores the finger and position, raises OnTap to subscribers,
 * passes message to the inherited Send and returns true. tapMode is kept as a setting but is not
 * read in this class.
 */
using UnityEngine;

[AddComponentMenu( "FingerGestures/Toolbox/Tap" )]
public class TBTap : TBComponent
{
    public enum TapMode
    {
        SingleTap,
        DoubleTap,
    }

    public TapMode tapMode = TapMode.SingleTap;
    public Message message = new Message( "OnTap" );

    public event EventHandler<TBTap> OnTap;

    public bool RaiseTap( int fingerIndex, Vector2 fingerPos )
    {
        FingerIndex = fingerIndex;
        FingerPos = fingerPos;

        if( OnTap != null )
            OnTap( this );

        Send( message );
        return true;
    }
}
