using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds two Image references set in the Inspector and has no behaviour of its own.
/// </summary>
public class Shadow : MonoBehaviour
{

    // Klasa służy do przechowywania informacji o cialach podczas kłody
    // przy okazji robi shadowa
	public Image body;
    public Image item;
    
    
    
}
