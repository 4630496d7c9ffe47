using UnityEngine;

/// <summary>
/// Horse selector. Previous and next wrap around four horses, and the camera slides to the chosen
/// one.
/// </summary>
public class SelectCar : MonoBehaviour {
	
	private const float CAM_OFFSET = 0.2f, INTERPLOATION_TIME = 0.5f;
	
	/// <summary>
	/// Both arrays need at least four entries, because the index wraps within 0..3.
	/// </summary>
	public GameObject[] ShowCar = new GameObject[4],
	                    Go_Lock = new GameObject[4];
	public GameObject NGUIPanel;
	
	private int indexSelected;
	private bool moveCamera;
	private float timeStopNormalize;
	private Vector3 camPosition;
	
	private Notification elementChanged;
	
	// Use this for initialization
	void Start () 
	{
		//Al cargar guardo en este script la ubicacion de la camara, ya que esta rockea al caballo entero
		camPosition = transform.position;
		
		// indexSelected is still 0 here, so this turns off the first horse's marker before the
		// saved horse's marker is turned on.
		Go_Lock[indexSelected].SetActive(false); //Apago como estaba el candado del anterior
		indexSelected = SingletonPlayerPref.Instance.PlayerCar; //Cargo el que tenía seleccionado
		Go_Lock[indexSelected].SetActive(true); //Enciendo el candado del nuevo
		
		//La camara debe moverse al nuevo
		camPosition.x = ShowCar[indexSelected].transform.position.x - CAM_OFFSET;
		
		elementChanged = new Notification(NotificationType.OnElementChanged);
	}
	
	public void OnClick()
	{
		if(UICamera.currentTouch != null && UICamera.currentTouch.current!=null)
		{
			string actual = UICamera.currentTouch.current.name;
			
			// Clicks are ignored while the camera is still moving.
			if(!moveCamera)
			{
				Go_Lock[indexSelected].SetActive(false); //Apago como estaba el candado del anterior
				timeStopNormalize = 0; //Uso para moverme con el tiempo y para contar los X segundos de muestra del nuevo
				
				moveCamera = true;
				
				// Any other button name keeps the same index, but it still restarts the move and
				// posts the change.
				if(actual == "PreviousCar") //Si el boton apretado se llama asi, indexSelected se usa para mover la camara
				{
					indexSelected --; //Indico que me movere al objeto anterior del array de carros
				}
				else if(actual == "NextCar")
				{
					indexSelected ++; //Indico que me movere al objeto siguiente del array de carros
				}
				
				//Por si llego mas alla del array, vuelvo a el primero o ultimo en cada caso
				if(indexSelected < 0)
				{
					indexSelected = 3;
				}
				else if(indexSelected > 3)
				{
					indexSelected = 0;
				}
				
				Go_Lock[indexSelected].SetActive(true); //Enciendo el candado del nuevo
				
				
				//Recalcular el tamaño en pixeles de las imagenes
				retinaProUtil.sharedInstance.refreshAllWidgetsPixelPerfect(NGUIPanel);

				UIPanel panel = NGUIPanel.GetComponent<UIPanel>();
				if (panel!=null)
				     panel.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
				
				SingletonPlayerPref.Instance.PlayerCar = indexSelected; //Guardo el caballo en PlayerPref
				
				NotificationCenter.defaultCenter.postNotification(elementChanged);
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The position is written every frame, so the camera is held at camPosition.
		transform.position = camPosition; //Como queremos que la camara rockee, la almacenamos en una variable
		
		if(moveCamera) //Si debemos mover la camara
		{
			timeStopNormalize += Time.deltaTime; //Vamos sumando tiempo
			
			if(timeStopNormalize <= INTERPLOATION_TIME) //Mientras que no se cumpla el tiempo de interploacion
			{
				//Posicionamos la camara en el objeto pedido
				camPosition.x = Mathf.Lerp(camPosition.x, ShowCar[indexSelected].transform.position.x - CAM_OFFSET, timeStopNormalize);
			}
			else //Pero cuando se cumpla...
			{
				camPosition.x = ShowCar[indexSelected].transform.position.x - CAM_OFFSET; //Forzamos la posicion nueva de la camara
				timeStopNormalize = 0; //Reiniciamos el timer
				moveCamera = false; //Frenamos al movimiento de la camara
			}
		}
	}
	
}
