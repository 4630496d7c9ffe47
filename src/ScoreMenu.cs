/*
 * Shows the end-of-run results. On Start it saves a new high score if this run beat it, fills the
 * score and coin labels from SingletonPlayerPref, and shifts the camera according to the chosen
 * car. The buttons store the next scene name and start a fade, and the scene loads only when the
 * fade-out notification arrives. The listeners added in Start are removed again in OnDestroy.
 */
using UnityEngine;

public class ScoreMenu : MonoBehaviour {
	
	public Camera HorseCamera;
	public GameObject Coins,
					  NGUIPanel;
	public UILabel UserScore,
				   UserHighScore,
	               UserCoinsRecolected;
	
	private MusicManager musicManager;
	private SceneFade sceneFade;
	
	
	// Use this for initialization
	void Start () 
	{
		// The flag is cleared before scheduling so the ad is shown once per request, half a second
		// after the menu starts.
		if(SingletonPlayerPref.Instance.ShowAdRequested)
		{
			SingletonPlayerPref.Instance.ShowAdRequested = false;
			Invoke("ShowAd", 0.5f);
		}
		
		//Obtengo el objeto de fundido de escena
		sceneFade = GameObject.Find ("SceneFade").GetComponent<SceneFade>();
		
		//Inicio la musica si no se está reproduciendo
		musicManager = GameObject.Find("MusicManager").GetComponent<MusicManager>();
		if(!musicManager.IsMusicPlaying())
			musicManager.PlayMusic();
		
		// This must run before the labels are filled so UserHighScore shows the updated value.
		UpdateHighScore(); //Actualizo el HighScore
		
		//Actualizo los textos de la UI
		UserScore.text = SingletonPlayerPref.Instance.ActualScore.ToString();
		UserHighScore.text = SingletonPlayerPref.Instance.HighScore.ToString();
		
		NotificationCenter.defaultCenter.addListener(OnScoreLoaded, NotificationType.OnScoreLoaded);
		NotificationCenter.defaultCenter.addListener(LoadNextScene, NotificationType.OnFadeOutDone);
		
		SetCoins();
				
		// The camera moves 7.6 units left per car index, so car 2 shifts it by 15.2.
		HorseCamera.transform.position -= new Vector3(7.6f * SingletonPlayerPref.Instance.PlayerCar,0,0);
	}
	
	private void SetCoins()
	{
		//Actualizo los textos de la UI
		Coins.GetComponentInChildren<UILabel>().text = SingletonPlayerPref.Instance.Coins.ToString();
		UserCoinsRecolected.text = SingletonPlayerPref.Instance.CoinsRecolected.ToString();
	}
	
	void OnDestroy()
	{
		NotificationCenter.defaultCenter.removeListener(OnScoreLoaded, NotificationType.OnScoreLoaded);
		NotificationCenter.defaultCenter.removeListener(LoadNextScene, NotificationType.OnFadeOutDone);
	}
	
	private void UpdateHighScore()
	{
		// The check is strictly greater, so a tied score is not resubmitted, but Save still runs.
		if(SingletonPlayerPref.Instance.ActualScore > SingletonPlayerPref.Instance.HighScore) //Si el HighScore es menor al Score actual
		{
			//HighScore es igual al Score actual
			SingletonPlayerPref.Instance.HighScore = SingletonPlayerPref.Instance.ActualScore;
			
			if(AppEventHandler.IsPlayerGameCenterAuthenticated())
				GooglePlayManager.instance.SubmitScoreById("YOUR_LEADERBOARD_ID", SingletonPlayerPref.Instance.ActualScore);
		}
		//Guardo el progreso
		SingletonPlayerPref.Instance.Save();
	}
	
	private void OnScoreLoaded(Notification note)
	{
		UserHighScore.text = SingletonPlayerPref.Instance.HighScore.ToString();
	}
	
	public void ContinueToMainMenu()
	{
		// The name is stored before FadeOut because LoadNextScene reads it when the fade finishes.
		SingletonPlayerPref.Instance.NextSceneToLoad = "MainMenu";
		sceneFade.FadeOut();
	}
	
	public void Retry()
	{
		SingletonPlayerPref.Instance.NextSceneToLoad = "Shop";
		sceneFade.FadeOut();
	}
	
	private void LoadNextScene(Notification note)
	{
		Application.LoadLevel(SingletonPlayerPref.Instance.NextSceneToLoad);
	}
	
	private void ShowAd()
	{
		HZInterstitialAd.show("score-menu");
	}
}
