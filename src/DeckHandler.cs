/*
 * Deals randomly chosen chess-piece cards into two five-slot hands, the player's and a bot's, by
 * renaming each card object and setting its sprite. Randomizer picks the piece under caps shared
 * by both hands: one queen, and two each of knight, bishop and rook. It colours the card from
 * mySide and the isBot flag, which callers set just before a bot deal and Randomizer clears. Bot
 * cards are then turned face down and get a board-square suffix from the tables filled in Start.
 * The two public indexers mark the next slot to deal, and later methods reveal or hide slots.
 */
using UnityEngine;
using System.Collections;

public class DeckHandler : MonoBehaviour {
	
	public GameObject[] myCards;
	public GameObject[] opponentCards;

	/// <summary>
	/// Counts queen draws. With the three counters below, it caps pieces across both hands, because
	/// both hands call the same Randomizer and nothing in this class resets them.
	/// </summary>
	int queenInderxer;
	int rookIndexer;
	int bishopIndexer;
	int knightIndexer;

	/// <summary>
	/// Next slot to fill in each hand. Every deal post-increments it, and the Show methods stop at
	/// 5.
	/// </summary>
	public int MyCardIndexer;
	public int OpponentCardIndexer;

	/// <summary>
	/// Set to true right before a bot deal so Randomizer gives a black card. Randomizer sets it
	/// back to false at its end.
	/// </summary>
	bool isBot;

	OpponentCardParents YourCardsParent;
	MyCardParents MyCardParent;

	/// <summary>
	/// Player number, where 1 makes the local player's cards white. FlipInitialCards overwrites it.
	/// </summary>
	int mySide = 1;
	/// <summary>
	/// Next entry in BotBishopPositions. The bishop cap of two keeps it within that array's two
	/// entries.
	/// </summary>
	int BotBishopPositionIndexer;

	/// <summary>
	/// Square suffixes for bot card names. Pawns use them by slot, bishops in dealing order and
	/// other pieces by slot.
	/// </summary>
	string[] BotPawnPositions = new string[5];
	string[] BotBishopPositions = new string[2];
	string[] BotPosition = new string[5]; 

	void Start () {
		BotPositionRandomizer1();
	}

	/// <summary>
	/// Fills the suffix tables. Start calls this one.
	/// </summary>
	void BotPositionRandomizer1()
	{
		BotPosition[0] = "_a7";
		BotPosition[1] = "_h8";
		BotPosition[2] = "_g8";
		BotPosition[3] = "_h7";
		BotPosition[4] = "_f8";

		BotPawnPositions[0] = "_b7";
		BotPawnPositions[1] = "_e6";
		BotPawnPositions[2] = "_d6";
		BotPawnPositions[3] = "_a6";
		BotPawnPositions[4] = "_f6";

		BotBishopPositions[0] = "_c7";
		BotBishopPositions[1] = "_f7";
	}

	/// <summary>
	/// Sets another layout and leaves BotBishopPositions as they were.
	/// </summary>
	void BotPositionRandomizer2()
	{
		BotPosition[0] = "_b8";
		BotPosition[1] = "_f7";
		BotPosition[2] = "_c8";
		BotPosition[3] = "_h7";
		BotPosition[4] = "_f8";

		BotPawnPositions[0] = "_b7";
		BotPawnPositions[1] = "_e6";
		BotPawnPositions[2] = "_d6";
		BotPawnPositions[3] = "_a6";
		BotPawnPositions[4] = "_f6";
	}
	void BotPositionRandomizer3()
	{
		BotPosition[0] = "_a7";
		BotPosition[1] = "_h8";
		BotPosition[2] = "_g8";
		BotPosition[3] = "_h7";
		BotPosition[4] = "_f8";

		BotPawnPositions[0] = "_b7";
		BotPawnPositions[1] = "_e6";
		BotPawnPositions[2] = "_d6";
		BotPawnPositions[3] = "_a6";
		BotPawnPositions[4] = "_f6";
	}

