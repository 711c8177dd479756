/*
 * Builds the shop's stock on demand from a fixed unlock order, limited by the player's ShopExp,
 * plus a rolling list of up to five items the player sold back. Shop.Self is the only instance,
 * and GetInventory creates a new Inventory on each call, so callers get a fresh snapshot.
 */
using System.Collections.Generic;
using UnityEngine;
public class Shop
{
	private Shop ()
	{
	}
	
	public static Shop Self = new Shop();
	
	int[] items = new int[] { 1, 27, 23, 2, 100, 8, 7, 9, 6, 4, 101, 22, 102, 11, 103, 10, 104, 12, 13, 20, 21, 17, 18, 3, 26, 19, 16, 24, 25, 14, 15};
	int[] itemsChaos = new int[] { 1, 22, 27, 23, 100, 2, 5, 7, 8, 9, 6, 4, 101, 102, 103, 104, 11, 10, 12, 13, 20, 21, 17, 18, 3, 26, 19, 16, 24, 25, 14, 15};
	
	List<Item> _selledItems = new List<Item>();
	
	public void AddSelledItem(Item item){
		// Keeps the five most recent sold items; adding a sixth evicts the oldest.
		if(_selledItems.Count == 5){
			_selledItems.RemoveAt(0);
		}
		_selledItems.Add(item);
		
	}
	
	public bool RemoveItemFromSelledItem(Item item){
		for(int i=0;i<_selledItems.Count;i++){
			if(_selledItems[i] == item){
				_selledItems.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
	
	public float SellK = 0.33f;
	
	Inventory _inventory = new Inventory();
	public Inventory GetInventory(){
		_inventory = new Inventory();
		if(!Portals.Chaos){
			// ShopExp caps how many ids are taken in order, for example ShopExp 3 gives ids 1, 27
			// and 23.
			for(int i=0;i<Mathf.Min(items.Length, StartGame.Player1.ShopExp);i++){
				_inventory.AddItem(new Item(VirtualItemDB.GetItem(items[i])));
			}
		}else{
			for(int i=0;i<Mathf.Min(itemsChaos.Length, StartGame.Player1.ShopExp);i++){
				_inventory.AddItem(new Item(VirtualItemDB.GetItem(itemsChaos[i])));
			}
		}
		
		if(Portals.FoundPortals[3] || Portals.Lvl > 0){
			_inventory.AddItem(new Item(VirtualItemDB.GetItem(28)));
		}
		for(int i=0;i<_selledItems.Count;i++){
			_inventory.AddItem(_selledItems[i]);
		}
		
		return _inventory ;
	}
	
	
	
}
