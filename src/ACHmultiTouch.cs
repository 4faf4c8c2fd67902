using UnityEngine;
using System.Collections.Generic;

// AntiClick Handler 2.0  - unifikowana obsluga touchow <-> mouse, podgląd na kazdy touch
public class ACHmultiTouch : MonoBehaviour
{
	/// <summary>
	/// Looked up lazily with FindObjectOfType, so null if no instance is in the scene.
	/// </summary>
	private static ACHmultiTouch _instance;
	
	public static ACHmultiTouch instance
	{
		get{
			if(_instance == null)
			{
				_instance = FindObjectOfType<ACHmultiTouch>();
			
			}
			return _instance;
		}
	}
	
	
	public List<GameObject> receivers;  // klikalne obiekty
	public GameObject listener;  // obiekt ktory ma sluchac (jak wiele obiektow klikalnych, albo jezeli jest ostatni w hierarchi)

	ACHtouch []touches;
	public int maxTouches;
	
	
	
	public bool colliders2D; // uzywamy collidery 2D
	public bool fullScreenTouch; // uzywamy tylko do obslugi multitouchs
	
	public bool isLocked; // z zewnatrz mozemy zablokowac dzialanie na touch downy
		
	
	[Header("Debugger")]
	public int liczbaTouchow;
	public int allCameras;
	public bool drawTouches;
	
	public UnityEngine.Texture2D _staticRectTexture;
	public GUIStyle _staticRectStyle;
	

	
	void Awake()
	{
		// maxTouches must be set before Awake. Slots are indexed by fingerId, so a finger whose
		// fingerId is maxTouches or more gets no slot and is skipped.
		touches= new ACHtouch[maxTouches]; // tyle moze byc maksymalnie  palcow
		
		for(int i=0; i<maxTouches; i++ )
		{
			touches[i] = new ACHtouch();
		}
	}
	
	public void AddReceiver( GameObject o)
	{
		if(colliders2D)
		{
			if(o.GetComponent<Collider2D>()==null)
			{
				Debug.LogWarning( "Receiver: "+o.name+"  nie ma collidera 2D!",o);
				return;
			}
			
			
		}else
		{
			if(o.GetComponent<Collider>()==null)
			{
				Debug.LogWarning( "Receiver: "+o.name+"  nie ma collidera 3D!",o);
				return;
			}
		}
		
		foreach(GameObject item in receivers)
		{
			if(item==o)
			{
				Debug.LogWarning( "mamy juz taki receiver",o);
				return;
				
			}
		}
		
		receivers.Add(o);
			
	}
	public void AddReceivers ( List<GameObject> list)
	{
		foreach(GameObject item in list)
		{
			AddReceiver(item);
		}
	}
	
	public void ClearReceivers()
	{
		receivers.Clear();
	}
	
	public void SetListener( GameObject o)
	{
		listener = o;
	}
	public void ClearListener()
	{
		listener = null;
	}
	
	public void Initialize(bool colliders2D , List<GameObject> receivers, GameObject listener)
	{
		this.colliders2D = colliders2D;
		ClearReceivers();
		
		for(int i=0; i<maxTouches; i++ )
		{
			// fingerId 999 marks an unused slot, the same value the ACHtouch constructor uses.
			touches[i].Modify(null, Vector2.zero, Vector2.zero, 999); // czyscimy tutaj wszystkie mozliwe pozycje
		}		
		
		// This is the parameter, which hides the field. A null list is replaced so AddReceivers
		// gets an empty loop.
		if(receivers==null)
		{
			receivers = new List<GameObject>();
		}
		AddReceivers( receivers);
		
		SetListener(listener);
	}
	
	public void Lock()
	{
		isLocked = true;
	}
	public void Unlock()
	{
		isLocked = false;
	}
	
