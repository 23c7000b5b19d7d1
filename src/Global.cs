/*
 * Keeps the game's shared mutable state in static fields and changes it: unlocking levels, styles
 * and characters, recording completed levels per difficulty, applying difficulty presets and
 * picking elements. Most saved data goes through paired string routines that write a list as
 * "|a|b|c" and read it back by splitting on '|' and skipping empty pieces, so each Save routine's
 * output can be fed to its Load partner. Settings take a second path: Initialize builds a numbered
 * setting table, LoadSettings and WriteSettings move it to and from Content/Settings.xml, and
 * UpdateSettings and SaveSettings copy values between that table and the fields. Many methods
 * reach into Game1 (lstCharacters, shop, bst, alert fields), so those objects must exist before
 * these methods run.
 */
#region Using Directives

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using System;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics.CodeAnalysis;

using EasyStorage;

#endregion

namespace ChesterClean
{
  /// <summary>
  /// Every member is static, so all state here lives for the whole process and is shared by every
  /// caller.
  /// </summary>
  class Global
  {
    /// <summary>
    /// Sound channels for SoundMan.PlaySound: Song plays an XACT cue, UI a sound effect.
    /// </summary>
    public enum Channel { Song = 0, UI = 1 }

    public static IAsyncSaveDevice SaveDevice;
    public static string fileName_options = "Chester_Info";
    public static int iMapNumber = 0, iMapSelection = 0;

    //Saving
    public static string containerName = "Chester";

    //Level Unlocks
    public static List<int> lstLevels = new List<int> { 1,2,4,5,6,7,8,9,11,12,13,14,15,16,18,19,20,21,22,23,25,26,27,28,29,30,32,33,34,35,36,37,39,40,41,42,43,44};
    /// <summary>
    /// lstLevels and these three lists start with the same 38 level numbers; Completion counts each
    /// number missing from lstSporks, lstShips or lstFrosting toward the percentage.
    /// </summary>
    public static List<int> lstSporks = new List<int> { 1,2,4,5,6,7,8,9,11,12,13,14,15,16,18,19,20,21,22,23,25,26,27,28,29,30,32,33,34,35,36,37,39,40,41,42,43,44};
    public static List<int> lstShips = new List<int> { 1,2,4,5,6,7,8,9,11,12,13,14,15,16,18,19,20,21,22,23,25,26,27,28,29,30,32,33,34,35,36,37,39,40,41,42,43,44};
    public static List<int> lstFrosting = new List<int> { 1, 2, 4, 5, 6, 7, 8, 9, 11, 12, 13, 14, 15, 16, 18, 19, 20, 21, 22, 23, 25, 26, 27, 28, 29, 30, 32, 33, 34, 35, 36, 37, 39, 40, 41, 42, 43, 44 };

    //Settings
    public static Dictionary<int, Setting> dictSettings;
    private static string[] lstKeys = { "A", "B", "X", "Y", "Start", "Back", "LT", "RT", "LS", "RS", "Up", "Down", "Left", "Right" };

    //Gameplay Options
    #region Gameplay Options
    public static int iDifficulty = 1;
    /// <summary>
    /// These defaults equal the case 1 preset in SetDifficulty (iReviveSetting 360 is its 9 * 40),
    /// so a fresh start matches iDifficulty = 1 without that method being called.
    /// </summary>
    public static int iExpMod = 0;
    public static float fDamageMod = 1.0f;
    public static float fSpawnRate = 1.0f;
    public static float fEnemySpeed = 1.0f;
    public static float fAttackMod = 1.0f;
    public static int iReviveSetting = 360;
    public static bool bWeakBullets = false, bStrongBullets = false;
    public static bool bNoFall = false;
    public static int iEnemyCount = 0;
    /// <summary>
    /// Mirrored by setting 22 ("Delay"): UpdateSettings copies this value into the table and
    /// SaveSettings parses it back.
    /// </summary>
    public static int iSwitchDelay = 6;
    public static int iMode = 0;
    public static float fStyleFiringRate = 1.0f, fStylePlatSpeed = 1.0f, fStyleFallSpeed = 1.0f, fStyleEnemySpeed = 1.0f, fStyleDropRate = 1.0f;
    public static int iStyleSpecialCost = 4;
    public static int iStyleCashBonus = 0, iStyleExpBonus = 0;
    public static bool b3d = false;
    public static int iLastChar = 0;
    public static bool bPause = false;
    #endregion

    //Game Unlocks
    #region Game Unlocks
    public static bool bRaveUnlocked = false;
    public static bool bCollisionUnlocked = false;
    /// <summary>
    /// bCharacterExplained is set by the first UnlockCharacter call so that the info screens it
    /// queues appear only once.
    /// </summary>
    public static bool bRpsExplained = false, bBestiaryExplained = false, bCharacterExplained = false, bSoundTestUnlocked = false, bSpaceExplained = false, bUnlocksExplained = false, bStylesExplained = false;
    public static bool bBrainDrop = false, bDrawSign = false, bDropRatePlus = false, bCheapSpecials = false, bDeityUnlocked = false;
    #endregion

    //Option/Controller Options
    #region Option/Controller Options
    public static bool bFullscreen = false;
    public static bool bStretch = false;
    /// <summary>
    /// Read once by the gamepadState initializer below.
    /// </summary>
    public static PlayerIndex contPlayer = PlayerIndex.One;
    public static Vector2 platMove = Vector2.Zero;
    public static int iBufferLeft = 540, iBufferRight = 740, iBufferTop = 360, iBufferBottom = 360;
    #endregion

    //Progression
    #region Progression
    public static int iNextUnlock = 0;
    public static List<Texture2D> t2Clouds = new List<Texture2D>();
    /// <summary>
    /// Maps a checkpoint name to a position; CheckpointsSave writes each entry as name[x[y, and
    /// SetDifficulty clears the whole map when difficulty is raised.
    /// </summary>
    public static Dictionary<string, Vector2> dictCheckpoints = new Dictionary<string, Vector2>();
    /// <summary>
    /// strLastLevel is reset to "" by UnlockStyle, UnlockCharacter and SetDifficulty.
    /// </summary>
    public static string strLevelName = "", strLoadText = null, strLastLevel = "";
    public static int iLevel;
    #endregion

