/*
 * Holds references to two lock indicators and two text labels, with no behaviour.
 */
using UnityEngine;

public class lockInterface : MonoBehaviour
{
	public GameObject lockFar;
	public GameObject lockClose;
	public tk2dTextMesh distanceTxt;
	public tk2dTextMesh levelTxt;
	
	void Start () 
    {
	    
	}
	
	void Update () 
    {
	
	}
}
