/*
 * Writes the given itemCount into each infinite-scroll item's ForgeMaterialNumStatus text while
 * isSetuped is false; the post-setup hook does nothing.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.Forge
{

public class ForgeScrollNum : TORVATRAMonoBehaviour, IInfiniteScrollSetup
{
 private bool isSetuped;

 public void OnPostSetupItems()
 {
 }

 public void OnUpdateItem(int itemCount, GameObject obj)
 {
  if (!isSetuped)
  {
   obj.GetComponentInChildren<ForgeMaterialNumStatus>().mNum.text = itemCount.ToString();
  }
 }
}
}