    //Behavior Options
    #region Behavior Options
    public static int iStyleOverride = 0;
    /// <summary>
    /// One shared generator for SwitchElement and PickElement.
    /// </summary>
    public static Random random = new Random();
    public static int iStyle = 0;
    /// <summary>
    /// Both style lists start with style 0; UnlockStyle adds to both, and UnlockedStylesLoad
    /// replaces both with the same saved list, so loading an empty string leaves both empty and
    /// drops that initial 0.
    /// </summary>
    public static List<int> iUnlockedStyles = new List<int>(new int[] { 0 });
    public static List<int> iActiveStyles = new List<int>(new int[] { 0 });
    public static List<int> iKnockedCharacters = new List<int>(new int[] {});
    public static List<int> lstUsedSpecials = new List<int>();
    public static List<int> lstViewedComics = new List<int>();
    #endregion

    //Level Select
    #region Level Select
    public static List<int> lstCharacterUnlocks = new List<int> { 200, 500, 1000, 2500, 10000 };
    public static List<int> lstCharacterUnlockOrder = new List<int> { 5, 6, 7, 8, 9 };
    /// <summary>
    /// One list per difficulty 0 to 3 (easy, medium, hard, D); LevelComplete adds a level to its
    /// difficulty's list and to every easier one.
    /// </summary>
    public static List<int> lstEasy = new List<int>(), lstMedium = new List<int>(), lstHard = new List<int>(), lstD = new List<int>();
    public static int iUnlockRow = 0, iUnlockCol = 0;
    public static int iCharacter = 0;
    public static int iLevelRow = 0, iLevelCol = 0;
    public static int iScreenWidth = 1280, iScreenHeight = 720;
    #endregion

    //Staff+Bird Related
    #region Staff+Bird Related
    public static bool bUnlocked = false;
    //Staff
    public static bool bBackground = true, bEffects = true, bForground = true;
    public static bool bAutoWalljump = false, bSensitiveWalljump = false;
    //Bird
    public static List<Vector2> lstOrbits = new List<Vector2>();
    #endregion

    //Etc
    public static GamePadState gamepadState = GamePad.GetState(contPlayer);

    //Control Configuration
    #region Control Configuration
    public static Vector2 levelOffset = Vector2.Zero;
    public static Vector2 levelTempOffset = Vector2.Zero;
    #endregion

    //Shop Info & Stuff
    #region Shop Info & Stuff
    public static int iCash = 0;
    /// <summary>
    /// Saved by UnlocksSaveOne/Two/Three, which skip zero entries, and replaced wholesale by the
    /// matching UnlocksLoad methods.
    /// </summary>
    public static List<int> lstUnlocksOne = new List<int>(), lstUnlocksTwo = new List<int>(), lstUnlocksThree = new List<int>();
    #endregion

    //Miscellaneous
    #region Miscellaneous
    public static List<int> lstUnlockedLevels = new List<int>();
    #endregion

    /// <summary>
    /// Adds the level number only if absent, so repeated unlocks leave one entry and the "levels"
    /// save string holds no repeats from this path. The parameter hides the static iLevel field
    /// inside this method.
    /// </summary>
    public static void UnlockLevel(int iLevel)
    {
      if (!lstUnlockedLevels.Contains(iLevel)) lstUnlockedLevels.Add(iLevel);
    }

    /// <summary>
    /// Activates and unlocks a style, and for styles 1 to 7 also unlocks a Game1.bst category 2
    /// entry and raises an alert when UnlockEntry reports success.
    /// </summary>
    public static void UnlockStyle(int iStyle)
    {
      // Cleared here as in UnlockCharacter and SetDifficulty.
      strLastLevel = "";
      if (!iActiveStyles.Contains(iStyle))
      {
        // Style 6 is activated like any other but shows no popup; the popup key is the style
        // number appended to "unlockStyle", e.g. "unlockStyle3".
        if (iStyle != 6) Game1.strPopup = "unlockStyle" + iStyle;
        iActiveStyles.Add(iStyle);
      }
      // Checked separately from the active list, so a style that is unlocked but not active is
      // re-activated above without a second entry here.
      if (!iUnlockedStyles.Contains(iStyle))
        iUnlockedStyles.Add(iStyle);
      // Styles 1 to 5 map to entries 19 to 23 and styles 6 and 7 to entries 32 and 33; style 0 and
      // numbers above 7 match no case. The alert fields are set only when UnlockEntry returns
      // true.
      switch (iStyle)
      {
        case 1:
          if (Game1.bst.UnlockEntry(2, 19))
          {
            // Alert type 7 carries the entry number as its parameter and starts its counter at
            // 355.
            Game1.iDrawAlertParam = 19; Game1.iDrawAlertType = 7; Game1.iDrawAlertCounter = 355;
          }
          break;
        case 2:
          if (Game1.bst.UnlockEntry(2, 20))
          {
            Game1.iDrawAlertParam = 20; Game1.iDrawAlertType = 7; Game1.iDrawAlertCounter = 355;
          }
          break;
        case 3:
          if (Game1.bst.UnlockEntry(2, 21))
          {
            Game1.iDrawAlertParam = 21; Game1.iDrawAlertType = 7; Game1.iDrawAlertCounter = 355;
          }
          break;
        case 4:
          if (Game1.bst.UnlockEntry(2, 22))
          {
            Game1.iDrawAlertParam = 22; Game1.iDrawAlertType = 7; Game1.iDrawAlertCounter = 355;
          }
          break;
        case 5:
          if (Game1.bst.UnlockEntry(2, 23))
          {
            Game1.iDrawAlertParam = 23; Game1.iDrawAlertType = 7; Game1.iDrawAlertCounter = 355;
          }
          break;
        case 6:
          if (Game1.bst.UnlockEntry(2, 32))
          {
            Game1.iDrawAlertParam = 32; Game1.iDrawAlertType = 7; Game1.iDrawAlertCounter = 355;
          }
          break;
        case 7:
          if (Game1.bst.UnlockEntry(2, 33))
          {
            Game1.iDrawAlertParam = 33; Game1.iDrawAlertType = 7; Game1.iDrawAlertCounter = 355;
          }
          break;
      }
    }

