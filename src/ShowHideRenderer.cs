/*
 * Activates or deactivates each direct child. The object itself and deeper descendants keep their
 * own active flags, though deeper ones follow their parent in the hierarchy.
 */
using UnityEngine;

public class ShowHideRenderer : MonoBehaviour {

	public ShowHideRenderer () {}

	public void Hide () {
		for (int i=0;i<transform.childCount;i++){
			GameObject child = transform.GetChild(i).gameObject;
			child.SetActive(false);
		}
	}

	public void Show () {
		for (int i=0;i<transform.childCount;i++){
			GameObject child = transform.GetChild(i).gameObject;
			child.SetActive(true);
		}
	}


}
