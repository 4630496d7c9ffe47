/*
 * At start, refreshes all widgets under NGUIPanel pixel-perfect, then broadcasts Update through
 * the panel if it has a UIPanel.
 */
using UnityEngine;

public class RefreshUI : MonoBehaviour
{
	public GameObject NGUIPanel;

	void Start()
	{
		retinaProUtil.sharedInstance.refreshAllWidgetsPixelPerfect(NGUIPanel);
		UIPanel panel = NGUIPanel.GetComponent<UIPanel>();
		
		if(panel != null)
		{
			panel.BroadcastMessage("Update",SendMessageOptions.DontRequireReceiver);
		}
	}
}