    /// <summary>
    /// Returns a random element 1 to 3 other than iOldElement by drawing until the draw is allowed.
    /// Example: old 2 rejects every draw of 2, so the result is 1 or 3 with equal chance. An old
    /// value outside 1 to 3 (such as 0) excludes nothing; at most one element is ever excluded, so
    /// the loop always ends.
    /// </summary>
    public static int SwitchElement(int iOldElement)
    {
      int iNewElement = 0;

      bool bFire = true, bNature = true, bStorm = true;
      if (iOldElement == 1) bFire = false;
      else if (iOldElement == 2) bNature = false;
      else if (iOldElement == 3) bStorm = false;

      bool bFound = false;

      while (!bFound)
      {
        // Next(3) yields 0 to 2; adding 1 shifts it to the element codes 1 to 3.
        int check = random.Next(3) + 1;
        if (check == 1 && bFire)
        {
          iNewElement = 1;
          bFound = true;
        }
        else if (check == 2 && bNature)
        {
          iNewElement = 2;
          bFound = true;
        }
        else if (check == 3 && bStorm)
        {
          iNewElement = 3;
          bFound = true;
        }
      }
      return iNewElement;
    }

    /// <summary>
    /// Counts ElementType over every entry of Game1.lstCharacters, locked or not, and returns a
    /// random element among the least used. Types outside 1 to 3 are not counted.
    /// </summary>
    public static int PickElement()
    {
      int iElement = 0, iFire = 0, iNature = 0, iStorm = 0;

      bool bFire = true, bNature = true, bStorm = true;
      int temp = 0;
      foreach (Character c in Game1.lstCharacters)
      {
        temp = c.ElementType;
        if (temp == 1) iFire++;
        else if (temp == 2) iNature++;
        else if (temp == 3) iStorm++;
      }

      // An element is excluded if its count exceeds either other count, which keeps exactly those
      // tied at the minimum, so at least one stays allowed and the loop below ends. Example: fire
      // 3, nature 1, storm 1 excludes fire and returns 2 or 3.
      if (iFire > iNature || iFire > iStorm) bFire = false;
      if (iNature > iFire || iNature > iStorm) bNature = false;
      if (iStorm > iFire || iStorm > iNature) bStorm = false;

      bool bFound = false;

      while (!bFound)
      {
        int check = random.Next(3) + 1;
        if (check == 1 && bFire)
        {
          iElement = 1;
          bFound = true;
        }
        else if (check == 2 && bNature)
        {
          iElement = 2;
          bFound = true;
        }
        else if (check == 3 && bStorm)
        {
          iElement = 3;
          bFound = true;
        }
      }
      return iElement;
    }

    /// <summary>
    /// Does nothing when the character is already unlocked; iCharacter is a position in
    /// Game1.lstCharacters and must be in range.
    /// </summary>
    public static void UnlockCharacter(int iCharacter)
    {
      if (Game1.lstCharacters[iCharacter].Locked)
      {
        // Only the first character unlock queues info screens 7 and 2; setting bCharacterExplained
        // skips this on later unlocks.
        if (!bCharacterExplained)
        {
          Game1.AddDrawInfo(7);
          Game1.AddDrawInfo(2);
          bUnlocked = true;
          bCharacterExplained = true;
        }
        Game1.lstCharacters[iCharacter].Locked = false;
        // Alert type 8 is raised only when UnlockEntry on category 0 returns true, with the
        // character's bstPage as its parameter.
        if (Game1.bst.UnlockEntry(0, Game1.lstCharacters[iCharacter].bstPage))
        {
          Game1.iDrawAlertParam = Game1.lstCharacters[iCharacter].bstPage; Game1.iDrawAlertType = 8; Game1.iDrawAlertCounter = 355;
        }
        Game1.shop.SetPurchased(0, Game1.lstCharacters[iCharacter].ItemId);
        // PickElement runs before the new value is assigned, so its counts include this
        // character's previous ElementType.
        int iTempElement = PickElement();
        Game1.lstCharacters[iCharacter].ElementType = iTempElement;
        Game1.lstCharacters[iCharacter].SheetSet = false;
        // Global.iCharacter is spelled out because the parameter hides the static field; the call
        // receives the unlocked character's index and the current one.
        Game1.SwitchCharacter(iCharacter, Global.iCharacter);
        Game1.v2Shake = new Vector2(50, 50);
        // Channel 1 is Channel.UI, the sound-effect channel.
        SoundMan.PlaySound(1, "sound_heal");
        strLastLevel = "";
      }
    }

    /// <summary>
    /// Records the level under the current difficulty and every easier one. Example: iDifficulty 2
    /// adds it to lstHard, lstMedium and lstEasy and leaves lstD alone. Any value other than 1 to
    /// 3, including 0, adds to lstEasy only. Each add is guarded, so the lists keep one copy of a
    /// level.
    /// </summary>
    public static void LevelComplete(int iLevel)
    {
      if (iDifficulty == 3)
      {
        if (!lstD.Contains(iLevel)) lstD.Add(iLevel);
        if (!lstHard.Contains(iLevel)) lstHard.Add(iLevel);
        if (!lstMedium.Contains(iLevel)) lstMedium.Add(iLevel);
        if (!lstEasy.Contains(iLevel)) lstEasy.Add(iLevel);
      }
      else if (iDifficulty == 2)
      {
        if (!lstHard.Contains(iLevel)) lstHard.Add(iLevel);
        if (!lstMedium.Contains(iLevel)) lstMedium.Add(iLevel);
        if (!lstEasy.Contains(iLevel)) lstEasy.Add(iLevel);
      }
      else if (iDifficulty == 1)
      {
        if (!lstMedium.Contains(iLevel)) lstMedium.Add(iLevel);
        if (!lstEasy.Contains(iLevel)) lstEasy.Add(iLevel);
      }
      else
      {
        if (!lstEasy.Contains(iLevel)) lstEasy.Add(iLevel);
      }
    }

