using UnityEngine;


/// <summary>
/// State of one touch slot. A null gameObject means the slot is free, and fingerId 999 means
/// unassigned.
/// </summary>
public class ACHtouch  {
	
	
	public  GameObject gameObject;
	public  Vector2 startPosition;
	public  Vector2 deltaPosition;
	public  Vector2 position;
	public  int fingerId;
	

	
	public ACHtouch()
	{
		gameObject = null;
		startPosition = Vector2.zero ;
		deltaPosition = Vector2.zero ;
		position = Vector2.zero ;
		fingerId	=999;
		
	}
	
	/// <summary>
	/// Modify using only touch
	/// </summary>
	/// <param name="touch">Touch.</param>
	public void Modify( Touch touch)
	{
		// Keeps gameObject and startPosition, so the tap distance is still measured from the
		// touch-down point.
		deltaPosition = touch.deltaPosition;
		position = touch.position;
		fingerId	= touch.fingerId;
	}
	
	/// <summary>
	/// Modify all values using touch
	/// </summary>
	/// <param name="o">connected gameobject</param>
	/// <param name="touch">connected touch</param>
	public void Modify(GameObject o, Touch touch)
	{
		// Starts a new gesture: startPosition is reset to the current position.
		gameObject = o;
		deltaPosition = touch.deltaPosition;
		position = touch.position;
		fingerId	= touch.fingerId;
		startPosition = touch.position;
	}
	
	public void Modify(GameObject o, Vector2 deltaPosition, Vector2 position, int fingerId)
	{
		// startPosition is left as it was. Initialize uses this overload with fingerId 999 to
		// blank slots.
		gameObject = o;
		this.deltaPosition = deltaPosition;
		this.position = position;
		this.fingerId = fingerId;
	}
	
	
	/// <summary>
	/// Modify by only using first mousedown position
	/// </summary>
	/// <param name="o">con gameobject</param>
	/// <param name="startPosition">START position  mousedown</param>
	/// <param name="fingerId">finger id</param>
	public void Modify(GameObject o, Vector2 startPosition ,   int fingerId)
	{
		// For a mouse press, position and startPosition are the same, and delta is zero.
		gameObject = o;
		deltaPosition =  Vector2.zero;
		this.startPosition = startPosition;
		position= startPosition;
		this.fingerId = fingerId;
	}
	
	public void Modify( Vector2 deltaPosition, Vector2 position,int fingerId)
	{		
		this.deltaPosition = deltaPosition;
		this.position = position;
		this.fingerId = fingerId;
	}
	
	
	
	public void Clear()
	{
		// startPosition and fingerId survive a Clear.
		gameObject = null;
		deltaPosition = Vector2.zero;
		position = Vector2.zero;		
	}
	
}
