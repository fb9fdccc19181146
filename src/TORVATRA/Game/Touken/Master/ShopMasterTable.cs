/*
 * Gives static lookup of ShopMaster rows by Shop_id from the "ShopMaster" entry of the inherited
 * masters collection; Load passes the asset dictionary and "shop_master" to LoadFromAssetPath.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;

namespace TORVATRA.Game.Touken.Master
{
	public class ShopMasterTable : MasterTableBase<ShopMaster>
	{
		public ShopMasterTable ()
		{

		}
		private static readonly string FileName = "shop_master";
		
		public static ShopMaster getData(int shop_id)
		{
			// First throws InvalidOperationException when no row has this Shop_id.
			return masters["ShopMaster"].Cast<ShopMaster>().Where(x => x.Shop_id == shop_id).ToList().First();
		}
		
		public static void Load(Dictionary<string, UnityEngine.Object> masterdataDic)
		{
			LoadFromAssetPath(masterdataDic,FileName);
		}
	}
}