	/// <summary>
	/// Locked drops everything. When a listener is set it gets every message instead of the touched
	/// object, and if it is inactive the message is dropped with no fallback.
	/// </summary>
	public void Send(GameObject o, string message, ACHtouch touch)
	{
		if( ! isLocked)
		{
			if(listener!= null)
			{
				if(listener.activeInHierarchy)
				{
					listener.SendMessage( message, touch, SendMessageOptions.DontRequireReceiver);
				}
			}else
			{
				if(o.activeInHierarchy)
				{
					o.SendMessage( message, touch, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	
	/// <summary>
	/// Touches are polled once a frame, as Input holds each phase for one frame. Nothing runs until
	/// at least one receiver exists and Camera.main is set.
	/// </summary>
	void Update () {
		

		if(receivers.Count>0 && Camera.main!=null)
		{
			allCameras = Camera.allCameras.Length; 
			
			int touchs = Input.touches.Length;
			liczbaTouchow = touchs;
			
			// Touches beyond maxTouches are ignored for this step.
			if(Input.touches.Length>maxTouches) // if more touches than our touchesarray has
			{
				Debug.LogWarning ("wiecej touchy niz maxTouches: "+Input.touches.Length,gameObject);
				touchs = maxTouches;						
				
			}
			
			if(touchs>0)  // we have touches
			{
				
				for(int i = 0; i<touchs; i ++)
				{
					Touch t = Input.touches[i];
					if(t.fingerId>=maxTouches) continue; // no slot for this finger
					

					//START
					if(t.phase == TouchPhase.Began  )
					{
						// Each receiver writes into the same finger's slot, so the last receiver's
						// object is kept for drag, tap and up.
						if(fullScreenTouch) // do multitouchs
						{
							foreach(GameObject item in receivers)
							{
								OnTouchDown( item, i);
							}
							
						}else // tylko na klikniete //
						{
							
							if(colliders2D) // 2d game
							{
								Ray r = Camera.main.ScreenPointToRay(t.position);
								RaycastHit2D h = Physics2D.GetRayIntersection(r);
								
								if(h.transform!=null)
								{
									for(int k=0 ; k<receivers.Count; k++)
									{
										GameObject item = receivers[k];
										if(item !=null)
										{
											
											if(item.activeInHierarchy && h.transform.gameObject == item  )
											{
												// Down, move and end all use the fingerId slot; a
												// loop index that differs from it is only logged.
												if( i!= t.fingerId)
												{
													Debug.LogError(i+", "+t.fingerId, gameObject);
												}
												
												OnTouchDown( item, i);
												break;
											}
										}else
										{
											// Destroyed receivers are pruned from the list as they
											// are met.
											receivers.RemoveAt(k--); // usuwa receiverow jak je znajdziemy jako zniszczone
										}
									
									}	
								}
								
								
							}else
							{
								
								RaycastHit h;
								Ray r = Camera.main.ScreenPointToRay(t.position);
								
								if(Physics.Raycast(r, out h ))
								{							
									
									if(h.transform!=null)
									{
										for(int k=0 ; k<receivers.Count; k++)
										{
											GameObject item = receivers[k];
											if(item !=null)
											{
												if(item.activeInHierarchy && h.transform.gameObject == item  )
												{
													touches[t.fingerId].Modify( item ,Input.touches[i]); // ustawiamy ze dotknelismy ten obiekt w charakterystyczny touch				
													
													Send( item , "OnTouchDown", touches[t.fingerId]);
													
												}
											
											}else
											{
												receivers.RemoveAt(k--); // usuwa receiverow jak je znajdziemy jako zniszczone
											}
										}	
									}
								}
								
							}							
						}
						
					}
					
					// MOVE
					if(t.phase==TouchPhase.Moved || t.phase== TouchPhase.Stationary )
					{
						
						// The slot is chosen by fingerId. A slot with no object means the finger
						// began on nothing, and it is ignored.
						int o = t.fingerId;
						if(touches[o].gameObject!=null)
						{
							touches[o].Modify(Input.touches[i]);	 // this is here because destroy 2 	
							Send( touches[o].gameObject , "OnTouchDrag", touches[o]);
						}
					}
					
					// END
					if(t.phase==TouchPhase.Ended || t.phase== TouchPhase.Canceled )
					{
						
																								
						int o = t.fingerId;
						if(touches[o].gameObject!=null)
						{
							touches[o].Modify(Input.touches[i]);
						
							// Positions are screen pixels, so 0.3 means the finger hardly moved.
							// OnTap is sent before OnTouchUp.
							if( (touches[o].position - touches[o].startPosition).magnitude<0.3f)
							{
								Send( touches[o].gameObject , "OnTap", touches[o]);
									
							}
														
						Send( touches[o].gameObject , "OnTouchUp", touches[o]);											
						
						// Clear frees the slot but leaves startPosition and fingerId.
						touches[o].Clear();						
						}
						
					}
					
					
				}
				
			}				
			
		}
	}
	
	void OnTouchDown( GameObject receiver, int j )
	{
		touches[Input.touches[j].fingerId].Modify(  receiver ,Input.touches[j]);
		
		Send( receiver , "OnTouchDown", touches[Input.touches[j].fingerId]);
		
	}
	
	void OnMouseDown( GameObject receiver)
	{
		// The mouse uses slot 0 with fingerId 0, the same slot as the first finger.
		touches[0].Modify(  receiver ,  Input.mousePosition, 0);
		
		Send( receiver , "OnTouchDown", touches[0]);
		
	}
	

	
	void OnGUI()
	{
		if(drawTouches)
		{
			foreach(ACHtouch t in touches )
			{
				if(t.gameObject)
				{
					float tx = t.position.x ;
					// GUI y grows downward and touch y grows upward. The 40x40 box is centred on
					// the touch.
					float ty = Screen.height-t.position.y ;
					
					Color myColor = Color.cyan;
					
					if( t.fingerId==0)
					{
						myColor = Color.red;
					}
					
					if(t.fingerId==1)
					{
						myColor = Color.green;
					}
					
					if(t.fingerId==2)
					{
						myColor = Color.blue;
					}
					
					if(t.fingerId==3)
					{
						myColor = Color.yellow;
					}
					
					if(t.fingerId==4)
					{
						myColor = Color.white;
					}
					
					
					
					
					GUIDrawRect( new Rect( tx-20f , ty-20f , 40, 40),myColor );
				}				
			}
		}
		
	}
	
	public void GUIDrawRect (Rect position, Color color){
		if (_staticRectTexture == null){
			_staticRectTexture = new Texture2D(1, 1);
		}
		if (_staticRectStyle == null){
			_staticRectStyle = new GUIStyle();
		}	
		
		// One shared 1x1 texture is recoloured and applied for every box drawn.
		_staticRectTexture.SetPixel(0, 0, color);
		_staticRectTexture.Apply();
		
		
		_staticRectStyle.normal.background = _staticRectTexture;
	
		GUI.Box(position, GUIContent.none, _staticRectStyle);
	}

	
}
