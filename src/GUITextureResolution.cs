/*
 * Picks the texture of an NGUI UITexture to match the device profile that retinaPro reports at
 * start. It can also keep the widget sized to that texture, scaled by the device's pixel size.
 * Start must run first, because Update relies on the texture and device it caches.
 */
using UnityEngine;

public class GUITextureResolution : MonoBehaviour {

	public bool calculatePixelSize = false;
	public Texture2D texIphone960X2;
	public Texture2D texIphone1136X2;
	public Texture2D texIpad;
	public Texture2D texIpadX2;


	private UITexture texture;
	private retinaProRuntimeDevice device;
	private retinaProRuntimeScreen screen;

	void Start () {
	
			texture = this.transform.GetComponent<UITexture>();

			retinaProAtlasController.sharedInstance.getActiveDevice(out device);
			retinaProAtlasController.sharedInstance.getActiveScreen (out screen);

			// A null device falls back to the iPad@2x texture, and an unmatched device name leaves
			// the texture as it was.
			if(device != null)
			switch (device.name) {

				case "iPad@2x":
					texture.mainTexture = texIpadX2;
					break;
				case "iPad":
					texture.mainTexture = texIpad;
					break;
				case "iPhone@2x":
					if(screen != null)
					{
						// iPhone@2x screens of any height other than 960, or with no screen info,
						// use the 1136 texture.
						if(screen.height == 960)
							texture.mainTexture = texIphone960X2;
						else if(screen.height == 1136)
							texture.mainTexture = texIphone1136X2;
						else 
							texture.mainTexture = texIphone1136X2;
					}else {
						texture.mainTexture = texIphone1136X2;
					}
					break;
			}	
		else
			texture.mainTexture = texIpadX2;

			if(calculatePixelSize){CalculatePixelSize();}

	}

	void Update(){

		// Resizes on every frame while the flag is set.
		if(calculatePixelSize){CalculatePixelSize();}
	}


	//pixelSize is not handled in runtime, have to do it manually
	void CalculatePixelSize(){
			if(device !=null)
			{
				// The casts truncate: a 1024-wide texture gives 768 at pixelSize 0.75 and 307 at
				// 0.3.
				texture.width  = (int) (texture.mainTexture.width * device.pixelSize);
				texture.height = (int) (texture.mainTexture.height * device.pixelSize);
			}
	}
}