    /// <summary>
    /// Serialises the list chosen by strToSave as "|" followed by each number, e.g. {3, 7} becomes
    /// "|3|7"; an empty list or an unknown key returns "". The completion and unlock cases skip
    /// zeros, so a 0 there is not written and is gone after a round trip through LoadData.
    /// </summary>
    public static string SaveData(string strToSave)
    {
      string strToReturn = "";

      int iTemp;
      switch (strToSave)
      {
        #region Levels
        case "levels":
          foreach (int iTemp2 in lstUnlockedLevels)
          {
            iTemp = iTemp2;
            strToReturn += "|" + iTemp;
          }
          break;
        #endregion

        #region bst info
        case "bstCharacters":
          // getLstUnlocked() is indexed 0, 1 and 2 for the characters, enemies and bosses keys,
          // matching the indices LoadData and Completion use.
          foreach (int iTemp2 in Game1.bst.getLstUnlocked()[0])
          {
            iTemp = iTemp2;
            strToReturn += "|" + iTemp;
          }
          break;
        case "bstEnemies":
          foreach (int iTemp2 in Game1.bst.getLstUnlocked()[1])
          {
            iTemp = iTemp2;
            strToReturn += "|" + iTemp;
          }
          break;
        case "bstBosses":
          foreach (int iTemp2 in Game1.bst.getLstUnlocked()[2])
          {
            iTemp = iTemp2;
            strToReturn += "|" + iTemp;
          }
          break;
        #endregion

        #region comics
        case "comics":
          foreach (int iTemp2 in lstViewedComics)
          {
            iTemp = iTemp2;
            strToReturn += "|" + iTemp;
          }
          break;
        #endregion

        #region completion stuff
        case "compLevelsEasy":
          foreach (int iTemp2 in lstEasy)
          {
            iTemp = iTemp2;
            if (iTemp != 0) strToReturn += "|" + iTemp;
          }
          break;
        case "compLevelsMedium":
          foreach (int iTemp2 in lstMedium)
          {
            iTemp = iTemp2;
            if (iTemp != 0) strToReturn += "|" + iTemp;
          }
          break;
        case "compLevelsHard":
          foreach (int iTemp2 in lstHard)
          {
            iTemp = iTemp2;
            if (iTemp != 0) strToReturn += "|" + iTemp;
          }
          break;
        case "compLevelsD":
          foreach (int iTemp2 in lstD)
          {
            iTemp = iTemp2;
            if (iTemp != 0) strToReturn += "|" + iTemp;
          }
          break;
        #endregion

        case "mapSelected":
          // Writes every slot of the selection array in order, zeros included, because LoadData
          // puts the values back by position.
          int[] iLstTemp = Game1.mapMain.getLstSelected();
          for (int i = 0; i < iLstTemp.Length; i++)
          {
            iTemp = iLstTemp[i];
            strToReturn += "|" + iTemp;
          }
          break;

        #region Unlocks
        case "frosting":
          foreach (int iTemp2 in lstFrosting)
          {
            iTemp = iTemp2;
            if (iTemp != 0) strToReturn += "|" + iTemp;
          }
          break;
        case "sporks":
          foreach (int iTemp2 in lstSporks)
          {
            iTemp = iTemp2;
            if (iTemp != 0) strToReturn += "|" + iTemp;
          }
          break;
        case "ships":
          foreach (int iTemp2 in lstShips)
          {
            iTemp = iTemp2;
            if (iTemp != 0) strToReturn += "|" + iTemp;
          }
          break;
        #endregion
      }

      return strToReturn;
    }

    /// <summary>
    /// Reverses SaveData for the same key. Splitting "|3|7" gives "", "3" and "7", and the empty
    /// pieces are skipped; a piece that is not a number makes int.Parse throw, and nothing here
    /// catches it. The levels, Game1.bst and comics cases merge into what is already held, while
    /// the completion and unlock cases clear first and so replace it.
    /// </summary>
    public static void LoadData(string strTemp, string strToLoad)
    {
      int iTemp = 0;
      string[] strLstTemp;
      int[] iTemp3;
      int iTempCounter;
      switch (strToLoad)
      {
        #region Levels
        case "levels":
          strLstTemp = strTemp.Split('|');
          foreach (string s in strLstTemp)
          {
            if (!s.Equals(""))
            {
              iTemp = int.Parse(s);
              // Routed through UnlockLevel so that loaded numbers merge without duplicates.
              Global.UnlockLevel(iTemp);
            }
          }
          break;
        #endregion

        #region bst Info
        case "bstCharacters":
          strLstTemp = strTemp.Split('|');
          foreach (string s in strLstTemp)
          {
            if (!s.Equals(""))
            {
              iTemp = int.Parse(s);
              // The Contains check keeps a number already unlocked from being added twice.
              if (!Game1.bst.getLstUnlocked()[0].Contains(iTemp)) Game1.bst.addToLstUnlocked(0, iTemp);
            }
          }
          break;
        case "bstEnemies":
          strLstTemp = strTemp.Split('|');
          foreach (string s in strLstTemp)
          {
            if (!s.Equals(""))
            {
              iTemp = int.Parse(s);
              if (!Game1.bst.getLstUnlocked()[1].Contains(iTemp)) Game1.bst.addToLstUnlocked(1, iTemp);
            }
          }
          break;
        case "bstBosses":
          strLstTemp = strTemp.Split('|');
          foreach (string s in strLstTemp)
          {
            if (!s.Equals(""))
            {
              iTemp = int.Parse(s);
              if (!Game1.bst.getLstUnlocked()[2].Contains(iTemp)) Game1.bst.addToLstUnlocked(2, iTemp);
            }
          }
          break;
        #endregion

        #region comics
        case "comics":
          strLstTemp = strTemp.Split('|');
          foreach (string s in strLstTemp)
          {
            if (!s.Equals(""))
            {
              iTemp = int.Parse(s);
              if (!lstViewedComics.Contains(iTemp)) lstViewedComics.Add(iTemp);
            }
          }
          break;
        #endregion

        #region completion stuff
        case "compLevelsEasy":
          // Clearing first makes the loaded string replace the list; an empty string leaves it
          // empty.
          lstEasy.Clear();
          strLstTemp = strTemp.Split('|');
          foreach (string s in strLstTemp)
          {
            if (!s.Equals(""))
            {
              iTemp = int.Parse(s);
              if (!lstEasy.Contains(iTemp)) lstEasy.Add(iTemp);
            }
          }
          break;
        case "compLevelsMedium":
          lstMedium.Clear();
          strLstTemp = strTemp.Split('|');
          foreach (string s in strLstTemp)
          {
            if (!s.Equals(""))
            {
              iTemp = int.Parse(s);
              if (!lstMedium.Contains(iTemp)) lstMedium.Add(iTemp);
            }
          }
          break;
        case "compLevelsHard":
          lstHard.Clear();
          strLstTemp = strTemp.Split('|');
          foreach (string s in strLstTemp)
          {
            if (!s.Equals(""))
            {
              iTemp = int.Parse(s);
              if (!lstHard.Contains(iTemp)) lstHard.Add(iTemp);
            }
          }
          break;
        case "compLevelsD":
          lstD.Clear();
          strLstTemp = strTemp.Split('|');
          foreach (string s in strLstTemp)
          {
            if (!s.Equals(""))
            {
              iTemp = int.Parse(s);
              if (!lstD.Contains(iTemp)) lstD.Add(iTemp);
            }
          }
          break;
        #endregion

        case "mapSelected":
          // Holds eight slots, so the string may carry at most eight numbers; fewer leave the
          // trailing slots at 0, and an empty string passes all zeros to setLstSelected.
          iTemp3 = new int[8];
          iTempCounter = 0;
          strLstTemp = strTemp.Split('|');
          foreach (string s in strLstTemp)
          {
            if (!s.Equals(""))
            {
              iTemp3[iTempCounter] = int.Parse(s);
              iTempCounter++;
            }
          }
          Game1.mapMain.setLstSelected(iTemp3);
          break;

        #region Unlocks
        case "frosting":
          // Loading an empty string here removes all 38 starting numbers, which Completion then
          // counts as earned.
          lstFrosting.Clear();
          strLstTemp = strTemp.Split('|');
          foreach (string s in strLstTemp)
          {
            if (!s.Equals(""))
            {
              iTemp = int.Parse(s);
              if (!lstFrosting.Contains(iTemp)) lstFrosting.Add(iTemp);
            }
          }
          break;
        case "sporks":
          lstSporks.Clear();
          strLstTemp = strTemp.Split('|');
          foreach (string s in strLstTemp)
          {
            if (!s.Equals(""))
            {
              iTemp = int.Parse(s);
              if (!lstSporks.Contains(iTemp)) lstSporks.Add(iTemp);
            }
          }
          break;
        case "ships":
          lstShips.Clear();
          strLstTemp = strTemp.Split('|');
          foreach (string s in strLstTemp)
          {
            if (!s.Equals(""))
            {
              iTemp = int.Parse(s);
              if (!lstShips.Contains(iTemp)) lstShips.Add(iTemp);
            }
          }
          break;
        #endregion
      }
    }

