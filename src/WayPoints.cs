/*
 * Draws an editor gizmo path through this object's active descendant transforms, in hierarchy
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

public class WayPoints : MonoBehaviour
{
    Transform[] transforms;
    
    public Color rayColor = Color.red;

	public List<Transform> paht_objs = new List<Transform>();

	void OnDrawGizmos()
	{
		Gizmos.color = rayColor;
        transforms = GetComponentsInChildren<Transform>();
		// The list is rebuilt on every gizmo draw and leaves out this object itself.
		paht_objs.Clear();
		foreach (Transform path_object in transforms)
		{
			if (path_object != transform)
			{
				paht_objs.Add(path_object);
			}
		}

		for (int i = 0; i < paht_objs.Count; i++)
		{
			Vector3 currentNode = paht_objs[i].position;

			// Lines join consecutive points, and the first point gets no sphere.
			if (i > 0)
			{
				Vector3 previousNode = paht_objs[i - 1].position;
				Gizmos.DrawLine(previousNode, currentNode);
				Gizmos.DrawWireSphere(currentNode, 0.3f);
			}
		}
	}

}