	public void FlipInitialCards()
	{
		// Read before any deal so the player's cards get the right colour.
		mySide = GameManagerNew.instance._playerController._playerScript.PlayerNumber;

		StartCoroutine(FlipTwoCards());
	}
	/// <summary>
	/// Alternates two player cards with two bot cards, one second apart.
	/// </summary>
	IEnumerator FlipTwoCards()
	{
		Randomizer(myCards[MyCardIndexer++]);
		yield return new WaitForSeconds (1);

		isBot = true;
		Randomizer(opponentCards[OpponentCardIndexer]);
		// Hides the bot card's face. The piece stays readable only in the object's name.
		opponentCards[OpponentCardIndexer].GetComponent<UISprite>().spriteName = "cardback";
		if (opponentCards[OpponentCardIndexer].name.Contains ("p"))
		{
			// C# evaluates the left index before the post-increment on the right, so slot i gets
			// suffix i and then the indexer moves on. Example: a pawn in slot 0 becomes bp_b7.
			opponentCards[OpponentCardIndexer].name += BotPawnPositions[OpponentCardIndexer++];
		}
		else if (opponentCards[OpponentCardIndexer].name.Contains ("B")) {
			// Bishops use their own counter instead, so the first bot bishop gets _c7 whatever its
			// slot.
			opponentCards[OpponentCardIndexer++].name += BotBishopPositions[BotBishopPositionIndexer++];
		}
		else
		{
			opponentCards[OpponentCardIndexer].name += BotPosition[OpponentCardIndexer++];
		}
		yield return new WaitForSeconds (1);

		Randomizer(myCards[MyCardIndexer++]);
		yield return new WaitForSeconds (1);

		isBot = true;
		Randomizer(opponentCards[OpponentCardIndexer]);
		opponentCards[OpponentCardIndexer].GetComponent<UISprite>().spriteName = "cardback";
		if (opponentCards[OpponentCardIndexer].name.Contains ("p"))
		{
			opponentCards[OpponentCardIndexer].name += BotPawnPositions[OpponentCardIndexer++];
		}
		else if (opponentCards[OpponentCardIndexer].name.Contains ("B")) {
			opponentCards[OpponentCardIndexer++].name += BotBishopPositions[BotBishopPositionIndexer++];
		}
		else
		{
			opponentCards[OpponentCardIndexer].name += BotPosition[OpponentCardIndexer++];
		}
	}

	/// <summary>
	/// Picks a piece type for card and applies its name, face sprite and pressed sprite, then
	/// activates it. A draw over its cap falls back to a pawn.
	/// </summary>
	void Randomizer(GameObject card)
	{
		// Random.Range with int arguments excludes the upper bound, so ind is 1 to 5 and 5 (the final
		// else) gives rooks.
		int ind = Random.Range(1,6);
		if(ind == 1)
		{
			if(mySide == 1 && isBot == false)
			{
				card.GetComponent<UISprite>().spriteName = "PawnCardWhite";
				card.gameObject.name = "wp";
			}
			else
			{
				card.GetComponent<UISprite>().spriteName = "PawnCardBlack";
				card.gameObject.name = "bp";
			}
			
		}
		else if (ind == 2)
		{
			// Only the first queen draw gives a queen, and every later one gives a pawn.
			queenInderxer++;
			if(queenInderxer>1)
			{
				if(mySide == 1 && isBot == false)
				{
					card.GetComponent<UISprite>().spriteName = "PawnCardWhite";
					card.gameObject.name = "wp";
				}
				else
				{
					card.GetComponent<UISprite>().spriteName = "PawnCardBlack";
					card.gameObject.name = "bp";
				}
			}
			else
			{
				if(mySide == 1 && isBot == false)
				{
					card.GetComponent<UISprite>().spriteName = "QueenCardWhite";
					card.gameObject.name = "wQ";
				}
				else
				{
					card.GetComponent<UISprite>().spriteName = "QueenCardBlack";
					card.gameObject.name = "bQ";
				}
			}
		}
		else if (ind == 3)
		{
			// Example: if four calls all draw 3, the white player gets wN, wN, wp, wp.
			knightIndexer++;
			if(knightIndexer>2)
			{
				if(mySide == 1 && isBot == false)
				{
					card.GetComponent<UISprite>().spriteName = "PawnCardWhite";
					card.gameObject.name = "wp";
				}
				else
				{
					card.GetComponent<UISprite>().spriteName = "PawnCardBlack";
					card.gameObject.name = "bp";
				}
			}
			else
			{
				
				if(mySide == 1 && isBot == false)
				{
					card.GetComponent<UISprite>().spriteName = "KnightCardWhite";
					card.gameObject.name = "wN";
				}
				else
				{
					card.GetComponent<UISprite>().spriteName = "KnightCardBlack";
					card.gameObject.name = "bN";
				}
			}
			
		}
		else if (ind == 4)
		{
			bishopIndexer++;
			if(bishopIndexer>2)
			{
				if(mySide == 1 && isBot == false)
				{
					card.GetComponent<UISprite>().spriteName = "PawnCardWhite";
					card.gameObject.name = "wp";
				}
				else
				{
					card.GetComponent<UISprite>().spriteName = "PawnCardBlack";
					card.gameObject.name = "bp";
				}
			}
			else
			{
				
				if(mySide == 1 && isBot == false)
				{
					card.GetComponent<UISprite>().spriteName = "BishopCardWhite";
					card.gameObject.name = "wB";
				}
				else
				{
					card.GetComponent<UISprite>().spriteName = "BishopCardBlack";
					card.gameObject.name = "bB";
				}
			}
		}
		else
		{
			rookIndexer++;
			if(rookIndexer>2)
			{
				if(mySide == 1 && isBot == false)
				{
					card.GetComponent<UISprite>().spriteName = "PawnCardWhite";
					card.gameObject.name = "wp";
				}
				else
				{
					card.GetComponent<UISprite>().spriteName = "PawnCardBlack";
					card.gameObject.name = "bp";
				}
			}
			else
			{
				
				if(mySide == 1 && isBot == false)
				{
					card.GetComponent<UISprite>().spriteName = "RookCardWhite";
					card.gameObject.name = "wR";
				}
				else
				{
					card.GetComponent<UISprite>().spriteName = "RookCardBlack";
					card.gameObject.name = "bR";

				}
			}
		}
		// The pressed sprite is the face sprite plus "Selected". For bot cards this is set before
		// the face becomes cardback, so it keeps the piece name.
		card.GetComponent<UIButton>().pressedSprite = card.GetComponent<UISprite>().spriteName + "Selected";
		// Clears the bot flag so the next call defaults to the player's colour.
		isBot = false;
		card.SetActive(true);
	}