    /// <summary>
    /// One entry per character in list order, so a value's position is its character's index.
    /// </summary>
    public static string ExpSave()
    {
      string strToReturn = "";
      foreach (Character c in Game1.lstCharacters)
      {
        strToReturn += "|" + c.Exp;
      }

      return strToReturn;
    }

    /// <summary>
    /// Assigns by position. A piece that fails to parse, or one past the end of the list, is
    /// swallowed by the catch while the counter still advances, keeping later values on their own
    /// characters. Example: "|10|x|30" sets character 0 to 10, leaves character 1 unchanged and
    /// sets character 2 to 30.
    /// </summary>
    public static void ExpLoad(string strTemp)
    {
      int iCounter = 0;
      string[] strLstTemp = strTemp.Split('|');
      foreach (string s in strLstTemp)
      {
        if (s != "")
        {
          try
          {
            Game1.lstCharacters[iCounter].Exp = int.Parse(s);
          }
          catch { }
          iCounter++;
        }
      }
    }

    /// <summary>
    /// Same positional layout as ExpSave, with ElementType in place of Exp.
    /// </summary>
    public static string ElementsSave()
    {
      string strToReturn = "";
      foreach (Character c in Game1.lstCharacters)
      {
        strToReturn += "|" + c.ElementType;
      }

      return strToReturn;
    }

    /// <summary>
    /// Assigns by position with no catch, so a bad piece or more numbers than characters throws
    /// partway and leaves the earlier assignments in place.
    /// </summary>
    public static void ElementsLoad(string strTemp)
    {
      int iCounter = 0;
      string[] strLstTemp = strTemp.Split('|');
      foreach (string s in strLstTemp)
      {
        if (s != "")
        {
          Game1.lstCharacters[iCounter].ElementType = int.Parse(s);
          iCounter++;
        }
      }
    }

    /// <summary>
    /// Writes each entry as "|name[x[y", so a checkpoint name must not contain '|' or '['.
    /// </summary>
    public static string CheckpointsSave()
    {
      string strToReturn = "";
      foreach (KeyValuePair<string, Vector2> kvp in dictCheckpoints)
      {
        strToReturn += "|" + kvp.Key + "[" + kvp.Value.X + "[" + kvp.Value.Y;
      }

      return strToReturn;
    }

    /// <summary>
    /// Merges rather than replaces: existing checkpoints stay and same-named ones are overwritten
    /// through AddCheckpoint. Coordinates are read with int.Parse, so they must be written as whole
    /// numbers.
    /// </summary>
    public static void CheckpointsLoad(string strTemp)
    {
      string[] strLstTemp = strTemp.Split('|');
      foreach (string s in strLstTemp)
      {
        if (s != "")
        {
          string[] strLstTemp2 = s.Split('[');
          AddCheckpoint(strLstTemp2[0], new Vector2(int.Parse(strLstTemp2[1]), int.Parse(strLstTemp2[2])));
        }
      }
    }

    /// <summary>
    /// Insert-or-replace: Dictionary.Add throws ArgumentException for an existing key, so the catch
    /// removes the old entry and adds the new one. Example: "a" at (1,2) added again at (5,6) ends
    /// at (5,6).
    /// </summary>
    public static void AddCheckpoint(string str, Vector2 v2)
    {
      try
      {
        dictCheckpoints.Add(str, v2);
      }
      catch (ArgumentException)
      {
        dictCheckpoints.Remove(str);
        dictCheckpoints.Add(str, v2);
      }
    }

    /// <summary>
    /// A name that is not present leaves the dictionary unchanged.
    /// </summary>
    public static void RemoveCheckpoint(string str)
    {
      try
      {
        dictCheckpoints.Remove(str);
      }
      catch (KeyNotFoundException)
      {
      }
    }

