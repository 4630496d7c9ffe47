using UnityEngine;

/// <summary>
/// Creates enemies and fences once and reuses them by toggling them active. An inactive object
/// counts as free.
/// </summary>
public class ObstaclePool : MonoBehaviour {
	
	#region Enemies Variables
	/// <summary>
	/// Max amount of enemies at any given time.
	/// </summary>
	public int EnemyPoolSize = 5;
	/// <summary>
	/// The enemy prefab.
	/// </summary>
	public GameObject EnemyPrefab;
	/// <summary>
	/// The positions array for the enemy horse.
	/// </summary>
	public Transform[] PositionsForEnemy = new Transform[3];
	/// <summary>
	/// The speed of all obstacles, so they all move at the same speed.
	/// </summary>
	public float ObstaclesActualSpeed = 3.0f;
	/// <summary>
	/// The enemies jockey textures.
	/// </summary>
	public Texture2D[] EnemiesJockeyTextures = new Texture2D[3];
	/// <summary>
	/// The enemies horse textures.
	/// </summary>
	public Texture2D[] EnemiesHorseTextures = new Texture2D[4];
	#endregion
	
	#region Fences Variables
	/// <summary>
	/// Max amount of fences at any given time.
	/// </summary>
	public int FencePoolSize = 5;
	/// <summary>
	/// The fence prefab.
	/// </summary>
	public GameObject FencePrefab;
	/// <summary>
	/// The position for the fence.
	/// </summary>
	public Transform PositionForFence;
	#endregion
	
	//Enemies and fences variables
	private GameObject[] Enemies;
	private GameObject[] Fences;
	
	//Variable to check if the user is touching the screen or not, for the nitro. 
	//Used so when an obstacle appears, and the user is touching the screen, go to nitro mode.
	private bool ActualTouchScreen;
	
	/// <summary>
	/// Counts enemy spawns since the last fence. Starting at 2 lets the very first spawn be a
	/// fence.
	/// </summary>
	private int roundsOfEnemies;
	
