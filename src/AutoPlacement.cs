using UnityEngine;

public class AutoPlacement : MonoBehaviour {
	
    public Vector2 padding;   		
               			
	// Use this for initialization
	void Start () {		
    Vector2 paddingLocal;
    // Scales padding from a 320-pixel reference width, e.g. 10 at 640 wide gives 20 px. Only
    // padding.x is used.
    paddingLocal.x = paddingLocal.y = padding.x * Screen.width / 320.0f;
	
    Vector2 p = new Vector2(paddingLocal.x, Screen.height - paddingLocal.y);
    Ray ray = Camera.main.ScreenPointToRay(p);

    // Places the object at the top-left screen corner plus padding, at the object's original z
    // depth, whichever way along z the camera looks.
    float d = Mathf.Abs(Camera.main.transform.position.z - gameObject.transform.position.z);

    gameObject.transform.position = ray.GetPoint(d);
	}
}