    /// <summary>
    /// Unlike the unlock saves, zero entries are written here.
    /// </summary>
    public static string UsedSpecialsSave()
    {
      string strToReturn = "";
      foreach (int i in lstUsedSpecials) strToReturn += "|" + i;

      return strToReturn;
    }

    public static string ViewedComicsSave()
    {
      string strToReturn = "";
      foreach (int i in lstViewedComics) strToReturn += "|" + i;

      return strToReturn;
    }

    /// <summary>
    /// Replaces the list, then sets Game1.iDisplayCredits to the highest comic number.
    /// DefaultIfEmpty makes an empty list yield 0 instead of the exception Max throws on an empty
    /// sequence. Example: {2, 5, 3} gives 5.
    /// </summary>
    public static void ViewedComicsLoad(string strTemp)
    {
      lstViewedComics.Clear();
      string[] strTempArray = strTemp.Split('|');
      foreach (string str in strTempArray)
      {
        // Each piece is parsed twice, once for the duplicate check and once for the add.
        if (str != "" && !lstViewedComics.Contains(int.Parse(str)))
        {
          lstViewedComics.Add(int.Parse(str));
        }
      }
      Game1.iDisplayCredits = lstViewedComics.DefaultIfEmpty().Max();
    }

    public static void UsedSpecialsLoad(string strTemp)
    {
      lstUsedSpecials.Clear();
      string[] strTempArray = strTemp.Split('|');
      foreach (string str in strTempArray)
      {
        if (str != "" && !lstUsedSpecials.Contains(int.Parse(str)))
        {
          lstUsedSpecials.Add(int.Parse(str));
        }
      }
    }


    /// <summary>
    /// Zero entries are skipped, matching the "frosting", "sporks" and "ships" cases of SaveData.
    /// </summary>
    public static string UnlocksSaveOne()
    {
      string strToReturn = "";
      foreach (int i in lstUnlocksOne) if (i != 0) strToReturn += "|" + i;
      return strToReturn;
    }

    public static string UnlocksSaveTwo()
    {
      string strToReturn = "";
      foreach (int i in lstUnlocksTwo) if (i != 0) strToReturn += "|" + i;
      return strToReturn;
    }

    public static string UnlocksSaveThree()
    {
      string strToReturn = "";
      foreach (int i in lstUnlocksThree) if (i != 0) strToReturn += "|" + i;
      return strToReturn;
    }

    /// <summary>
    /// Loads one completion list chosen by number (0 easy, 1 medium, 2 hard, 3 D), replacing its
    /// contents. Unlike LoadData it keeps repeated numbers; an iDif outside 0 to 3 clears nothing
    /// and parses nothing.
    /// </summary>
    public static void CompLevelsLoad(string strTemp, int iDif)
    {
      if (iDif == 0) lstEasy.Clear();
      else if (iDif == 1) lstMedium.Clear();
      else if (iDif == 2) lstHard.Clear();
      else if (iDif == 3) lstD.Clear();

      string[] strTemp2 = strTemp.Split('|');

      foreach (string s in strTemp2)
      {
        if (s != "")
        {
          if (iDif == 0) lstEasy.Add(int.Parse(s));
          else if (iDif == 1) lstMedium.Add(int.Parse(s));
          else if (iDif == 2) lstHard.Add(int.Parse(s));
          else if (iDif == 3) lstD.Add(int.Parse(s));
        }
      }
    }

    /// <summary>
    /// Replaces the list with the parsed numbers in order, keeping repeats.
    /// </summary>
    public static void UnlocksLoadOne(string strTemp)
    {
      lstUnlocksOne.Clear();
      string[] strTemp2 = strTemp.Split('|');

      foreach (string s in strTemp2)
      {
        if (s != "")
        {
          lstUnlocksOne.Add(int.Parse(s));
        }
      }
    }

    public static void UnlocksLoadTwo(string strTemp)
    {
      lstUnlocksTwo.Clear();
      string[] strTemp2 = strTemp.Split('|');

      foreach (string s in strTemp2)
      {
        if (s != "")
        {
          lstUnlocksTwo.Add(int.Parse(s));
        }
      }
    }

    public static void UnlocksLoadThree(string strTemp)
    {
      lstUnlocksThree.Clear();
      string[] strTemp2 = strTemp.Split('|');

      foreach (string s in strTemp2)
      {
        if (s != "")
        {
          lstUnlocksThree.Add(int.Parse(s));
        }
      }
    }

    /// <summary>
    /// Writes the list positions of unlocked characters; example: characters 0 and 2 unlocked give
    /// "|0|2".
    /// </summary>
    public static string UnlockedCharsSave()
    {
      string strToReturn = "";
      int icounter = 0;

      foreach (Character c in Game1.lstCharacters)
      {
        if (!c.Locked)
        {
          strToReturn += "|" + icounter;
        }
        icounter++;
      }

      return strToReturn;
    }

    /// <summary>
    /// Reapplies each saved unlock without UnlockCharacter's alert, element pick, character switch,
    /// shake or sound, and never re-locks characters missing from the string.
    /// </summary>
    public static void UnlockedCharsLoad(string strTemp)
    {
      string[] strLstTemp = strTemp.Split('|');
      int iTemp;
      foreach (string s in strLstTemp)
      {
        if (s != "")
        {
          iTemp = int.Parse(s);
          Game1.lstCharacters[iTemp].Locked = false;
          // The result of UnlockEntry is ignored here, so loading raises no alert.
          Game1.bst.UnlockEntry(0, Game1.lstCharacters[iTemp].bstPage);
          Game1.shop.SetPurchased(0, Game1.lstCharacters[iTemp].ItemId);
        }
      }
    }

    /// <summary>
    /// The string is read back by UnlockedStylesLoad.
    /// </summary>
    public static string UnlockedStylesSave()
    {
      string strToReturn = "";

      foreach (int iTemp in iUnlockedStyles) strToReturn += "|" + iTemp;

      return strToReturn;
    }

