/*
 * Tags a digit button with its material and digit place; the enum values match ForgeMaterial's
 * array indices.
 */
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Forge
{

public class ForgeMaterialNumBtn : TORVATRAMonoBehaviour
{
 public enum MATERIAL_TYPE
 {
  CHAR_ = 0,
  STEEL_ = 1,
  COOL_ = 2,
  FILE_ = 3
 }

 public enum MATERIAL_DIG
 {
  _100_ = 0,
  _10_ = 1,
  _1_ = 2
 }

 public MATERIAL_TYPE mType;

 public MATERIAL_DIG mDig;
}
}
