/// <summary>
/// Three receivers a touch may go to: none, the table or the character.
/// </summary>
public enum TouchReceiver {
	kTouchReceiverNone,
	kTouchReceiverTable,
	kTouchReceiverCharacter
}
