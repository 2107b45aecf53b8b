/*
 * The five cards of a video poker round. A card is a number from 0 to 51: the rank is card % 13
 * (0 ace, 1 to 9 the two to the ten, 10 jack, 11 queen, 12 king) and the suit card / 13.
 * Play sets every change flag and calls CardsAnimation, which deals the hand from a shuffled deck.
 * Tapping a card then holds it (its change flag clears) or lets it go again; Draw replaces the
 * cards still flagged from the same deck, and the manager judges the hand.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VideoPokerCardManager : MonoBehaviour
{
	private static readonly string[] RankNames = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
	private static readonly string[] SuitNames = { "♠", "♥", "♦", "♣" };

	public VideoPokerManager videoPokerManager;
	public int[] a_hand = new int[5];

	public bool card1ChangeFlag;
	public bool card2ChangeFlag;
	public bool card3ChangeFlag;
	public bool card4ChangeFlag;
	public bool card5ChangeFlag;

	/// <summary>
	/// The face of each card; an empty text is the card's back.
	/// </summary>
	public List<TextMesh> cardTexts = new List<TextMesh>();
	/// <summary>
	/// The hold mark of each card.
	/// </summary>
	public List<GameObject> holdObjects = new List<GameObject>();
	public GameObject drawButton;
	public float turnTime = 0.2f;

	private List<int> deck = new List<int>();
	private bool holdFlag;
	private bool drawFlag;

	/// <summary>
	/// Deals a new card to each flagged place, one after another, face down then face up. The first
	/// deal of a round shuffles the deck and opens the hold; the deal after Draw ends the round.
	/// </summary>
	public void CardsAnimation()
	{
		holdFlag = false;
		if (!drawFlag) {
			Shuffle();
		}
		StartCoroutine(Deal());
	}

	private IEnumerator Deal()
	{
		bool[] flags = GetChangeFlags();
		for (int i = 0; i < a_hand.Length; i++) {
			if (!flags[i]) {
				continue;
			}
			a_hand[i] = deck[0];
			deck.RemoveAt(0);
			cardTexts[i].text = string.Empty;
			MainManager.instance.PlaySound(MainManager.SoundType.CardEnter);
			yield return new WaitForSeconds(turnTime);
			cardTexts[i].text = GetCardName(a_hand[i]);
			MainManager.instance.PlaySound(MainManager.SoundType.CardTurn);
		}

		if (drawFlag) {
			drawButton.SetActive(false);
			videoPokerManager.Judge();
		} else {
			drawFlag = true;
			holdFlag = true;
			drawButton.SetActive(true);
		}
	}

	/// <summary>
	/// A tap on a card ("1" to "5") holds it, or lets a held card go; only between the deal and the draw.
	/// </summary>
	private void ChangeCard(string no)
	{
		if (!holdFlag) {
			return;
		}
		int index = int.Parse(no) - 1;
		bool[] flags = GetChangeFlags();
		flags[index] = !flags[index];
		SetChangeFlags(flags);
		holdObjects[index].SetActive(!flags[index]);
	}

	/// <summary>
	/// Replaces the cards not held.
	/// </summary>
	private void Draw()
	{
		if (!holdFlag) {
			return;
		}
		MainManager.instance.PlaySound(MainManager.SoundType.NextButton);
		CardsAnimation();
	}

	private void Shuffle()
	{
		deck.Clear();
		for (int i = 0; i < 52; i++) {
			deck.Add(i);
		}
		for (int i = deck.Count - 1; i > 0; i--) {
			int j = Random.Range(0, i + 1);
			int card = deck[i];
			deck[i] = deck[j];
			deck[j] = card;
		}
	}

	private bool[] GetChangeFlags()
	{
		return new bool[] { card1ChangeFlag, card2ChangeFlag, card3ChangeFlag, card4ChangeFlag, card5ChangeFlag };
	}

	private void SetChangeFlags(bool[] flags)
	{
		card1ChangeFlag = flags[0];
		card2ChangeFlag = flags[1];
		card3ChangeFlag = flags[2];
		card4ChangeFlag = flags[3];
		card5ChangeFlag = flags[4];
	}

	private static string GetCardName(int card)
	{
		return RankNames[card % 13] + SuitNames[card / 13];
	}
}
