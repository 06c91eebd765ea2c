/*
 * Runs a sentence game. A sentence is picked from level-filtered tables and drawn as letter
 * sprites. A vowel block then rises from the bottom under one letter column, while bubbles spawn
 * in the background. All state is static so that the other click handlers can read and change it.
 * Control passes through flags checked in Update: StageStart runs InitScore, which chooses and
 * writes a sentence and raises StartNewVowel; StartNewVowel sets Playing and spawns the block;
 * Playing moves the block each frame. Clearing Bubbling stops the repeated bubble calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class Book : MonoBehaviour {

    /// <summary>
    /// Scaled by the overlay size, these place the code-49 marker relative to a letter written with
    /// a negative code.
    /// </summary>
    static public float OffsetVX = 0f;
    static public float OffsetVY = 0.7f;

    static public int CurrentLevel=2;
	static public int DesiredLevel; // Entre 0 et 4
    static public bool LevelChange = false;

    static public int[] ScoreLevel = new int[5];
    static public int[] MaxScoreLevel = new int[5];
    static public int[] ScoreSentences = new int[5];
    static public GameObject ScoreDisplay;
    static public bool UpdateScore = true;

    static public bool Playing=false;
	static public bool Bubbling=false;
	static public bool StartNewVowel=false;
    static public bool OnlyUsableVowel = false;
    static public bool ForcedMvt = false;
    static public bool LetterLit = false;
	public GameObject MyVowel;

    static public int SentenceLength;
    /// <summary>
    /// Rows of sentence data, each read up to a 255 terminator; in Vowels a 0 means the letter has
    /// no vowel slot, and FaultType runs in parallel.
    /// </summary>
    static public int[,] Sentences = new int[100,100];
    static public int[,] Vowels = new int[100, 100];
    static public int[,] FaultType = new int[100, 100];
    /// <summary>
    /// Sentence indices for the current level; each pick is removed, so a sentence does not repeat
    /// until the pool is rebuilt.
    /// </summary>
    static public List<int> SentenceToPick = new List<int>();
    static public int NumberOfSentences = 0;

    static public int NumberOfUsedVowels = 0;
    static public int NumberOfDroppedVowels = 0;

    static public int[] MySentence = new int[100];
	static public int[] MyVowels=new int[100];
    static public int[] MyFaultType = new int[100];
    /// <summary>
    /// A nonzero entry drops that position's vowel from the OnlyUsableVowel list.
    /// </summary>
    static public int[] DroppedVowels = new int[100];


    static public float MaxPos;

    static public float CharScale = 0.5f;
	static public float Blockx;
	static public float Blocky;

	static public int CurrentVowel;
	static public int CurrentVowelIndex;
	static public int MyScore = 0;
    static public int VocaFault = 0;
    static public int GramFault = 0;
    static public int CurrentPos;
    static public float Speed;
    static public bool Fault;

    static public bool StageStart=false;

    static public List<int> VowelList = new List<int>();

	static public Color32 MyBlue = new Color32(0,5,110,255);
	static public Color32 MyGreen = new Color32(0,192,0,255);
	static public Color32 MyRed = new Color32(255,0,0,255);
	static public Color32 MyWhite = new Color32(255,255,255,255);

    // Use this for initialization
    void Start () {
		GameObject MyCamera=GameObject.Find("Main Camera");
		Vector3 NewPos=MyCamera.transform.position;
		NewPos.x=-40.0f;
		NewPos.y=-10.0f;
		MyCamera.transform.position=NewPos;

        // Kept in a static field before being hidden, because GameObject.Find only returns active
        // objects.
        ScoreDisplay= GameObject.Find("MyScoreDisplay");
        ScoreDisplay.SetActive(false);

        InitS.FillSentences();


    }
	
	// Update is called once per frame
	void Update () {
        // The flags are checked in this order so that the StartNewVowel raised by InitScore is
        // handled in the same frame: Playing is still false, and then the last branch starts the
        // first block.
        if (StageStart)
        {
            StageStart = false;
            InitScore();
            // DropBubble runs every second after a two-second delay; once Bubbling is false,
            // Update cancels every pending invoke on this component.
            InvokeRepeating("DropBubble", 2.0f, 1.0f);
            Bubbling = true;
        }

        if (Playing)
        {
			// From -3.6 at a Speed of 0.01, the block reaches y 1.85 after 545 frames.
			Blocky+=Speed;
			UpdateBlock(CurrentVowel);
            Text ScoreText = ScoreDisplay.GetComponent<Text>();
            ScoreText.text = MyScore.ToString();
        }	
		if (!Bubbling)
			CancelInvoke();

		if (StartNewVowel)
		{
			StartNewVowel=false;
			Playing=true;
			StartNewBlock();
			DrawColPos();			
		} 
    }


	/// <summary>
	/// Lays out MySentence right to left from PosX until the 255 terminator, stepping
	/// 1.28*CharScale per letter; with CharScale 0.5 the letters sit at 3.9, 3.26, 2.62 and so on.
	/// Afterwards MaxPos holds the last x and SentenceLength the letter count.
	/// </summary>
	static public void WriteSentence(float PosX,float PosY,Color32 MyColor)
	{
		int k=0;
		float Ratio=1.0f;
		float MyPos=PosX;
		float x = 1.28f*CharScale;
		string charSpritePath;
		GameObject C;
		Vector3 position;
		Vector3 CharScaleVector= new Vector3(CharScale,CharScale, 1.0f);
		SentenceLength=0;
		while (MySentence[k]!=255)
		{
			// A negative code is drawn with its absolute value, plus a blue code-49 overlay whose
			// scale is 1.8*CharScale capped at 1; Blockx is set to this column.
			if (MySentence[k] < 0)
			{
				Ratio=-1.0f;
				Blockx=MyPos;
				float Sf=1.8f*CharScale;
				if (Sf>1.0f)
					Sf=1.0f;
				UpdateVowel(49,k.ToString("00")+"b-Char49", MyPos+OffsetVX*Sf, PosY+OffsetVY*Sf,Sf,MyBlue);
			}
			charSpritePath="CharSet/"+(int)(Ratio*MySentence[k]);
			
			C=new GameObject();
                
			SpriteRenderer CharSpriteRenderer=C.AddComponent<SpriteRenderer>();
			CharSpriteRenderer.sprite=Resources.Load(charSpritePath,typeof(Sprite)) as Sprite;
            CharSpriteRenderer.color = MyColor;
            position.x=MyPos;
			position.y=PosY;
			position.z=0.0f;
			C.name=k.ToString("00")+"-Char"+(Ratio*MySentence[k]).ToString();
			C.tag="Char";
			C.transform.localScale=CharScaleVector;
			C.transform.position=position;
			k++;
			MaxPos=MyPos;
			MyPos-=x;
			Ratio=1.0f;
			SentenceLength++;
		}
	}

	/// <summary>
	/// Looks both objects up by the names DrawBlock gives them and moves them to Blockx, Blocky.
	/// </summary>
	void UpdateBlock(int VowelCode)
	{
		GameObject C=GameObject.Find("MyVowel");
		Vector3 position=C.transform.position;
		position.x=Blockx;
		position.y=Blocky;
		C.tag="Char";
		C.transform.position=position;
		
		C=GameObject.Find("MyBlock(Clone)");
		position=C.transform.position;
		position.x=Blockx;
		position.y=Blocky;
		C.transform.position=position;
		
	}

	void DrawBlock(int VowelCode)
	{

		Vector3 position=Vector3.zero;
		position.x=Blockx;
		position.y=Blocky;

		// The prefab is renamed before cloning, so Unity names the copy "MyBlock(Clone)", the name
		// that UpdateBlock, Down and Home look up.
		MyVowel.name="MyBlock";
		Instantiate(MyVowel,position,Quaternion.identity);

		UpdateVowel(VowelCode,"MyVowel",Blockx,Blocky,1.0f,MyBlue);

	}

	/// <summary>
	/// Puts Mouetteanime_0 at y 3.5, above the block's column.
	/// </summary>
	void DrawColPos()
	{
		GameObject Seagull=GameObject.Find("Mouetteanime_0");
		Vector3 ColPos=Vector3.zero;
		ColPos.x=Blockx;
		ColPos.y=3.5f;
		Seagull.transform.position=ColPos;
	}

	/// <summary>
	/// Creates a new sprite on each call; sortingOrder 1 draws it over the letters, and the Char
	/// tag lets EraseChars clear it.
	/// </summary>
	static public void UpdateVowel(int VowelCode,string MyName, float PosX,float PosY,float CScale,Color32 MyColor)
	{

			Vector3 position=Vector3.zero;
			Vector3 BlockScale=Vector3.zero;
            BlockScale.x = CScale;
            BlockScale.y = CScale;
			string charSpritePath="CharSet/"+VowelCode;
			GameObject C=new GameObject();
                
			SpriteRenderer CharSpriteRenderer=C.AddComponent<SpriteRenderer>();
			CharSpriteRenderer.sprite=Resources.Load(charSpritePath,typeof(Sprite)) as Sprite;
			CharSpriteRenderer.sortingOrder=1;
			CharSpriteRenderer.color = MyColor;
			position.x=PosX;
			position.y=PosY;
			position.z=0.0f;
			C.tag="Char";
			C.name=MyName;
			C.transform.position=position;
			C.transform.localScale=BlockScale;

	}



	void StartNewBlock()
	{
		// The int overload excludes the upper bound, so i is a letter index from 0 to
		// SentenceLength-1.
		int i=Random.Range(0,SentenceLength);
        // Walks forward to the next entry with a nonzero vowel code; because InitScore sets
        // CurrentPos to -1, the first step checks index 0.
        if (ForcedMvt)
        {
            CurrentPos++;
            while (MyVowels[CurrentPos] == 0)
                CurrentPos++;
            i = CurrentPos;
        }
        else
            CurrentPos = i;

        SetAcceptableVowelsList();
        ChooseVowel();
		// Uses the same spacing as WriteSentence from x 3.9, so the block sits under letter i:
		// with CharScale 0.5 and i of 3, Blockx is 3.9 - 1.92 = 1.98.
		Blockx=3.9f-1.28f*CharScale*i;
		Blocky=-3.6f;
		DrawBlock(CurrentVowel);
	}

    static public void SetAcceptableVowelsList()
    {
		VowelList.Clear();
        int j = 0;

        // Collects distinct nonzero codes from MyVowels, up to the 255 terminator, that are not
        // flagged in DroppedVowels.
        if (OnlyUsableVowel)
        {
            j = 0;
            while (MyVowels[j] != 255)
            {
				if (MyVowels[j]!=0 && DroppedVowels[j] == 0 && (!VowelList.Contains(MyVowels[j])))
					VowelList.Add(MyVowels[j]);
				j+=1;
            }
        }
        else
        {

			VowelList.Add(43);
			VowelList.Add(44);
			VowelList.Add(45);
			VowelList.Add(46);
			VowelList.Add(47);
			VowelList.Add(48);
			VowelList.Add(50);
			VowelList.Add(200);
		}

        // The upper bound is exclusive, so the start index runs from 0 to Count-2.
        CurrentVowelIndex = Random.Range(0, VowelList.Count-1);
    }

    static public void ChooseVowel()
	{
		// Post-increment with wrap: with 8 entries and the index at 7, item 7 is returned and the
		// index resets to 0.
		CurrentVowel=VowelList[CurrentVowelIndex++];
			if (CurrentVowelIndex==VowelList.Count)
				CurrentVowelIndex=0;
	}

    void ChooseSentence()
    {
        // The pool is rebuilt when it is empty or when its first entry belongs to another level,
        // so a change of DesiredLevel discards leftover picks; stored levels are one higher than
        // DesiredLevel.
        if (SentenceToPick.Count==0 || InitS.LevelofSentence[SentenceToPick[0]] != DesiredLevel+1) {
            SentenceToPick.Clear();
            for (int k = 0; k < NumberOfSentences; k++)
            {
                if (InitS.LevelofSentence[k] == DesiredLevel+1)
                    SentenceToPick.Add(k);
            }
        }
		int PickedSentence = Random.Range(0, SentenceToPick.Count);
		PickedSentence = SentenceToPick[PickedSentence];
        SentenceToPick.Remove(PickedSentence);
        NumberOfUsedVowels = 0;
        int j = 0;
        while (Sentences[PickedSentence,j] != 255)
        {
            MySentence[j] = Sentences[PickedSentence, j];
            MyFaultType[j] = FaultType[PickedSentence, j];
            MyVowels[j] = Vowels[PickedSentence, j];
            // Only codes strictly between 0 and 255 count as used vowels.
            if ((MyVowels[j] > 0) && (MyVowels[j] < 255))
                NumberOfUsedVowels++;
            j++;
        }
        MySentence[j] = 255;
        MyVowels[j] = 255;
        MyFaultType[j] = 255;
        SentenceLength = j;
        // Makes the row span 8.5 units, since j*1.28*850/(j*128) = 8.5; j of 10 gives 0.664, while
        // 6 or fewer letters would exceed 1 and are capped.
        CharScale = 850.0f / (j * 128.0f);
		if (CharScale>1.0f)
			CharScale=1.0f;
        SetAcceptableVowelsList();
    }

    /// <summary>
    /// EraseChars runs before WriteSentence so that only the old sprites are found and destroyed;
    /// the DroppedVowels flags are cleared before ChooseSentence builds the vowel list from them.
    /// </summary>
    void InitScore()
    {
		MyScore=0;
        VocaFault = 0;
        GramFault = 0;
        Fault = false;
		Speed=0.01f;
		Playing=false;
        EraseChars();
        CurrentPos = -1;
        NumberOfDroppedVowels = 0;
        for (int k = 0; k < 100; k++)
            DroppedVowels[k] = 0;
		ChooseSentence();
		
		WriteSentence(3.9f,2.82f, MyBlue);

		StartNewVowel=true;
    }

    static public void EraseChars()
    {
        GameObject[] CharsToErase = GameObject.FindGameObjectsWithTag("Char");
        foreach (GameObject char1 in CharsToErase)
            Destroy(char1);

    }

    /// <summary>
    /// Coin is 0 or 1, and a bubble appears when t mod 2 lies less than 1 from it: at t 1.5, Coin 0
    /// gives 1.5 (no bubble) and Coin 1 gives 0.5 (bubble).
    /// </summary>
    void DropBubble()
    {
		int Coin=Random.Range(0,2);
		float t = Time.fixedTime;
		if (t>100)
			t%=100.0f;
		float err=t%2.0f;
		err=(Mathf.Abs(err-Coin));

		if (err<1)
			CreateBubble();

    }

	/// <summary>
	/// The added Bubble component raises the bubble at a random speed each frame and destroys it
	/// above y 2.2.
	/// </summary>
	void CreateBubble()
	{
			Vector3 position=Vector3.zero;
			Vector3 Scale=new Vector3();
			string BubbleSpritePath="Plants/bubble";
			GameObject B=new GameObject();
                
			SpriteRenderer BubbleSpriteRenderer=B.AddComponent<SpriteRenderer>();
			BubbleSpriteRenderer.sprite=Resources.Load(BubbleSpritePath,typeof(Sprite)) as Sprite;
			BubbleSpriteRenderer.sortingOrder=1;
			B.AddComponent<Bubble>();
			position.x=Random.Range(-4.8f,4.8f);
			position.y=-3.6f;
			position.z=0.0f;
			B.tag="Bubbles";
			B.name="FreeBubble";
			B.transform.position=position;
			Scale.x=Scale.y=Random.Range(0.2f,0.7f);
			B.transform.localScale=Scale;
	}
}
