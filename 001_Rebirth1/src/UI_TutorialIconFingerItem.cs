/*
 * Creates the tutorial finger prefab under a parent at its local origin, then sets whether its
 * finger tweens run and which single direction object is visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_TutorialIconFingerItem : MyMonoBehaviour
{
    [SerializeField]
    private List<GameObject> iconFingers;

    [SerializeField]
    private List<GameObject> directionObjects;

    public enum Direction
    {
        Right = 0,
        Left,
        Upper,
        Lower,
    }

    public static GameObject create(GameObject parent, bool isTween = true, Direction direction = Direction.Right)
    {
		var obj = PrefabFactory.create ("Prefabs/UI/UI_TutorialIconFingerItem", null, parent);
        obj.transform.localPosition = Vector3.zero;

		var com = obj.GetComponent<UI_TutorialIconFingerItem> ();
		com.initialize (isTween, direction);

        return obj;
    }

    public void initialize(bool isTween = true, Direction direction = Direction.Right)
    {
        for (int i = 0; i < iconFingers.Count; ++i)
        {
            // Every entry in iconFingers needs a TweenPosition component, because its enabled flag
            // is set directly.
            iconFingers [i].GetComponent<TweenPosition> ().enabled = isTween;
        }

        for (int i = 0; i < directionObjects.Count; ++i)
        {
            // Only the object whose index equals the enum value stays active; Upper (2) shows
            // element 2, and an index past the list's end shows none.
            directionObjects [i].SetActive(i == (int)direction);
        }
    }
}