	#region MonoBehaviour callback methods
	void Start() {
		
		// Pool sizes are read only here; changing them later has no effect.
		Enemies = new GameObject[EnemyPoolSize];
		Fences = new GameObject[FencePoolSize];
		ActualTouchScreen = false;
		roundsOfEnemies = 2;
		
		// Requires a scene object named GameLogic, which becomes the parent of every pooled
		// object.
		Transform holder = GameObject.Find("GameLogic").transform;
		
		//Enemy Instantiate
		for (int i = 0;i < EnemyPoolSize; i++) {
			
			Enemies[i] = Instantiate(EnemyPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			Enemies[i].transform.parent = holder;
			Enemies[i].SetActive(false);
		}
		
		//Fence Instantiate
		for (int i = 0;i < FencePoolSize; i++) {
			
			Fences[i] = Instantiate(FencePrefab, Vector3.zero, Quaternion.identity) as GameObject;
			Fences[i].transform.parent = holder;
			Fences[i].SetActive(false);
		}
		
		NotificationCenter.defaultCenter.addListener(OnPlaceObstacle, NotificationType.OnSpawnObstacle);
		NotificationCenter.defaultCenter.addListener(OnSpeedUp, NotificationType.OnSpeedUp);
		NotificationCenter.defaultCenter.addListener(OnTouchedScreen, NotificationType.OnNitroAccel);
		NotificationCenter.defaultCenter.addListener(OnPlaceMultipleObstacles, NotificationType.OnSpawnMultipleObstacles);
		NotificationCenter.defaultCenter.addListener(OnPressedPlayAgain, NotificationType.OnPressedPlayAgain);
	}
	
	void OnDestroy() {
		NotificationCenter.defaultCenter.removeListener(OnPlaceObstacle, NotificationType.OnSpawnObstacle);
		NotificationCenter.defaultCenter.removeListener(OnSpeedUp, NotificationType.OnSpeedUp);
		NotificationCenter.defaultCenter.removeListener(OnTouchedScreen, NotificationType.OnNitroAccel);
		NotificationCenter.defaultCenter.removeListener(OnPlaceMultipleObstacles, NotificationType.OnSpawnMultipleObstacles);
		NotificationCenter.defaultCenter.removeListener(OnPressedPlayAgain, NotificationType.OnPressedPlayAgain);
	}
	#endregion
	
	
	#region Place obstacles methods
	void OnPlaceObstacle(Notification note) {
		
		int randomObstacle = Random.Range(0, 100);	//Random to know what obstacle to place
		int i = 0;	//Loop var
		int enemyGO = -1; 	//Index to know if an enemy is available
		int fenceGO = -1;	//Index to know if a fence is available
		
		// About half of the spawns are enemies, and a fence needs at least two enemy rounds first.
		// For example, after a fence the counter is 0, so the next two spawns are always enemies.
		if (randomObstacle < 50 || roundsOfEnemies < 2) {
			
			for (i = 0; i < Enemies.Length; i++) {
			
				if (!Enemies[i].activeInHierarchy) {
					
					enemyGO = i;
					break;
					
				}
			}
			
			// With every enemy active nothing appears, but the round still counts.
			if (enemyGO >= 0) {
				ConfigureEnemy(enemyGO, Random.Range(0, 3), Random.Range(0, 4), Random.Range(0, PositionsForEnemy.Length));
			}

			roundsOfEnemies++;
			
		} else {
			
			for (i = 0; i < Fences.Length; i++) {
			
				if (!Fences[i].activeInHierarchy) {
					
					fenceGO = i;
					break;
					
				}
			}
			
			if (fenceGO >= 0) {
				ConfigureFence(fenceGO);
			}
			
			// Resets even when no fence was free.
			roundsOfEnemies = 0;
		}
		
	}
	
	/// <summary>
	/// Makes the same enemy-or-fence choice as OnPlaceObstacle, but enemies come in pairs.
	/// </summary>
	void OnPlaceMultipleObstacles(Notification note) {
		
		int i = 0;
		int firstObstacle = -1; //Use for obstacle 1
		int secondObstacle = -1; //Use for obstacle 2
		int randomObstacle = Random.Range (0, 100);
		
		if (randomObstacle < 50 || roundsOfEnemies < 2) {
			
			// Takes the first two free enemies. With only one free, a single enemy is placed.
			for (i = 0; i < Enemies.Length; i++) {
			
				if (!Enemies[i].activeInHierarchy) {
					if (firstObstacle < 0) {
						firstObstacle = i;
					} else {
						secondObstacle = i;
						break;
					}
					
				}
			}
			
			int randomPosition = Random.Range(0, PositionsForEnemy.Length);
			
			if (firstObstacle >= 0) {
				ConfigureEnemy(firstObstacle, Random.Range(0, 3), Random.Range(0, 4), randomPosition);
			}
			if (secondObstacle >= 0) {
				// Moves the second enemy to another lane, assuming three lanes. Lane 2 becomes 0
				// or 1, lane 0 becomes 1, and lane 1 becomes 2.
				if (randomPosition > 1) {
					randomPosition = Random.Range(0, 2);
				} else if (randomPosition <= 1) {
					randomPosition++;
				}
				
				ConfigureEnemy(secondObstacle, Random.Range(0, 3), Random.Range(0, 4), randomPosition);
			}
			
			roundsOfEnemies++;
			
		} else {
			
			for (i = 0; i < Fences.Length; i++) {
			
				if (!Fences[i].activeInHierarchy) {
					
					firstObstacle = i;
					break;
					
				}
			}
			
			//Configure fence
			if (firstObstacle >= 0) {
				ConfigureFence(firstObstacle);
			}
			
			roundsOfEnemies = 0;
		}
		
	}
	#endregion
	
	/// <summary>
	/// Adds to the shared speed. Only obstacles configured afterwards pick it up. Expects a
	/// FloatNotification.
	/// </summary>
	private void OnSpeedUp(Notification note) {
		FloatNotification floatNote = note as FloatNotification;
		ObstaclesActualSpeed += floatNote.varFloat;
	}
	
	/// <summary>
	/// Keeps the latest touch state so obstacles spawned while the screen is held start in nitro
	/// mode.
	/// </summary>
	private void OnTouchedScreen(Notification note) {
		BoolNotification boolNote = note as BoolNotification;
		ActualTouchScreen = boolNote.varBool;
	}
	
	#region ConfigureObstacles methods
	/// <summary>
	/// Helper function for configure a Enemy's properties.
	/// </summary>
	/// <param name="enemyIndex">
	/// Index of the enemy to configure.
	/// </param>
	/// <param name="enemyJockeyTexture">
	/// Texture for the Jockey, we pass an index so we can define different textures.
	/// </param>
	/// <param name="enemyHorseTexture">
	/// Texture for the Horse, we pass an index so we can define different textures.
	/// </param>
	/// <param name="enemyPosition">
	/// Lane where the enemy will be positioned, we pass an index so we can define different lanes.
	/// </param>
	private void ConfigureEnemy(int enemyIndex, int enemyJockeyTexture, int enemyHorseTexture,int enemyPosition ) {
		
		// Clears motion left from the previous use before reactivating the recycled object.
		Rigidbody rigidBody = Enemies[enemyIndex].GetComponent<Rigidbody>();
		rigidBody.velocity = Vector3.zero;
		rigidBody.angularVelocity = Vector3.zero;
		Enemies[enemyIndex].SetActive(true);
		
		Transform bodyMeshTransform = Enemies[enemyIndex].transform.Find("BodyMesh");
		// Indices must lie in the texture arrays; callers pick 0–2 for jockeys and 0–3 for horses.
		bodyMeshTransform.Find("JockeyMesh").renderer.material.mainTexture = EnemiesJockeyTextures[enemyJockeyTexture];
		bodyMeshTransform.Find("HorseMesh").renderer.material.mainTexture = EnemiesHorseTextures[enemyHorseTexture];
		
		Enemies[enemyIndex].transform.position = PositionsForEnemy[enemyPosition].position;
		Enemies[enemyIndex].transform.rotation = Quaternion.identity;
		EnemyBehaviour enemyScript = Enemies[enemyIndex].GetComponent<EnemyBehaviour>();
		// Both speeds start at the current shared speed.
		enemyScript.Speed = ObstaclesActualSpeed;
		enemyScript.EditableSpeed = ObstaclesActualSpeed;
		enemyScript.TouchedScreen = ActualTouchScreen;
		// A reused object can still carry PlayerIsDead from the previous run.
		if (enemyScript.PlayerIsDead) {
			enemyScript.PlayerIsDead = false;
		}
		
	}
	/// <summary>
	/// Helper function for configure a Fence's properties.
	/// </summary>
	/// <param name="fenceIndex">
	/// Index of the fence to configure.
	/// </param>
	private void ConfigureFence(int fenceIndex) {
		
		Rigidbody rigidBody = Fences[fenceIndex].GetComponent<Rigidbody>();
		rigidBody.velocity = Vector3.zero;
		rigidBody.angularVelocity = Vector3.zero;
		Fences[fenceIndex].SetActive(true);
		Fences[fenceIndex].transform.position = PositionForFence.position;
		Fences[fenceIndex].transform.rotation = Quaternion.identity;
		FenceBehaviour fenceScript = Fences[fenceIndex].GetComponent<FenceBehaviour>();
		fenceScript.Speed = ObstaclesActualSpeed;
		fenceScript.EditableSpeed = ObstaclesActualSpeed;
		fenceScript.TouchedScreen = ActualTouchScreen;
		if (fenceScript.PlayerIsDead) {
			fenceScript.PlayerIsDead = false;
		}
		
	}
	#endregion
	
	/// <summary>
	/// Empties the track for a new run. Every enemy's Shadow child is re-enabled whether or not
	/// that enemy is active.
	/// </summary>
	void OnPressedPlayAgain(Notification note) {
		
		int i = 0;
		for (i = 0;i < Enemies.Length; i++) {
			
			GameObject shadow = Enemies[i].transform.FindChild("Shadow").gameObject;
			shadow.SetActive(true);
			
			if (Enemies[i].activeInHierarchy) {
				Enemies[i].SetActive(false);
			}
		}
		
		for (i = 0;i < Fences.Length; i++) {
			if (Fences[i].activeInHierarchy) {
				Fences[i].SetActive(false);
			}
		}
	}
}
