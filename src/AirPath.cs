/*
 * Copies the path points' positions once at start, forward and reversed, and returns the forward
 * copy; in the editor it draws the path with drop lines to the ground.
 */
using UnityEngine;

public class AirPath : MonoBehaviour {

	public Transform[] paths;
	Vector3[] normalPath;
	Vector3[] alternatePath;





	// Use this for initialization
	void Start () {
		// Positions are copied once, so later moves of the transforms are not seen.
		normalPath = new Vector3[paths.Length];
		alternatePath = new Vector3[paths.Length];

		for (int i=0; i<paths.Length; i++)
		{
			normalPath[i] = paths[i].position;
			// With three points, alternatePath holds points 2, 1, 0.
			alternatePath[i] = paths[paths.Length-i-1].position;
		}

	}

	void OnDrawGizmos()
	{
		if(paths.Length >= 2)
		{
			for (int i=0; i<paths.Length-1; i++)
			{
				Vector3 p1 = paths[i].position;
				Vector3 p2 = paths[i+1].position;


				Gizmos.DrawSphere(p1,0.1f);
				Gizmos.DrawSphere(p2,0.1f);
				Gizmos.DrawLine(p1,p2);

				RaycastHit hit;

				// Only the first point needs this check; every other point is some segment's p2.
				if((i==0)&&(Physics.Raycast(p1,Vector3.down,out hit)))
				{
					Gizmos.DrawLine(p1,hit.point);
				}
				if(Physics.Raycast(p2,Vector3.down,out hit))
				{
					Gizmos.DrawLine(p2,hit.point);
				}
			}
		}
	}

	public Vector3[] getPath(Transform startPoint)
	{		
			// startPoint is ignored, and callers all share this one array.
			return normalPath;
		
	}


	// Update is called once per frame
	void Update () {

	}
}
