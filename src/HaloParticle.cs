/*
 * Keeps a halo half a unit behind its parent as seen from the first camera, turned to face that
 * camera, and pulses its scale between minScale and maxScale.
 */
using UnityEngine;

public class HaloParticle : MonoBehaviour {
	private Transform halo;
	private Transform father;
	private Transform cameraTr;
	public float minScale=1;
	public float maxScale=2;
	private bool scaleHalo=true;
	// Use this for initialization
	void Start () 
	{
		halo=this.transform;
		father=halo.parent;
		cameraTr=Camera.allCameras[0].transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		halo.position=father.position+(father.position-cameraTr.position).normalized*0.5f;
		halo.LookAt(cameraTr.position);
		// Eases 5% of the gap each frame, and the target flips when scale x comes within 0.1 of
		// either bound.
		halo.localScale=Vector3.Lerp(halo.localScale,scaleHalo?  Vector3.one*maxScale:Vector3.one*minScale,0.05f);
		if(halo.localScale.x<minScale+0.1f || halo.localScale.x>maxScale-0.1f)
		{
			scaleHalo=!scaleHalo;
		}

	}
}