    /// <summary>
    /// Applies the preset for iTemp only when it differs from the current difficulty, so repeating
    /// the same value resets nothing.
    /// </summary>
    public static void SetDifficulty(int iTemp)
    {
      if (iTemp != iDifficulty)
      {
        if (iTemp > iDifficulty) dictCheckpoints.Clear(); //So you can't farm exp from earlier checkpoints

        // A value outside 0 to 3 matches no case: iDifficulty and the modifiers keep their values,
        // though checkpoints may already be cleared and strLastLevel is still reset. Example: 5
        // while at 1 clears checkpoints and stays at difficulty 1.
        switch (iTemp)
        {
          case 0:
            iExpMod = -1;
            iDifficulty = 0;
            fDamageMod = 0.5f;
            fAttackMod = 2.0f;
            fSpawnRate = 1.75f;
            fEnemySpeed = 0.6f;
            // 30 * 40 = 1200, versus 360 on normal, 180 on hard and 0 on the hardest setting.
            iReviveSetting = 30 * 40;
            bWeakBullets = false;
            bStrongBullets = true;
            bNoFall = true;
            break;
          case 1:
            iExpMod = 0;
            iDifficulty = 1;
            fDamageMod = 1.0f;
            fAttackMod = 1.0f;
            fSpawnRate = 1.0f;
            fEnemySpeed = 1.0f;
            iReviveSetting = 9 * 40;
            bWeakBullets = false;
            bStrongBullets = false;
            bNoFall = false;
            break;
          case 2:
            iExpMod = 1;
            iDifficulty = 2;
            fDamageMod = 2.0f;
            fAttackMod = 0.75f;
            fSpawnRate = 0.75f;
            fEnemySpeed = 1.4f;
            iReviveSetting = 180;
            bWeakBullets = true;
            bStrongBullets = false;
            bNoFall = false;
            break;
          case 3:
            iExpMod = 2;
            iDifficulty = 3;
            fDamageMod = 2.5f;
            fAttackMod = 0.5f;
            fSpawnRate = 0.5f;
            fEnemySpeed = 1.75f;
            iReviveSetting = 0;
            bWeakBullets = true;
            bStrongBullets = false;
            bNoFall = false;
            break;
        }
        strLastLevel = "";
      }
    }

    /// <summary>
    /// Returns completion as a percentage rounded to one decimal. Seven terms each add
    /// lstLevels.Count (38, so 266) to the total, plus the three Game1.bst totals. Example: if
    /// those totals add 34 and 45 items are earned, 45 / 300 * 100 = 15.0.
    /// </summary>
    public static float Completion()
    {
      int iTemp = 0;
      int iTotal = 0;

      iTemp += lstEasy.Count();
      iTotal += lstLevels.Count();
      iTemp += lstMedium.Count();
      iTotal += lstLevels.Count();
      iTemp += lstHard.Count();
      iTotal += lstLevels.Count();
      iTemp += lstD.Count();
      iTotal += lstLevels.Count();
      // Starts at 0, because lstShips begins equal to lstLevels, and grows as numbers are removed
      // from it; sporks and frosting work the same way.
      iTemp += lstLevels.Count() - lstShips.Count();
      iTotal += lstLevels.Count();
      iTemp += lstLevels.Count() - lstSporks.Count();
      iTotal += lstLevels.Count();
      iTemp += lstLevels.Count() - lstFrosting.Count();
      iTotal += lstLevels.Count();

      iTemp += Game1.bst.getLstUnlocked()[0].Count();
      iTotal += Game1.bst.getTotalEntries(0);
      iTemp += Game1.bst.getLstUnlocked()[1].Count();
      iTotal += Game1.bst.getTotalEntries(1);
      iTemp += Game1.bst.getLstUnlocked()[2].Count();
      iTotal += Game1.bst.getTotalEntries(2);

      // Casting to double first avoids integer division, which would floor the ratio to 0 below
      // 100%.
      return (float)Math.Round((double)iTemp / iTotal * 100, 1);
    }

    /// <summary>
    /// Both lists receive the same numbers, so every loaded style is unlocked and active.
    /// </summary>
    public static void UnlockedStylesLoad(string strTemp)
    {
      iUnlockedStyles.Clear();
      iActiveStyles.Clear();
      string[] strTemp2 = strTemp.Split('|');

      foreach (string s in strTemp2)
      {
        if (s != "")
        {
          iUnlockedStyles.Add(int.Parse(s));
          iActiveStyles.Add(int.Parse(s));
        }
      }
    }

    //SETTINGS RELATED///////////////////////////////////////////////////////////////////////////////////////////////////////////////

