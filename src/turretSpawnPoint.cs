/*
 * Draws an editor gizmo: a flat wire box spanning twice width by twice height on x and z, plus a
 * line down to whatever a downward raycast hits.
 */
using UnityEngine;

public class turretSpawnPoint : MonoBehaviour
{
	public float width = 10;
	public float height = 10;

    void Start()
    {

    }

	void OnDrawGizmos () 
    {
		Vector3 size;
		size = Vector3.one;
		size.x = width*2;
		size.z = height*2;
		Gizmos.DrawWireCube(transform.position,size);
			
		RaycastHit hitInfo;
		if (Physics.Raycast(transform.position,Vector3.down,out hitInfo))
        {
			Gizmos.DrawLine(transform.position,hitInfo.point);
		}
	}
	
	void Update () 
    {
	
	}
}