	public void ShowMyNextCard()
	{
		// Does nothing once all five slots are dealt.
		if(MyCardIndexer<5)
		{
			Randomizer(myCards[MyCardIndexer++]);
		}
	}

	public void ShowOpponentNextCard()
	{
		if(OpponentCardIndexer<5)
		{
			isBot = true;
			Randomizer(opponentCards[OpponentCardIndexer]);
			opponentCards[OpponentCardIndexer].GetComponent<UISprite>().spriteName = "cardback";
			if (opponentCards[OpponentCardIndexer].name.Contains ("p"))
			{
				opponentCards[OpponentCardIndexer].name += BotPawnPositions[OpponentCardIndexer++];
			}
			else if (opponentCards[OpponentCardIndexer].name.Contains ("B")) {
				opponentCards[OpponentCardIndexer++].name += BotBishopPositions[BotBishopPositionIndexer++];
			}
			else
			{
				opponentCards[OpponentCardIndexer].name += BotPosition[OpponentCardIndexer++];
			}
		}
	}
	/// <summary>
	/// Returns the slot of gob in the player's hand, skipping null slots, or -1 if it is not there.
	/// </summary>
	public int FindIndexOf(GameObject gob)
	{
		for (int i = 0; i < myCards.Length; i++)
		{
			if (myCards[i] != null && myCards[i].Equals(gob))
				return i;
		}
		
		return -1;
	}

	public void ShowAllCards()
	{
		// Deals pairs, one card per hand, until the player's hand holds five. The bot hand
		// advances in step from wherever its indexer stands.
		while (MyCardIndexer < 5) {
						Randomizer (myCards [MyCardIndexer++]);

						isBot = true;
						Randomizer (opponentCards [OpponentCardIndexer]);
						opponentCards [OpponentCardIndexer].GetComponent<UISprite> ().spriteName = "cardback";
						if (opponentCards [OpponentCardIndexer].name.Contains ("p")) {
								opponentCards [OpponentCardIndexer].name += BotPawnPositions [OpponentCardIndexer++];
						} else {
								opponentCards [OpponentCardIndexer].name += BotPosition [OpponentCardIndexer++];
						}
				}
	}

	public void ShowAllCardsSpectator()
	{
		// Spectators see only generic card faces; both indexers advance, one slot of each hand
		// per pass.
		while (MyCardIndexer < 5) {
			myCards[MyCardIndexer].SetActive(true);
			myCards[MyCardIndexer++].GetComponent<UISprite>().spriteName = "Card";

			opponentCards[OpponentCardIndexer].SetActive(true);
			opponentCards[OpponentCardIndexer++].GetComponent<UISprite>().spriteName = "Card";

		}

	}

	/// <summary>
	/// Reveals the first index slots of both hands without dealing again. index must not exceed
	/// either array's length.
	/// </summary>
	public void ShowCardsTillIndex(int index)
	{
		print (index);
		for(int i= 0;i<index;i++)
		{
			myCards[i].SetActive(true);
			opponentCards[i].SetActive(true);
		}
	}

	public void DestroySelective(System.Collections.Generic.List<object> player1Cards, System.Collections.Generic.List<object> player2Cards)
	{
		// Both parents are found by object name on every call.
		YourCardsParent =GameObject.Find ("YourCards").GetComponent<OpponentCardParents> ();
		MyCardParent = GameObject.Find ("MyCards").GetComponent<MyCardParents> ();
		// Each list needs at least five entries. A 0 hides the slot's card and its blank
		// placeholder, and any other value shows both. Example: player1Cards of 1,0,1,1,0 hides
		// slots 1 and 4.
		for (int i = 0; i < 5; i++) {
						// Convert.ToInt32 reads the boxed entry whether it holds an int, a long, a
						// double or a numeric string.
						if (System.Convert.ToInt32 (player1Cards [i]) == 0) {
								if (myCards [i] != null) {
										myCards [i].SetActive (false);
										MyCardParent.MyBlankCards [i].SetActive(false);
								}
						} else {
								myCards [i].SetActive (true);
								MyCardParent.MyBlankCards [i].SetActive(true);
						}
						if (System.Convert.ToInt32 (player2Cards [i]) == 0) {
								if (opponentCards [i] != null) {
										opponentCards [i].SetActive (false);
										YourCardsParent.OpponentBlankCards[i].SetActive(false);
								}
						} else {
								opponentCards [i].SetActive (true);
								YourCardsParent.OpponentBlankCards[i].SetActive(true);
						}
		}
	}
}
