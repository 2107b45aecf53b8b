// The scratch card (ScratchManager, ScratchObject) and the collection (CollectionManager): ScratchButton opens
// nine cards, each scratched for 300 coins to reveal an item of 1 to 21; CollectionButton opens the 7 racks of
// items with their counts.
using UnityEngine;

public static class ScratchWindow
{
	/// <summary>
	/// Makes ScratchWindow, opened by ScratchButton, with ScratchManager on a Scratch node in its
	/// body, one card, the get window and the error popup; returns the manager.
	/// </summary>
	public static ScratchManager Build(GameObject parent)
	{
		var window = Make.Window("ScratchWindow", parent);
		Windows.Opener("ScratchButton", parent, window, "bt_scratch");

		var scratch = Make.Add<ScratchManager>("Scratch", window.window);
		// The card is a button carrying ScratchObject, with its item sprite and the silver seal as
		// children; card and manager point at each other.
		var card = Make.Button("Card", scratch.gameObject, "card").AddComponent<ScratchObject>();
		card.item = Make.Sprite("Item", card.gameObject);
		card.silver = Make.Sprite("Silver", card.gameObject, "s_seal_1");
		card.manager = scratch;
		scratch.scratchBase = card;

		scratch.getWindow = Make.Window("GetWindow", scratch.gameObject);
		scratch.getItem = Make.Sprite("Item", scratch.getWindow.window);
		scratch.newLabel = Make.Label("New", scratch.getWindow.window, "NEW").gameObject;
		// The error popup's text is fixed Japanese.
		scratch.errorWindow = Windows.Popup("ErrorWindow", scratch.gameObject, "コインが足りません");
		return scratch;
	}

	/// <summary>
	/// A separate CollectionWindow and CollectionButton; the collection gets one Rack of three
	/// items, built by Item, as rackBase.
	/// </summary>
	public static CollectionManager BuildCollection(GameObject parent)
	{
		var window = Make.Window("CollectionWindow", parent);
		Windows.Opener("CollectionButton", parent, window, "bt_collection");

		var collection = Make.Add<CollectionManager>("Collection", window.window);
		var rack = Make.Add<Rack>("Rack", collection.gameObject);
		rack.item1 = Item("Item1", rack.gameObject);
		rack.item2 = Item("Item2", rack.gameObject);
		rack.item3 = Item("Item3", rack.gameObject);
		collection.rackBase = rack;
		return collection;
	}

	/// <summary>
	/// One rack slot: a sprite and a count label.
	/// </summary>
	static CollectionObject Item(string name, GameObject rack)
	{
		var item = Make.Add<CollectionObject>(name, rack);
		item.sprite = Make.Sprite("Sprite", item.gameObject);
		item.numLabel = Make.Label("Num", item.gameObject);
		return item;
	}
}
