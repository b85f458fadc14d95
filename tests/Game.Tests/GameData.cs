/*
 * Checks the game's data tables and the user's inventory reload. A DataManager component added to
 * a new GameObject loads the shipped tables, and both tests need them before any item lookup. The
 * reload test builds a server reply by hand and feeds it to a CGamer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Tests
{
	public class GameData : EngineTest
	{
		static DataManager LoadTables()
		{
			return new GameObject("DataManager").AddComponent<DataManager>();
		}

		[Fact]
		public void TablesLoadFromTheShippedFilesAndLookUpByCode()
		{
			DataManager tables = LoadTables();

			Assert.Same(tables, DataManager.Instance);
			WeaponData_TorraLor weapon = tables.GetWeaponData_Code(2000002);
			Assert.NotNull(weapon);
			Assert.Equal(ItemType.eWeapon, tables.WhatType(2000002));
			Assert.Null(tables.GetWeaponData_Code(1));
			Assert.Equal(ItemType.eNone, tables.WhatType(1));
			Assert.NotNull(tables.GetCharacterData(1000100, 1));
		}

		[Fact]
		public void AServerReloadReplacesTheInventoryByItemKind()
		{
			LoadTables();
			var user = new CGamer();
			// Weapon 99 exists before the reload and the asserts expect it gone, so a reload
			// replaces the inventory instead of merging into it.
			user.AddWeapon(99, new CWeaponItem(new Item { isn = 99, itemCode = 2000002, itemType = "eWeapon", itemClass = "1", level = 1 }));

			var res = new HttpGameServer.ProtocolReloadTotal.Res();
			res.gold = 500;
			// The two items spell their type differently, "eWeapon" and "Weapon", and the key
			// check below expects both in the weapon inventory.
			res.itemList = new List<Item>
			{
				new Item { isn = 1, itemCode = 2000002, itemType = "eWeapon", itemClass = "1", level = 3 },
				new Item { isn = 2, itemCode = 2000006, itemType = "Weapon", itemClass = "1", level = 1 },
			};
			user.ReloadData(res);

			Assert.Equal(500, user.m_nGold);
			Assert.Equal(new long[] { 1, 2 }, new List<long>(user.GetWeaponInven.Keys).ToArray());
			Assert.Equal(2, user.TotalInventory.Count);
			Assert.False(user.TotalInventory.ContainsKey(99));
			Assert.True(user.RemoveWeapon(1));
			Assert.False(user.TotalInventory.ContainsKey(1));
		}
	}
}
