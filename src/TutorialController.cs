/*
 * Shows a tutorial panel and pauses play when PlayerStartFire arrives on stages 1-1-1 and 1-1-2.
 * It hides the panel again when ResumeGame is broadcast.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour {
	public GameObject gameData;
	public GameObject objTutorial;
	public GameObject[] spriteTutorials;
	public GameObject labelTutorial;
	
	public int tutorialNum;					//current tutorial message to show
	public string[] tutorialTexts;
	// Use this for initialization
	void Awake () {
		gameData = GameObject.FindGameObjectWithTag ( "Game Data" );
	}
	
	void Start () {
		objTutorial.SetActiveRecursively ( false );
		InitializeTutorialText ();
		
		Messenger.AddListener ( "PlayerStartFire" , OnPlayerStartFire );
		Messenger.AddListener ( "ResumeGame" , OnResumeGame );
	}
	
	void OnPlayerStartFire ()
	{
		ShowTutorial ();
	}
	
	void ShowTutorial ()
	{
		//check what stage is this
		//Stage 1-1-1
		if ( ( gameData.GetComponent<GameData>().chapter == 1 )&&( gameData.GetComponent<GameData>().level == 1 )&&( gameData.GetComponent<GameData>().stage == 1 ) )
			tutorialNum = 1;
		//Stage 1-1-2
		else if ( ( gameData.GetComponent<GameData>().chapter == 1 )&&( gameData.GetComponent<GameData>().level == 1 )&&( gameData.GetComponent<GameData>().stage == 2 ) )
			tutorialNum = 2;
		
		// On other stages tutorialNum keeps its previous value, so with the default 0 nothing is
		// shown.
		if ( tutorialNum > 0 )
		{
			//pause game
			Messenger.Broadcast <bool> ( "PauseGame" , false );
			
			// Activating objTutorial recursively turns every sprite on, so only the others need
			// switching off afterwards. tutorialNum must not exceed the number of texts.
			objTutorial.SetActiveRecursively ( true );
			
			//all hidden but show the selected
			for ( int i=0 ; i < spriteTutorials.Length ; i++ )
			{
				if ( i != tutorialNum - 1 )
					spriteTutorials[i].SetActiveRecursively ( false );
			}
			
			labelTutorial.GetComponent<tk2dTextMesh>().text = tutorialTexts[tutorialNum-1];
			labelTutorial.GetComponent<tk2dTextMesh>().Commit ();
		}
	}
	
	//Texts to be shown in tutorial level
	void InitializeTutorialText ()
	{
		// Index 0 matches tutorialNum 1, and index 1 matches tutorialNum 2.
		tutorialTexts = new string[2];
		tutorialTexts[0] = "Tilt or Tap your device\nto control Sis.\n\nBaby will shoot\nAutomatically.";
		tutorialTexts[1] = "You can now use\nMelee Attack\nto slash the zombies!\n\nUsing Melee Attack will\nprevent you from using it\nagain for a short time.";
	}
	
	void OnResumeGame ()
	{
		objTutorial.SetActiveRecursively ( false );
	}
	
}