    public static void Initialize()
    {
      // Builds a fresh table, so any earlier values are discarded. Keys run 0 to 28 with no gaps,
      // which SettingIndex and WriteSettings rely on when they loop i from 0 to Count - 1 and
      // index by i; this must run before any other settings method.
      dictSettings = new Dictionary<int, Setting>();
      // The names given here are the k values that LoadSettings matches and WriteSettings writes.
      dictSettings.Add(0, new SettingBool(new StringBuilder("Full"), false));
      dictSettings.Add(1, new SettingBool(new StringBuilder("Stretch"), false));
      dictSettings.Add(2, new SettingSlider(new StringBuilder("Vol"), 6));
      // Selectable resolutions as width-height pairs.
      dictSettings.Add(3, new SettingList<KeyValuePair<int, int>>(new StringBuilder("Res"), new List<KeyValuePair<int, int>>()
        {
          new KeyValuePair<int, int>(800, 600),
          new KeyValuePair<int, int>(1024, 600),
          new KeyValuePair<int, int>(1024, 640),
          new KeyValuePair<int, int>(1024, 768),
          new KeyValuePair<int, int>(1093, 614),
          new KeyValuePair<int, int>(1152, 720),
          new KeyValuePair<int, int>(1152, 864),
          new KeyValuePair<int, int>(1280, 720),
          new KeyValuePair<int, int>(1280, 768),
          new KeyValuePair<int, int>(1280, 800),
          new KeyValuePair<int, int>(1280, 960),
          new KeyValuePair<int, int>(1280, 1024),
          new KeyValuePair<int, int>(1360, 768),
          new KeyValuePair<int, int>(1366, 768),
          new KeyValuePair<int, int>(1440, 900),
          new KeyValuePair<int, int>(1600, 900),
          new KeyValuePair<int, int>(1680, 1050),
          new KeyValuePair<int, int>(1920, 1080),
          new KeyValuePair<int, int>(1920, 1200)
        }));
      dictSettings.Add(4, new SettingSlider(new StringBuilder("VolMus"), 6));
      dictSettings.Add(5, new SettingSlider(new StringBuilder("VolFx"), 6));
      // Controller-button names bound to keyboard keys; one key may appear under two names, e.g.
      // Keys.D for "A" and "Select".
      dictSettings.Add(6, new SettingKeyBind(new StringBuilder("A"), Keys.D));
      dictSettings.Add(7, new SettingKeyBind(new StringBuilder("X"), Keys.S));
      dictSettings.Add(8, new SettingKeyBind(new StringBuilder("Y"), Keys.A));
      dictSettings.Add(9, new SettingKeyBind(new StringBuilder("B"), Keys.W));
      dictSettings.Add(10, new SettingKeyBind(new StringBuilder("Start"), Keys.Enter));
      dictSettings.Add(11, new SettingKeyBind(new StringBuilder("Back"), Keys.R));
      dictSettings.Add(12, new SettingKeyBind(new StringBuilder("LS"), Keys.Q));
      dictSettings.Add(13, new SettingKeyBind(new StringBuilder("RS"), Keys.E));
      dictSettings.Add(14, new SettingKeyBind(new StringBuilder("LT"), Keys.LeftShift));
      dictSettings.Add(15, new SettingKeyBind(new StringBuilder("RT"), Keys.Space));
      dictSettings.Add(16, new SettingKeyBind(new StringBuilder("Up"), Keys.Up));
      dictSettings.Add(17, new SettingKeyBind(new StringBuilder("Down"), Keys.Down));
      dictSettings.Add(18, new SettingKeyBind(new StringBuilder("Left"), Keys.Left));
      dictSettings.Add(19, new SettingKeyBind(new StringBuilder("Right"), Keys.Right));
      dictSettings.Add(20, new SettingBool(new StringBuilder("Auto"), false));
      dictSettings.Add(21, new SettingBool(new StringBuilder("Sens"), false));
      dictSettings.Add(22, new SettingSlider(new StringBuilder("Delay"), 0));
      dictSettings.Add(23, new SettingKeyBind(new StringBuilder("Options"), Keys.O));
      dictSettings.Add(24, new SettingKeyBind(new StringBuilder("Quit"), Keys.Back));
      dictSettings.Add(25, new SettingKeyBind(new StringBuilder("Select"), Keys.D));
      dictSettings.Add(26, new SettingKeyBind(new StringBuilder("Shop"), Keys.S));
      dictSettings.Add(27, new SettingKeyBind(new StringBuilder("Bestiary"), Keys.B));
      dictSettings.Add(28, new SettingKeyBind(new StringBuilder("Credits"), Keys.C));
    }

    /// <summary>
    /// Scans keys 0 to Count - 1 and returns the first whose Name equals sbName, or -1 when none
    /// does.
    /// </summary>
    public static int SettingIndex(StringBuilder sbName)
    {
      for (int i = 0; i < dictSettings.Count; i++)
      {
        if (dictSettings[i].Name.Equals(sbName))
          return i;
      }

      return -1;
    }

    /// <summary>
    /// Copies current field values into the table as text; SaveSettings reads the same seven
    /// settings back the other way.
    /// </summary>
    public static void UpdateSettings()
    {
      dictSettings[22].Set(new StringBuilder(iSwitchDelay.ToString()));
      dictSettings[4].Set(new StringBuilder(SoundMan.fMusicVolume.ToString()));
      dictSettings[5].Set(new StringBuilder(SoundMan.fSoundVolume.ToString()));
      dictSettings[20].Set(new StringBuilder(bAutoWalljump.ToString()));
      dictSettings[21].Set(new StringBuilder(bSensitiveWalljump.ToString()));
      dictSettings[0].Set(new StringBuilder(bFullscreen.ToString()));
      dictSettings[1].Set(new StringBuilder(bStretch.ToString()));
    }

    /// <summary>
    /// Needs Initialize first. Every Set element must have k and v children, and each k must match
    /// a setting name, since the -1 returned for an unknown name is not a key of dictSettings.
    /// </summary>
    public static void LoadSettings()
    {
      XDocument document = XDocument.Load("Content/Settings.xml");

      IEnumerable<Pair<string, string>> xList = from entry in document.Descendants("Set")
                                                select new Pair<string, string>
                                                (
                                                    entry.Element("k").Value,
                                                    entry.Element("v").Value
                                                );

      foreach (Pair<string, string> i in xList)
      {
        int index = SettingIndex(new StringBuilder(i.key));
        dictSettings[index].Set(new StringBuilder(i.value));
      }
    }

    /// <summary>
    /// Copies the table back into the fields. Volumes and delay go through int.Parse, so those
    /// settings must read as whole numbers; the flags go through bool.Parse, which accepts "True"
    /// and "False" in any case.
    /// </summary>
    public static void SaveSettings(ContInput contInput)
    {
      iSwitchDelay = int.Parse(dictSettings[22].GetValue().ToString());
      SoundMan.fMusicVolume = int.Parse(dictSettings[4].GetValue().ToString());
      SoundMan.fSoundVolume = int.Parse(dictSettings[5].GetValue().ToString());
      bAutoWalljump = bool.Parse(dictSettings[20].GetValue().ToString());
      bSensitiveWalljump = bool.Parse(dictSettings[21].GetValue().ToString());
      bFullscreen = bool.Parse(dictSettings[0].GetValue().ToString());
      bStretch = bool.Parse(dictSettings[1].GetValue().ToString());
    }

    /// <summary>
    /// Writes every setting to Content/Settings.xml as the Set entries LoadSettings reads.
    /// </summary>
    public static void WriteSettings()
    {
      // Entries are written in key order, and saving replaces any existing file.
      XDocument document = new XDocument(new XElement("Settings"));

      for (int i = 0; i < dictSettings.Count; i++)
      {
        document.Root.Add(new XElement("Set", new XElement("k", dictSettings[i].Name.ToString()),
                                              new XElement("v", dictSettings[i].SaveString())));
      }

      document.Save("Content/Settings.xml");
    }
  }
}
