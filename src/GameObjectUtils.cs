/*
 * Recursive hierarchy searches that start at a given object and include it.
 */
using UnityEngine;
using System.Collections;

public class GameObjectUtils : MonoBehaviour
{

	public static GameObject findChildNamed(string name, GameObject current)
	{
		// Depth-first and pre-order, visiting children in index order. The first match wins, and
		// the result is null when nothing matches.
		if (current.name == name) {
			return current;
		}

		for (int i = 0; i < current.transform.GetChildCount(); i++) {
			GameObject result = findChildNamed(name, current.transform.GetChild(i).gameObject);
			if (result != null) {
				return result;
			}
		}

		return null;
	}

	/// <summary>
	/// The name argument is compared with the tag. Matches are appended in the same pre-order, and
	/// the list is not cleared first.
	/// </summary>
	public static void findChildrenWithTag(string name, GameObject current, System.Collections.ArrayList list)
	{
		if (current.tag == name) {
			list.Add(current);
		}
		for (int i = 0; i < current.transform.GetChildCount(); i++) {
			findChildrenWithTag(name, current.transform.GetChild(i).gameObject, list);
		}
	}

}
