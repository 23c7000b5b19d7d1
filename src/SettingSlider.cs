/*
 * A numeric setting from 0 to 10 that steps once per left or right press, repeats faster while a
 * direction is held, and wraps at both ends.
 */
using System.Text;
using Microsoft.Xna.Framework;

namespace ChesterClean
{
  class SettingSlider : Setting
  {
    private int iValue;
    public static int iSlideDelay = 0;
    static int iMaxValue = 10;

    public SettingSlider(StringBuilder sbName, int iValue)
    {
      this.sbName = sbName;
      this.iValue = iValue;
    }

    public override string SaveString()
    {
      return iValue.ToString();
    }

    public override string ToString()
    {
      return iValue.ToString();
    }

    public override void UpdateSetting(ContInput contInput)
    {
      bool bRight = false, bLeft = false, bChanged = false;
      bool bLeftWait = contInput.PressDir("Left", true);
      bool bRightWait = contInput.PressDir("Right", true) || contInput.Press("A") || contInput.Press("LeftClick");

      // iSlideDelay is static, so all sliders share one held-call count, and it is only
      // incremented here.
      if (bLeftWait || bRightWait)
            iSlideDelay++;
      int iSlideAmount = 5;
      // Held input repeats once the count passes 25: every 5 calls, then every 4 past 30, 3 past
      // 60 and 2 past 120. At a count of 40, steps fall on 40, 44 and 48.
      if (iSlideDelay > 120)
          iSlideAmount = 2;
      else if (iSlideDelay > 60)
          iSlideAmount = 3;
      else if(iSlideDelay > 30)
          iSlideAmount = 4;

      // Left wins when both directions register; A and LeftClick count as right.
      if ((contInput.PressDir("Left", false)
                    || (bLeftWait && iSlideDelay > 25 && iSlideDelay % iSlideAmount == 0)))
      {
          bLeft = true;
      }
      else if (contInput.PressDir("Right", false) || contInput.Press("A") || contInput.Press("LeftClick")
                    || (bRightWait && iSlideDelay > 25 && iSlideDelay % iSlideAmount == 0))
      {
          bRight = true;
      }

      if (bRight)
      {
          bChanged = true;
          iValue++;
      }
      else if (bLeft)
      {
          bChanged = true;
          iValue--;
      }

      // Going past 10 wraps to 0 and going below 0 wraps to 10, with no tick sound on the wrap.
      if (iValue > iMaxValue)
      {
          bChanged = false;
          iValue = 0;
      }
      else if (iValue < 0)
      {
          bChanged = false;
          iValue = iMaxValue;
      }

      if(bChanged)
        SoundMan.PlaySound(1, "tick");

      base.UpdateSetting(contInput);
    }

    public override void Set(StringBuilder set)
    {
        // int.Parse throws on text that is not a whole number, and the parsed value is not
        // range-checked.
        iValue = int.Parse(set.ToString());
    }

    public override object GetValue()
    {
      return iValue;
    }
  }
}
